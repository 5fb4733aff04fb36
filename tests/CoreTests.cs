/*
 * Xunit facts that run the game's own classes through Play and EngineHost, loading scenes and
 * advancing frames or time before checking singletons, states, pools, listeners or saved data.
 * Each fact begins with Play.Start, some with GameData key and value pairs, and most then call
 * Play.Load. Results are read back through the game's instances or through the text that
 * EngineHost.PrintScreen returns.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game's jobs rest on, each through the game's own classes.
/// </summary>
public class CoreTests
{
    [Fact]
    public void ADuplicateSingletonDestroysItselfAndTheFirstStays()
    {
        Play.Start();
        AudioManager first = AudioManager.instance;

        Play.Load(SceneIndex.Shop);
        Play.Load(SceneIndex.Home);

        Assert.Same(first, AudioManager.instance);
        // After both loads, exactly one printed line may start with Managers, so no duplicate
        // object stays on screen.
        Assert.Equal(1, EngineHost.PrintScreen().Split('\n').Count(line => line.StartsWith("Managers")));
    }

    [Fact]
    public void SlowMotionLastsItsDurationInScaledTime()
    {
        Play.Start((GameData.Game_PlayTutorial, 1));
        Play.Load(SceneIndex.Tutorial);

        GameManager.instance.SlowMotion(1f, 0.5f);
        // The two waits bracket the 2 s mark: timeScale is still 0.5 at 1.9 s and back to 1 by 2.1
        // s.
        EngineHost.Wait(1.9f);
        Assert.Equal(0.5f, Time.timeScale);
        EngineHost.Wait(0.2f);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ADashHitsAnEnemyItAlreadyOverlaps()
    {
        Play.Start((GameData.Game_PlayTutorial, 1));
        Play.Load(SceneIndex.Tutorial);
        EngineHost.Wait(1f);
        EnemyCharacter target = TutorialManager.instance.dashTargets[0];
        target.t_gameObject.SetActive(true);
        target.t_transform.position = MainCharacter.GetPlayerPosition() + new Vector3(0.5f, 0, 0);
        // Three frames with the enemy half a unit from the player leave it alive, so being that
        // close does not kill it.
        EngineHost.Frames(3);
        Assert.True(target.IsAlive());

        // If their boxes already overlap, Physics.Step has recorded the pair and sends it no new
        // OnTriggerEnter, yet the enemy must be in its death state one frame after the tap.
        Play.Tap(MainCharacter.GetPlayerPosition() + new Vector3(4, 0, 0));
        EngineHost.Frame();

        Assert.Same(target.deathState, target.GetCurrentState());
    }

    [Fact]
    public void APooledEnemyHasItsOwnShadowAndRenderer()
    {
        Play.Start((GameData.Game_PlayTutorial, 1));
        Play.Load(SceneIndex.MainGame);

        var melees = PoolingHelper.GetListObjectByID(ObjectPoolID.Enemy_Melee);
        EnemyCharacter first = melees[0].GetComponent<EnemyCharacter>(), second = melees[1].GetComponent<EnemyCharacter>();

        // Each pooled melee's shadow and renderer hang under its own transform, and two melees
        // never share one shadow object.
        Assert.Same(first.t_transform, first.shadowObj.transform.parent);
        Assert.Same(first.t_transform, first.t_rendererObj.transform.parent);
        Assert.NotSame(first.shadowObj, second.shadowObj);
    }

    [Fact]
    public void ASceneChangeDropsTheOldScenesListenersButKeepsTheAudioOnes()
    {
        Play.Start((GameData.Game_PlayTutorial, 1));
        Play.Load(SceneIndex.MainGame);
        Play.Load(SceneIndex.Home);

        // MainGame's listeners took a Vector3; none is left to clash with a string.
        Messenger.Broadcast(GameEvent.Enemy_Die, "none listening");
        AudioHelper.SetMuteMusic(true);

        Assert.Contains("playing BGMusic (muted)", EngineHost.PrintScreen());
    }

    [Fact]
    public void SavedValuesOutliveARestart()
    {
        Play.Start();
        DataManager.SetInt(GameData.Player_Money, 250);

        EngineHost.Start();

        Assert.Equal(250, DataManager.GetInt(GameData.Player_Money));
    }
}
