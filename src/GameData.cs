/// <summary>
/// PlayerPrefs keys; DataManager stores each value under the member name.
/// </summary>
public enum GameData
{
	EnemyIntro_Bowman,
	EnemyIntro_Mage,
	EnemyIntro_Suicide,
	Game_PlayTutorial,
	Game_TutorialPurcahseItem1,
	Game_TutorialPurcahseItem2,
	ItemUpgrade_Agility,
	ItemUpgrade_BladeSwing,
	ItemUpgrade_CoinMagnet,
	ItemUpgrade_Damage,
	ItemUpgrade_Health,
	ItemUpgrade_ReviveTime,
	ItemUpgrade_Shield,
	ItemUpgrade_SuperPower,
	ItemUpgrade_TimeFreeze,
	Player_BestStage,
	Player_Exp,
	Player_Level,
	Player_Money,
	Setting_Music,
	Setting_Sound
}
