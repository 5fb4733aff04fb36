/// <summary>
/// Kind of audio clip, either Sound or Music; Sound is value zero.
/// </summary>
public enum AudioType
{
	Sound,
	Music
}
