/*
 * Shows a one-time introduction panel the first time each of three enemy types is spawned. It is
 * driven by the Enemy_Intro message that EnemySpawner broadcasts for every wave spawn. Which
 * intros have been seen is read from DataManager in Awake and saved as each one is shown, so they
 * stay seen across sessions. While the panel is open, the time scale is zero and input is off; the
 * OK button restores both.
 */
using UnityEngine;
using UnityEngine.UI;
using BRIVONOR;

public class EnemyIntroManager : MonoBehaviour
{
    [System.Serializable]
    public class EnemyIntro
    {
        public ObjectPoolID enemyID;
        public Sprite imgLeftIntro;
        public Sprite imgRightIntro;
        public string strDescription;
        public Sprite sprName;
    }

    /// <summary>
    /// ShowIntro looks entries up by enemyID. If several share an ID, the last one wins, because
    /// the search does not stop at the first match.
    /// </summary>
    public EnemyIntro[] enemyIntros;

    [Header("UI Reference")]
    public Text txtDescription;
    public Image imgLeftIntro;
    public Image imgRightIntro;
    public Image imgEnemyName;
    public Button btnOk;
    /// <summary>
    /// Recorded once in Awake, so that a left image centred for a single-image intro can be put
    /// back for a later two-image intro.
    /// </summary>
    private float originalXLeftIntro;

    private bool intro_bowman;
    private bool intro_suicide;
    private bool intro_mage;

    private GameObject rootObject;

    void Awake()
    {
        rootObject = transform.GetChild(0).gameObject;

        intro_mage = DataManager.LoadBool(GameData.EnemyIntro_Mage, false);
        intro_suicide = DataManager.LoadBool(GameData.EnemyIntro_Suicide, false);
        intro_bowman = DataManager.LoadBool(GameData.EnemyIntro_Bowman, false);

        Messenger.AddListener<ObjectPoolID>(GameEvent.Enemy_Intro, CheckEnemyIntro);
        originalXLeftIntro = imgLeftIntro.transform.localPosition.x;

        btnOk.onClick.AddListener(OnClosePanel);
    }

    /// <summary>
    /// Each type is tested on its own, and any other enemy ID does nothing. The flag is set and
    /// saved right after showing, so later spawns of that type are ignored.
    /// </summary>
    private void CheckEnemyIntro(ObjectPoolID enemyID)
    {
        if (enemyID == ObjectPoolID.Enemy_Bowman && intro_bowman == false)
        {
            ShowIntro(enemyID);
            intro_bowman = true;
            DataManager.SaveBool(GameData.EnemyIntro_Bowman, true);
        }

        if (enemyID == ObjectPoolID.Enemy_Mage && intro_mage == false)
        {
            ShowIntro(enemyID);
            intro_mage = true;
            DataManager.SaveBool(GameData.EnemyIntro_Mage, true);
        }

        if (enemyID == ObjectPoolID.Enemy_SuicideBomber && intro_suicide == false)
        {
            ShowIntro(enemyID);
            intro_suicide = true;
            DataManager.SaveBool(GameData.EnemyIntro_Suicide, true);
        }
    }

    void ShowIntro(ObjectPoolID enemyID)
    {
        EnemyIntro currentIntro = null;
        for (int i = 0; i < enemyIntros.Length; i++)
        {
            if (enemyIntros[i].enemyID == enemyID)
                currentIntro = enemyIntros[i];
        }

        txtDescription.text = currentIntro.strDescription;
        imgEnemyName.sprite = currentIntro.sprName;

        imgLeftIntro.sprite = currentIntro.imgLeftIntro;
        // Reset first, so that x = 0 left by an earlier single-image intro does not carry over.
        imgLeftIntro.transform.SetLocalX(originalXLeftIntro);


        // With no right sprite, the left image is centred at x = 0 and the right one is hidden.
        if (currentIntro.imgRightIntro == null)
        {
            imgLeftIntro.transform.SetLocalX(0);
            imgRightIntro.gameObject.SetActive(false);
        }
        else
        {
            imgRightIntro.gameObject.SetActive(true);
            imgRightIntro.sprite = currentIntro.imgRightIntro;
        }

        // A zero time scale also halts scaled-time waits, such as the spawner's, until
        // OnClosePanel sets it back to 1.
        Time.timeScale = 0;
        InputManager.DeactiveControl();
        rootObject.SetActive(true);
    }

    void OnClosePanel()
    {
        InputManager.ActiveControl();
        Time.timeScale = 1;
        rootObject.SetActive(false);
    }
}
