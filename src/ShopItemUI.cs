/*
 * Holds the UI references for one shop row and disables its action button when the player's money
 * is below price. The check runs once in Start and again on each Shop_PurchaseItem broadcast,
 * reading money through ShopDataManager.GetPlayerMoney.
 */
using BRIVONOR;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemUI : BaseMonoBehaviour
{
    /// <summary>
    /// Compared against current money in CheckCanPurchase; the first comparison happens in Start.
    /// </summary>
    public int price;

    [Header("UI Reference")]
    public Image imgIcon;
    public Text txtItemName;
    public Text txtItemNameExtend;
    public Text txtItemDescription;
    public Text txtItemStatus;
    public Button btnAction;
    public GameObject moneyIcon;

    [Space]
    [Header("Lock State")]
    public Sprite sprLock;
    public SpriteState sprLockState;

    [Header("Unlock State")]
    public Sprite sprUnlock;
    public SpriteState sprUnlockState;

    [Header("Upgrade State")]
    public Sprite sprUpgrade;
    public SpriteState sprUpgradeState;

    [Header("Maxed State")]
    public Sprite sprMaxed;
    public SpriteState sprMaxedState;

    public override void Awake()
    {
        base.Awake();
        Messenger.AddListener(GameEvent.Shop_PurchaseItem, CheckCanPurchase);
    }

    private void Start()
    {
        CheckCanPurchase();
    }

    /// <summary>
    /// Only disables the button and never re-enables it. A price of 0 skips the check.
    /// </summary>
    public void CheckCanPurchase()
    {
        if (price == 0)
        {
            return;
        }
        
        var playerMoney = ShopDataManager.GetPlayerMoney();
        // E.g. price 500 with 300 money disables the button, while 600 money leaves it in whatever
        // state it already had.
        if (playerMoney < price)
        {
            btnAction.interactable = false;
        }
    }
}
