using UnityEngine;
using BRIVONOR;

/// <summary>
/// Shows the environment of each stage and lets EnemySpawner go on into it.
/// </summary>
public class EnviromentManager : Singleton<EnviromentManager>
{
	public GameObject[] enviroments;
	private int currentStage;

	public override void Awake()
	{
		base.Awake();
		Messenger.AddListener<int>(GameEvent.LoadStage, LoadStage);
		Messenger.AddListener<int>(GameEvent.LoadStageAtStart, LoadStageAtStart);
	}

	/// <summary>
	/// The environment changes while the flash covers the screen.
	/// </summary>
	void LoadStage(int stage)
	{
		currentStage = stage;
		FlashScreen.instance.Flash(ShowStage);
	}

	void LoadStageAtStart(int stage)
	{
		currentStage = stage;
		ShowStage();
	}

	void ShowStage()
	{
		for (int i = 0; i < enviroments.Length; i++)
		{
			enviroments[i].SetActive(i == currentStage);
		}
		EnemySpawner.instance.ContinueSpawnStage();
	}
}
