/*
 * Runs the gameplay tutorial in order: drag prompt, move points, dash targets, finish. Once
 * accumulated drag time passes moveTimeToShowMovePoint, the drag prompt hides and the first point
 * appears. Each reached point calls ProgressMoveTutorial, which shows the next point or, after the
 * last, the dash prompt and target enemies. When enemy deaths reach dashTargets.Length, the finish
 * UI shows, input is disabled and the Game_PlayTutorial flag is saved.
 */
using BRIVONOR;
using UnityEngine;

public class TutorialManager : Singleton<TutorialManager>
{
    [Header("Tutorial UI")]
    public GameObject UIDragTutorial;
    public GameObject UIDashTutorial;
    public GameObject UIFinishTutorial;

    [Header("Move tutotial")]
    [Space]
    public float moveTimeToShowMovePoint;
    private float moveTime;
    public GameObject[] movePoints;
    private int currentMovePointIndex;

    [Header("Dash tutorial")]
    [Space]
    public EnemyCharacter[] dashTargets;
    private int killCount;

    private void Start()
    {
        Messenger.AddListener<Vector3>(GameEvent.Control_Drag, OnDrag);
        Messenger.AddListener<Vector3>(GameEvent.Control_Tap, OnTap);
        Messenger.AddListener<Vector3>(GameEvent.Enemy_Die, OnEnemyDie);

        StartDragTutorial();
    }

    private void StartDragTutorial()
    {
        UIDragTutorial.SetActive(true);
    }

    public void ProgressMoveTutorial()
    {
        currentMovePointIndex++;
        if (currentMovePointIndex < movePoints.Length)
        {
            movePoints[currentMovePointIndex].SetActive(true);
        }
        else
        {
            StartDashTutorial();
        }
    }

    private void OnDrag(Vector3 unused)
    {
        // Time is added once per drag event, so only frames that send a drag are counted.
        moveTime += Time.deltaTime;

        if (moveTime < moveTimeToShowMovePoint)
        {
            return;
        }

        UIDragTutorial.SetActive(false);

        // Only the first point is shown here; later points are shown by ProgressMoveTutorial.
        if (currentMovePointIndex == 0)
        {
            movePoints[currentMovePointIndex].SetActive(true);
        }
    }

    private void StartDashTutorial()
    {
        UIDashTutorial.SetActive(true);
        foreach(EnemyCharacter enemy in dashTargets)
        {
            enemy.t_gameObject.SetActive(true);
        }
    }

    private void OnTap(Vector3 unused)
    {
        UIDashTutorial.SetActive(false);
    }

    private void OnEnemyDie(Vector3 unused)
    {
        // Every Enemy_Die broadcast is counted, whether or not the enemy is one of the dash
        // targets.
        killCount++;
        if (killCount >= dashTargets.Length)
        {
            FinishTutorial();
        }
    }

    private void FinishTutorial()
    {
        UIFinishTutorial.SetActive(true);
        InputManager.instance.enabled = false;

        DataManager.SaveBool(GameData.Game_PlayTutorial, true);
    }
}
