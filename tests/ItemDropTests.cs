using UnityEngine;
using Xunit;

public class ItemDropTests
{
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
        Messenger.AddListener<int>(GameEvent.CollectObj_Coin, coins => collected += coins);

        AliveMelee().TrueHitObject(10);
        GameObject coin = PoolingHelper.GetListObjectByID(ObjectPoolID.Item_Coin).Find(go => go.activeSelf);
        Assert.NotNull(coin);
        EngineHost.Wait(1.5f);
        Assert.True(coin.activeSelf);
        Assert.Equal(0f, coin.transform.position.y);

        // The player is dragged to where the coin settled.
        Vector3 from = Play.Pixel(MainCharacter.GetPlayerPosition()), to = Play.Pixel(coin.transform.position);
        EngineHost.Press(from.x, from.y);
        EngineHost.Move(to.x, to.y);
        Play.WaitFor(() => !coin.activeSelf, 3f);
        EngineHost.Release(to.x, to.y);

        Assert.Equal(1, collected);
        Assert.Contains("\"+1\"", EngineHost.PrintScreen());
    }
}
