using UnityEngine;
using UnityEngine.UI;
using BRIVONOR;

/// <summary>
/// Ends a game: offers a revive while any are left, else shows the result once and banks the coins
/// and exp of this game.
/// </summary>
public class ResultTable : Singleton<ResultTable>
{
	[HideInInspector]
	public int reviveTime;
	public int expPerLevel;

	[Header("Revive panel")]
	public GameObject revivePanel;
	public Button btnRevive;
	public Button btnNoRevive;

	[Header("Result panel")]
	public GameObject resultPanel;
	public Text txtScore;
	public Text txtCoin;
	public Text txtLevel;

	private int score;
	private int exp;
	private int coin;
	private bool isShowResult;

	public override void Awake()
	{
		base.Awake();
		Messenger.AddListener<int>(GameEvent.PlusScore, OnPlusScore);
		Messenger.AddListener<int>(GameEvent.PlusExp, OnPlusExp);
		Messenger.AddListener<int>(GameEvent.CollectObj_Coin, OnCollectCoin);
		Messenger.AddListener(GameEvent.Player_Die, OnPlayerDie);
		Messenger.AddListener(GameEvent.EndGame, ShowResult);

		btnRevive.onClick.AddListener(Revive);
		btnNoRevive.onClick.AddListener(ShowResult);
		revivePanel.SetActive(false);
		resultPanel.SetActive(false);
	}

	void OnPlusScore(int value)
	{
		score += value;
	}

	void OnPlusExp(int value)
	{
		exp += value;
	}

	void OnCollectCoin(int value)
	{
		coin += value;
	}

	void OnPlayerDie()
	{
		if (reviveTime > 0)
		{
			revivePanel.SetActive(true);
		}
		else
		{
			ShowResult();
		}
	}

	/// <summary>
	/// Spends one revive; the revive state flashes, restores health and damages every enemy.
	/// </summary>
	public void Revive()
	{
		reviveTime--;
		revivePanel.SetActive(false);
		MainCharacter.instance.ChangeState(MainCharacter.instance.reviveState);
	}

	/// <summary>
	/// Coins go to the player's money and exp to the level, e.g. 250 exp with 100 per level gives
	/// level 3.
	/// </summary>
	public void ShowResult()
	{
		if (isShowResult)
			return;
		isShowResult = true;
		revivePanel.SetActive(false);

		DataManager.AddValue(GameData.Player_Money, coin);
		DataManager.AddValue(GameData.Player_Exp, exp);
		int level = 1 + DataManager.GetInt(GameData.Player_Exp) / expPerLevel;
		if (level > DataManager.GetInt(GameData.Player_Level, 1))
		{
			DataManager.SetInt(GameData.Player_Level, level);
		}
		// The shop's first-purchase guide may show from now on.
		DataManager.SaveBool(GameData.Game_TutorialPurcahseItem1, true);

		txtScore.text = score.ToString();
		txtCoin.text = coin.ToString();
		txtLevel.text = "Lv. " + DataManager.GetInt(GameData.Player_Level, 1).ToString();
		resultPanel.SetActive(true);
		InputManager.DeactiveControl();
	}
}
