using System;
using System.IO;
using UnityEngine;
using Xunit;

// The level's jobs, each from the level's start (Load("Act01_02")) and the host's input, with
// the keys bound by default. The objects a level's scene holds for a job (a floor, a ghost, a chest)
// are added by the test.
public class LevelTests : TestGame
{
	// A GhostA prefab placed as the level holds one, registered by SceneManager.CreateNewEnemy.
	static NPCManage Ghost(Vector3 position)
	{
		GameObject go = PlayerLoop.CreatePlaceholder("GhostA");
		go.transform.position = position;
		SM.CreateNewEnemy(go);
		return go.GetComponent<NPCManage>();
	}

	static AttackData Blow(float fStrength)
	{
		AttackData blow = new GameObject().AddComponent<AttackData>();
		blow.g_fStrength = fStrength;
		return blow;
	}

	static float Yaw(Vector3 v) { return Mathf.Atan2(v.x, v.z) * 180f / Mathf.PI; }

	// Writes slot 1 as the title does (its slot list reads each slot first, then NewFile).
	void WriteSlot(int iDifficulty, int iMoney, params ItemManager.ItemType[] bag)
	{
		Directory.CreateDirectory(DataPath + "/Save");
		SaveData.Load(DataPath, 1);
		SaveData.NewFile(1, iDifficulty);
		SaveData.iMoney = iMoney;
		SaveData.HoldItem = new ItemManager.ItemType[8];
		bag.CopyTo(SaveData.HoldItem, 0);
	}

	// The level's start applies the slot the title hands over (UISwitchScene's "SaveFileNumber").
	[Fact]
	public void LevelStartAppliesTheLoadedSlot()
	{
		WriteSlot(Defines.DIFFICULTY_EASY, 250, ItemManager.ItemType.HPCure);
		SaveData.bAbsorb = true;
		SaveData.iHPLevel = 2;
		SaveData.iSavePointNumber = 0;
		SaveData.bSaveTreasureBox = new[] { true };
		SaveData.Save();
		PlayerPrefs.SetInt("SaveFileNumber", 1);
		// The level holds a save point and a chest that its SaveSystem tracks.
		PlayerLoop.SetPlaceholderArray("AllSavePoint", 1);
		PlayerLoop.SetPlaceholderArray("SaveTreasureBox", 1);
		PlayerLoop.SetPlaceholderTag("SaveTreasureBox*", "AttackableObject");

		Load("Act01_02");
		Frames(2);

		Assert.Empty(PlayerLoop.exceptions);
		CharacterBaseData data = Player.GetCharacterBaseData();
		Assert.Equal(100f + 2 * 5 + 200, data.g_fHealthPoints);   // HP level 2 and the easy bonus
		Assert.Equal(data.g_fHealthPoints, data.GetHP());
		Assert.Equal(30f, data.g_fMPRecovery);
		Assert.True(Player.IsAbsorb());
		Assert.Equal(250, Player.GetPlayerItem().GetMoney());
		Assert.Equal(ItemManager.ItemType.HPCure, Player.GetPlayerItem().GetHoldItem()[0]);
		Assert.True(SM.Save.SaveTreasureBox[0].GetIsOpen());
		string screen = Host.Screen();
		Assert.Contains("Money/Child2  image sNumber2", screen);
		Assert.Contains("Money/Child1  image sNumber5", screen);
		Assert.Contains("Money/Child0  image sNumber0", screen);
		Assert.Contains("Item_Type  image HPCure", screen);
	}

	// Run, walk, dash, jump, sky jump and dodge by the keys; the camera follows and orbits.
	[Fact]
	public void KeysMoveHerAndTheCameraFollowsAndOrbits()
	{
		Load("Act01_02");
		Floor();
		Transform p = Player.transform, cam = Find<PlayerCamera>("PlayerCamera").transform;
		Func<float> speed = () => { Frames(90); float z = p.position.z; Frames(30); return (p.position.z - z) * 2f; };

		// Steady speeds (CharacterData WizardGirl): run 5, walk key 5 - 1, dash key 5 + 4.
		PlayerLoop.PressKey(KeyCode.W);
		Assert.Equal(5f, speed(), 1);
		Assert.Equal(PlayerController.Status.Normal, Player.GetPlayerStatus());
		Assert.True(Player.GetPlayerController().GetMoveSpeed() > 0.01f);
		PlayerLoop.PressKey(KeyCode.LeftAlt);
		Assert.Equal(4f, speed(), 1);
		PlayerLoop.ReleaseKey(KeyCode.LeftAlt);
		Frames(30);
		Hold(KeyCode.LeftControl, 1);
		Assert.Equal(9f, speed(), 1);
		PlayerLoop.ReleaseKey(KeyCode.W);
		Frames(120);
		Assert.Equal(0f, p.position.y, 2);
		Assert.Equal(p.position.z + Config.GetCameraDistance() * Mathf.Cos(15f * Mathf.PI / 180f), cam.position.z, 1);
		Assert.Equal(p.position.x, cam.position.x, 1);
		// The aim key holds Aim while held.
		PlayerLoop.PressKey(KeyCode.Mouse1);
		Frames(1);
		Assert.Equal(PlayerController.Status.Aim, Player.GetPlayerStatus());
		PlayerLoop.ReleaseKey(KeyCode.Mouse1);
		Frames(1);
		Assert.Equal(PlayerController.Status.Normal, Player.GetPlayerStatus());

		// A jump rises to 5²/(2·10); in the air a second jump needs sky jump unlocked.
		float fPeak = 0f;
		Hold(KeyCode.Space, 1);
		Frames(10);
		Hold(KeyCode.Space, 1);
		for (int i = 0; i < 60; i++) { Frames(1); fPeak = Math.Max(fPeak, p.position.y); }
		Assert.InRange(fPeak, 1.2f, 1.35f);
		Frames(60);
		Player.SetSkyJumpEnable(true);
		Hold(KeyCode.Space, 1);
		Frames(10);
		Hold(KeyCode.Space, 1);
		for (int i = 0; i < 60; i++) { Frames(1); fPeak = Math.Max(fPeak, p.position.y); }
		Assert.True(fPeak > 1.9f, "sky jump peak " + fPeak);
		Frames(90);
		Assert.False(Player.IsSky());

		// Standing still, a dodge jumps back 0.3 s at 10 for 20 SP.
		float fZ = p.position.z;
		Hold(KeyCode.LeftShift, 1);
		Assert.Equal(PlayerController.Status.Dodge, Player.GetPlayerStatus());
		Assert.Equal(80f, Player.GetCharacterBaseData().GetSP());
		Frames(30);
		Assert.InRange(fZ - p.position.z, 2.8f, 3.2f);
		Assert.Equal(PlayerController.Status.Normal, Player.GetPlayerStatus());

		// The camera axis orbits at 120°/s times the mouse speed; forward then follows the camera.
		PlayerLoop.SetAxis("MouseCameraX", 1f);
		Frames(30);
		PlayerLoop.SetAxis("MouseCameraX", 0f);
		float fYaw = Config.GetCameraMouseSpeed() * 120f * 0.5f;
		Assert.Equal(fYaw, cam.eulerAngles.y, 0);
		Vector3 v3From = p.position;
		Hold(KeyCode.W, 60);
		Assert.Equal(fYaw, Yaw(p.position - v3From), 0);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The attack key; its clip opens her zone, which hits the ghost: its HP drops, its HP bar shows.
	[Fact]
	public void MeleeZoneHitsAnEnemy()
	{
		Load("Act01_02");
		Floor();
		NPCManage ghost = Ghost(new Vector3(0f, 0f, 0.6f));
		Frames(2);

		Hold(KeyCode.Mouse0, 1);
		Assert.Equal(PlayerController.Status.Attack01_01, Player.GetPlayerStatus());
		Frames(10);

		float fHP = ghost.GetComponent<CharacterBaseData>().GetHP();
		Assert.InRange(fHP, 100f - 22f, 100f - 18f);
		Assert.True(SM.GetEnemyList().GetHPBarUI(0).activeSelf);

		// Charged blows (an MP soul fills the charge): Ice adds half the strength as a second hit;
		// Null doubles the strength and leaves no second hit of the magic before it.
		foreach (KeyCode magic in new[] { KeyCode.F2, KeyCode.F1 })
		{
			Frames(60);
			Hold(magic, 1);
			Hold(KeyCode.R, 1);
			Player.SetReceiveSoul(SoulSystem.SoulType.MP, 100f);
			Hold(KeyCode.Mouse0, 1);
			Frames(10);
			float fLoss = fHP - (fHP = ghost.GetComponent<CharacterBaseData>().GetHP());
			Assert.InRange(fLoss, magic == KeyCode.F2 ? 27f : 36f, magic == KeyCode.F2 ? 33f : 44f);
		}
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Shots cost their magic's MP (1, 10, 25, 50; none without it); the fast keys switch magic.
	[Fact]
	public void ShotsCostTheirMagicsMPAndTheFastKeysSwitchMagic()
	{
		Load("Act01_02");
		Floor();
		CharacterBaseData data = Player.GetCharacterBaseData();
		Frames(2);

		Hold(KeyCode.Mouse2, 2);
		Assert.Equal(99f, data.GetMP());
		Hold(KeyCode.F2, 1);
		Assert.Equal(PlayerEffectPlay.Magic.Ice, Player.GetMagicType());
		Assert.Contains("ElementSmall  image ElementSmall_Ice", Host.Screen());
		Hold(KeyCode.Mouse2, 2);
		Assert.Equal(89f, data.GetMP());
		Hold(KeyCode.F3, 1);
		Hold(KeyCode.Mouse2, 2);
		Assert.Equal(64f, data.GetMP());
		Hold(KeyCode.F4, 1);
		Assert.Equal(PlayerEffectPlay.Magic.Lightning, Player.GetMagicType());
		Hold(KeyCode.Mouse2, 2);
		Assert.Equal(14f, data.GetMP());
		Hold(KeyCode.Mouse2, 2);
		Assert.Equal(14f, data.GetMP());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The reset-camera key locks on the ghost (UIController.SetPerspectiveLock) and the camera turns to it.
	[Fact]
	public void LockOnTurnsTheCameraToTheEnemy()
	{
		Load("Act01_02");
		Floor();
		NPCManage ghost = Ghost(new Vector3(10f, 0f, 10f));
		Transform cam = Find<PlayerCamera>("PlayerCamera").transform;
		Frames(2);
		Assert.Equal(0f, cam.eulerAngles.y, 0);

		Hold(KeyCode.C, 1);
		Assert.True(SM.GetUIController().GetPerspectiveLockEnable());
		Frames(120);
		Assert.Equal(45f, cam.eulerAngles.y, 0);
		// A target destroyed while locked drops the lock.
		UnityEngine.Object.Destroy(ghost.gameObject);
		Frames(2);
		Assert.False(SM.GetUIController().GetPerspectiveLockEnable());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// At HP 0 the dead menu opens; "Return to Save Point" reloads the level as the slot saved it.
	[Fact]
	public void DeadMenuReloadsTheLevelFromTheSave()
	{
		WriteSlot(Defines.DIFFICULTY_NORMAL, 250);
		SaveData.Save();
		PlayerPrefs.SetInt("SaveFileNumber", 1);
		Load("Act01_02");
		Floor();
		Player.SetReceiveSoul(SoulSystem.SoulType.Money, 100);
		Assert.Equal(350, Player.GetPlayerItem().GetMoney());
		Assert.DoesNotContain("DeadMenu", Host.Screen());

		Player.Hit(Blow(1000f));
		Frames(20);
		Assert.Equal(0f, Player.GetCharacterBaseData().GetHP());
		Assert.True(Player.GetIsDead());
		Assert.True(Player.GetPlayerController().GetIsDead());
		Assert.Equal(PlayerController.Status.Dead, Player.GetPlayerStatus());
		Assert.Contains("DeadMenu/BReSave/Text  text \"Return to Save Point\"", Host.Screen());
		Hold(KeyCode.Return, 1);
		Frames(120);

		Assert.Equal("Act01_02", PlayerLoop.activeScene);
		Assert.False(Player.GetIsDead());
		Assert.Equal(100f, Player.GetCharacterBaseData().GetHP());
		Assert.Equal(250, Player.GetPlayerItem().GetMoney());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Bag items used by the use key and a fast-item key, one discarded; a chest hit open drops its item.
	[Fact]
	public void BagItemsAreUsedAndDiscardedAndAChestDropsItsItem()
	{
		Load("Act01_02");
		Floor();
		Frames(2);
		PlayerItem bag = Player.GetPlayerItem();
		CharacterBaseData data = Player.GetCharacterBaseData();
		foreach (ItemManager.ItemType type in new[] { ItemManager.ItemType.HPCure, ItemManager.ItemType.HPMaxAdd, ItemManager.ItemType.MPCure })
		{
			SM.GetItemManager().NewItem(type, Player.transform.position, Quaternion.identity);
			Frames(2);
			Hold(KeyCode.Q, 1);   // the check key; the pick-up clip takes the item
			Assert.Equal(PlayerController.Status.PickUp, Player.GetPlayerStatus());
			Frames(40);
		}
		Assert.Null(GameObject.FindGameObjectWithTag("Item"));
		Assert.Equal(PlayerController.Status.Normal, Player.GetPlayerStatus());
		Assert.Equal(3, Array.FindAll(bag.GetHoldItem(), t => t != ItemManager.ItemType.Null).Length);
		Player.Hit(Blow(60f));
		Frames(30);
		Assert.Equal(40f, data.GetHP());

		// The use key on slot 0: the clip shows the item in her hand with its sound; used after 0.3 s + its use time.
		Hold(KeyCode.E, 1);
		Assert.Equal(PlayerController.Status.UseItemStart, Player.GetPlayerStatus());
		Frames(15);
		Assert.True(Common.FindChild(Player.transform, "ItemUsing_HPCure (Clone)").gameObject.activeSelf);
		Assert.True(SM.transform.FindChild("Sound").FindChild("ItemUseing (Clone)").GetComponent<SoundEffect>().GetIsPlaying());
		Assert.Equal(40f, data.GetHP());
		Frames(75);
		Assert.Equal(90f, data.GetHP());
		Assert.Equal(ItemManager.ItemType.Null, bag.GetHoldItem()[0]);
		// The fast key of slot 1: the HP gem adds 5 to the maximum and fills HP.
		Hold(KeyCode.Alpha2, 1);
		Frames(90);
		Assert.Equal(105f, data.g_fHealthPoints);
		Assert.Equal(105f, data.GetHP());
		// Slot 2 discarded: the clip drops it on the ground.
		PlayerLoop.SetAxis("MouseWheel", 1f);   // the item-right key, the wheel
		Frames(2);
		PlayerLoop.SetAxis("MouseWheel", 0f);
		Hold(KeyCode.Z, 1);
		Assert.Equal(PlayerController.Status.DiscardItem, Player.GetPlayerStatus());
		Frames(20);
		Assert.Equal(ItemManager.ItemType.Null, bag.GetHoldItem()[2]);
		Assert.Equal(ItemManager.ItemType.MPCure, GameObject.FindGameObjectWithTag("Item").GetComponent<Item>().GetItemType());
		Assert.Contains("Item_Type  image Null", Host.Screen());
		Frames(40);

		// A chest (registered as SceneManager.Awake does its AttackableObjects) hit by the zone.
		GameObject box = PlayerLoop.CreatePlaceholder("TreasureBox");
		box.tag = "AttackableObject";
		box.transform.position = Player.transform.position + new Vector3(0f, 0f, 0.6f);
		box.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
		TreasureBox chest = box.AddComponent<TreasureBox>();
		chest.Type = AttackableObject.ObjectType.TreasureBox;
		chest.HP = 10f;
		chest.ItemType = ItemManager.ItemType.HPCure;
		chest.InitData(SM);
		Hold(KeyCode.Mouse0, 1);
		Frames(10);
		Assert.True(chest.GetIsOpen());
		Assert.Contains(GameObject.FindGameObjectsWithTag("Item"), go => go.GetComponent<Item>().GetItemType() == ItemManager.ItemType.HPCure);
		Frames(30);
		for (int i = 0; i < 2; i++) { Hold(KeyCode.Q, 1); Frames(40); }   // the check key picks up the discarded item and the chest's drop
		Assert.Contains(ItemManager.ItemType.HPCure, bag.GetHoldItem());
		Assert.Empty(PlayerLoop.exceptions);
	}
}
