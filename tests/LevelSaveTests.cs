using System.IO;
using UnityEngine;
using Xunit;

public class LevelSaveTests : TestGame
{
	static GameObject Obj(string name) { GameObject go = new GameObject(); go.name = name; return go; }

	// A slot written by the title's new game (its slot list first reads, so creates, the file),
	// and handed to the level as UISwitchScene does.
	void Slot(int iFile)
	{
		Directory.CreateDirectory(DataPath + "/Save");
		SaveData.Load(iFile);
		SaveData.NewFile(iFile, Defines.DIFFICULTY_NORMAL);
		PlayerPrefs.SetInt("SaveFileNumber", iFile);
	}

	// An effect prefab: EffectPool wants a ParticleSystem at its root.
	static GameObject Effect(string name)
	{
		GameObject go = Obj(name);
		go.AddComponent<ParticleSystem>();
		return go;
	}

	static void Press(KeyCode key) { Hold(key, 1); }

	// Active objects of that name in the scene (effect and soul copies are "<prefab> (Clone)").
	static int Active(string name)
	{
		int n = 0;
		foreach (GameObject root in PlayerLoop.SceneRoots())
			foreach (Transform t in root.GetComponentsInChildren<Transform>())
				if (t.name == name && t.gameObject.activeInHierarchy) n++;
		return n;
	}

	// A broken crate's HP, MP and money souls fly to the player and raise her HP (with the HUD's
	// heal highlight), MP and money. With it SoulSystem's rules: money souls are made, and a
	// multiple of 5 HP is not rounded up a step (20 is one soul of 20, not 25).
	[Fact]
	public void BrokenCratesSoulsReachThePlayer()
	{
		Load("Act01_02");
		Floor();
		CharacterBaseData data = Player.GetCharacterBaseData();
		data.HPLoss(50f);
		data.MPLoss(50f);

		GameObject crate = Obj("Crate");
		crate.tag = "AttackableObject";
		crate.transform.position = new Vector3(3f, 0f, 3f);
		crate.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
		DamageObject box = crate.AddComponent<DamageObject>();
		box.Type = AttackableObject.ObjectType.DamageObject;
		box.HP = 10f;
		box.DamageHP = 20;
		box.DamageMP = 8;
		box.DamageMoney = 8;
		box.Original = Obj("Original");
		box.Damage = Obj("Damage");
		box.Damage.AddComponent<BoxCollider>();
		box.InitData(SM);   // as SceneManager.Awake does for the scene's AttackableObjects
		AttackData blow = Obj("Slash").AddComponent<AttackData>();
		blow.g_fStrength = 20f;
		box.HitPhysical(blow);   // her sword's attack collision
		Assert.True(box.GetIsDamage());

		for (int i = 0; i < 900 && data.GetHP() == 50f; i++) Frames(1);
		Frames(1);
		Assert.Contains("HP_ValueLight  image", Host.Screen());   // the heal highlight
		Frames(180);
		Assert.Equal(70f, data.GetHP());
		Assert.Equal(58f, data.GetMP());
		Assert.Equal(8, Player.GetPlayerItem().GetMoney());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Absorb: with absorb learnt, a perfect dodge (inside the dodge clip's SetDodgeTime window) drops an
	// MP soul and plays the absorb. With it the phase-1 pulses of her fire ball and
	// lightning charge bullet: a dodged pulse plays no hit effect.
	[Fact]
	public void PerfectDodgeDropsAnMPSoulAndPlaysTheAbsorb()
	{
		Load("Act01_02");
		Floor();
		Player.SetAbsorbEnable(true);   // as the absorb book's pick-up does
		Frames(2);   // she stands on the floor
		Press(KeyCode.LeftShift);   // the dodge key; its clip opens the window
		Assert.Equal(PlayerController.Status.Dodge, Player.GetPlayerStatus());

		foreach (string name in new[] { "FireBall", "LightningChargeBullet" })
		{
			GameObject shot = Obj(name);
			shot.transform.position = Player.transform.position;
			shot.AddComponent<AttackData>();
			shot.AddComponent<AttackData>();
			GameObject hit = Obj(name + "Hit");
			hit.AddComponent<ParticleSystem>();
			if (name == "FireBall") shot.AddComponent<FireBallCollision>().g_CollisionEffect = hit;
			else shot.AddComponent<LightningChargeBulletCollision>().g_CollisionEffect = hit;
		}
		Frames(14);   // both first pulses, inside the 0.275 s window
		Assert.True(Player.GetIsDodgeTime());
		Assert.Equal(100f, Player.GetCharacterBaseData().GetHP());
		Assert.Equal(0, Active("FireBallHit (Clone)"));
		Assert.Equal(0, Active("LightningChargeBulletHit (Clone)"));
		Assert.Equal(1, Active("MPSoul_Small (Clone)"));   // one soul a dodge
		Assert.Equal(1, Active("Absorb (Clone)"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The check key at a save point saves, through SceneManager.GameSave, to the slot's file:
	// it then reads back that save point's number, and the HUD says so.
	[Fact]
	public void CheckKeyAtASavePointWritesTheSlot()
	{
		Slot(2);
		Load("Act01_02");
		Floor();
		GameObject point = Obj("SavePoint");
		point.tag = "PassiveEvent";
		point.layer = LayerMask.NameToLayer("PassiveEvent");
		point.transform.position = new Vector3(0f, 0f, 0.5f);
		point.AddComponent<BoxCollider>();
		SavePoint save = point.AddComponent<SavePoint>();
		save.EventType = PassiveEvent.PassiveEventType.SavePoint;
		SM.Save.AllSavePoint = new SavePoint[] { Obj("SavePoint0").AddComponent<SavePoint>(), save };

		Press(KeyCode.Q);   // the check key
		SaveData.iSavePointNumber = -1;
		Assert.True(SaveData.Load(2));
		Assert.Equal(1, SaveData.iSavePointNumber);
		Assert.Equal(Defines.LEVEL_ACT_1, SaveData.iLevelNumber);
		Assert.Contains("text \"" + SM.GetSystemUI().GetSystemUILanguage().GetPromptSaved() + "\"", Host.Screen());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The option key opens the pause menu and stops game time; Settings opens the options,
	// whose close resumes; Resume resumes; the menu's return to the title asks UIConfirmWindow, then
	// UISwitchScene loads the title with the slot's number in PlayerPrefs.
	[Fact]
	public void PauseMenuResumesOpensOptionsAndReturnsToTheTitle()
	{
		Slot(3);
		Load("Act01_02");
		Frames(5);
		SystemUIController ui = SM.GetSystemUI();

		Press(KeyCode.Escape);
		Assert.Equal(0f, SM.GetWorldDeltaTime());
		Assert.Equal(0f, SM.GetPlayerDeltaTime());
		Frames(10);
		Tap("KeyboardSelectDown");   // Settings
		Press(KeyCode.Return);
		Assert.True(ui.GetOptionMenuEnable());
		Frames(20);
		Press(KeyCode.Backspace);
		Frames(1);
		Assert.False(ui.GetOptionMenuEnable());
		Assert.True(SM.GetWorldDeltaTime() > 0f);

		Press(KeyCode.Escape);
		Assert.Equal(0f, SM.GetWorldDeltaTime());
		Frames(10);
		Press(KeyCode.Return);   // the cursor starts on Resume
		Frames(1);
		Assert.True(SM.GetWorldDeltaTime() > 0f);

		Press(KeyCode.Escape);
		Frames(10);
		Tap("KeyboardSelectDown");
		Tap("KeyboardSelectDown");   // back to the title
		Press(KeyCode.Return);
		Assert.True(ui.GetConfirmWindow().GetEnable());
		Frames(20);
		Tap("KeyboardSelectUp");   // from Cancel to Confirm
		Press(KeyCode.Return);
		Assert.True(ui.GetSwitchSceneEnable());
		Frames(120);
		Assert.Equal("Title", PlayerLoop.activeScene);
		Assert.Equal(3, PlayerPrefs.GetInt("SaveFileNumber"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// A level's ReloadSave zone switches, through UISwitchScene, to the slot's level, handing
	// over the file number and the play time in PlayerPrefs, which the new level's SaveSystem reads
	// (and clears): the time goes on from the played time, not from the file's.
	[Fact]
	public void SceneSwitchHandsTheFileAndPlayTimeToTheNextLevel()
	{
		Slot(4);   // the slot's level is Act01_02
		Load("Act02_01");
		Frames(120);
		float fPlayed = SaveData.fGameTime;
		Assert.True(fPlayed >= 2f);

		GameObject zone = Obj("ReloadSave");
		zone.transform.position = Player.transform.position;
		zone.AddComponent<BoxCollider>().isTrigger = true;
		zone.AddComponent<ReloadSave>().InitData(SM, SM.SEM);   // as SceneEventManager.InitData does
		Frames(1);
		Assert.True(SM.GetSystemUI().GetSwitchSceneEnable());
		Assert.Equal(4, PlayerPrefs.GetInt("SaveFileNumber"));
		Assert.InRange(PlayerPrefs.GetFloat("SaveGameTime"), fPlayed, fPlayed + 0.1f);

		Frames(120);
		Assert.Equal("Act01_02", PlayerLoop.activeScene);
		Assert.Equal(4, SaveData.iFileNumber);
		Assert.InRange(SaveData.fGameTime, fPlayed, fPlayed + 5f);
		Assert.Equal(0, PlayerPrefs.GetInt("SaveFileNumber"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// SceneManager: a script time scale is reset on the frame its timer reaches exactly 0 (before,
	// a timer that landed on 0 never counted down again and the slow motion stayed).
	[Fact]
	public void ScriptSlowMotionEndsWhenItsTimerReachesZero()
	{
		Load("Act01_02");
		SM.SetScriptTimeScele(0.5f, Time.deltaTime * 2f);   // a script step's slow motion for two frames
		Frames(1);
		Assert.Equal(0.5f, SM.GetWorldTimeScale());
		Frames(1);
		Assert.Equal(1f, SM.GetWorldTimeScale());
		Assert.Equal(Time.deltaTime, SM.GetPlayerDeltaTime());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// UIController: the HUD's prompt messages take all five slots in turn, so four prompts in a row
	// (three magics not learnt yet, no item to use) all stay on screen.
	[Fact]
	public void FourPromptsInARowAllStayOnScreen()
	{
		Slot(5);   // a new game: no magic learnt, an empty bag
		Load("Act01_02");
		Floor();
		Frames(2);
		foreach (KeyCode key in new[] { KeyCode.F2, KeyCode.F3, KeyCode.F4, KeyCode.E }) Press(key);   // the magics' fast keys, the use key
		SystemUILanguage text = SM.GetSystemUI().GetSystemUILanguage();
		string screen = Host.Screen();
		foreach (string prompt in new[] { text.GetPromptNoIce(), text.GetPromptNoFire(), text.GetPromptNoLightning(), text.GetPromptUseItemNull() })
			Assert.Contains("text \"" + prompt + "\"", screen);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// MoveController: standing over a ledge (the floor under her side, nothing under her centre)
	// nudges her off it, and she falls.
	[Fact]
	public void PlayerOverALedgeSlidesOff()
	{
		Load("Act01_02");
		Floor(0f);
		Player.transform.position = new Vector3(0.3f, 0f, 0f);
		Frames(30);
		Assert.True(Player.transform.position.x > 0.6f);
		Assert.True(Player.transform.position.y < -0.5f);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// AnimAttackCollision and CharacterData: an attack clip's range name that the character lacks,
	// or a missing character table, is logged and leaves the feature off instead of throwing.
	[Fact]
	public void MissingRangeNameOrTableIsLoggedNotThrown()
	{
		PlayerLoop.SetPlaceholderAbsent("AttackRange/NoSuchRange");
		Load("Act01_02");
		Player.OpenAttackCollision("NoSuchRange");   // the attack clip's event
		Frames(5);
		Assert.Empty(PlayerLoop.exceptions);

		CharacterData data = new CharacterData();
		data.Load("CharacterData/NoSuchCharacter");
		Assert.Equal(0f, data.GetRunSpeed());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// AnimAttackCollisionData: a range with charged-hit effects set but no pools (an enemy's: only the
	// player's ranges build them) updates without throwing; the player's lightning pool is one of the
	// scene's effects, so it takes the world time scale.
	[Fact]
	public void AttackRangeEffectPools()
	{
		Load("Act01_02");
		AnimAttackCollisionData enemy = Obj("Claw").AddComponent<AnimAttackCollisionData>();
		enemy.g_CollisionEffectObj = Effect("ClawHit");
		enemy.g_IceCollisionObj = Effect("IceHit");
		enemy.InitData(SM);   // as AnimAttackCollision.Start does for each range
		AnimAttackCollisionData sword = Obj("Slash").AddComponent<AnimAttackCollisionData>();
		sword.g_Player = Player;
		sword.g_CollisionEffectObj = Effect("SlashHit");
		sword.g_LightningCollisionObj = Effect("LightningHit");
		sword.InitData(SM);
		Frames(2);
		Assert.Empty(PlayerLoop.exceptions);

		SM.SetWorldTimeScale(0.5f);
		sword.g_LightningPool.NewUse(Vector3.zero, Quaternion.identity);
		Assert.Equal(0.5f, sword.g_LightningPool.GetGO().GetComponent<ParticleSystem>().main.simulationSpeed);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// PlayerEffectPlay: switching magic plays that magic's switch effect.
	[Fact]
	public void SwitchingMagicPlaysItsSwitchEffect()
	{
		Load("Act01_02");
		Press(KeyCode.F2);   // the ice magic's fast key
		Assert.Equal(PlayerEffectPlay.Magic.Ice, Player.GetMagicType());
		Assert.Equal(1, Active("SwitchIceMagic (Clone)"));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// InputController: a key dash only holds while she moves at 0.4 or more (before, it also set the
	// stick's double-dash flag, which holds at any speed): a press while standing still is dropped, so
	// the run that follows is at run speed; a press while running dashes.
	[Fact]
	public void DashKeyPressedStandingDoesNotDashTheNextRun()
	{
		Load("Act01_02");
		Floor();
		Frames(2);
		PlayerLoop.PressKey(KeyCode.W);
		Frames(60);
		float fRun = Player.GetInput().GetMoveSpeed();
		PlayerLoop.ReleaseKey(KeyCode.W);
		Frames(60);

		Press(KeyCode.LeftControl);   // the dash key
		Frames(10);
		PlayerLoop.PressKey(KeyCode.W);
		Frames(60);
		Assert.Equal(fRun, Player.GetInput().GetMoveSpeed());
		Press(KeyCode.LeftControl);   // pressed while running, it dashes
		PlayerLoop.PressKey(KeyCode.W);
		Frames(60);
		Assert.True(Player.GetInput().GetMoveSpeed() > fRun);
		PlayerLoop.ReleaseKey(KeyCode.W);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// AutoLock: enemies that leave her 10 m auto-lock radius in the same frame all leave the list
	// (before, the one after each removed entry was skipped), so her next attack, with no enemy near,
	// keeps her facing instead of turning to the far one.
	[Fact]
	public void EnemiesLeavingTogetherAreAllDroppedFromTheAutoLock()
	{
		Load("Act01_02");
		Floor();
		GameObject[] enemies = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			enemies[i] = Obj("Enemy" + i);
			enemies[i].tag = "Enemy";
			enemies[i].layer = LayerMask.NameToLayer("Character");
			enemies[i].AddComponent<BoxCollider>();
			enemies[i].transform.position = new Vector3(i * 2f - 1f, 0f, 4f);
		}
		Frames(2);
		enemies[0].transform.position = new Vector3(-15f, 0f, 26f);
		enemies[1].transform.position = new Vector3(15f, 0f, 26f);   // 30 m off, 30 degrees to her right
		Frames(1);
		Press(KeyCode.Mouse0);
		Assert.Equal(PlayerController.Status.Attack01_01, Player.GetPlayerStatus());
		Frames(10);
		Assert.True(Vector3.Angle(Vector3.forward, Player.transform.forward) < 1f);
		Assert.Empty(PlayerLoop.exceptions);
	}
}
