/*
 * Stores game settings and progress in PlayerPrefs, with each key being the name of a GameData
 * value. Booleans are stored as the ints 1 and 0. Both setters save to disk at once, so every
 * write persists immediately. AddValue reads the current int (0 if the key is missing), adds to
 * it, and writes the sum back.
 */
using UnityEngine;

public class DataManager : MonoBehaviour {

    public static int GetInt(GameData dataID, int defaultValue = 0) {
        return PlayerPrefs.GetInt(dataID.ToString(), defaultValue);
    }

    public static void SetInt(GameData dataID, int data) {
        PlayerPrefs.SetInt(dataID.ToString(), data);
        PlayerPrefs.Save();
    }

    public static bool LoadBool(GameData dataID, bool defaultValue = false) {
        // Only a stored 1 reads as true; any other stored int reads as false.
        return PlayerPrefs.GetInt(dataID.ToString(), defaultValue ? 1 : 0) == 1;
    }

    public static void SaveBool(GameData dataID, bool saveValue) {
        PlayerPrefs.SetInt(dataID.ToString(), saveValue ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void AddValue(GameData dataID, int addValue) {
        int value = GetInt(dataID, 0);

        value += addValue;

        SetInt(dataID, value);
    }
}
