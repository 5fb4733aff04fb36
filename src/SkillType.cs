/// <summary>
/// Four skill kinds, numbered zero to three in declaration order.
/// </summary>
public enum SkillType
{
	Magnet,
	Frenzy,
	Shield,
	Freeze
}
