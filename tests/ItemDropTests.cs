/*
 * Xunit facts about what killed enemies and spawned drops leave behind and what taking them does:
 * coins, magnet, power-up, shield, time freeze and circle dash. Each fact seeds upgrades through
 * Play.Start, loads MainGame, then kills enemies or spawns pooled drops and collects them. A drop
 * is taken either by dragging the player with EngineHost.Press, Move and Release, or by moving it
 * onto the player in Collect. AliveMelee and Collect poll with Play.WaitFor, so a fact waits for
 * spawning or pickup rather than counting frames.
 */
using UnityEngine;
using Xunit;

public class ItemDropTests
{
    /// <summary>
    /// Pooled melees are reused, so the pool is searched for one whose component is active and
    /// enabled; the assignment inside the condition keeps that match for the return, with 8 as the
    /// WaitFor limit.
    /// </summary>
    static EnemyCharacter AliveMelee()
    {
        EnemyCharacter enemy = null;
        Play.WaitFor(() => (enemy = PoolingHelper.GetListObjectByID(ObjectPoolID.Enemy_Melee)
            .ConvertAll(go => go.GetComponent<EnemyCharacter>()).Find(e => e.isActiveAndEnabled)) != null, 8f);
        return enemy;
    }

    [Fact]
    public void AnEnemysDeathDropsACoinThatThePlayerCollects()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_Health, 3));
        Play.Load(SceneIndex.MainGame);
        int collected = 0;
        // Sums the int that each CollectObj_Coin broadcast carries, so one coin worth 1 gives 1.
        Messenger.AddListener<int>(GameEvent.CollectObj_Coin, coins => collected += coins);

        EnemyCharacter enemy = AliveMelee();
        // Moved to (7, 0, 4) and hit for 10, and the first active coin in the pool is then taken
        // as its drop.
        enemy.t_transform.position = new Vector3(7, 0, 4);
        enemy.TrueHitObject(10);
        GameObject coin = PoolingHelper.GetListObjectByID(ObjectPoolID.Item_Coin).Find(go => go.activeSelf);
        Assert.NotNull(coin);
        EngineHost.Wait(1.5f);
        Assert.True(coin.activeSelf);
        Assert.Equal(0f, coin.transform.position.y);

        // The player is dragged to where the coin settled.
        Vector3 from = Play.Pixel(MainCharacter.GetPlayerPosition()), to = Play.Pixel(coin.transform.position);
        // The press lands on the player's pixel and moves to the coin's, and the finger stays down
        // until the coin deactivates.
        EngineHost.Press(from.x, from.y);
        EngineHost.Move(to.x, to.y);
        Play.WaitFor(() => !coin.activeSelf, 3f);
        EngineHost.Release(to.x, to.y);

        Assert.Equal(1, collected);
        Assert.Contains("\"+1\"", EngineHost.PrintScreen());
    }

    [Fact]
    public void AMagnetPullsCoinsFromAfarAndAPowerUpSpeedsTheDash()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_CoinMagnet, 1), (GameData.ItemUpgrade_SuperPower, 1));
        Play.Load(SceneIndex.MainGame);
        EngineHost.Wait(1f);
        PlayerAttackState dash = (PlayerAttackState)MainCharacter.instance.attackState;
        // Recorded before any pickup, so the power-up's effect can be compared afterwards.
        float dashSpeed = dash.dashSpeed;
        DropObject coin = PoolingHelper.SpawnObject(ObjectPoolID.Item_Coin, new Vector3(5, 0, 0)).GetComponent<DropObject>();
        // The coin lies 5 units from the player and is still there after a second, before the
        // magnet is taken.
        coin.InitializeDropObject(Vector3.zero);
        EngineHost.Wait(1f);
        Assert.True(coin.t_gameObject.activeSelf);

        foreach (ObjectPoolID id in new[] { ObjectPoolID.Item_Magnet, ObjectPoolID.Item_PowerUp })
        {
            GameObject drop = PoolingHelper.SpawnObject(id, Vector3.zero);
            drop.GetComponent<DropObject>().InitializeDropObject(Vector3.zero);
            Collect(drop);
        }
        Play.WaitFor(() => !coin.t_gameObject.activeSelf, 2f);
        Assert.True(dash.dashSpeed > dashSpeed);
    }

    [Fact]
    public void ATimeFreezeTakenDuringADeathsSlowMotionLetsTheSlowMotionEnd()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_Health, 3), (GameData.ItemUpgrade_TimeFreeze, 1));
        Play.Load(SceneIndex.MainGame);
        // Spawned at (7, 0, 4), away from the player, so it stays until Collect moves it.
        GameObject freeze = PoolingHelper.SpawnObject(ObjectPoolID.Item_TimeFreeze, new Vector3(7, 0, 4));
        freeze.GetComponent<DropObject>().InitializeDropObject(Vector3.zero);
        EngineHost.Wait(1f);

        ((EnemyCharacter)EnemySpawner.instance.SpawnEnemy(ObjectPoolID.Enemy_Boss)).TrueHitObject(10);
        Assert.True(Time.timeScale < 1f);
        Collect(freeze);
        EngineHost.Wait(8f);
        Assert.Equal(1f, Time.timeScale);
    }

    /// <summary>
    /// The drop is put at the player's feet, and is taken once it may be.
    /// </summary>
    static void Collect(GameObject drop)
    {
        // Putting the drop where the player stands lets the next Physics.Step see the two boxes
        // newly overlapping; the wait ends once the drop deactivates, with a limit of 1.
        drop.transform.position = MainCharacter.GetPlayerPosition();
        Play.WaitFor(() => !drop.activeSelf, 1f);
    }

    [Fact]
    public void BoughtPowerUpsDropAndTakeEffectAndUnboughtOnesNeverDrop()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_Health, 3), (GameData.ItemUpgrade_Shield, 1),
            (GameData.ItemUpgrade_TimeFreeze, 1), (GameData.ItemUpgrade_BladeSwing, 1));
        Play.Load(SceneIndex.MainGame);
        // Every drop chance is forced to 1, so an item that is missing afterwards was kept from
        // dropping rather than just unlucky.
        foreach (ItemDrop drop in ItemSpawner.instance.itemDrops) drop.dropChance = 1f;

        // Killed far from the player, so that nothing is taken before the test takes it.
        EnemyCharacter first = AliveMelee();
        first.t_transform.position = new Vector3(7, 0, 4);
        first.TrueHitObject(10);
        EngineHost.Wait(1.5f);
        GameObject shield = PoolingHelper.GetListObjectByID(ObjectPoolID.Item_Shield).Find(go => go.activeSelf);
        GameObject freeze = PoolingHelper.GetListObjectByID(ObjectPoolID.Item_TimeFreeze).Find(go => go.activeSelf);
        GameObject circleDash = PoolingHelper.GetListObjectByID(ObjectPoolID.Item_CircleDash).Find(go => go.activeSelf);
        // Magnet and power-up were not among the seeded upgrades, and neither may be active.
        Assert.DoesNotContain(PoolingHelper.GetListObjectByID(ObjectPoolID.Item_Magnet), go => go.activeSelf);
        Assert.DoesNotContain(PoolingHelper.GetListObjectByID(ObjectPoolID.Item_PowerUp), go => go.activeSelf);
        EnemyCharacter enemy = AliveMelee();
        EnemyCharacter bomber = (EnemyCharacter)EnemySpawner.instance.SpawnEnemy(ObjectPoolID.Enemy_SuicideBomber);
        bomber.t_transform.position = new Vector3(-7, 0, -4);

        Collect(shield);
        // With the shield taken, HitObject(1) must return true while the player stays in its idle
        // state.
        Assert.True(MainCharacter.instance.HitObject(1));
        Assert.Same(MainCharacter.instance.idleState, MainCharacter.instance.GetCurrentState());
        Collect(freeze);
        // Once the freeze is taken, the living melee's animator is off.
        Assert.False(enemy.GetAnimator().enabled);
        // A frozen bomber shatters at a hit, and its coin drops where it stood.
        Vector3 stood = bomber.t_transform.position;
        bomber.TrueHitObject(1);
        Assert.Contains(PoolingHelper.GetListObjectByID(ObjectPoolID.Item_Coin), go => go.activeSelf && go.transform.position == stood);
        Assert.Contains("FreezeIce_", EngineHost.PrintScreen());
        // Two skill icons are listed while these effects run, and the list must be empty again
        // after the later five-second wait.
        Assert.Equal(2, SkillCDManager.instance.listSkillUI.Count);
        // The melee is placed 2 units to the player's right before the circle dash is taken, and
        // must then be in its hit state.
        enemy.t_transform.position = MainCharacter.GetPlayerPosition() + new Vector3(2, 0, 0);
        Collect(circleDash);
        Assert.Same(enemy.hitState, enemy.GetCurrentState());

        // After 5 s every timed effect has run out: animator back on, no ice on screen, no skill
        // icons and the shield effect hidden.
        EngineHost.Wait(5f);
        Assert.True(enemy.GetAnimator().enabled);
        Assert.DoesNotContain("FreezeIce_", EngineHost.PrintScreen());
        Assert.Empty(SkillCDManager.instance.listSkillUI);
        Assert.False(MainCharacter.instance.shieldEffect.activeSelf);
    }
}
