/*
 * Buys in the shop scene through its buttons and checks saved money, upgrade levels and the text
 * shown. With no money the first row's button cannot be pressed. From 1000 the first two upgrades
 * cost 100 and then 150. Free gold spends nothing and adds 500 after the confirm.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void BuyingAnUpgradeTakesItsPriceAndRaisesItsLevel()
    {
        // A new player has no gold, so not even the cheapest upgrade can be bought.
        Play.Start();
        Play.Load(SceneIndex.Shop);
        Assert.False(GameObject.Find("btnAction").GetComponent<Button>().interactable);

        // Play.Start again gives a new save folder, so the 1000 money is the only saved value.
        Play.Start((GameData.Player_Money, 1000));
        Play.Load(SceneIndex.Shop);

        EngineHost.Click("btnAction");

        Assert.Equal(900, DataManager.GetInt(GameData.Player_Money));
        Assert.Equal(1, DataManager.GetInt(GameData.ItemUpgrade_Health));
        Assert.Equal("900", GameObject.Find("txtPlayerMoney").GetComponent<Text>().text);
        Assert.Equal("Lv.1", GameObject.Find("txtItemNameExtend").GetComponent<Text>().text);

        // The second row's button, as `click btnAction 2` presses it.
        EngineHost.Click("btnAction", 2);
        Assert.Equal(750, DataManager.GetInt(GameData.Player_Money));
        Assert.Equal(1, DataManager.GetInt(GameData.ItemUpgrade_Damage));
        // Click returns false for a twelfth row, and the money stays at 750.
        Assert.False(EngineHost.Click("btnAction", 12));
        Assert.Equal(750, DataManager.GetInt(GameData.Player_Money));
    }

    [Fact]
    public void TheFreeGoldActionPlaysARewardedVideoAndAddsTheOfferedGold()
    {
        Play.Start((GameData.Player_Money, 100));
        Play.Load(SceneIndex.Shop);
        EngineHost.Click("btnAction");
        // The first purchase spends exactly the 100 saved, so the free gold below starts from 0.
        Assert.Equal(0, DataManager.GetInt(GameData.Player_Money));

        EngineHost.Click("tabAction");
        Assert.Equal("Free gold", GameObject.Find("txtItemName").GetComponent<Text>().text);
        EngineHost.Click("btnAction");
        Assert.Equal("Do you want to watch an ads\n to earn 500 golds?", GameObject.Find("txtDescription").GetComponent<Text>().text);
        EngineHost.Click("btnConfirmOK");

        Assert.Equal(500, DataManager.GetInt(GameData.Player_Money));
        Assert.Equal("500", GameObject.Find("txtPlayerMoney").GetComponent<Text>().text);
    }
}
