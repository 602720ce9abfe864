using UnityEngine;
using Xunit;

public class CameraTests : TestGame
{
	// The rig's horizontal offset from the player when it sits behind her: the option's distance, pitched 15 degrees down.
	static Vector3 BehindOffset(Transform player)
	{
		Vector3 v3 = Quaternion.Euler(15f, player.eulerAngles.y, 0f) * new Vector3(0f, 0f, Config.GetCameraDistance());
		v3.y = 0f;
		return v3;
	}

	static float Horizontal(Vector3 v3) { return new Vector2(v3.x, v3.z).magnitude; }

	// Job: a script camera (Script) is blended to and LerpNormal blends back behind the player.
	[Fact]
	public void ScriptCameraBlendsAwayAndBackBehindThePlayer()
	{
		Load("Act01_02");
		PlayerCamera cam = SM.GetCameraController();
		Transform rig = cam.transform, player = Player.transform;
		Assert.Same(Player.GetCamera(), cam);
		GameObject script = new GameObject();
		script.transform.position = new Vector3(5f, 3f, 5f);
		script.transform.rotation = Quaternion.Euler(0f, -90f, 0f);

		cam.SetMode(PlayerCamera.CameraMode.Script, script.transform);
		Frames(1);
		Assert.True((rig.position - script.transform.position).magnitude > 1f, "a blend, not a cut");
		Frames(60);
		Assert.True((rig.position - script.transform.position).magnitude < 0.01f, "at the script camera: " + rig.position);
		Assert.True((rig.forward - script.transform.forward).magnitude < 0.01f);

		cam.SetMode(PlayerCamera.CameraMode.LerpNormal, null);
		Frames(1);
		Assert.True((rig.position - script.transform.position).magnitude < 0.1f, "LerpNormal blends back");
		Frames(60);
		Assert.True(Horizontal(rig.position - player.position - BehindOffset(player)) < 0.05f, "behind her: " + rig.position + " " + player.position);
		Assert.True((rig.forward - Quaternion.Euler(15f, player.eulerAngles.y, 0f) * Vector3.forward).magnitude < 0.01f, "looking at her");
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: a looping shake keeps offsetting the "Camera" child until SetShakeLoopStop; the player's time scale 0 freezes shake and blend.
	[Fact]
	public void LoopShakeRunsUntilStoppedAndTimeScaleZeroFreezesTheCamera()
	{
		Load("Act01_02");
		Config.iGameAttackShake = 5;   // the game option's attack shake, as UIOptionMenu applies it
		PlayerCamera cam = SM.GetCameraController();
		Transform rig = cam.transform, view = rig.FindChild("Camera");
		Vector3 rest = view.localPosition;
		GameObject script = new GameObject();
		script.transform.position = new Vector3(5f, 3f, 5f);

		cam.SetMode(PlayerCamera.CameraMode.Script, script.transform);
		cam.SetShake(Vector3.up, 0.5f, 1f, 0.25f, 0f, true);
		Frames(20);
		// The menu or a pause sets the player's time scale through WizardGirlManage.SetTimeScale.
		SM.SetPlayerTimeScale(0f);
		Vector3 offset = view.localPosition, pos = rig.position;
		Frames(30);
		Assert.True((offset - rest).magnitude > 0.1f, "shaking when frozen: " + offset);
		Assert.Equal(offset, view.localPosition);
		Assert.Equal(pos, rig.position);
		Assert.True((pos - script.transform.position).magnitude > 1f, "frozen mid-blend");

		SM.SetPlayerTimeScale(1f);
		float max = 0f;
		for (int i = 0; i < 60; i++) { Frames(1); max = System.Math.Max(max, (view.localPosition - rest).magnitude); }
		Assert.True(max > 0.4f, "still shaking long after its fade-out time: " + max);
		Assert.True((rig.position - script.transform.position).magnitude < 0.01f, "the blend went on");

		cam.SetShakeLoopStop();
		Frames(60);
		Assert.True((view.localPosition - rest).magnitude < 0.01f, "the shake faded out: " + view.localPosition);
		Assert.Empty(PlayerLoop.exceptions);
	}
}
