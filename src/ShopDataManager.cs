/*
 * Drives the shop screen and the player's money. Awake lights a badge for each page that has an
 * affordable upgrade; unless isOnlyCheckNotification is set, it then shows level and money, draws
 * page 0 and subscribes to the purchase, unlock and watch-ad events. DrawShopPage reuses a pool of
 * ShopItemUI rows that only grows to the size of the largest page drawn, and hides rows past the
 * current page. Money is stored through DataManager under Player_Money, and ChangePlayerMoney
 * writes it and refreshes the label through the singleton instance. A two-step purchase tutorial
 * is gated by two saved flags: step 1 shows when flag 1 is set and flag 2 is not, and the first
 * unlock closes it, shows step 2 and sets flag 2.
 */
using BRIVONOR;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class ShopDataManager : Singleton<ShopDataManager>
{
    /// <summary>
    /// When true, Awake only sets the badges and returns before any text, drawing or event
    /// subscription, so this instance never reacts to shop events.
    /// </summary>
    public bool isOnlyCheckNotification;

    [Header("UI Reference")]
    public Text txtPlayerMoney;
    public Text txtPlayerLevel;

    public GameObject shopItemPrefab;
    public RectTransform shopRectRoot;

    [Header("Tutorial")]
    [Space]
    public GameObject[] tutorialObjs1;
    public GameObject[] tutorialObjs2;
    public Transform tut_Hand;

    [Header("Shop UI properties")]
    public float paddingVerticle;
    public float itemDistance;

    /// <summary>
    /// Indexed by page number, with shopNotifications read in parallel, so shopNotifications must
    /// not be longer than shopPages or CheckItemCanBuy indexes past the end.
    /// </summary>
    [HideInInspector] public ShopPage[] shopPages;
    [Space]
    public int moneyFromAdsEach5Levels;
    /// <summary>
    /// Set by OfferWatchAd and paid later by PlusMoneyAdsSuccess, so the reward matches the amount
    /// shown in the confirm window.
    /// </summary>
    private int moneyOffer;

    public GameObject[] shopNotifications;

    /// <summary>
    /// Rows are reused across pages by index; entries are added in DrawShopPage and never removed.
    /// </summary>
    private List<ShopItemUI> listShopItemUI = new List<ShopItemUI>();

    public override void Awake()
    {
        base.Awake();

        // Badges are only switched on here; CheckItems also switches them off after a purchase.
        for (int i = 0; i < shopNotifications.Length; i++)
        {
            if (CheckItemCanBuy(i))
            {
                shopNotifications[i].SetActive(true);
            }
        }

        if (isOnlyCheckNotification)
        {
            return;
        }

        if (txtPlayerLevel != null)
        {
            txtPlayerLevel.text = "Lv. " + DataManager.GetInt(GameData.Player_Level, 1).ToString();
        }
        UpdatePlayerMoneyUI();

        DrawShopPage(0);
        Messenger.AddListener(GameEvent.Shop_PurchaseItem, CheckItems);
        Messenger.AddListener<Sprite, string>(GameEvent.Shop_UnlockNewItem, CloseTutorial1);
        Messenger.AddListener(GameEvent.Shop_WatchAds, OfferWatchAd);

        // Step 1 needs flag 1 already saved and flag 2 not yet saved; once flag 2 is saved neither
        // step shows again.
        if (!DataManager.LoadBool(GameData.Game_TutorialPurcahseItem2))
        {
            if (DataManager.LoadBool(GameData.Game_TutorialPurcahseItem1))
            {
                ShowTutorial1();
            }
        }
    }

    private void ShowTutorial1()
    {
        shopRectRoot.GetComponentInParent<ScrollRect>().enabled = false;
        foreach (GameObject obj in tutorialObjs1)
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on every Shop_UnlockNewItem broadcast; the flag is read before it is saved below, so
    /// step 2 opens only on the first unlock.
    /// </summary>
    private void CloseTutorial1(Sprite unused, string itemName)
    {
        foreach (GameObject obj in tutorialObjs1)
        {
            obj.SetActive(false);
        }
        shopRectRoot.GetComponentInParent<ScrollRect>().enabled = true;

        if(!DataManager.LoadBool(GameData.Game_TutorialPurcahseItem2))
        {
            ShowTutorial2();
        }
        // PlayerPrefs.Save writes the pending preferences to disk at once instead of waiting for
        // the application to quit.
        DataManager.SaveBool(GameData.Game_TutorialPurcahseItem2, true);
        PlayerPrefs.Save();
    }

    private void ShowTutorial2()
    {
        shopRectRoot.GetComponentInParent<ScrollRect>().enabled = false;
        foreach (GameObject obj in tutorialObjs2)
        {
            obj.SetActive(true);
        }
    }

    /// <summary>
    /// Runs on each Shop_PurchaseItem broadcast, including the one sent after an ad reward, and
    /// sets every badge on or off against the current money.
    /// </summary>
    private void CheckItems()
    {
        for (int i = 0; i < shopNotifications.Length; i++)
        {
            if (CheckItemCanBuy(i))
            {
                shopNotifications[i].SetActive(true);
            }
            else
            {
                shopNotifications[i].SetActive(false);
            }
        }
    }

    public void DrawShopPage(int pageIndex)
    {
        // pageIndex must be a valid index into shopPages.
        var shopItems = shopPages[pageIndex].shopItemsInPage;

        // A normalized position of (1, 1) scrolls the view to its top-left, so each page starts at
        // its first row.
        shopRectRoot.GetComponentInParent<ScrollRect>().normalizedPosition = Vector2.one;
        // Moves the content's bottom edge down by the rows plus padding, e.g. 4 items,
        // itemDistance 250, paddingVerticle 50 gives offsetMin.y = -(4 * 250 + 50) = -1050.
        shopRectRoot.offsetMin = new Vector2(
            0,
            -((shopItems.Length * itemDistance) + paddingVerticle));

        for (int i = 0; i < shopItems.Length; i++)
        {
            // A row is created only when the pool is too short, e.g. a pool of 3 and a page of 5
            // creates rows 3 and 4 and reuses rows 0 to 2.
            if (listShopItemUI.Count < i + 1)
            {
                var t_shopItemUI = Instantiate(shopItemPrefab).GetComponent<RectTransform>();
                t_shopItemUI.SetParent(shopRectRoot);
                t_shopItemUI.localScale = new Vector2(.5f, .5f);
                t_shopItemUI.offsetMin = new Vector2(118, t_shopItemUI.offsetMin.y);
                t_shopItemUI.offsetMax = new Vector2(0, t_shopItemUI.offsetMax.y);
                t_shopItemUI.sizeDelta = new Vector2(1243, 230);
                // Row i sits at y = -(i * itemDistance + paddingVerticle), e.g. i = 2 with 250 and
                // 50 gives -550; position is set only at creation, so a reused row keeps the slot
                // that matches its index.
                t_shopItemUI.anchoredPosition3D = new Vector3(40, -((i * itemDistance) + paddingVerticle), 0);
                listShopItemUI.Add(t_shopItemUI.GetComponent<ShopItemUI>());

                // The tutorial hand is attached only when row 0 is first created, and stays on
                // that row's button across page changes.
                if (i == 0 && !DataManager.LoadBool(GameData.Game_TutorialPurcahseItem2))
                {
                    tut_Hand.SetParent(t_shopItemUI.GetComponent<ShopItemUI>().btnAction.transform);
                    tut_Hand.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                }
            }
            listShopItemUI[i].t_gameObject.SetActive(true);

            switch (shopItems[i].shopItemType)
            {
                case ShopItemType.Upgrade:
                    shopItems[i].itemUpgrade.InitializeShopItemUI(listShopItemUI[i]);
                    break;
                case ShopItemType.Action:
                    shopItems[i].itemAction.InitializeShopItemUI(listShopItemUI[i]);
                    break;
                default:
                    break;
            }
        }

        // Rows past the current page's length stay pooled but inactive.
        for (int i = shopItems.Length; i < listShopItemUI.Count; i++)
        {
            listShopItemUI[i].t_gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only Upgrade items count. A cost of 0 is skipped, and the cost must be at most the
    /// player's money, as for a purchase.
    /// </summary>
    private bool CheckItemCanBuy(int page)
    {
        // Money is read once per call, and the loop returns on the first affordable upgrade.
        var playerMoney = GetPlayerMoney();

        var pageItems = shopPages[page].shopItemsInPage;
        foreach (var item in pageItems)
        {
            if (item.shopItemType == ShopItemType.Upgrade)
            {
                var currentCost = item.itemUpgrade.GetCurrentCost();
                if (currentCost != 0 && currentCost <= playerMoney)
                {
                    return true;
                }
            }
        }

        return false;
    }

    private void UpdatePlayerMoneyUI()
    {
        if (txtPlayerMoney != null)
        {
            txtPlayerMoney.text = GetPlayerMoney().ToString();
        }
    }

    public void OfferWatchAd()
    {
        var level = DataManager.GetInt(GameData.Player_Level, 1);
        // Integer division steps the reward every five levels, e.g. level 12 with 1000 gives (12 /
        // 5 + 1) * 1000 = 3000.
        moneyOffer = (level / 5 + 1) * moneyFromAdsEach5Levels; // ex: (2 / 5 + 1) * 1000 = 1000

        // PlusMoneyByWatchingAds is the Yes callback; no callback is passed for the other option.
        ComfirmWindows.instance.ShowComfirmWindows(
            "Do you want to watch an ads\n to earn " + moneyOffer + " golds?",
            PlusMoneyByWatchingAds,
            null,
            ComfirmWindows.ComfirmWindowsType.YesNoOptionWindows);
    }

    public void PlusMoneyByWatchingAds()
    {
        // If no rewarded video is ready, an error window is shown and no money is added.
        if (AdsHelper.IsRewardedVideoReady())
        {
            AdsHelper.ShowRewardedVideo(PlusMoneyAdsSuccess);
        }
        else
        {
            PlusMoneyAdsFailed();
        }
    }

    private void PlusMoneyAdsSuccess()
    {
        ChangePlayerMoney(moneyOffer);
        // Broadcasting the purchase event makes the badges and each ShopItemUI button re-check
        // against the new total.
        Messenger.Broadcast(GameEvent.Shop_PurchaseItem);
    }

    private void PlusMoneyAdsFailed()
    {
        ComfirmWindows.instance.ShowComfirmWindows("Can't load ads at this moment", null, null, ComfirmWindows.ComfirmWindowsType.ComfirmWindows);
    }

    #region Helper functions
    /// <summary>
    /// No stored money reads as 0, as in ChangePlayerMoney.
    /// </summary>
    public static int GetPlayerMoney()
    {
        return DataManager.GetInt(GameData.Player_Money, 0);
    }

    /// <summary>
    /// A negative amount subtracts; the new total is saved and the money label of the singleton
    /// instance is refreshed.
    /// </summary>
    public static void ChangePlayerMoney(int money)
    {
        int playerMoney = DataManager.GetInt(GameData.Player_Money);
        playerMoney += money;
        DataManager.SetInt(GameData.Player_Money, playerMoney);

        instance.UpdatePlayerMoneyUI();
    }

    #endregion

    /// <summary>
    /// Adds a fixed 1000 through ChangePlayerMoney, so the money label updates as well.
    /// </summary>
    public void AddMoney()
    {
        ChangePlayerMoney(1000);
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including money and tutorial flags, then reloads the current
    /// scene so all state is rebuilt from empty data.
    /// </summary>
    public void RefreshData()
    {
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}

[Serializable]
public class ShopPage
{
    public ShopItem[] shopItemsInPage;
    public bool isFoldout;
}

/// <summary>
/// shopItemType picks which of itemUpgrade or itemAction DrawShopPage initialises; CheckItemCanBuy
/// reads only itemUpgrade.
/// </summary>
[Serializable]
public class ShopItem
{
    public ItemUpgrade itemUpgrade;
    public ItemAction itemAction;
    public ShopItemType shopItemType;
    public bool isFoldout;
}
