using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's state machine (PlayerController) driven through WizardGirlManage in a loaded level.
public class PlayerTests : TestGame
{
	PlayerController Con { get { return Player.GetPlayerController(); } }
	CharacterBaseData Data { get { return Player.GetCharacterBaseData(); } }

	// The HUD's text under the main UI's Canvas (UIController.InitData).
	string Hud(string path)
	{
		return SM.GetUIController().transform.Find(path).GetComponent<Text>().text;
	}

	// A floor, as the level holds, with its top at her feet, put under her again right before a step
	// that needs the ground.
	GameObject floor;
	void StandOnFloor()
	{
		if (floor == null) floor = Floor();
		floor.transform.position = Player.transform.position + new Vector3(0f, -0.5f, 0f);
		Frames(1);
		Assert.False(Con.GetMove().GetIsSky());
	}

	// An attack as an enemy's collision hands it over (BoxRangeCollision: SetHit, SetHitDirection).
	AttackData Attack(float fStrength)
	{
		GameObject go = new GameObject();
		go.transform.position = Player.transform.position + Vector3.forward;
		AttackData a = go.AddComponent<AttackData>();
		a.g_fStrength = fStrength;
		a.SetHit(Player.GetComponent<CharacterController>(), Player.transform.position);
		a.SetHitDirection(Vector3.forward);
		return a;
	}

	// A hit takes HP off (HUD too); inside the dodge window, which the dodge clip opens, it does nothing
	// and returns false; the dodge's SP comes back.
	[Fact]
	public void HitHurtsUnlessInsideDodgeWindow()
	{
		Load("Act01_02");
		float fHP = Data.GetHP();
		Assert.True(Player.Hit(Attack(10f)));
		Frames(1);
		Assert.Equal(fHP - 10f, Data.GetHP());
		Assert.Equal((fHP - 10f).ToString(), Hud("PlayerInformation_Up/Value/THPValue"));

		Frames(30);                            // the hit's stagger
		StandOnFloor();
		Hold(KeyCode.LeftShift, 1);            // the dodge key
		float fDodge = Con.GetDodgeTime();
		Assert.True(fDodge > 0f);
		Assert.False(Player.Hit(Attack(10f)));
		Assert.Equal(fHP - 10f, Data.GetHP());
		Assert.Equal(fDodge, Con.GetDodgeTime());
		Assert.True(Data.GetSP() < 100f);
		Frames(150);
		Assert.Equal(100f, Data.GetSP());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// MP comes back each frame at g_fMPRecovery % a second (easy mode's 30), scaled by SetMPRecoveryExternal.
	[Fact]
	public void MPRegeneratesAndExternalScaleApplies()
	{
		Load("Act01_02");
		Data.g_fMPRecovery = 30f;
		Data.MPLoss(80f);
		float fMP = Data.GetMP();

		Frames(60);                            // one second: 30% of 100
		float fGain = Data.GetMP() - fMP;
		Assert.InRange(fGain, 28f, 32f);
		Assert.Equal(Mathf.Ceil(Data.GetMP()).ToString(), Hud("PlayerInformation_Up/Value/TMPValue"));

		Player.SetMPRecoveryExternal(2f);      // inside a mana zone (RadiusPlayerCheck)
		fMP = Data.GetMP();
		Frames(30);
		Assert.InRange(Data.GetMP() - fMP, fGain * 0.95f, fGain * 1.05f);
		Assert.Empty(PlayerLoop.exceptions);
	}
}
