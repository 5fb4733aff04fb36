/// <summary>
/// A shop entry that fills a ShopItemUI and can be hidden or shown again.
/// </summary>
public interface IShopItem
{
	void InitializeShopItemUI(ShopItemUI itemUI);
	void HideShopItem();
	void ShowShopItem();
}
