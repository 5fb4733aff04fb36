/// <summary>
/// Enemy tag name, kept as one shared string constant.
/// </summary>
public static class GameTag
{
	public static string Enemy	= "Enemy";
}
