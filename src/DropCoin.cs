/*
 * Coin pickup worth coinValue, which is 1 unless SetCoinValue changes it; on collection it shows a
 * pooled "+value" floating text at the coin and broadcasts the value as CollectObj_Coin.
 */
using BRIVONOR;
using UnityEngine;

public class DropCoin : DropObject {
    private int coinValue = 1;

    public void SetCoinValue(int newValue) {
        coinValue = newValue;
    }

    public override void OnCollected() {
        base.OnCollected();

        var moneyText = PoolingHelper.SpawnObject(ObjectPoolID.FX_MoneyText).GetComponent<MoneyText>();
        moneyText.SetMoneyText("+" + coinValue.ToString(), t_transform.position);
        Messenger.Broadcast<int>(GameEvent.CollectObj_Coin, coinValue);
    }
}
