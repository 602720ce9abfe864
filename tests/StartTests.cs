using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : TestGame
{
	// The host's start: the Title scene, then the README's timed input from frame 1.
	static void Start(int frames, Action<int> afterFrame, params string[] input)
	{
		PlayerLoop.LoadScene("Title");
		Host.Run(frames, Array.ConvertAll(input, Host.TimedInput.Parse), afterFrame);
	}

	// Job: the README's first line: the first-run language choice and "press any button" lead to the title menu.
	[Fact]
	public void TitleReachesItsMenu()
	{
		Start(600, null, "228:Return", "322:Return");

		Assert.Empty(PlayerLoop.exceptions);
		string screen = Host.Screen();
		Assert.StartsWith("scene: Title ", screen);
		foreach (string button in new[] { "BNewGame", "BLoadGame", "BOption", "BStaff", "BQuit" })
			Assert.Contains("TitleUI/ButtonGroup01/" + button + "/", screen);
	}

	// Job: the README's second line: New Game, the first slot, Normal reach Act01_02 with player, camera and HUD; W walks her; the slot is saved.
	[Fact]
	public void NewGameReachesTheFirstLevel()
	{
		Vector3 first = Vector3.zero;
		Start(520, f => { if (f == 459) first = Player.transform.position; },
			"228:Return", "322:Return", "385:KeyboardSelectUp=1", "386:Return", "398:MouseCursorY=40", "399:Return",
			"411:MouseCursorY=-30", "412:Return", "460-520:W");

		Assert.Empty(PlayerLoop.exceptions);
		Assert.Equal("Act01_02", PlayerLoop.activeScene);
		Assert.NotNull(Player.GetPlayerController());
		Assert.Same(SM.GetPlayerManage(), Player);
		PlayerCamera cam = SM.GetCameraController();
		Assert.Equal("PlayerCamera", cam.gameObject.tag);
		Assert.Same(SM.transform, cam.transform.parent);
		Assert.NotNull(SM.GetUIController());
		Assert.Contains("MainUIObj (Clone)/Canvas/PlayerInformation_Buttom/Money", Host.Screen());

		Vector3 moved = Player.transform.position - first;
		Assert.True(new Vector2(moved.x, moved.z).magnitude > 1f, "W moved her by " + moved);

		Assert.True(File.Exists(DataPath + "/Save/Save01.dat"));
		SaveData.iLevelNumber = 0;
		SaveData.iDifficulty = 0;
		Assert.True(SaveData.Load(1));
		Assert.Equal(Defines.LEVEL_ACT_1, SaveData.iLevelNumber);
		Assert.Equal(Defines.DIFFICULTY_NORMAL, SaveData.iDifficulty);
	}
}
