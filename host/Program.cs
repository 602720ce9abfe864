// The start: a short console program that does Unity's part for the game's scripts on the Unity
// stand-in. It sets the data folder, says which root script each scene has, which tags the scripts
// search for and what else a placeholder can't guess (Setup), loads the Title scene, runs frames
// with the timed input given on its command line, and at the end prints the "screen" (the
// stand-in's renderer). Nothing else. It exits with 1, printing their count, if a script threw.
//   dotnet run --project host -- [--data DIR] [--frames N] [--print-at F,F...] INPUT...
//   INPUT: F:Key (KeyCode held on frame F), F-G:Key (held from frame F to G),
//          F:Axis=v or F-G:Axis=v (an Input Manager axis or button by name, e.g. KeyboardSelectDown=1)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	// The level scenes (SaveData.LevelNumberToSceneName) have SceneManager as root.
	public static readonly string[] Levels = { "Act01_02", "Act02_01" };

	// Clears the stand-in and sets up what Unity's project holds: scenes, their root scripts, tags,
	// and the few layout facts of the unwritten scenes that the scripts rely on.
	public static void Setup(string dataPath)
	{
		PlayerLoop.Reset();
		Directory.CreateDirectory(dataPath);
		Application.dataPath = dataPath;
		PlayerLoop.SetPlaceholderTag("SystemUIObj", "SystemUI");
		PlayerLoop.SetPlaceholderTag("CameraObj", "PlayerCamera");
		PlayerLoop.SetPlaceholderTag("PlayerObj", "Player");
		PlayerLoop.SetPlaceholderTag("MainUIObj", "MainUI");
		PlayerLoop.SetPlaceholderTag("Item/Item_*", "Item");
		// The game scripts the prefabs hold where the scripts look them up ("Name/*": on anything under it);
		// a placeholder holds no other. The system UI (TitleManager.Start, SceneManager.Awake: Canvas's
		// SystemUIController; its InitData: its menus; theirs: their buttons, pages, switches, key buttons
		// and save fields), the title's buttons (TitleUIController.InitData), the HUD (SceneManager.Awake,
		// UIController.InitData):
		PlayerLoop.SetPlaceholderScripts("SystemUIObj/*", typeof(SystemUIController), typeof(SystemUISoundEffect), typeof(ControllerImage),
			typeof(UIPrompt), typeof(UIPauseMenu), typeof(UIDeadMenu), typeof(UIScriptMenu), typeof(UIPassiveEventPrompt), typeof(UIStaff),
			typeof(UIConfirmWindow), typeof(UIOptionMenu), typeof(UI_Save), typeof(UISelectDifficult), typeof(UISelectLanguage), typeof(UISwitchScene),
			typeof(UIOptionPage), typeof(UISwitchButton), typeof(UIModifyKeyButton), typeof(UI_SaveField), typeof(UIButton));
		PlayerLoop.SetPlaceholderScripts("TitleUI/*", typeof(UIButton));
		PlayerLoop.SetPlaceholderScripts("MainUIObj/*", typeof(UIController), typeof(UIElementSprite), typeof(UIItemSprite), typeof(UIItem), typeof(UIJumpNumber), typeof(UINumberSprite));
		// The player and her camera (SceneManager.Awake, PlayerController.InitData); her attack zones' below (AttackZones):
		PlayerLoop.SetPlaceholderScripts("PlayerObj", typeof(WizardGirlManage), typeof(CharacterBaseData), typeof(PlayerMagicData), typeof(PlayerSound));
		PlayerLoop.SetPlaceholderScripts("CameraObj", typeof(PlayerCamera));
		// Sound prefabs, copied under the scene's Sound, SystemUISE and the enemies (PlayerSound.InitData,
		// SystemUISoundEffect.InitData, GhostCEffectPlay and BossAct01EffectPlay.InitData: Common.GetSoundEffectOfPrefabs):
		foreach (string root in new[] { "Sound/*", "SystemUISE/*", "GhostC/*", "GhostC_B/*", "BossAct01/*" })
			PlayerLoop.SetPlaceholderScripts(root, typeof(SoundEffect));
		// and the props whose sound AttackableObject.InitData copies (TreasureBox.SetOpen, SwitchDevice.InitData: g_SE):
		PlayerLoop.SetPlaceholderScripts("TreasureBox", typeof(SoundEffect));
		PlayerLoop.SetPlaceholderScripts("Switch", typeof(SoundEffect));
		// The music (SceneBGMController.InitData), the items (ItemPool.Initail), the souls (SoulSystem.CreateSoul, CreateEventSoul):
		PlayerLoop.SetPlaceholderScripts("BGMObject0", typeof(BGM));
		PlayerLoop.SetPlaceholderScripts("DeathBGM", typeof(BGM));
		PlayerLoop.SetPlaceholderScripts("Item_*", typeof(Item));
		foreach (string soul in new[] { "HPSoul_*", "MPSoul_*", "MoneySoul_*", "EventSoul" })
			PlayerLoop.SetPlaceholderScripts(soul, typeof(Soul));
		// The player's magic (PlayerEffectPlay.InitData, ShotNull, ShotFire, ShotICE, PlayAbsorb):
		foreach (string bullet in new[] { "Lightning_Bullet", "Lightning_Bullet02", "Lightning_Bullet03" })
		{
			PlayerLoop.SetPlaceholderScripts(bullet, typeof(LightningBullet), typeof(AttackData));
			PlayerLoop.SetPlaceholderField(bullet + " (Clone)", "Loop", false);   // a shot's bolt, hidden until fired (LightningBullet.Start: NewUse(..., Loop, 0f))
		}
		PlayerLoop.SetPlaceholderScripts("Lightning_FloorAim", typeof(LightningFloorAim));
		foreach (string bullet in new[] { "Null_ShotBullet", "ICE_ShotBullet", "Fire_ShotBullet" })
			PlayerLoop.SetPlaceholderScripts(bullet, typeof(TargetLine), typeof(AttackData));
		PlayerLoop.SetPlaceholderScripts("Absorb", typeof(Absorb));
		// GhostB's magic bullet (GhostBEffectPlay.Update, TargetLine.Start), an enemy's shot (TargetLine.Update: g_OwnTag):
		PlayerLoop.SetPlaceholderScripts("GhostB_Song01Bullet", typeof(TargetLine), typeof(AttackData));
		PlayerLoop.SetPlaceholderField("GhostB_Song01Bullet (Clone)", "g_OwnTag", "Enemy");
		// GhostC_B's spit (GhostCEffectPlay.PlaySpitEffect, TargetArc.Start):
		PlayerLoop.SetPlaceholderScripts("GhostC_SpitBullet", typeof(TargetArc), typeof(AttackData));
		// Each enemy prefab, as a level scene places it (a root object of its name, EnemysManage.InitData
		// finds it by its tag): its NPCManage, which builds its AI (NPCManage.InitData: g_sAICharacter),
		// their data (AI_NPC.Start), its effects (AI_GhostA/B/C.Start, AI_Boss_Act01.Start) and its
		// bones (Enemy); its effects' prefabs (GhostAEffectPlay.PlayComboA01 .. SetTimeScale,
		// BossAct01EffectPlay.PlayAttack01 .. SetTimeScale: Evaporating01 and the sword wave's scripts);
		// the boss's birth effect (BossAct01EffectPlay.PlayBirth) and a switch device's crystal (AttackableObject.InitData):
		Enemy("GhostA", NPCManage.AIType.GhostA, typeof(GhostAEffectPlay), "Eye", "Bone_Head", "Bone_Spine2", "Bip001");
		Enemy("GhostB", NPCManage.AIType.GhostB, typeof(GhostBEffectPlay), "Eye", "Bip001 Head", "Bip001");
		Enemy("GhostC", NPCManage.AIType.GhostC, typeof(GhostCEffectPlay), "Eye", "Bone003", "Bone008", "ShotPoint");
		Enemy("GhostC_B", NPCManage.AIType.GhostC_B, typeof(GhostCEffectPlay), "Eye", "Bone003", "Bone008", "ShotPoint");
		Enemy("BossAct01", NPCManage.AIType.BossAct01, typeof(BossAct01EffectPlay), "Eye", "Bip001 Head", "Bip001 Spine", "Bone_Shoulder_R01", "Bone_Shoulder_L01",
			"Bip001 R Forearm", "Bip001 L Forearm", "Bip001 L Hand", "Bip001 R Hand", "Bone004", "Bone006",
			"EyeEffect", "BodyEffect", "ShieldEffect", "WeaponEffect", "WeaponChargeEffect", "WeaponEffectSecond", "EffectLight");
		PlayerLoop.SetPlaceholderArray("g_LockPosition", 1);
		PlayerLoop.SetPlaceholderScripts("GhostA_*", typeof(Evaporating01));
		PlayerLoop.SetPlaceholderScripts("GhostA_Rotate", typeof(GhostAAttackRotate));
		// GhostA's splash pieces (GhostAEffectPlay.Update: GhostAAttackSplash02, BoxRangeCollision) each
		// strike as a box dropped from 4 m onto its spot, a 2 m square, of a ghost's strength.
		PlayerLoop.SetPlaceholderScripts("GhostA_Splash02", typeof(GhostAAttackSplash02), typeof(BoxRangeCollision), typeof(AttackData));
		PlayerLoop.SetPlaceholderField("GhostA_Splash02 (Clone)", "BoxCollisionCenter", new Vector3(0f, 4f, 0f));
		PlayerLoop.SetPlaceholderField("GhostA_Splash02 (Clone)", "BoxCollisionSize", new Vector3(1f, 0.1f, 1f));
		PlayerLoop.SetPlaceholderField("GhostA_Splash02 (Clone)", "MoveDirection", Vector3.down);
		PlayerLoop.SetPlaceholderField("GhostA_Splash02 (Clone)", "CollisionLength", 4f);
		PlayerLoop.SetPlaceholderField("GhostA_Splash02 (Clone)", "g_fStrength", 10f);
		PlayerLoop.SetPlaceholderScripts("Effect_BossAct01_*", typeof(Evaporating01));
		PlayerLoop.SetPlaceholderScripts("Effect_BossAct01_AttackSwordEnergy02", typeof(BossAct01_AttackSwordEnergy), typeof(AttackData));
		PlayerLoop.SetPlaceholderScripts("Effect_BossAct01_Birth", typeof(Eff_BossAct01_Birth));
		PlayerLoop.SetPlaceholderScripts("Original", typeof(ReplyManaAdrift));
		// What a placeholder can't guess, each read off the lines named. Title and system UI:
		// the option pages (UIOptionMenu.InitData g_Page[0..9], built by UIOptionPage.InitData). Pages
		// 0-3 hold switches, as many as UIOptionPage.SetValue sets (and AdjustGameSetting reads), and
		// no page-change "Button" (only pages 4-9 come in pairs, UIOptionMenu.Submit; with no key
		// buttons it would read g_ModifyKey[4]). Pages 4-9 hold key buttons, as many as SetValue sets,
		// and no switches (GetValue would hand DefaultConfig their empty array).
		// The switches are named by their index: a left/right on one parses its name (UIOptionMenu
		// Update: int.Parse(g_SelectIng.transform.parent.name)).
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Game/SwitchButton", Indices(7));    // SetValue case 0: g_Switch[6]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Video/SwitchButton", Indices(4));   // case 1: g_Switch[3]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Camera/SwitchButton", Indices(7));  // case 2: g_Switch[6]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Audio/SwitchButton", Indices(4));   // case 3: g_Switch[3]
		// The Game page's last switch is the language (SetValue case 0 gives g_Switch[6] 0-3; UISwitchButton.InitData: SwitchType.Language lists 4).
		PlayerLoop.SetPlaceholderField("OptionMenu/Game/SwitchButton/6", "Type", UISwitchButton.SwitchType.Language);
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Keyboard/ModifyKeyButton", 16);     // case 4: g_ModifyKey[15], "16 buttons"
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Contorller/ModifyKeyButton", 17);   // case 5: g_ModifyKey[16]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Keyboard02/ModifyKeyButton", 16);   // case 6: g_ModifyKey[15]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/Controller02/ModifyKeyButton", 16); // case 7: g_ModifyKey[15]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/PS4_1/ModifyKeyButton", 17);        // case 8: g_ModifyKey[16]
		PlayerLoop.SetPlaceholderChildren("OptionMenu/PS4_2/ModifyKeyButton", 16);        // case 9: g_ModifyKey[15]
		foreach (string page in new[] { "Game", "Video", "Camera", "Audio" })
			PlayerLoop.SetPlaceholderAbsent("OptionMenu/" + page + "/Button");
		foreach (string page in new[] { "Keyboard", "Contorller", "Keyboard02", "Controller02", "PS4_1", "PS4_2" })
			PlayerLoop.SetPlaceholderAbsent("OptionMenu/" + page + "/SwitchButton");
		// A key page's page button sits beside the column its links span, apart from the key buttons
		// (UIOptionPage.InitData: its side picks them; GetIsCursorOn tests it after them): a first page's
		// beside the right column, its Button holding R and not L, so the pad's next-page key turns it
		// (GetChangePagePos: 1; UIOptionMenu.Update: 4 > 6, 5 > 7, 8 > 9); a second page's beside the left,
		// its Button holding L (0: the previous-page key turns it back).
		foreach (string page in new[] { "Keyboard", "Contorller", "PS4_1" })
		{
			PlayerLoop.SetPlaceholderField("OptionMenu/" + page + "/Button/ChangePage", "localPosition", new Vector3(200f, 0f, 0f));
			PlayerLoop.SetPlaceholderAbsent("OptionMenu/" + page + "/Button/L");
		}
		foreach (string page in new[] { "Keyboard02", "Controller02", "PS4_2" })
			PlayerLoop.SetPlaceholderField("OptionMenu/" + page + "/Button/ChangePage", "localPosition", new Vector3(-200f, 0f, 0f));
		// With no config file the key bindings are read off the key buttons' inspector settings
		// (UIOptionMenu.InitData: DefaultConfig; UIModifyKeyButton.SetDefault reads InputMode and its
		// key). The keyboard pages' buttons (SetValue cases 4 and 6: Move Forward, Back, Left, Right,
		// Attack, Aim, Shot, Switch, Dash, Reset Camera, Jump, Dodge, Charge, Check, Use Item, Discard;
		// Walk, Item Left, Item Right, the four magics, an unread one, the eight fast items) take
		// ControllerImage.KMDefaultID in its order; the fast items take the number keys, whose digit
		// the HUD shows (UIController.GetItemFastKeyText). The controllers' second pages (cases 7 and
		// 9: move, camera, menu and cursor directions) take their enums' named directions in order.
		ControllerImage.KMDefaultID[] keyboard02 = { ControllerImage.KMDefaultID.Alt, ControllerImage.KMDefaultID.MouseWheelUp, ControllerImage.KMDefaultID.MouseWheelDown,
			ControllerImage.KMDefaultID.F1, ControllerImage.KMDefaultID.F2, ControllerImage.KMDefaultID.F3, ControllerImage.KMDefaultID.F4, ControllerImage.KMDefaultID.F5 };
		for (int i = 0; i < 16; i++)
		{
			foreach (string page in new[] { "Keyboard", "Keyboard02" })
				PlayerLoop.SetPlaceholderField("OptionMenu/" + page + "/ModifyKeyButton/Child" + i, "InputMode", UIModifyKeyButton.InputType.Keyboard);
			PlayerLoop.SetPlaceholderField("OptionMenu/Keyboard/ModifyKeyButton/Child" + i, "KMKey", (ControllerImage.KMDefaultID)i);
			PlayerLoop.SetPlaceholderField("OptionMenu/Keyboard02/ModifyKeyButton/Child" + i, "KMKey", i < 8 ? keyboard02[i] : ControllerImage.KMDefaultID.Alpha1 + (i - 8));
			PlayerLoop.SetPlaceholderField("OptionMenu/Controller02/ModifyKeyButton/Child" + i, "XBKey", ControllerImage.XBKeyID.XB_MoveFront + i);
			PlayerLoop.SetPlaceholderField("OptionMenu/PS4_2/ModifyKeyButton/Child" + i, "InputMode", UIModifyKeyButton.InputType.PS4);
			PlayerLoop.SetPlaceholderField("OptionMenu/PS4_2/ModifyKeyButton/Child" + i, "PS4Key", ControllerImage.PS4KeyID.PS4_MoveFront + i);
		}
		PlayerLoop.SetPlaceholderChildren("Staff/Text", 9);     // UIStaff.UpdateLanguage: g_TJob[8], "at least nine Text children"
		PlayerLoop.SetPlaceholderArray("BGMObject", 1);         // TitleManager.PlayTitleBGM: BGM.PlayBGM(0); with none g_Music stays null
		// Every sound prefab's clips, one length for all (the key is the field's name, not the prefab's): the
		// most any caller plays, the menus' window sounds (SystemUISoundEffect.PlayWindowSE: g_WinSE.Play(9));
		// SoundEffect.Play logs a clip index past Sound.Length and plays nothing, PlayRandom picks among them.
		PlayerLoop.SetPlaceholderArray("Sound", 10);
		PlayerLoop.SetPlaceholderArray("Place", 3);             // UI_SaveField.UpdateSaveField: g_Save.Place[0] (Act 1) .. [2]
		// Menus whose buttons are a column, as their Up/Down links chain them, so that the cursor on
		// one is on no other: TitleUIController.InitData, UISelectLanguage.InitData (a ring),
		// UISelectDifficult.InitData (a ring).
		PlayerLoop.SetPlaceholderColumn("TitleUI/ButtonGroup01", "BNewGame", "BLoadGame", "BOption", "BStaff", "BQuit");
		PlayerLoop.SetPlaceholderColumn("Canvas/SelectLanguage", "BTraditionalChinese", "BSimplifiedChinese", "BEnglish", "BJapanese");
		PlayerLoop.SetPlaceholderColumn("SelectDifficult/Button", "BEasy", "BNormal", "BHard", "BReture");
		PlayerLoop.SetPlaceholderColumn("OptionMenu/Button", "BGame", "BVideo", "BCamera", "BAudio", "BKeyboard", "BController", "BApply");   // UIOptionMenu.InitData: g_BMenu[0].SetUpButton(g_BApply) ...
		// The option pages' own buttons, in the same "Button" as the menu column, below it and the pages' rows,
		// as their links lay them out (UIButton.InitData reads the place into g_Rect; UIOptionMenu.CursorOn
		// tests them after the column): Default over the left column (UpdatePageButton: g_BDefault's up and
		// down, g_PageLastLB and g_PageFirstLB), Return beside it over the right, the page buttons under
		// them (InitData: g_BPrePage.SetUpButton(g_BDefault), g_BNextPage.SetUpButton(g_BReturn)).
		PlayerLoop.SetPlaceholderField("OptionMenu/Button/BDefault", "localPosition", new Vector3(-50f, -500f, 0f));
		PlayerLoop.SetPlaceholderField("OptionMenu/Button/BReturn", "localPosition", new Vector3(50f, -500f, 0f));
		PlayerLoop.SetPlaceholderField("OptionMenu/Button/BPrePage", "localPosition", new Vector3(-50f, -600f, 0f));
		PlayerLoop.SetPlaceholderField("OptionMenu/Button/BNextPage", "localPosition", new Vector3(50f, -600f, 0f));
		PlayerLoop.SetPlaceholderColumn("Canvas/PauseMenu", "X", "Settings", "Menu");      // UIPauseMenu.InitData: g_X.SetUpButton(g_Menu) ... (a ring)
		PlayerLoop.SetPlaceholderColumn("DeadMenu", "BReSave", "BMenu");                   // UIDeadMenu.InitData: g_BReSave.SetUpButton(g_BMenu) ...
		PlayerLoop.SetPlaceholderColumn("ScriptMenu", "BReturn", "Settings", "BSkip");     // UIScriptMenu.InitData: g_BRetrun.SetUpButton(g_BSkip) ... (a ring)
		// A save slot's delete button sits below its row, not on it: UI_SaveField.CursorOn tests the
		// row (g_Rect, centred on Base) and the delete button (g_BDelete.GetIsCursorOn) apart.
		for (int i = 0; i < 9; i++)
			PlayerLoop.SetPlaceholderColumn("SaveFieldRoot/0" + i, "Base", "BDelete");   // UI_Save.InitData: g_SaveField[0..8]
		// Levels: what the player's scripts search for anywhere under her (Common.FindChild), and the HUD.
		PlayerLoop.SetPlaceholderChildren("PlayerObj",
			"WizardGirl_Face_Mesh",   // DisplayController.Start, PlayerMaterial.Start
			"WizardGirl_Face",        // AnimatorController.Start (its Animator)
			"X-WeaponTrail", "X-WeaponTrail02", "X-WeaponTrail03", "X-WeaponTrail04",   // PlayerEffectPlay.Start
			"WizardGirl_Weapon",      // PlayerMaterial.Start
			"FirePoint",              // PlayerEffectPlay.Start; its Update follows it every frame
			"ItemEffectPoint",        // PlayerEffectPlay.Start; PlayItemSuccess plays there when an item is used
			"Bip001 R Hand",          // PlayerItem.Start: the hand items; DiscardItemSuccess and BeHit drop items there
			"IK", "HeadDirect");      // IKController.Start; its Update uses both every frame
		// The player prefab: on the Character layer, which the souls' ray (Soul.Update: 1 << 9) and the
		// enemies' sight (AI_NPC.FindPlayer) look for; her controller's centre a metre up, her feet at
		// her origin (WizardGirlManage.Update: g_PlayerCenter.localPosition; kept by CCController.Start).
		PlayerLoop.SetPlaceholderLayer("PlayerObj", LayerMask.NameToLayer("Character"));
		PlayerLoop.SetPlaceholderField("PlayerObj (Clone)", "center", new Vector3(0f, 1f, 0f));
		// The soul prefabs (SoulSystem.Start: Effect/Soul/...): each one's type, and what it gives,
		// one unit of SoulSystem.CreateSoul's split, which Soul.Update hands to SetReceiveSoul(SoulType, Quality).
		string[] sizes = { "Small", "Medium", "Big" };
		float[][] units = { new[] { 5f, 20f, 80f }, new[] { 2f, 8f, 32f }, new[] { 2f, 8f, 32f } };
		SoulSystem.SoulType[] types = { SoulSystem.SoulType.HP, SoulSystem.SoulType.MP, SoulSystem.SoulType.Money };
		for (int k = 0; k < 3; k++)
			for (int i = 0; i < 3; i++)
			{
				string soul = types[k] + "Soul_" + sizes[i] + " (Clone)";
				PlayerLoop.SetPlaceholderField(soul, "SoulType", types[k]);
				PlayerLoop.SetPlaceholderField(soul, "Quality", units[k][i]);
			}
		// Her prefab's CharacterBaseData: SP comes back at 20% a second, MP only from souls
		// (PlayerController.Update: g_fSPRecovery, g_fMPRecovery; Easy raises both to 30, SceneManager.Start).
		PlayerLoop.SetPlaceholderField("PlayerObj (Clone)", "g_fMPRecovery", 0f);
		PlayerLoop.SetPlaceholderField("PlayerObj (Clone)", "g_fSPRecovery", 20f);
		// Her attack zones, one an attack state, named after it: a hit box a metre up and 0.8 m ahead, of
		// strength 20; the attack clip's event opens its zone (WizardGirlManage.OpenAttackCollision), a third of the way in.
		AttackZones("PlayerObj (Clone)", AnimAttackCollisionData.OwnTag.Player, 0.8f, 0.3f, 20f, 0.15f, "Attack01_01", "Attack01_02", "Attack01_03", "DashAttack", "SkyAttack01");
		// Her other clips' events (the states PlayerController and AnimatorController play): the
		// pick-up takes the item (AniPickUp), the discard drops it (DiscardItem), a dodge opens its
		// perfect-dodge window at its start (SetDodgeTime).
		PlayerLoop.SetAnimationEvent("PlayerObj", "PickUp", 0.3f, "AniPickUp");
		PlayerLoop.SetAnimationEvent("PlayerObj", "DiscardItem", 0.3f, "DiscardItem");
		PlayerLoop.SetAnimationEvent("PlayerObj", "DodgeForward", 0f, "SetDodgeTime");
		PlayerLoop.SetAnimationEvent("PlayerObj", "DodgeBack", 0f, "SetDodgeTime");
		// Using an item is a blend (AnimatorController.SetUseItem: fUseItem), whose clip takes the item
		// out as the blend rises: its model shows in her hand with the using sound (ShowHandItem).
		PlayerLoop.SetAnimationEvent("PlayerObj", "fUseItem", 0.2f, "ShowHandItem");
		PlayerLoop.SetPlaceholderField("ItemUseing (Clone)", "Loop", true);   // the using sound loops while it fades (PlayerSound.Update: "Item-use loop")
		// The enemies' attack clips open the zone named after them (NPCManage.OpenAttackCollision:
		// AI_GhostA.FAttackStart, AI_GhostC.FightStatusInit, AI_GhostC_B.InitFightingType,
		// AI_Boss_Act01.InitFightStatus), half a second in: a ghost's a 2 m hit box a metre up and ahead,
		// of strength 10; the boss's a 4 m box 3 m ahead (it swings from AttackRadiusNear to Far), of strength 20.
		AttackZones("GhostA", AnimAttackCollisionData.OwnTag.Enemy, 1.5f, 1f, 10f, 0.5f, "AttackComboA01", "AttackComboA02", "AttackComboA03", "AttackPress", "AttackSlap", "AttackRotate",
			"AttackSplash", "AttackRun", "AttackLeftBack", "AttackRightBack");
		// GhostA's back attacks strike behind it, on the side it found her (AI_GhostA.FWatch).
		PlayerLoop.SetPlaceholderField("GhostA/AttackRange/AttackLeftBack/Child0", "localPosition", new Vector3(-1f, 1f, -1f));
		PlayerLoop.SetPlaceholderField("GhostA/AttackRange/AttackRightBack/Child0", "localPosition", new Vector3(1f, 1f, -1f));
		AttackZones("GhostC", AnimAttackCollisionData.OwnTag.Enemy, 1.5f, 1f, 10f, 0.5f, "AttackBite", "AttackRunBite01", "AttackRunBite02");
		AttackZones("GhostC_B", AnimAttackCollisionData.OwnTag.Enemy, 1.5f, 1f, 10f, 0.5f, "AttackBite");
		AttackZones("BossAct01", AnimAttackCollisionData.OwnTag.Enemy, 3f, 2f, 20f, 0.5f, "Attack01", "Attack02", "Attack03", "Attack04", "AttackAssault",
			"AttackShield", "AttackSwordEnergy", "AttackSkill01", "AttackSkill01_02", "AttackDashRotate01", "AttackDashRotate02", "AttackDashRotate03");
		// Their effect events, on the attack state each one's name gives, with its zone: GhostA's
		// (GhostAEffectPlay), GhostC's and GhostC_B's bite (GhostCEffectPlay),
		// the boss's (BossAct01EffectPlay; the sword waves of Attack01-04 fly in its second mode). The
		// assault's effect its AI plays itself (AI_Boss_Act01.AttackAssault); the others name no state.
		string[][] effects = {
			new[] { "GhostA", "AttackComboA01 PlayComboA01", "AttackComboA02 PlayComboA02", "AttackComboA03 PlayComboA03",
				"AttackRotate RotateAttack", "AttackSlap SlapAttack", "AttackPress PressAttack", "AttackRun RunAttackEffect",
				"AttackSplash PlaySplash02", "AttackRightBack RightBack", "AttackLeftBack LeftBack" },
			new[] { "GhostC", "AttackBite PlayBit" },
			new[] { "GhostC_B", "AttackBite PlayBit" },
			new[] { "BossAct01", "Attack01 PlayAttack01", "Attack01 PlayAttack01Energy", "Attack02 PlayAttack02", "Attack02 PlayAttack02Energy",
				"Attack03 PlayAttack03", "Attack03 PlayAttack03Energy", "Attack03 PlaySESwingAttack03", "Attack04 PlayAttack04", "Attack04 PlayAttack04Energy",
				"Attack04 PlaySEAttack04Collision", "AttackAssault PlaySEAttackAssault", "AttackShield PlayAttackShield", "AttackSwordEnergy PlayAttackSwordEnergy01",
				"AttackSwordEnergy PlayAttackSwordEnergy02", "AttackSkill01 PlayAttackSkill01_01", "AttackSkill01 PlaySESkill01",
				"AttackDashRotate01 PlayAttackDashRotate", "AttackDashRotate02 PlayAttackDashRotate02" },
		};
		foreach (string[] enemy in effects)
			for (int i = 1; i < enemy.Length; i++)
			{
				string[] stateAndMethod = enemy[i].Split(' ');
				PlayerLoop.SetAnimationEvent(enemy[0], stateAndMethod[0], 0.5f, stateAndMethod[1]);
			}
		// GhostC_B spits a second in, once it has turned to where it saw her (AI_GhostC_B.FSpit: UpdateTarget).
		PlayerLoop.SetAnimationEvent("GhostC_B", "AttackSpit", 1f, "PlaySpit");
		PlayerLoop.SetAnimationEvent("GhostC_B", "AttackSpit", 1f, "PlaySpitEffect");
		// The item prefabs (ItemPool.Initail: Resources.Load("Item/Item_*")): on the PassiveEvent layer
		// with a trigger collider, which CheckPassiveEvent.FindPassiveEvent finds, an Item event.
		foreach (string item in new[] { "HPCure", "MPCure", "HPMaxAdd", "MPMaxAdd", "SPMaxAdd", "BagMaxAdd", "Skill" })
		{
			PlayerLoop.SetPlaceholderLayer("Item_" + item, LayerMask.NameToLayer("PassiveEvent"));
			PlayerLoop.SetPlaceholderComponent("Item_" + item, typeof(SphereCollider));
			PlayerLoop.SetPlaceholderField("Item_" + item, "isTrigger", true);
			PlayerLoop.SetPlaceholderField("Item_" + item, "EventType", PassiveEvent.PassiveEventType.Item);
		}
		// The absorb prefab (PlayerEffectPlay: Effect/Special/Absorb) holds two AttackData: Absorb.Update's
		// pulses (g_AD[0]) and its closing grip (g_AD[1]).
		PlayerLoop.SetPlaceholderComponent("Absorb", typeof(AttackData));
		PlayerLoop.SetPlaceholderComponent("Absorb", typeof(AttackData));
		PlayerLoop.SetPlaceholderArray("sNumber", 10);   // UINumberSprite.GetSpriteNumber: the digits' sprites sNumber[0..9]
		PlayerLoop.SetPlaceholderChildren("PlayerInformation_Buttom/Money", 5);   // UIController.InitData: "five digit images", Money() sets g_Money[0..4]
		// The option switches' inspector settings, UISwitchButton.Type and Default, on the pages that
		// UIOptionPage.SetValue cases 0-3 fill, by index. Each Type lists the choices the line that reads
		// the value takes; each Default (with no config file UIOptionMenu.DefaultConfig takes them into
		// Config) is the field's own 0 unless the code starts otherwise.
		string[][] switches = {
			// Config.GetGameCursorSpeed (i+1)*5 "9 gives 50"; GetGameAttackShake i*0.2 "5 gives 1.0";
			// AdjustGameSetting: the attack pause off at 0, on as SceneManager.g_bPauseTime starts; the
			// controller's shake; WizardGirlManage.SetSkin; Config.GameControllerType. 6, the language, above.
			new[] { "Game", "Int1To10 0", "Int0To5 0", "Bool 1", "Bool 0", "CharacterSkin 0", "ControllerType 0" },
			// SetResolution: full screen unless 0, GetResolutionList()[i]; QualitySettings.SetQualityLevel; the depth of field.
			new[] { "Video", "Bool 0", "SceneResolution 0", "BoolQuality 0", "Bool 0" },
			// Config.GetCameraDistance -(i*0.5+2); GetCameraHorizontalReverse, GetCameraVerticalReverse: 0 or not;
			// GetCameraMouseSpeed, GetCameraControllerSpeed (i+1)*0.4 "4 gives 2.0"; GetCameraMoveLerp (i+1)/5
			// "4 gives 1.0"; GetCameraLockAutoSwitch, on as Config.iCameraLockAutoSwitch starts.
			new[] { "Camera", "Int0To5 0", "Bool 0", "Bool 0", "Int1To5 0", "Int1To5 0", "Int1To5 0", "Bool 1" },
			// Config.GetAudioAll, GetAudioBGM, GetAudioSoundEffect, GetAudioVoice i*0.1, "10 gives 1.0", 0 mutes.
			new[] { "Audio", "Int0To10 10", "Int0To10 10", "Int0To10 10", "Int0To10 10" },
		};
		foreach (string[] page in switches)
			for (int i = 1; i < page.Length; i++)
			{
				string[] typeAndDefault = page[i].Split(' ');
				string path = "OptionMenu/" + page[0] + "/SwitchButton/" + (i - 1);
				PlayerLoop.SetPlaceholderField(path, "Type", Enum.Parse(typeof(UISwitchButton.SwitchType), typeAndDefault[0]));
				PlayerLoop.SetPlaceholderField(path, "Default", int.Parse(typeAndDefault[1]));
			}
		// The option pages' rows, each in its own place (UIOptionPage.GetIsCursorOn: of rows that overlap
		// the last wins, and UIOptionMenu.CursorOn selects it): the switches in a column, the key buttons
		// in two (UIOptionPage.InitData: the first half on the left, the rest on the right).
		PlayerLoop.SetPlaceholderRows("SwitchButton", 1);
		PlayerLoop.SetPlaceholderRows("ModifyKeyButton", 2);
		// The sound prefabs' tags, which pick the volume they play at (SoundEffect.cs:46,86): her sounds
		// (PlayerSound's prefabs) and the enemies' (GhostCEffectPlay, BossAct01EffectPlay SE_*) are sound
		// effects, her Voice* prefabs and the system UI's VoiceTest (played on a voice volume change,
		// UIOptionMenu.AdjustGameSetting) voices; the menu sounds stay untagged (the master volume).
		foreach (System.Reflection.FieldInfo field in typeof(PlayerSound).GetFields())
			if (field.FieldType == typeof(GameObject))
				PlayerLoop.SetPlaceholderTag(field.Name, field.Name.StartsWith("Voice") ? "Voice" : "SoundEffect");
		PlayerLoop.SetPlaceholderTag("SE_*", "SoundEffect");
		PlayerLoop.SetPlaceholderTag("VoiceTest", "Voice");
		PlayerLoop.RegisterScene("Title", () => Root<TitleManager>("TitleManager"));
		foreach (string level in Levels)
			PlayerLoop.RegisterScene(level, () => Root<SceneManager>("SceneManager"));
	}

	// A character prefab's attack zones (AnimAttackCollision.Start and Update: the children of AttackRange,
	// each an AnimAttackCollisionData with its AttackData), each with one hit box fAhead ahead, a metre up,
	// of half size fSize, on side's side (the other side's reference unset), opened by its clip's event at
	// fTime. The scripts' key names the prefab, which its copy counts as.
	static void AttackZones(string prefab, AnimAttackCollisionData.OwnTag side, float fAhead, float fSize, float fStrength, float fTime, params string[] zones)
	{
		string key = prefab.Replace(" (Clone)", "");
		PlayerLoop.SetPlaceholderScripts(key + "/AttackRange/*", typeof(AnimAttackCollisionData), typeof(AttackData));
		PlayerLoop.SetPlaceholderChildren(prefab + "/AttackRange", zones);
		foreach (string zone in zones)
		{
			string path = prefab + "/AttackRange/" + zone;
			PlayerLoop.SetPlaceholderChildren(path, 1);
			PlayerLoop.SetPlaceholderField(path + "/Child0", "localPosition", new Vector3(0f, 1f, fAhead));
			PlayerLoop.SetPlaceholderField(path, "g_fCollisionSize", fSize);
			PlayerLoop.SetPlaceholderField(path, "g_IgnoreTag", side);
			PlayerLoop.SetPlaceholderField(path, side == AnimAttackCollisionData.OwnTag.Player ? "g_NPC" : "g_Player", null);
			PlayerLoop.SetPlaceholderField(path, "g_fStrength", fStrength);
			PlayerLoop.SetAnimationEvent(key, zone, fTime, "OpenAttackCollision", zone);
		}
	}

	// An enemy prefab: tagged Enemy (EnemysManage.InitData) on the Character layer, bones and all,
	// which her blows (AnimAttackCollision.Update) and shots look for and sight rays see through (AI_NPC.FindPlayer); its NPCManage's AI
	// (NPCManage.InitData: g_sAICharacter); a Rigidbody, so that a blow on a bone's collider
	// (AI_GhostA.Start: g_CC02 ...) is a blow on it (RaycastHit.transform); its controller's centre a
	// metre up, its feet at its origin (AI_NPC's moves, as hers); the bones its AI and effect script
	// look up anywhere under it (Common.FindChild), its Eye (AI_NPC.Start) and head a head's height up,
	// the rest at its body's; one lock point (NPCManage.InitData: g_LockPosition) there too.
	static void Enemy(string prefab, NPCManage.AIType ai, Type effect, params string[] bones)
	{
		PlayerLoop.SetPlaceholderScripts(prefab, typeof(NPCManage), typeof(CharacterBaseData), effect);
		PlayerLoop.SetPlaceholderTag(prefab, "Enemy");
		PlayerLoop.SetPlaceholderLayer(prefab, LayerMask.NameToLayer("Character"));
		PlayerLoop.SetPlaceholderComponent(prefab, typeof(Rigidbody));
		PlayerLoop.SetPlaceholderField(prefab, "g_sAICharacter", ai);
		PlayerLoop.SetPlaceholderField(prefab, "center", new Vector3(0f, 1f, 0f));
		PlayerLoop.SetPlaceholderChildren(prefab, bones);
		foreach (string bone in bones)
		{
			PlayerLoop.SetPlaceholderLayer(prefab + "/" + bone, LayerMask.NameToLayer("Character"));
			PlayerLoop.SetPlaceholderField(prefab + "/" + bone, "localPosition", new Vector3(0f, bone == "Eye" || bone.EndsWith("Head") ? 1.5f : 1f, 0f));
		}
		PlayerLoop.SetPlaceholderField(prefab + "/g_LockPosition0", "localPosition", new Vector3(0f, 1f, 0f));
	}

	static string[] Indices(int n)
	{
		string[] names = new string[n];
		for (int i = 0; i < n; i++) names[i] = i.ToString();
		return names;
	}

	static void Root<T>(string tag) where T : MonoBehaviour
	{
		GameObject go = PlayerLoop.CreatePlaceholder(typeof(T).Name);
		go.tag = tag;
		go.AddComponent<T>();
	}

	// One timed input: a key, or an axis set to a value, from frame First to frame Last.
	public class TimedInput
	{
		public int First, Last;
		public string Name;
		public float Value;
		public bool IsKey;

		public static TimedInput Parse(string s)
		{
			string[] parts = s.Split(new[] { ':' }, 2);
			string[] frames = parts[0].Split('-');
			TimedInput t = new TimedInput();
			t.First = int.Parse(frames[0]);
			t.Last = frames.Length > 1 ? int.Parse(frames[1]) : t.First;
			string[] nv = parts[1].Split('=');
			t.Name = nv[0];
			t.IsKey = nv.Length == 1;
			t.Value = t.IsKey ? 1f : float.Parse(nv[1], CultureInfo.InvariantCulture);
			if (t.IsKey) Enum.Parse(typeof(KeyCode), t.Name);
			return t;
		}

		public void Apply(int frame)
		{
			if (IsKey)
			{
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), Name);
				if (frame == First) PlayerLoop.PressKey(key);
				if (frame == Last + 1) PlayerLoop.ReleaseKey(key);
			}
			else
			{
				if (frame == First) PlayerLoop.SetAxis(Name, Value);
				if (frame == Last + 1) PlayerLoop.SetAxis(Name, 0f);
			}
		}
	}

	// Runs frames 1..frames with the inputs; stops early when the game quits. Returns the last frame run.
	public static int Run(int frames, IList<TimedInput> inputs, Action<int> afterFrame = null)
	{
		for (int frame = 1; frame <= frames; frame++)
		{
			foreach (TimedInput t in inputs) t.Apply(frame);
			PlayerLoop.Frame();
			if (afterFrame != null) afterFrame(frame);
			if (Application.isQuitRequested) return frame;
		}
		return frames;
	}

	// The stand-in's renderer: the active scene, each visible UI object (its Text, its Image's sprite
	// and alpha), and in a level the player's position and status.
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + PlayerLoop.activeScene + "  frame: " + PlayerLoop.frameCount + (Application.isQuitRequested ? "  (quit)" : ""));
		foreach (GameObject root in PlayerLoop.SceneRoots())
			PrintUI(root.transform, root.name, sb);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null && player.GetComponents<WizardGirlManage>().Length > 0 && player.GetComponent<WizardGirlManage>().GetPlayerController() != null)
			sb.AppendLine("player: " + player.transform.position + "  status: " + player.GetComponent<WizardGirlManage>().GetPlayerStatus());
		return sb.ToString();
	}

	static void PrintUI(Transform t, string path, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		foreach (Text text in t.gameObject.GetComponents<Text>())
			if (text.enabled && text.color.a > 0f && !string.IsNullOrEmpty(text.text))
				sb.AppendLine("  " + path + "  text \"" + text.text.Replace("\n", "\\n") + "\"");
		foreach (Image image in t.gameObject.GetComponents<Image>())
			if (image.enabled && image.color.a > 0f)
				sb.AppendLine("  " + path + "  image " + (image.sprite != null ? image.sprite.name : "none") + " a=" + image.color.a.ToString("0.00", CultureInfo.InvariantCulture));
		for (int i = 0; i < t.childCount; i++)
			PrintUI(t.GetChild(i), path + "/" + t.GetChild(i).name, sb);
	}

	public static int Main(string[] args)
	{
		string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
		int frames = 600;
		List<int> printAt = new List<int>();
		List<TimedInput> inputs = new List<TimedInput>();
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--data") dataPath = Path.GetFullPath(args[++i]);
			else if (args[i] == "--frames") frames = int.Parse(args[++i]);
			else if (args[i] == "--print-at") foreach (string f in args[++i].Split(',')) printAt.Add(int.Parse(f));
			else inputs.Add(TimedInput.Parse(args[i]));
		}
		Setup(dataPath);
		PlayerLoop.LoadScene("Title");
		Run(frames, inputs, frame => { if (printAt.Contains(frame)) Console.Write(Screen()); });
		Console.Write(Screen());
		if (PlayerLoop.exceptions.Count == 0) return 0;
		Console.WriteLine("exceptions: " + PlayerLoop.exceptions.Count);
		return 1;
	}
}
