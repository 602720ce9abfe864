/// <summary>
/// 共用常數: 關卡編號、難度、說話表情、玩家與遊戲狀態
/// </summary>
public static class Defines
{
	//關卡編號(SaveData.LevelNumberToSceneName)==========
	public const int LEVEL_TITLE = 0;	//標題場景
	public const int LEVEL_ACT_1 = 1;	//第一關
	public const int LEVEL_ACT_2 = 2;	//第二關

	//難度(SaveData.iDifficulty: 0=簡單,1=普通,2=困難)==========
	public const int DIFFICULTY_EASY = 0;
	/// <summary>
	/// These match the integers stored in SaveData.iDifficulty, so the values must stay 0 and 1.
	/// </summary>
	public const int DIFFICULTY_NORMAL = 1;

	//說話表情(AnimatorController.SetSpeakLayerWeight)==========
	public const int AC_SPEAK_NORMAL = 0;
	public const int AC_SPEAK_HAPPY = 1;

	//狀態==========
	public const PlayerController.Status PLAYER_STATUS_IDLE = PlayerController.Status.Normal;
	/// <summary>
	/// These alias the enum members, so they follow PlayerController.Status.Normal and
	/// SceneManager.GameStatus.Normal if those members change.
	/// </summary>
	public const SceneManager.GameStatus GAME_STATUS_NORMAL = SceneManager.GameStatus.Normal;
}
