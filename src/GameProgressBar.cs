/*
 * Slider that shows how far the level has advanced, using EnemySpawner.GetCurrentProcess. The
 * target is read on each enable, and Update moves the bar toward it. Stage icons are spread evenly
 * along the bar, and each icon's animator is switched on once the bar passes its stage's share.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using BRIVONOR;

public class GameProgressBar : BaseMonoBehaviour
{
    [System.Serializable]
    public class StageIcon
    {
        public Sprite normalIcon;
        public Sprite completedIcon;
    }

    [Header("UI Reference")]
    public Text txtProgress;
    public float progressSpeed;

    public GameObject stageIconPrefab;
    private RectTransform t_rectTransform;
    public StageIcon[] stageIcons;
    private Slider sldProgress;
    private float desireProgress;

    List<StageIconProgress> listStageIcon = new List<StageIconProgress>();

    void Start()
    {
        t_rectTransform = GetComponent<RectTransform>();
        sldProgress = GetComponent<Slider>();

        InitializeStageIcons();
    }

    void Update()
    {
        // The bar only animates upward toward the target, in real time so that it moves while the
        // game is paused; otherwise it snaps to desireProgress.
        if (sldProgress.value < desireProgress)
        {
            sldProgress.value += progressSpeed * Time.unscaledDeltaTime;
            // Shown as a whole percent: 0.347 displays as "35%".
            txtProgress.text = (Mathf.Round(sldProgress.value * 100)).ToString() + "%";

            CheckStageIconReach(sldProgress.value);
        }
        else
        {
            sldProgress.value = desireProgress;
            txtProgress.text = (Mathf.Round(sldProgress.value * 100)).ToString() + "%";
        }
    }

    private void CheckStageIconReach(float progress)
    {
        foreach(StageIconProgress stageIcon in listStageIcon)
        {
            if (stageIcon.progress <= progress)
            {
                stageIcon.animator.enabled = true;
                // Stops after the first removal, since the list may not change during the foreach,
                // so at most one icon starts per frame.
                listStageIcon.Remove(stageIcon);
                break;
            }
        }
    }

    void OnEnable()
    {
        desireProgress = EnemySpawner.instance.GetCurrentProcess();        
    }

    private void InitializeStageIcons()
    {
        // Icons sit at equal steps of the bar width. A 400-wide bar with 4 stages places them at
        // 100, 200, 300 and 400, with thresholds 0.25, 0.5, 0.75 and 1.
        float fieldWidth = t_rectTransform.rect.width;
        int numStage = EnemySpawner.instance.GetNumStage();
        float rate = fieldWidth / numStage;

        for(int i = 0; i < numStage; i++)
        {
            RectTransform newIcon = Instantiate(stageIconPrefab).GetComponent<RectTransform>();
            newIcon.SetParent(this.t_transform);
            
            newIcon.anchoredPosition = new Vector2(rate * (i + 1), 0);
            newIcon.SetLocalZ(0);

            StageIconProgress iconProgress = new StageIconProgress();
            iconProgress.animator = newIcon.GetComponent<Animator>();
            iconProgress.progress = (i + 1) * (1f / numStage);
            listStageIcon.Add(iconProgress);

            // stageIcons needs at least one entry per stage; the completed sprite goes on the
            // icon's first child.
            newIcon.GetComponent<Image>().sprite = stageIcons[i].normalIcon;
            newIcon.GetChild(0).GetComponent<Image>().sprite = stageIcons[i].completedIcon;
            newIcon.localScale = Vector3.one * 2;
        }
    }

    class StageIconProgress
    {
        public Animator animator;
        public float progress;
    }
}
