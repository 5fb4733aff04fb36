/// <summary>
/// Every event sent through the Messenger.
/// </summary>
public enum GameEvent
{
	AttackCombo,
	BeginStage,
	ChangeAudioVolume,
	CollectObj_Coin,
	Control_Drag,
	Control_StopDrag,
	Control_Swipe,
	Control_Tap,
	DealDamageAllEnemy,
	EndGame,
	/// <summary>
	/// Carries the death position as a Vector3; ItemSpawner drops items there.
	/// </summary>
	Enemy_Die,
	Enemy_Intro,
	FreezeAllEnemy,
	/// <summary>
	/// Carries the stage index and switches behind a screen flash; LoadStageAtStart switches at
	/// once.
	/// </summary>
	LoadStage,
	LoadStageAtStart,
	Player_ChangeHealth,
	Player_Die,
	PlusExp,
	PlusScore,
	Shop_PurchaseItem,
	Shop_UnlockNewItem,
	Shop_WatchAds,
	StopSpawnEnemy,
	WaveProcess
}
