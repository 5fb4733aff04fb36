/*
 * Shows stage and wave progress from EnemySpawner's messages in a slider and animated labels. It
 * pauses spawning with StopSpawnEnemy at each stage start and on the final wave, until
 * ResumeSpawnEnemy sends false.
 */
using UnityEngine;
using BRIVONOR;
using UnityEngine.UI;

public class WaveProcessUI : MonoBehaviour
{
    [Header("UI Reference")]
    public Text txtStage;
    public Slider sldWaveProcess;

    Animator t_animator;

    static int animID_BeignStage = Animator.StringToHash("Stage");
    static int animID_FinalWave = Animator.StringToHash("Final Wave");
    static int animID_EndFinalWave = Animator.StringToHash("End Final Wave"); 

    void Awake()
    {
        Messenger.AddListener<int>(GameEvent.BeginStage, OnBeginStage);
        Messenger.AddListener<int>(GameEvent.LoadStage, OnLoadStage);
        Messenger.AddListener<int, int>(GameEvent.WaveProcess, OnWaveProcess);
        t_animator = GetComponent<Animator>();
    }

    void Start()
    {
        // The initial range comes from stage 0 even if another stage starts; OnWaveProcess
        // replaces it on the first wave.
        sldWaveProcess.maxValue = EnemySpawner.instance.spawnStages[0].waves.Length - 1;
        sldWaveProcess.value = EnemySpawner.instance.startWave;
    }

    void OnLoadStage(int unused)
    {
        t_animator.Play(animID_EndFinalWave);
    }

    void OnBeginStage(int stage)
    {
        // Spawning pauses at each stage start; ResumeSpawnEnemy, called by an event at the end of
        // the stage animation, resumes it.
        Messenger.Broadcast<bool>(GameEvent.StopSpawnEnemy, true);
        txtStage.gameObject.SetActive(true);
        // Stage index 0 is shown as 1.
        txtStage.text = (stage + 1).ToString();
        t_animator.enabled = true;
        t_animator.Rebind();
        t_animator.Play(animID_BeignStage, 0, 0);
    }

    void OnWaveProcess(int currentWaveIndex, int totalWave)
    {
        // The slider counts wave indexes. With 5 waves the range is 0 to 4, and index 4 triggers
        // final-wave mode.
        sldWaveProcess.maxValue = totalWave - 1;
        sldWaveProcess.value = currentWaveIndex;

        if (currentWaveIndex == totalWave - 1)
            ActiveFinalWaveMode();
    }

    void ActiveFinalWaveMode()
    {
        Messenger.Broadcast<bool>(GameEvent.StopSpawnEnemy, true);
        // Rebind resets the animator, so the clip plays from a clean start.
        t_animator.Rebind();
        t_animator.Play(animID_FinalWave);
        AudioHelper.PlayAudio(AudioID.Game_FinalWave);
    }

    public void ResumeSpawnEnemy()
    {
        Messenger.Broadcast<bool>(GameEvent.StopSpawnEnemy, false);
    }
}
