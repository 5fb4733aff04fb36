/*
 * Plays the main game to the player's death and checks what follows. Coins picked up are banked
 * into saved money, and a revive restores health and hits enemies. A revive whose hit kills the
 * final boss leads straight to the result. Each test saves the tutorial as played, plus any
 * upgrades, before loading the game.
 */
using UnityEngine;
using Xunit;

public class ResultTests
{
    [Fact]
    public void ADeathWithNoReviveLeftShowsTheResultAndBanksTheCoins()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.Player_Money, 40));
        Play.Load(SceneIndex.MainGame);
        EngineHost.Wait(1f);
        // The coin is spawned on the player and initialised with Vector3.zero, and the wait ends
        // once it has been picked up and deactivated.
        DropObject coin = PoolingHelper.SpawnObject(ObjectPoolID.Item_Coin, MainCharacter.GetPlayerPosition()).GetComponent<DropObject>();
        coin.InitializeDropObject(Vector3.zero);
        Play.WaitFor(() => !coin.t_gameObject.activeSelf, 2f);

        // A combo's shake during the death's zoom leaves the camera where it rests.
        MainCharacter.instance.TrueHitObject(5);
        EngineHost.Wait(0.5f);
        // The combo is broadcast 0.5 s into the death so that its shake overlaps the zoom.
        Messenger.Broadcast(GameEvent.AttackCombo);
        Play.WaitFor(() => ResultTable.instance.resultPanel.activeSelf, 5f);
        EngineHost.Wait(2f);
        Assert.Equal(new Vector3(0, 16, -12), Camera.main.transform.position);

        Assert.Equal("1", ResultTable.instance.txtCoin.text);
        // One coin was collected, so the saved 40 becomes 41.
        Assert.Equal(41, DataManager.GetInt(GameData.Player_Money));
        Assert.False(InputManager.instance.enabled);
    }

    [Fact]
    public void AReviveRestoresThePlayersHealthAndHitsEveryEnemy()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_ReviveTime, 1), (GameData.ItemUpgrade_Health, 1));
        Play.Load(SceneIndex.MainGame);
        EnemyCharacter enemy = null;
        // The assignment inside the condition keeps the first pooled melee enemy, once it is
        // active, for the check after the revive.
        Play.WaitFor(() => (enemy = PoolingHelper.GetListObjectByID(ObjectPoolID.Enemy_Melee)[0].GetComponent<EnemyCharacter>()).isActiveAndEnabled, 5f);
        MainCharacter.instance.TrueHitObject(5);
        Play.WaitFor(() => ResultTable.instance.revivePanel.activeSelf, 5f);

        EngineHost.Click("btnRevive");
        Play.WaitFor(() => MainCharacter.instance.GetCurrentState() == MainCharacter.instance.idleState, 5f);

        Material healthBar = GameObject.Find("HealthBar").GetComponent<Renderer>().sharedMaterial;
        Assert.Equal(0.5f, healthBar.GetFloat(Shader.PropertyToID("_Cutoff")));
        Assert.Same(enemy.hitState, enemy.GetCurrentState());
        // The single saved revive is used up, and the result panel stays closed.
        Assert.Equal(0, ResultTable.instance.reviveTime);
        Assert.False(ResultTable.instance.resultPanel.activeSelf);
    }

    [Fact]
    public void AReviveWhoseHitKillsTheFinalBossEndsTheGame()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_ReviveTime, 1));
        Play.Load(SceneIndex.MainGame);
        EngineHost.Wait(1f);
        EnemyCharacter boss = (EnemyCharacter)EnemySpawner.instance.SpawnEnemy(ObjectPoolID.Enemy_FinalBoss);
        EngineHost.Frame();
        // The boss is hit once for 9 before the player dies, so the revive's hit on every enemy
        // finishes it.
        boss.TrueHitObject(9);
        MainCharacter.instance.TrueHitObject(5);
        Play.WaitFor(() => ResultTable.instance.revivePanel.activeSelf, 5f);

        EngineHost.Click("btnRevive");
        Play.WaitFor(() => ResultTable.instance.resultPanel.activeSelf, 10f);
        Assert.Same(boss.deathState, boss.GetCurrentState());
        Assert.Equal(1f, Time.timeScale);
    }
}
