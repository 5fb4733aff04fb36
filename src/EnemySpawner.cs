/*
 * Runs the level as stages of waves. Each wave is a coroutine that places enemies at random points
 * in GameManager's field, waits until none remain, then starts the next wave. When a stage's waves
 * run out, the stage index advances and LoadStage is broadcast, and spawning resumes only through
 * ContinueSpawnStage. A StopSpawnEnemy message toggles isStopSpawn, which holds the wave loop.
 * Every spawned enemy goes into listEnemyInField, which drives both the per-wave cap and the
 * end-of-wave wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BRIVONOR;

public class EnemySpawner : Singleton<EnemySpawner>
{
    [HideInInspector]
    public SpawnStage[] spawnStages;
    private int currentStage;
    private int currentWave;
    public int startEnviromentStage;
    public int startStage;
    public int startWave;
    public float delayBetweenStages;
    public float delayBetweenWaves;
    private bool isStopSpawn;
    public bool isStopAtStart;
    private List<BaseCharacter> listEnemyInField = new List<BaseCharacter>();

    public override void Awake()
    {
        base.Awake();
        Messenger.AddListener<bool>(GameEvent.StopSpawnEnemy, OnStopSpawnEnemy);
    }

    void Start()
    {
        LoadCurrentProcess();

        if (isStopAtStart == false)
        {
            // A nonzero environment stage is announced with LoadStageAtStart, and nothing is
            // spawned here in that case.
            if (startEnviromentStage != 0)
            {
                Messenger.Broadcast<int>(GameEvent.LoadStageAtStart, startEnviromentStage);
            }
            else
            {
                ContinueSpawnStage();
            }
        }
    }

    private void LoadCurrentProcess()
    {
        currentStage = startStage;
        currentWave = startWave;
    }

    IEnumerator IEBeginSpawnEnemy()
    {
        yield return new WaitForSeconds(1f);

        SpawnEnemy();
    }

    public void ContinueSpawnStage()
    {
        // Keeps the highest stage index reached. A saved best of 2 and a current stage of 3 stores
        // 3, while a current stage of 1 leaves 2.
        int bestStage = DataManager.GetInt(GameData.Player_BestStage, 0);
        if (currentStage > bestStage)
            DataManager.SetInt(GameData.Player_BestStage, currentStage);

        SpawnEnemy();
        Messenger.Broadcast<int>(GameEvent.BeginStage, currentStage);
    }

    void SpawnEnemy()
    {
        // Past the last wave, the wave index resets and the stage advances, but no coroutine is
        // started. The chain stops here until ContinueSpawnStage runs.
        if (currentWave >= spawnStages[currentStage].waves.Length)
        {
            Debug.Log("End of stage " + currentStage.ToString());
            currentWave = 0;
            currentStage++;
            if (currentStage < spawnStages.Length)
                Messenger.Broadcast<int>(GameEvent.LoadStage, currentStage);
            return;
        }

        Messenger.Broadcast<int, int>(GameEvent.WaveProcess, currentWave, spawnStages[currentStage].waves.Length);

        StartCoroutine(IESpawnWave(spawnStages[currentStage].waves[currentWave]));
    }

    IEnumerator IESpawnWave(SpawnWave wave)
    {
        // The first wave of a stage plays the stage sound and waits delayBetweenStages; later
        // waves wait delayBetweenWaves. Both waits use scaled time.
        if (currentWave == 0)
        {
            AudioHelper.PlayAudio(AudioID.Game_Stage);
            yield return new WaitForSeconds(delayBetweenStages);
        }
        else if (currentWave != 0)
        {
            yield return new WaitForSeconds(delayBetweenWaves);
        }

        yield return new WaitForEndOfFrame();

        int enemySpawnIndex = 0;
        while (true)
        {
            if (isStopSpawn == true)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            // Polls once per frame while paused by message or while the live count is at the
            // wave's cap.
            if (NumEnemyInField() >= wave.maxEnemyInGame)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }


            // One enemy is spawned before the entry's remaining count is tested, and that count
            // lives in the wave data itself. For entries [A: 2, B: 1]: A (1 left), A (0, move to
            // B), B (0, last entry, stop), with spawnRate seconds after each.
            SpawnEnemy(wave.enemySpawn[enemySpawnIndex]);

            if (wave.enemySpawn[enemySpawnIndex].numEnemy <= 0)
                if (enemySpawnIndex < wave.enemySpawn.Length - 1)
                    enemySpawnIndex++;
                else
                    break;

            yield return new WaitForSeconds(wave.spawnRate);
        }

        // The next wave starts only once every tracked enemy is dead or inactive.
        while (NumEnemyInField() > 0)
        {
            yield return new WaitForEndOfFrame();
        }

        currentWave++;
        SpawnEnemy();

    }

    /// <summary>
    /// Used by the wave loop. Besides spawning, it broadcasts Enemy_Intro and takes one from the
    /// entry's numEnemy.
    /// </summary>
    public void SpawnEnemy(EnemySpawn enemySpawn)
    {
        Transform enemy = PoolingHelper.SpawnEnemy(enemySpawn.enemyID).transform;
        CheckEnemySpawn(enemySpawn.enemyID);

        BaseCharacter enemyComponent = enemy.GetComponent<BaseCharacter>();
        enemyComponent.InitializeCharacter();
        listEnemyInField.Add(enemyComponent);

        Rect fieldRect = GameManager.instance.gameField;
        enemy.position = new Vector3(Random.Range(fieldRect.xMin, fieldRect.xMax), 0, Random.Range(fieldRect.yMin, fieldRect.yMax));

        PoolingHelper.SpawnObject(ObjectPoolID.FX_Smoke, enemy.position);

        enemySpawn.numEnemy--;
    }

    private void CheckEnemySpawn(ObjectPoolID enemyID)
    {
        Messenger.Broadcast<ObjectPoolID>(GameEvent.Enemy_Intro, enemyID);
    }

    /// <summary>
    /// Spawns outside the wave data: no intro message and no count change. The enemy is still
    /// tracked, so it counts toward the cap and delays the end of the wave.
    /// </summary>
    public BaseCharacter SpawnEnemy(ObjectPoolID enemyID)
    {
        Transform enemy = PoolingHelper.SpawnEnemy(enemyID).transform;

        BaseCharacter enemyComponent = enemy.GetComponent<BaseCharacter>();
        enemyComponent.InitializeCharacter();
        listEnemyInField.Add(enemyComponent);

        Rect fieldRect = GameManager.instance.gameField;
        enemy.position = new Vector3(Random.Range(fieldRect.xMin, fieldRect.xMax), 0, Random.Range(fieldRect.yMin, fieldRect.yMax));

        PoolingHelper.SpawnObject(ObjectPoolID.FX_Smoke, enemy.position);

        return enemy.GetComponent<BaseCharacter>();
    }

    private void OnStopSpawnEnemy(bool isStop)
    {
        isStopSpawn = isStop;
    }

    /// <summary>
    /// Drops entries in their death state or not active and enabled, then returns how many remain.
    /// </summary>
    private int NumEnemyInField()
    {
        for(int i = 0; i < listEnemyInField.Count; i++)
        {
            if (listEnemyInField[i].currentState == listEnemyInField[i].deathState
                || listEnemyInField[i].isActiveAndEnabled == false)
            {
                listEnemyInField.RemoveAt(i);
            }
        }

        return listEnemyInField.Count;
    }

    public int GetNumStage()
    {
        return spawnStages.Length;
    }

    public float GetCurrentProcess()
    {
        float result = 0;
        // Each stage is an equal share of the level, split evenly among its waves. With 4 stages,
        // stage 1 at wave 2 of 5 gives 0.25 + 2 × 0.05 = 0.35.
        result += currentStage * (1f / spawnStages.Length);
        result += currentWave * (1f / spawnStages.Length / spawnStages[currentStage].waves.Length);
        return result;
    }

    public void ClearEnemyInField()
    {
        for (int i = 0; i < listEnemyInField.Count; i++)
        {
            listEnemyInField[i].SetActiveCharacter(false);
        }
    }
}


[System.Serializable]
public class SpawnStage
{
    public bool isFoldout;
    public SpawnWave[] waves;
}

[System.Serializable]
public class SpawnWave
{
    public bool isFoldout;
    /// <summary>
    /// Seconds waited after each spawn; maxEnemyInGame caps how many tracked enemies may be alive
    /// at once.
    /// </summary>
    public float spawnRate;
    public int maxEnemyInGame;
    public EnemySpawn[] enemySpawn;
}


[System.Serializable]
public class EnemySpawn
{
    public ObjectPoolID enemyID;
    public int numEnemy;
}
