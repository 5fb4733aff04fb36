/*
 * Binds the sound and music toggles to mute settings. A toggle that is on means muted, and each
 * change mutes the audio and saves the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingButtons : MonoBehaviour
{
   

	public Toggle tglSound;					// On/off sound
	public Toggle tglMusic;					// On/off music

	// Use this for initialization
	void Start ()
	{
		tglSound.onValueChanged.AddListener(ToggleSound);
		tglMusic.onValueChanged.AddListener(ToggleMusic);

        // Listeners are attached first, so these assignments already run the handlers when the
        // loaded value differs from the toggle's current one.
        tglMusic.isOn = DataManager.LoadBool(GameData.Setting_Music, false);
        tglSound.isOn = DataManager.LoadBool(GameData.Setting_Sound, false);

        // The isOn setter fires no event when the value is unchanged, so the loaded state is also
        // applied explicitly here.
        ToggleSound(tglSound.isOn);
        ToggleMusic(tglMusic.isOn);
    }

	void ToggleSound(bool isMute)
	{
        AudioHelper.SetMuteSound(isMute);

        DataManager.SaveBool(GameData.Setting_Sound, isMute);
    }

	void ToggleMusic(bool isMute)
	{
        AudioHelper.SetMuteMusic(isMute);

        DataManager.SaveBool(GameData.Setting_Music, isMute);
    }
}
