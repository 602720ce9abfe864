using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : TestGame
{
	// Timed input as on the host's command line, frames counted from now; returns the frames run.
	static int Play(int frames, params string[] inputs)
	{
		return Host.Run(frames, Array.ConvertAll(inputs, Host.TimedInput.Parse));
	}

	// One input on the next frame ("Return", "KeyboardSelectUp=1", "MouseCursorY=40"), let go on the one after.
	static void Press(string input)
	{
		Play(2, "1:" + input);
	}

	// The start to the title menu, as the README's first line: the language on a first run, then any button.
	static void ToMenu()
	{
		Load("Title");
		Play(420, "227:Return", "321:Return");
	}

	static SystemUIController SystemUI { get { return GameObject.FindGameObjectWithTag("SystemUI").transform.FindChild("Canvas").GetComponent<SystemUIController>(); } }

	static Transform TitleUI { get { return Find<TitleManager>("TitleManager").TitleUI.transform; } }

	static float Alpha(Transform t, string child) { return t.FindChild(child).GetComponent<Image>().color.a; }

	static Vector2 Pos(Transform t, string child) { return t.FindChild(child).GetComponent<RectTransform>().anchoredPosition; }

	// The mouse moved to a place on the menus, then its left button.
	static void Click(Vector2 at)
	{
		Vector2 to = (at - SystemUI.GetCursorPos()) * (1f / Config.GetGameCursorSpeed());
		Play(2, "1:MouseCursorX=" + to.x, "1:MouseCursorY=" + to.y);
		Press("Mouse0");
	}

	static string SlotText(int slot, string text)
	{
		return SystemUI.transform.FindChild("SavePage/SaveFieldRoot/0" + slot + "/" + text).GetComponent<Text>().text;
	}

	// Job: the title plays black screen, team logo, the first-run language choice, "press any button", then the menu moved with the keys.
	[Fact]
	public void TitleSequenceReachesTheMenu()
	{
		Load("Title");
		Frames(30);
		Assert.Equal(1f, Alpha(TitleUI, "BlackBase"));
		Assert.Equal(0f, Alpha(TitleUI, "TeamLogo"));
		Frames(70);
		Assert.Equal(1f, Alpha(TitleUI, "TeamLogo"));   // StartBalckScreen goes on to ShowTeamLogo
		Frames(126);
		Assert.True(SystemUI.GetSelectLanguageEnable());   // no config file yet

		Press("Return");
		Assert.False(SystemUI.GetSelectLanguageEnable());
		Assert.Equal((int)SystemLanguage.English, Config.iSystemLanguage);
		Assert.True(File.Exists(DataPath + "/Config.dat"));

		Frames(110);
		Assert.True(Alpha(TitleUI, "IPressAnyButtonBG") > 0.1f);
		Assert.False(TitleUI.FindChild("ButtonGroup01").gameObject.activeSelf);
		Press("Return");
		Frames(70);
		Transform menu = TitleUI.FindChild("ButtonGroup01");
		Assert.True(menu.gameObject.activeSelf);
		Assert.Equal(5, menu.childCount);
		string screen = Host.Screen();
		Assert.StartsWith("scene: Title ", screen);
		foreach (string button in new[] { "BNewGame", "BLoadGame", "BOption", "BStaff", "BQuit" })
			Assert.Contains("TitleUI/ButtonGroup01/" + button + "/", screen);
		Assert.Equal(Pos(menu, "BLoadGame"), Pos(TitleUI, "SelectBase"));
		Press("KeyboardSelectUp=1");
		Assert.Equal(Pos(menu, "BNewGame"), Pos(TitleUI, "SelectBase"));
		Press("KeyboardSelectUp=1");
		Assert.Equal(Pos(menu, "BQuit"), Pos(TitleUI, "SelectBase"));   // the column wraps
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: the README's new-game line, frame by frame: New Game, the first slot, Normal: the slot's file is
	// written, the first level loads with player, camera and HUD, and W walks her.
	[Fact]
	public void NewGameWritesTheSlotAndStartsTheFirstLevel()
	{
		Load("Title");
		Play(396, "227:Return", "321:Return", "384:KeyboardSelectUp=1", "385:Return");
		Assert.True(SystemUI.GetSavePageEnable());
		Assert.Equal("EMPTY", SlotText(0, "TEmpty"));
		Play(13, "1:MouseCursorY=40", "2:Return");   // the cursor onto the first slot
		Assert.True(SystemUI.GetSelectDifficultEnable());
		Play(2, "1:MouseCursorY=-30");   // onto Normal
		Press("KeyboardSelectDown=1");   // the keys pass over the hidden Hard: down to Return, up back
		Assert.Equal(Pos(SystemUI.transform.FindChild("SelectDifficult/Button"), "BReture"), SystemUI.GetCursorPos());
		Play(3, "1:KeyboardSelectUp=1", "2:Return");
		Assert.True(File.Exists(DataPath + "/Save/Save01.dat"));
		Assert.Equal("", SlotText(0, "TEmpty"));
		Frames(46);   // the level's first frame
		Assert.Equal("Act01_02", PlayerLoop.activeScene);
		Assert.NotNull(Player.GetPlayerController());
		Assert.Same(SM.GetPlayerManage(), Player);
		PlayerCamera cam = SM.GetCameraController();
		Assert.Equal("PlayerCamera", cam.gameObject.tag);
		Assert.Same(SM.transform, cam.transform.parent);
		Assert.NotNull(SM.GetUIController());
		Assert.Contains("MainUIObj (Clone)/Canvas/PlayerInformation_Buttom/Money", Host.Screen());
		Vector3 first = Player.transform.position;
		Play(61, "1-61:W");
		Vector3 moved = Player.transform.position - first;
		Assert.True(new Vector2(moved.x, moved.z).magnitude > 1f, "W moved her by " + moved);
		// The keys are bound by default, the HUD's fast items show theirs; the attack key attacks (in the air: the level has no floor).
		Assert.DoesNotContain(new[] { Config.iKM_Attack, Config.iKM_Check, Config.iKM_Dodge, Config.iKM_Shot, Config.iKM_UseItem, Config.iKM_Discard }, k => k < 0);
		Assert.Contains("TextNum  text \"1\"", Host.Screen());
		Play(9, "4:Mouse0");
		Assert.Equal(PlayerController.Status.SkyAttack01, Player.GetPlayerStatus());
		SaveData.iDifficulty = -1;
		Assert.True(SaveData.Load(1));
		Assert.Equal(Defines.DIFFICULTY_NORMAL, SaveData.iDifficulty);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: Load Game lists the slots read on the title's thread; the chosen slot loads its level.
	// With it, what keeps an earlier game's state out: a stale SaveGameTime and treasure-box list.
	[Fact]
	public void LoadGameSwitchesToTheSlotsLevel()
	{
		Directory.CreateDirectory(DataPath + "/Save");
		SaveData.Load(1);   // an earlier run's slot list left the empty file
		SaveData.NewFile(1, Defines.DIFFICULTY_NORMAL);   // a game then saved in the second act
		SaveData.Load(1);
		SaveData.iLevelNumber = Defines.LEVEL_ACT_2;
		SaveData.iSavePointNumber = 0;
		SaveData.fGameTime = 1234f;
		SaveData.Save();
		SaveData.bSaveTreasureBox = new bool[] { true, true };   // boxes opened in another game this session
		PlayerPrefs.SetFloat("SaveGameTime", 5000f);            // left by that game's return to the title

		ToMenu();
		Press("Return");   // the menu starts on Load Game
		Frames(20);
		Assert.Equal("", SlotText(0, "TEmpty"));
		Assert.Equal("EMPTY", SlotText(1, "TEmpty"));
		Press("MouseCursorY=40");
		Press("Return");
		Assert.True(SystemUI.GetConfirmWindow().GetEnable());
		Frames(15);
		Press("KeyboardSelectUp=1");   // onto the confirm button
		Press("Return");
		Frames(120);
		Assert.Equal("Act02_01", PlayerLoop.activeScene);
		Assert.InRange(SaveData.fGameTime, 1234f, 1240f);   // the slot's time, running on
		Assert.Null(SaveData.bSaveTreasureBox);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: the save page's delete, confirmed, marks the slot's file deleted and the title's list forgets it.
	[Fact]
	public void DeletingASlotMarksTheFileAndTheTitleForgetsIt()
	{
		Directory.CreateDirectory(DataPath + "/Save");
		SaveData.Load(1);   // as in LoadGameSwitchesToTheSlotsLevel
		SaveData.NewFile(1, Defines.DIFFICULTY_NORMAL);

		ToMenu();
		Press("Return");
		Frames(20);
		Press("MouseCursorY=22");   // onto the first slot's delete button
		Press("Return");
		Assert.True(SystemUI.GetConfirmWindow().GetEnable());
		Frames(15);
		Press("KeyboardSelectUp=1");
		Press("Return");
		Assert.True(File.Exists(DataPath + "/Save/Save01.dat"));
		Assert.False(SaveData.Load(1));   // marked deleted
		Assert.Equal("EMPTY", SlotText(0, "TEmpty"));
		// The same press reaches the page under the window and closes it (its close button shares the
		// confirm button's spot); open it again from the title's list.
		Frames(30);
		Assert.False(SystemUI.GetSavePageEnable());
		Press("Return");
		Frames(20);
		Assert.True(SystemUI.GetSavePageEnable());
		Assert.Equal("EMPTY", SlotText(0, "TEmpty"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: Option, Game page, the language one step on (Japanese), Apply: the config file is written,
	// and the next start reads it back and applies it (Japanese logo, no first-run language choice).
	[Fact]
	public void OptionChangeIsSavedAndAppliedAtTheNextStart()
	{
		ToMenu();
		Press("KeyboardSelectDown=1");
		Press("Return");
		Assert.True(SystemUI.GetOptionMenuEnable());
		Frames(10);
		Press("Return");   // Game, the first entry
		Frames(10);
		for (int i = 0; i < 6; i++) Press("KeyboardSelectDown=1");   // down its rows to the language
		Press("KeyboardSelectRight=1");   // English to Japanese
		Assert.Equal((int)SystemLanguage.Japanese, Config.iSystemLanguage);
		Assert.Equal("LogoJp", TitleUI.FindChild("ILogo").GetComponent<Image>().sprite.name);
		Press("Backspace");   // back to the menu, up to Apply
		Press("KeyboardSelectUp=1");
		Press("Return");
		Assert.False(SystemUI.GetOptionMenuEnable());
		Assert.Empty(PlayerLoop.exceptions);

		Config.iSystemLanguage = -1;   // a new run on the same data folder
		Config.bIsSet = false;
		Host.Setup(DataPath);
		Load("Title");
		Frames(250);
		Assert.False(SystemUI.GetSelectLanguageEnable());
		Assert.Equal((int)SystemLanguage.Japanese, Config.iSystemLanguage);
		Assert.Equal("LogoJp", TitleUI.FindChild("ILogo").GetComponent<Image>().sprite.name);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: a first start plays the title music; Option, Audio, the keys down to the music's row and
	// one step on (10 round to 0) set its volume; down past the last row to Return, across to Default,
	// up to the voice's row, which still steps; Apply closes the options with them kept. No menu
	// sound asks for a clip its prefab lacks.
	[Fact]
	public void MusicVolumeIsChosenAndChangedWithTheKeys()
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		ToMenu();
		AudioSource music = Array.Find(PlayerLoop.SceneRoots(), g => g.name == "BGM").GetComponentsInChildren<BGM>()[0].GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.volume > 0f);
		Press("KeyboardSelectDown=1");
		Press("Return");
		Frames(10);
		for (int i = 0; i < 3; i++) Press("KeyboardSelectDown=1");   // Game to Audio
		Press("Return");
		Frames(10);
		Press("KeyboardSelectDown=1");   // the master volume's row to the music's
		Press("KeyboardSelectRight=1");
		Transform buttons = SystemUI.transform.FindChild("OptionMenu/Button");
		for (int i = 0; i < 3; i++) Press("KeyboardSelectDown=1");   // past the voice's row
		Assert.Equal(Pos(buttons, "BReturn"), SystemUI.GetCursorPos());
		Press("KeyboardSelectRight=1");
		Assert.Equal(Pos(buttons, "BDefault"), SystemUI.GetCursorPos());
		Press("KeyboardSelectUp=1");
		Press("KeyboardSelectRight=1");
		Assert.Equal(0, Config.iAudioVoice);
		Press("Backspace");   // back to Audio, down to Apply
		for (int i = 0; i < 3; i++) Press("KeyboardSelectDown=1");
		Press("Return");
		Console.SetOut(console);
		Assert.False(SystemUI.GetOptionMenuEnable());
		Assert.Equal(0, Config.iAudioBGM);
		Assert.Equal(0f, music.volume);
		Assert.DoesNotContain("音效停止索引錯誤", log.ToString());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: Option, Keyboard: a click inside the attack key's button, by the page's middle (where its page
	// button is not), asks for its key and K takes it; the pad's shoulder keys turn to the second page
	// and back; OK writes Config.dat, and the game's input answers K and no longer the left button.
	[Fact]
	public void AKeyIsReboundSavedAndAnswered()
	{
		ToMenu();
		Press("KeyboardSelectDown=1");
		Press("Return");
		Frames(10);
		for (int i = 0; i < 4; i++) Press("KeyboardSelectDown=1");   // Game to Keyboard
		Press("Return");
		Frames(10);
		Transform menu = SystemUI.transform.FindChild("OptionMenu");
		Click(Pos(menu, "Keyboard/ModifyKeyButton/Child4/Button") * 0.5f);   // Attack's inner quarter
		Frames(30);
		Press("K");
		Assert.Equal("K", menu.FindChild("Keyboard/ModifyKeyButton/Child4/Text").GetComponent<Text>().text);
		Frames(30);
		Press("JoystickButton5");
		Assert.True(menu.FindChild("Keyboard02").gameObject.activeSelf);
		Press("JoystickButton4");
		Assert.True(menu.FindChild("Keyboard").gameObject.activeSelf);
		Frames(30);
		Press("Backspace");   // back to the menu
		Click(Pos(menu, "Button/BApply"));
		Assert.False(SystemUI.GetOptionMenuEnable());

		Config.iKM_Attack = -1;
		Config.LoadConfig();
		Assert.Equal((int)KeyCode.K, Config.iKM_Attack);
		InputController input = new InputController();
		PlayerLoop.PressKey(KeyCode.Mouse0);
		Frames(1);
		Assert.False(input.GetAttack1KeyDown());
		PlayerLoop.PressKey(KeyCode.K);
		Frames(1);
		Assert.True(input.GetAttack1KeyDown());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: Staff opens the credits over the menu and its button closes them.
	[Fact]
	public void StaffOpensAndCloses()
	{
		ToMenu();
		Press("KeyboardSelectDown=1");
		Press("KeyboardSelectDown=1");
		Press("Return");
		Frames(30);
		Assert.Contains("Canvas/Staff/ITitle  text \"Credits\"", Host.Screen());
		Press("Return");   // the cursor is on its button
		Frames(60);
		Assert.DoesNotContain("Canvas/Staff", Host.Screen());
		Assert.Equal(Pos(TitleUI.FindChild("ButtonGroup01"), "BStaff"), Pos(TitleUI, "SelectBase"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: Quit ends the run.
	[Fact]
	public void QuitEndsTheRun()
	{
		ToMenu();
		Press("KeyboardSelectUp=1");
		Press("KeyboardSelectUp=1");   // Load Game, New Game, then round to Quit
		Assert.True(Play(60, "1:Return") < 60);
		Assert.True(Application.isQuitRequested);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The save page's page icons show the fixed shoulder keys that turn its pages.
	[Fact]
	public void SavePageTurnsWithTheShoulderKeysItShows()
	{
		ToMenu();
		Press("Return");
		Frames(20);
		Press("JoystickButton5");   // RB: a controller now, and the next page
		Assert.Equal("2 / 3", SystemUI.transform.FindChild("SavePage/TPageNumber").GetComponent<Text>().text);
		Frames(30);
		string screen = Host.Screen();
		Assert.Contains("SavePage/Button/BNextPage/Image  image XB_RB", screen);
		Assert.Contains("SavePage/Button/BPrePage/Image  image XB_LB", screen);
		Press("JoystickButton4");
		Assert.Equal("1 / 3", SystemUI.transform.FindChild("SavePage/TPageNumber").GetComponent<Text>().text);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Closing a menu over the level puts away the glass that opening it turned on.
	[Fact]
	public void ClosingThePauseMenuPutsAwayTheGlass()
	{
		Load("Act01_02");
		Frames(120);
		GameObject glass = GameObject.FindGameObjectWithTag("SystemUI").transform.FindChild("Canvas/Glass").gameObject;
		Press("Escape");
		Assert.True(glass.activeSelf);
		Frames(20);
		Press("Escape");
		Frames(60);
		Assert.False(glass.activeSelf);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The master volume (the Audio page's first switch) also sets the level's voices.
	[Fact]
	public void MasterVolumeSetsTheVoices()
	{
		Load("Act01_02");
		Frames(2);
		Config.iAudioVoice = 10;
		SystemUI.GetOptionMenu().AdjustGameSetting(3, new[] { 5, -1, -1, -1 });
		Assert.Equal(5, Config.iAudioAll);
		foreach (AudioSource voice in SM.Voice.GetComponents<AudioSource>())
			Assert.Equal(0.4f * 1f * 0.5f, voice.volume, 4);   // the default voice's level, voice 10, master 5
		Assert.Empty(PlayerLoop.exceptions);
	}

	// GameInput.GetKeyUp on a stick half or a trigger is a release only when it is back at rest.
	[Fact]
	public void AxisAndTriggerReleaseOnlyAtRest()
	{
		Load("Title");   // TitleManager reads the axes each frame
		PlayerLoop.SetAxis("AxisX", 0.9f);
		Frames(2);
		PlayerLoop.SetAxis("AxisX", 0.8f);   // eased off, still held
		Frames(1);
		Assert.False(GameInput.GetKeyUp(2012));
		PlayerLoop.SetAxis("AxisX", 0f);
		Frames(1);
		Assert.True(GameInput.GetKeyUp(2012));

		Config.iGameControllerType = 1;   // a trigger rests at -1
		PlayerLoop.SetAxis("Axis5PS4", 1f);
		Frames(2);
		PlayerLoop.SetAxis("Axis5PS4", 0.5f);
		Frames(1);
		Assert.False(GameInput.GetKeyUp(3051));
		PlayerLoop.SetAxis("Axis5PS4", -1f);
		Frames(1);
		Assert.True(GameInput.GetKeyUp(3051));
		Assert.Empty(PlayerLoop.exceptions);
	}
}
