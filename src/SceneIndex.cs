/// <summary>
/// Build indices of the game's scenes, as passed to SceneController.LoadScene.
/// </summary>
public static class SceneIndex
{
	public static int Home		= 0;
	public static int Shop		= 1;
	public static int MainGame	= 2;
	public static int Tutorial	= 3;
}
