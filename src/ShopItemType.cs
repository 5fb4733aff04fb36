/// <summary>
/// Two kinds of shop item; Upgrade is zero and Action is one.
/// </summary>
public enum ShopItemType
{
	Upgrade,
	Action
}
