using UnityEngine;
using Xunit;

public class ResultTests
{
    [Fact]
    public void ADeathWithNoReviveLeftShowsTheResultAndBanksTheCoins()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.Player_Money, 40));
        Play.Load(SceneIndex.MainGame);
        EngineHost.Wait(1f);
        DropObject coin = PoolingHelper.SpawnObject(ObjectPoolID.Item_Coin, MainCharacter.GetPlayerPosition()).GetComponent<DropObject>();
        coin.InitializeDropObject(Vector3.zero);
        Play.WaitFor(() => !coin.t_gameObject.activeSelf, 2f);

        MainCharacter.instance.TrueHitObject(5);
        Play.WaitFor(() => ResultTable.instance.resultPanel.activeSelf, 5f);

        Assert.Equal("1", ResultTable.instance.txtCoin.text);
        Assert.Equal(41, DataManager.GetInt(GameData.Player_Money));
        Assert.False(InputManager.instance.enabled);
    }
}
