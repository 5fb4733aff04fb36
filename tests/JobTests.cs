/*
 * Drives the program through its main jobs the way a player would. Each test starts with
 * Play.Start, so saves and static values from another test cannot leak in. It acts through engine
 * host presses, moves, releases, clicks and frames, and checks the scene, character states, UI
 * text, saved data or console output. Output captures what the program prints during an action,
 * and Drag wraps a press-move-release gesture that holds the press until a condition is met.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs that need no new code: each tried from the start as a player would.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Swaps Console.Out for a buffer while play runs and restores the previous writer in finally,
    /// so a failing assertion inside play still leaves the console as it was for later tests;
    /// returns everything printed in between.
    /// </summary>
    static string Output(Action play)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            play();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Converts both world points to screen pixels with the main camera and presses at the first
    /// point. It moves to the second and holds while Play.WaitFor runs frames until the condition
    /// holds, failing after 4 s (240 frames). It then releases and runs one more frame so the
    /// release is handled before the caller checks anything.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to, Func<bool> until)
    {
        Vector3 a = Play.Pixel(from), b = Play.Pixel(to);
        EngineHost.Press(a.x, a.y);
        EngineHost.Move(b.x, b.y);
        Play.WaitFor(until, 4f);
        EngineHost.Release(b.x, b.y);
        EngineHost.Frame();
    }

    [Fact]
    public void TheSettingsMuteAtOnceAndStaySoAfterARestart()
    {
        Play.Start();

        EngineHost.Click("tglMusic");
        // The mute shows in the same call as the click, with no frame run in between.
        Assert.Contains("playing BGMusic (muted)", EngineHost.PrintScreen());

        // Restart keeps the save folder but resets every static value, so the ticked toggle and
        // the muted music can only come back from saved data.
        Play.Restart();
        Assert.Contains("tglMusic  [x]", EngineHost.PrintScreen());
        Assert.Contains("playing BGMusic (muted)", EngineHost.PrintScreen());
    }

    [Fact]
    public void TheTutorialTeachesMovingAndDashingThenLeadsToTheGame()
    {
        Play.Start();
        EngineHost.Click("btnPlay");
        Play.WaitFor(() => SceneManager.GetActiveScene().buildIndex == SceneIndex.Tutorial, 1f);
        // Input is enabled only some frames after the tutorial scene is active, so the drags below
        // wait for it first.
        Play.WaitFor(() => InputManager.instance.enabled, 1f);

        TutorialManager tutorial = TutorialManager.instance;
        // The first drag, toward (2,0,0), is held until the first move point becomes active.
        Drag(MainCharacter.GetPlayerPosition(), new Vector3(2, 0, 0), () => tutorial.movePoints[0].activeSelf);
        foreach (GameObject point in tutorial.movePoints)
        {
            // Each point is reached by holding a drag from the player toward it until the point is
            // deactivated.
            Drag(MainCharacter.GetPlayerPosition(), point.transform.position, () => !point.activeSelf);
        }
        foreach (EnemyCharacter target in tutorial.dashTargets)
        {
            Assert.True(target.t_gameObject.activeSelf);
            // Stops 2.5 units short of the target on the line from the target to the player, e.g.
            // a target at (5,0,0) and a player at (0,0,0) give (2.5,0,0); the drag ends within 0.3
            // units of that spot, and a tap on the target then dashes into it.
            Vector3 near = target.t_transform.position + (MainCharacter.GetPlayerPosition() - target.t_transform.position).normalized * 2.5f;
            Drag(MainCharacter.GetPlayerPosition(), near, () => Vector3.Distance(MainCharacter.GetPlayerPosition(), near) < 0.3f);
            Play.Tap(target.t_transform.position);
            Play.WaitFor(() => target.GetCurrentState() == target.deathState, 1f);
            EngineHost.Wait(0.5f);
        }

        Assert.True(tutorial.UIFinishTutorial.activeSelf);
        // After the last target the finish panel is up, input is off and the tutorial is saved as
        // played.
        Assert.False(InputManager.instance.enabled);
        Assert.True(DataManager.LoadBool(GameData.Game_PlayTutorial));
        EngineHost.Click("btnTutorialPlay");
        Play.WaitFor(() => SceneManager.GetActiveScene().buildIndex == SceneIndex.MainGame, 1f);
    }

    [Fact]
    public void InTheGameADragMovesAndATapDashesThroughEnemiesIntoACombo()
    {
        // The saved tutorial flag lets the main game load directly; input starts disabled there
        // and turns on within a second.
        Play.Start((GameData.Game_PlayTutorial, 1));
        Play.Load(SceneIndex.MainGame);
        Assert.False(InputManager.instance.enabled);
        Play.WaitFor(() => InputManager.instance.enabled, 1f);

        MainCharacter player = MainCharacter.instance;
        Vector3 from = Play.Pixel(player.t_transform.position), to = Play.Pixel(new Vector3(-3, 0, 0));
        EngineHost.Press(from.x, from.y);
        EngineHost.Move(to.x, to.y);
        // Holding the press for 0.4 s makes this a move rather than a swipe; compare the one-frame
        // press further down.
        EngineHost.Wait(0.4f);
        Assert.Same(player.moveState, player.GetCurrentState());
        Assert.True(player.directionIndicator.activeSelf);
        EngineHost.Release(to.x, to.y);
        EngineHost.Frame();
        Assert.Same(player.idleState, player.GetCurrentState());
        Assert.False(player.directionIndicator.activeSelf);

        Vector3 start = player.t_transform.position;
        BaseCharacter first = EnemySpawner.instance.SpawnEnemy(ObjectPoolID.Enemy_Melee);
        BaseCharacter second = EnemySpawner.instance.SpawnEnemy(ObjectPoolID.Enemy_Melee);
        // The enemies sit 1.5 and 3 units right of the player, and a tap 1 unit right sends one
        // dash through both.
        first.t_transform.position = start + new Vector3(1.5f, 0, 0);
        second.t_transform.position = start + new Vector3(3f, 0, 0);
        Play.Tap(start + new Vector3(1, 0, 0));
        EngineHost.Frames(3);

        Assert.Same(first.hitState, first.GetCurrentState());
        Assert.Same(second.hitState, second.GetCurrentState());
        // Two hits from one dash make the combo read x2, and the camera has left its resting
        // position (0,16,-12).
        Assert.Equal("x2", GameObject.Find("txtCombo").GetComponent<Text>().text);
        Assert.NotEqual(new Vector3(0, 16, -12), Camera.main.transform.position);
        Assert.Equal("60", GameObject.Find("FPS").GetComponent<Text>().text);
        Play.WaitFor(() => player.GetCurrentState() == player.idleState, 1f);

        // Each enemy's bar shows its own health: the first dies, the second is still hit once.
        EngineHost.Wait(0.3f);
        ((EnemyCharacter)first).TrueHitObject(1);
        // Reading sharedMaterial means this fails if the bars share one material, since the first
        // enemy's death would then move the second bar's cutoff too.
        Material secondBar = second.GetComponentInChildren<CharacterHealthBar>().GetComponentInChildren<Renderer>().sharedMaterial;
        Assert.Equal(0.75f, secondBar.GetFloat(Shader.PropertyToID("_Cutoff")));
        // The dash carried the player dashDistance further along x, within 0.2 units.
        Assert.Equal(start.x + player.dashDistance, player.t_transform.position.x, 0.2f);

        // A quick drag is a swipe: a dash in its direction.
        start = player.t_transform.position;
        from = Play.Pixel(start);
        to = Play.Pixel(start + new Vector3(0, 0, -3));
        // Press and release one frame apart make a swipe; the release point three units toward -z
        // sets the direction, so the player ends dashDistance lower in z.
        EngineHost.Press(from.x, from.y);
        EngineHost.Frame();
        EngineHost.Release(to.x, to.y);
        EngineHost.Frame();
        Assert.Same(player.attackState, player.GetCurrentState());
        Play.WaitFor(() => player.GetCurrentState() == player.idleState, 1f);
        Assert.Equal(start.z - player.dashDistance, player.t_transform.position.z, 0.2f);
    }

    [Fact]
    public void ThePauseMenuStopsTimeShowsTheProgressAndRunsItsButtons()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_Health, 9));
        Play.Load(SceneIndex.MainGame);
        // KillUntil kills every live melee enemy on each frame until the wave slider reaches 1,
        // failing after 20 s.
        Play.KillUntil(() => GameObject.Find("sldWaveProcess").GetComponent<Slider>().value == 1, 20f, ObjectPoolID.Enemy_Melee);

        EngineHost.Click("btnPause");
        EngineHost.Wait(1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("60", GameObject.Find("FPS").GetComponent<Text>().text);
        Assert.Equal("17%", GameObject.Find("txtProgress").GetComponent<Text>().text);
        Assert.Equal(3, EngineHost.PrintScreen().Split('\n').Count(line => line.Contains("StageIcon(Clone)")));
        // The max-level button writes level 30 and money 99999 to saved data at once.
        EngineHost.Click("btnMaxLevel");
        Assert.Equal(30, DataManager.GetInt(GameData.Player_Level));
        Assert.Equal(99999, DataManager.GetInt(GameData.Player_Money));
        EngineHost.Click("btnResume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(GameObject.Find("PausePanel"));

        GameManager first = GameManager.instance;
        EngineHost.Click("btnPause");
        EngineHost.Click("btnRestart");
        // A restart is seen as a new, non-null GameManager replacing the one kept in first, and
        // timeScale is back to 1 although the pause set it to 0.
        Play.WaitFor(() => GameManager.instance != first && GameManager.instance != null, 1f);
        Assert.Equal(1f, Time.timeScale);
        EngineHost.Click("btnPause");
        EngineHost.Click("btnResetData");
        Assert.Equal(0, DataManager.GetInt(GameData.Player_Money));
        EngineHost.Click("btnHome");
        Play.WaitFor(() => SceneManager.GetActiveScene().buildIndex == SceneIndex.Home, 1f);
    }

    [Fact]
    public void SharingSavesAScreenshotAndHandsItToAndroidAndTheLinksOpenTheStore()
    {
        Play.Start();

        // The clicks run inside Output because the Android intent calls and the opened URLs are
        // only visible as console lines.
        string printed = Output(() =>
        {
            EngineHost.Click("btnShare");
            EngineHost.Frames(2);
            EngineHost.Click("btnRate");
            EngineHost.Click("btnStore");
        });

        // Single fails unless exactly one png is in the save folder, and Play.Start gave this test
        // a fresh folder of its own.
        string png = Directory.GetFiles(Application.persistentDataPath, "*.png").Single();
        byte[] header = File.ReadAllBytes(png).Skip(16).Take(8).ToArray();
        Assert.Equal(new byte[] { 0, 0, 5, 0, 0, 0, 2, 208 }, header);
        Assert.Contains("android.content.Intent.putExtra(\"android.content.Intent.EXTRA_STREAM\", android.net.Uri.parse())", printed);
        Assert.Contains("startActivity", printed);
        Assert.Contains("[open url] http://play.google.com/store/apps/details?id=" + Application.identifier, printed);
        Assert.Contains("[open url] https://play.google.com/store/apps/developer", printed);
    }

    [Fact]
    public void OnAnAlmostSquareScreenTheBannerShowsInTheGameAndHidesOnDeath()
    {
        // The finally block restores 1280x720, so a failure here does not leave later tests on
        // this screen size.
        EngineHost.SetScreenSize(1024, 768);
        try
        {
            string printed = Output(() =>
            {
                Play.Start((GameData.Game_PlayTutorial, 1));
                Play.Load(SceneIndex.MainGame);
                Play.WaitFor(() => InputManager.instance.enabled, 1f);
                MainCharacter.instance.TrueHitObject(5);
                Play.WaitFor(() => ResultTable.instance.resultPanel.activeSelf, 5f);
                EngineHost.Click("btnResultHome");
                Play.WaitFor(() => SceneManager.GetActiveScene().buildIndex == SceneIndex.Home, 1f);
            });

            // The ad lines are checked by position, so their order matters: after the first line,
            // hidden, shown in the game, hidden on death, then a rewarded video watched to the
            // end.
            string[] ads = printed.Split('\n').Where(line => line.StartsWith("[ads]")).ToArray();
            Assert.EndsWith("hidden", ads[1]);
            Assert.EndsWith("shown", ads[2]);
            Assert.EndsWith("hidden", ads[3]);
            Assert.Contains("watched to the end", ads[4]);

            // A shown interstitial is loaded again when it closes.
            Assert.Contains("shown and closed", Output(AdsHelper.ShowInterstitial));
            Assert.True(AdsHelper.IsInterstitialLoaded());
        }
        finally
        {
            EngineHost.SetScreenSize(1280, 720);
        }
    }

    [Fact]
    public void TheStageListSnapsToTheNearestStage()
    {
        Play.Start();
        RectTransform content = GameObject.Find("Content").GetComponent<RectTransform>();

        EngineHost.Click("btnNextStage");
        EngineHost.Wait(0.5f);
        // One click moves the content to -220 with Stage2 centred at full alpha and Stage1 beside
        // it scaled to 0.7.
        Assert.Equal(-220f, content.anchoredPosition.x, 0.01f);
        Assert.Equal(1f, GameObject.Find("Stage2").GetComponent<CanvasGroup>().alpha, 0.01f);
        Assert.Equal(0.7f, GameObject.Find("Stage1").transform.localScale.x, 0.01f);

        // Scrolling 250 from -220 leaves the content near -470, which snaps to -440, the nearest
        // of the stage positions at steps of 220.
        EngineHost.Scroll("StageList", -250);
        EngineHost.Wait(0.5f);
        Assert.Equal(-440f, content.anchoredPosition.x, 0.01f);
    }

    [Fact]
    public void AButtonGrowsWithAClickWhilePressedAndTheShopNotificationPulses()
    {
        Play.Start((GameData.Player_Money, 100));
        ButtonPushScript button = GameObject.Find("btnPlay").GetComponent<ButtonPushScript>();

        // The pointer handlers are called directly with null event data, so they must not read it.
        button.OnPointerDown(null);
        EngineHost.Wait(0.2f);
        // After 0.2 s of press the button has grown to 1.1, and after 0.2 s of release it is back
        // to 1.
        Assert.Equal(1.1f, button.t_transform.localScale.x, 0.01f);
        Assert.Contains("playing Click", EngineHost.PrintScreen());
        button.OnPointerUp(null);
        EngineHost.Wait(0.2f);
        Assert.Equal(1f, button.t_transform.localScale.x, 0.01f);

        Transform notification = GameObject.Find("ShopNotification").transform;
        EngineHost.Wait(0.15f);
        float growing = notification.localScale.x;
        // The notification's scale is sampled 0.3 s apart and must differ.
        EngineHost.Wait(0.3f);
        Assert.NotEqual(growing, notification.localScale.x);
    }
}
