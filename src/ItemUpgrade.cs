/*
 * A levelled shop upgrade whose level and unlock progress persist through DataManager.
 * InitializeShopItemUI puts the UI into one of four states: locked, when the value under unlockID
 * is below unlockValue; unlock, at level 0; upgrade, at level 1 or more; or maxed. PurchaseItem
 * spends money, raises the stored level and rebuilds the UI, so the display always follows the
 * stored level. GetCurrentCost reports the same price the button would charge.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ItemUpgrade : IShopItem {

    [SerializeField]
    public Sprite sprIcon;
    [SerializeField]
	public string strName;  
	public int maxLevel;
    public List<string> listDescription;
    public List<int> listPrices;
    public GameData itemLevelID;
    public GameData unlockID;
    public int unlockValue;
    public string strUnlockDescription;

    private ShopItemUI itemUI;

    public void InitializeShopItemUI(ShopItemUI itemUI) {
        this.itemUI = itemUI;

        itemUI.txtItemName.text = strName;
        itemUI.imgIcon.sprite = sprIcon;
        itemUI.btnAction.onClick.RemoveAllListeners();
        itemUI.btnAction.onClick.AddListener(PurchaseItem);

        // This local shadows the field. The comparison below checks progress read from storage
        // against the required this.unlockValue.
        var unlockValue = DataManager.GetInt(unlockID, 0);

        itemUI.moneyIcon.SetActive(false);
        // Status text is placed for the no-icon layout by default and shifted right only when the
        // price and money icon are shown.
        itemUI.txtItemStatus.rectTransform.anchoredPosition = new Vector2(103f, -49f);

        if (unlockValue >= this.unlockValue) {
            var level = DataManager.GetInt(itemLevelID, 0);

            if (level > 0) {
                itemUI.txtItemNameExtend.text = "Lv." + level.ToString();
                itemUI.btnAction.image.sprite = itemUI.sprUpgrade;
                itemUI.btnAction.spriteState = itemUI.sprUpgradeState;
            }
            else {
                itemUI.txtItemNameExtend.text = string.Empty;
                itemUI.btnAction.image.sprite = itemUI.sprUnlock;
                itemUI.btnAction.spriteState = itemUI.sprUnlockState;
            }

            if (level >= maxLevel) {
                itemUI.btnAction.interactable = false;
                itemUI.txtItemStatus.text = "Maxed level";
                itemUI.btnAction.image.sprite = itemUI.sprMaxed;
                itemUI.btnAction.spriteState = itemUI.sprMaxedState;
            }
            else {
                // The price for going from level to level + 1, so listPrices needs maxLevel
                // entries. For example, at level 2 the charge is listPrices[2].
                itemUI.price = listPrices[level];
                itemUI.txtItemStatus.text = listPrices[level].ToString();
                itemUI.btnAction.interactable = true;
                itemUI.CheckCanPurchase();
                itemUI.moneyIcon.SetActive(true);
                itemUI.txtItemStatus.rectTransform.anchoredPosition = new Vector2(150f, -49f);
            }
             
            // Indexed up to maxLevel, so listDescription needs maxLevel + 1 entries, the last one
            // describing the maxed item.
            itemUI.txtItemDescription.text = listDescription[level];
        }
        else {
            itemUI.txtItemDescription.text = listDescription[0];
            // Every "%d" in the unlock text becomes the required value; for example, a requirement
            // of 5 puts 5 in the message.
            itemUI.txtItemStatus.text = strUnlockDescription.Replace("%d", this.unlockValue.ToString());
            itemUI.btnAction.interactable = false;
            itemUI.txtItemNameExtend.text = string.Empty;
            itemUI.btnAction.image.sprite = itemUI.sprLock;
            itemUI.btnAction.spriteState = itemUI.sprLockState;
        }
    }

    public void HideShopItem() {
        itemUI.t_gameObject.SetActive(false);
    }

    public void ShowShopItem() {
        itemUI.t_gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs only from the button, which is non-interactable when the item is maxed or locked, so
    /// the level read here is below maxLevel.
    /// </summary>
    void PurchaseItem() {
        var level = DataManager.GetInt(itemLevelID, 0);

        if (ShopDataManager.GetPlayerMoney() < listPrices[level]) {
            return;
        }
  
        // Level 0 means this purchase unlocks the item rather than upgrading it.
        if (level == 0) {
            Messenger.Broadcast<Sprite, string>(GameEvent.Shop_UnlockNewItem, sprIcon, strName);
        }

        ShopDataManager.ChangePlayerMoney(-listPrices[level]);
        DataManager.SetInt(itemLevelID, level + 1);
        // Rebuilding after the level write shows the new level, the next price or the maxed state.
        InitializeShopItemUI(itemUI);
        Messenger.Broadcast(GameEvent.Shop_PurchaseItem);
    }

    public int GetCurrentCost() {
        var level = DataManager.GetInt(itemLevelID, 0);

        // A maxed item, or one still locked at level 0, has nothing to buy and reports 0.
        if (level >= maxLevel) {
            return 0;
        }

        var unlockValue = DataManager.GetInt(unlockID, 0);

        if (level == 0 && unlockValue < this.unlockValue) {
            return 0;
        }

        return listPrices[level];
    }
}
