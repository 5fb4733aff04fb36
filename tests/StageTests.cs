/*
 * Clears stage one of the main game by killing every melee, dasher and bowman enemy as it appears,
 * until the stage label reads 2, then checks the environment swap.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    static readonly ObjectPoolID[] Enemies = { ObjectPoolID.Enemy_Melee, ObjectPoolID.Enemy_Dasher, ObjectPoolID.Enemy_Bowman };

    [Fact]
    public void TheSpawnerMovesOnToTheNextStageOnceTheLastWaveIsCleared()
    {
        Play.Start((GameData.Game_PlayTutorial, 1), (GameData.ItemUpgrade_Health, 5), (GameData.EnemyIntro_Bowman, 1));
        Play.Load(SceneIndex.MainGame);
        Text stage = GameObject.Find("txtStage").GetComponent<Text>();
        Assert.Equal("1", stage.text);

        Play.KillUntil(() => stage.text == "2", 30f, Enemies);

        Assert.True(GameObject.Find("Enviroment2") != null && GameObject.Find("Enviroment1") == null);
        // The saved best stage is 1, the stage cleared, not the one reached.
        Assert.Equal(1, DataManager.GetInt(GameData.Player_BestStage));
    }
}
