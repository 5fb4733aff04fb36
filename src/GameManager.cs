/*
 * Singleton holding the play-field rectangle used for spawning and bounds checks. It also counts
 * enemy deaths, runs the player's appear sequence at start, and wraps time-scale, scene-loading
 * and saved-data helpers. The rectangle's x range maps to world x and its y range to world z.
 */
using UnityEngine;
using System.Collections;
using BRIVONOR;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    public GameObject appearEffect;
    public Rect gameField;
    int totalEnemyKilled;

    public override void Awake()
    {
        base.Awake();
        Messenger.AddListener<Vector3>(GameEvent.Enemy_Die, OnEnemyDie);

        // The banner is shown again whenever DealDamageAllEnemy is broadcast, and hidden on
        // Player_Die.
        Messenger.AddListener(GameEvent.DealDamageAllEnemy, OnPlayerRevive);
        Messenger.AddListener(GameEvent.Player_Die, OnPlayerDie);

        Debug.Log("Show Banner");
        AdsHelper.ShowBanner();
    }

    void OnPlayerDie()
    {
        Debug.Log("Hide Banner");
        AdsHelper.HideBanner();
    }

    void OnPlayerRevive()
    {
        Debug.Log("Show Banner");
        AdsHelper.ShowBanner();
    }

    void Start()
    {
        StartCoroutine(IEAppear());
    }

    IEnumerator IEAppear()
    {
        // Input and the player stay off for 0.8 seconds in total. The effect and camera shake
        // start 0.2 seconds before the player reappears.
        InputManager.instance.enabled = false;
        MainCharacter.instance.t_gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        appearEffect.SetActive(true);
        CameraScript.instance.ShakeCamera(0.4f, 0.2f);
        yield return new WaitForSeconds(0.2f);
        MainCharacter.instance.t_gameObject.SetActive(true);
        InputManager.instance.enabled = true;
    }

    void OnEnemyDie(Vector3 deathPosition)
    {
        totalEnemyKilled++;
    }

    public static Vector3 GetPositionInGameField(Vector3 pos)
    {
        // Clamps x and z into the field and flattens y to 0.
        return new Vector3(Mathf.Clamp(pos.x, instance.gameField.xMin, instance.gameField.xMax), 0, Mathf.Clamp(pos.z, instance.gameField.yMin, instance.gameField.yMax));
    }

    public static bool IsInGameField(Vector3 pos, float extendRange = 0)
    {
        Rect fieldRect = instance.gameField;

        // extendRange widens every side. With xMax 10 and a range of 5, x = 14 is inside and x =
        // 16 is outside.
        if (pos.x > fieldRect.xMax + extendRange || pos.x < fieldRect.xMin - extendRange
            || pos.z > fieldRect.yMax + extendRange || pos.z < fieldRect.yMin - extendRange)
            return false;
        return true;
    }

    public void MaxPlayerLevel()
    {
        DataManager.SetInt(GameData.Player_Level, 30);
        DataManager.SetInt(GameData.Player_Money, 99999);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The time scale is reset so the loaded scene does not keep a paused or slowed scale.
    /// </summary>
    public void ResetGameScene()
    {
        SceneController.instance.LoadScene(SceneIndex.MainGame);
        ResumeGame();
    }

    public void RefreshData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    public void ResumeGame()
    {
        Time.timeScale = 1f;
    }

    public void PauseGame()
    {
        Time.timeScale = 0f;
    }

    public void ReturnHomeScene()
    {
        SceneController.instance.LoadScene(SceneIndex.Home);
        ResumeGame();
    }

    public static int GetTotalEnemyKilled()
    {
        return instance.totalEnemyKilled;
    }

    public void SlowMotion(float duration, float timeScale)
    {
        StartCoroutine(IESlowMotion(duration, timeScale));
    }

    IEnumerator IESlowMotion(float duration, float timeScale)
    {
        Time.timeScale = timeScale;
        // WaitForSeconds counts scaled time, so a duration of 1 at scale 0.5 lasts 2 real seconds.
        // The scale then returns to 1, not to any earlier value.
        yield return new WaitForSeconds(duration);
        Time.timeScale = 1f;
    }
}
