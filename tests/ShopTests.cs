using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void BuyingAnUpgradeTakesItsPriceAndRaisesItsLevel()
    {
        Play.Start((GameData.Player_Money, 1000));
        Play.Load(SceneIndex.Shop);

        EngineHost.Click("btnAction");

        Assert.Equal(900, DataManager.GetInt(GameData.Player_Money));
        Assert.Equal(1, DataManager.GetInt(GameData.ItemUpgrade_Health));
        Assert.Equal("900", GameObject.Find("txtPlayerMoney").GetComponent<Text>().text);
        Assert.Equal("Lv.1", GameObject.Find("txtItemNameExtend").GetComponent<Text>().text);
    }
}
