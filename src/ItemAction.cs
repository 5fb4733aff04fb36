/*
 * A shop entry that runs an action instead of buying a level. InitializeShopItemUI fills a shared
 * ShopItemUI with this entry's texts and icon and binds its button. Pressing the button broadcasts
 * itemAction through Messenger. Show and Hide only toggle that UI's game object.
 */
using UnityEngine;

[System.Serializable]
public class ItemAction : IShopItem {

    public Sprite sprIcon;
    public string strName;
    public string strDescription;
    public string strStatus;
    public GameEvent itemAction;

    public ShopItemUI itemUI;

    public void InitializeShopItemUI(ShopItemUI itemUI) {
        this.itemUI = itemUI;

        itemUI.imgIcon.sprite = sprIcon;
        itemUI.txtItemName.text = strName;
        itemUI.txtItemDescription.text = strDescription;
        itemUI.txtItemStatus.text = strStatus;
        // The reused UI may hold an upgrade's price and a disabled button; an action is free.
        itemUI.price = 0;
        itemUI.btnAction.interactable = true;

        // The UI may still carry another entry's listener, so it is cleared first; otherwise one
        // press could fire both entries.
        itemUI.btnAction.onClick.RemoveAllListeners();
        itemUI.btnAction.onClick.AddListener(InvokeAction);
    }

    /// <summary>
    /// itemUI is set only in InitializeShopItemUI, so that must run before this method or
    /// ShowShopItem.
    /// </summary>
    public void HideShopItem() {
        itemUI.t_gameObject.SetActive(false);
    }

    public void ShowShopItem() {
        itemUI.t_gameObject.SetActive(true);
    }

    void InvokeAction() {
        Messenger.Broadcast(itemAction);
    }
}
