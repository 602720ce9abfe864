using System;
using System.Collections.Generic;
using ch.sycoforge.Decal;
using ch.sycoforge.Decal.Demo;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class WorldTests : TestGame
{
	// A scene event as a level holds it: a trigger box where the player is, its fields set, then set
	// up as the level's event manager does (SceneEventManager.InitData).
	T Event<T>(Action<T> set) where T : SceneEvent
	{
		GameObject go = new GameObject();
		go.transform.position = Player.transform.position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(4f, 4f, 4f);
		T e = go.AddComponent<T>();
		set(e);
		e.InitData(SM, SM.SEM);
		return e;
	}

	// The level's script event for tests/Resources/Script/WorldTestScript (a line per setting, a
	// column per step: 1 dialogue, its typed voice and the script camera, 2 a walk and a voiced line,
	// 3 the end; steps 1-2 may skip to 3) and its language table (English, the level's
	// default); the player's volumes all 8, voice 4.
	Transform StartScript()
	{
		Config.iAudioAll = 8;
		Config.iAudioVoice = 4;
		Transform camera = new GameObject().transform;
		camera.position = new Vector3(5f, 3f, -5f);
		Event<LoadScript>(e =>
		{
			e.ScriptName = "WorldTestScript";
			e.ScriptLanugageFileName = "WorldTestScriptLanguage";
			e.Camera = new Transform[] { camera };
			e.Event = new SceneEvent[0];
		});
		Frames(1);
		Assert.Equal(SceneManager.GameStatus.Script, SM.GetGameStatus());
		return camera;
	}

	static Transform Child(Transform parent, string name)
	{
		Transform t = new GameObject().transform;
		t.name = name;
		t.parent = parent;
		return t;
	}

	// Job: a script plays its steps - a typed dialogue line with its voice, the script camera, a walk,
	// and the end that hands the level back.
	[Fact]
	public void ScriptPlaysDialogueCameraWalkAndEnd()
	{
		Load("Act01_02");
		Transform camera = StartScript();
		PlayerCamera view = Player.GetCamera();
		Frames(90);
		string screen = Host.Screen();
		Assert.Contains("ScriptMode/Dialog/Text  text \"Hello.\"", screen);
		Assert.Contains("ScriptMode/Dialog/Speaker  text \"Cat\"", screen);
		Assert.Contains("ScriptMode/BlackFrame/up", screen);
		Assert.Equal(camera.position, view.transform.position);

		float fX = Player.transform.position.x;
		Hold(KeyCode.Return, 1);
		Frames(60);
		Assert.True(Player.transform.position.x > fX + 1f);
		// The line's voice plays at pitch 1 on the source the typed voice (pitch 0.6) used last.
		AudioSource line = Array.Find(SM.Voice.GetComponents<AudioSource>(), s => s.clip == SM.Voice.Sound[0]);
		Assert.Equal(1f, line.pitch);
		Assert.Equal(0.8f * 0.4f * 0.8f, line.volume, 4);
		Assert.Equal(0.6f, Array.Find(SM.Voice.GetComponents<AudioSource>(), s => s.clip == SM.Voice.DefaultVoice).pitch);

		Hold(KeyCode.Return, 1);
		fX = Player.transform.position.x;
		Frames(120);
		Assert.Equal(SceneManager.GameStatus.Normal, SM.GetGameStatus());
		Assert.Equal(fX, Player.transform.position.x);
		Assert.True(Vector3.Distance(camera.position, view.transform.position) > 1f);
		Assert.DoesNotContain("ScriptMode/Dialog", Host.Screen());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: skipping a script from its menu (UIScriptMenu, then UIConfirmWindow) jumps to the step it
	// names, past the walk.
	[Fact]
	public void ScriptSkipFromTheMenuJumpsToTheEnd()
	{
		Load("Act01_02");
		Transform camera = StartScript();
		Frames(30);
		float fX = Player.transform.position.x;

		Hold(KeyCode.Escape, 1);
		Assert.True(SM.GetSystemUI().GetScriptMenuEnable());
		Frames(20);
		Tap("KeyboardSelectUp");          // Return -> Skip
		Hold(KeyCode.Return, 1);
		Assert.False(SM.GetSystemUI().GetScriptMenuEnable());
		Frames(20);
		Tap("KeyboardSelectUp");          // Cancel -> Submit
		Hold(KeyCode.Return, 1);

		Frames(60);
		Assert.Equal(SceneManager.GameStatus.Normal, SM.GetGameStatus());
		Assert.Equal(fX, Player.transform.position.x);
		Assert.True(Vector3.Distance(camera.position, Player.GetCamera().transform.position) > 1f);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// An NPC of the level (tag "NPC"), with its look-at IK and the IK's target, set up as
	// SceneManager.Awake does.
	T Npc<T>(Vector3 position) where T : NPC
	{
		GameObject go = new GameObject();
		go.tag = "NPC";
		go.transform.position = position;
		go.AddComponent<Animator>();
		if (typeof(T) == typeof(NPC_Cat))
			foreach (string mesh in new[] { "Cat_Body", "Cat_Head", "Cat_Claw" })
				Child(go.transform, mesh).gameObject.AddComponent<SkinnedMeshRenderer>();
		LookAtIK ik = Child(go.transform, "IK").gameObject.AddComponent<LookAtIK>();
		ik.solver.target = Child(go.transform, "LookAtTarget");
		ik.solver.target.localPosition = new Vector3(0f, 1.5f, 1f);
		T npc = go.AddComponent<T>();
		npc.InitData(SM);
		return npc;
	}

	// Job: NPCs (NPC and NPC_Cat) turn their heads to the player through their LookAtIK, and let go.
	[Fact]
	public void NpcAndCatLookAtThePlayer()
	{
		Load("Act01_02");
		NPC npc = Npc<NPC>(new Vector3(3f, 0f, 0f));
		NPC cat = Npc<NPC_Cat>(new Vector3(-3f, 0f, 2f));
		foreach (NPC n in new[] { npc, cat })
			Event<NPCEvent>(e => { e.g_NPC = n; e.Type = new[] { NPCEvent.EventType.LookAtPlayer }; });
		Frames(180);
		Vector3 aim = Player.transform.Find("AimLookHereRotation").position;
		foreach (NPC n in new[] { npc, cat })
		{
			IKSolver solver = n.transform.Find("IK").GetComponent<LookAtIK>().solver;
			Assert.True(solver.IKPositionWeight > 0.9f);
			Assert.Equal(aim.x, solver.target.position.x, 2);
			Assert.Equal(aim.z, solver.target.position.z, 2);
		}

		Event<NPCEvent>(e => { e.g_NPC = npc; e.Type = new[] { NPCEvent.EventType.LookAtCancel }; });
		Frames(240);
		Assert.True(npc.transform.Find("IK").GetComponent<LookAtIK>().solver.IKPositionWeight < 0.05f);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: an enemy's AI walks its patrol points in order (AI_NPC.InitPatrol), each after the last one's time.
	[Fact]
	public void EnemyPatrolsItsPointsInOrder()
	{
		// The ghost prefab's bones its AI looks up (AI_GhostA.Start); it has no eye, so it never sees the player.
		PlayerLoop.SetPlaceholderChildren("GhostA", "Bone_Head", "Bone_Spine2", "Bip001");
		Load("Act01_02");
		Vector3 start = new Vector3(30f, 0f, 0f);
		Vector3 point = new Vector3(34f, 0f, 3f);
		GameObject ghost = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Enemy/GhostA"), start, Quaternion.identity);
		ghost.tag = "Enemy";
		NPCManage enemy = ghost.GetComponent<NPCManage>();
		enemy.g_sAICharacter = NPCManage.AIType.GhostA;
		SM.CreateNewEnemy(ghost);
		Transform[] points = { new GameObject().transform, new GameObject().transform };
		points[0].position = point;
		points[1].position = start;
		Event<EnemyPatrolPath>(e => { e.Enemy = new[] { enemy }; e.PathPoint = points; e.MoveTime = new[] { 10f, 10f }; });

		Frames(400);                      // idles 5 s, then patrols
		Assert.Equal(AI_NPC.AIStatus.Patrol, enemy.GetAIStatus());
		Assert.True(ghost.transform.position.x - start.x > 0.5f);
		// At the first point; after its 10 s at the second; after that one's, round to the first again.
		int frames = 300;
		foreach (Vector3 at in new[] { point, start, point })
		{
			Frames(frames);
			frames = 600;
			Vector3 off = ghost.transform.position - at;
			Assert.True(new Vector2(off.x, off.z).magnitude < 0.3f, "at " + at + ": " + ghost.transform.position);
		}
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: the level's sound - the music's intro then its loop (and the intro again on a restart), a
	// sound effect event, the menu sound - each at the volumes Config gives.
	[Fact]
	public void SoundPlaysAtTheConfigVolumes()
	{
		Load("Act01_02");
		Config.iAudioAll = 8;
		Config.iAudioBGM = 5;
		Config.iAudioSoundEffect = 6;
		BGM bgm = SM.GetComponentsInChildren<BGM>()[0];   // the level's track 0, set up by SceneBGMController
		AudioSource music = bgm.GetComponent<AudioSource>();
		bgm.Begin.length = 1f;
		SoundEffect se = new GameObject().AddComponent<SoundEffect>();
		se.tag = "SoundEffect";
		se.AudioSourceNum = 2;   // a replay takes the pool's next source
		se.Sound = new[] { new AudioClip { length = 0.5f } };
		Event<BGMPlay>(e => e.BGMIndex = 0);
		Event<PlaySoundEffect>(e => { e.SE = se; e.ReplayLoop = true; e.ReplayTime = 1f; });
		AudioSource[] effect = se.GetComponents<AudioSource>();

		Frames(2);
		Assert.Same(bgm.Begin, music.clip);
		Assert.False(music.loop);
		Assert.Equal(1f * 0.5f * 0.8f, music.volume, 4);
		Assert.True(effect[1].isPlaying);
		Assert.Equal(0.8f * 0.6f, effect[1].volume, 4);
		Frames(43);
		Assert.Null(effect[0].clip);   // 0.75 s: not replayed yet; replays at 1 s
		Frames(30);
		Assert.True(effect[0].isPlaying);
		Assert.Same(bgm.Loop, music.clip);
		Assert.True(music.loop && music.isPlaying);

		Event<BGMPlay>(e => e.IsPlay = false);
		Frames(330);                      // a five-second fade-out
		Assert.False(music.isPlaying);
		Event<BGMPlay>(e => e.BGMIndex = 0);
		Frames(1);
		Assert.Same(bgm.Begin, music.clip);
		Assert.False(music.loop);
		Assert.True(music.isPlaying);

		// The pause menu's window sound, at the master volume (its prefab is untagged); its object
		// hides once the sound is over.
		SoundEffect window = Array.Find(Array.Find(PlayerLoop.SceneRoots(), g => g.name == "SystemUISE").GetComponentsInChildren<SoundEffect>(), s => s.name == "WindowSoundEffect (Clone)");
		PlayerLoop.PressKey(KeyCode.Escape);
		Frames(1);
		Assert.True(window.gameObject.activeSelf && window.GetIsPlaying());
		Assert.Equal(0.8f, window.GetVolume(), 4);
		PlayerLoop.ReleaseKey(KeyCode.Escape);
		Frames(1);
		Assert.False(window.gameObject.activeSelf);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: FileController (through CSV) reads a semicolon table by row and column and by header name;
	// each reader keeps its own copy of the rows.
	[Fact]
	public void FileControllerReadsASemicolonTable()
	{
		FileController language = new FileController();
		Assert.True(language.LoadResources("LanguageData/WorldTestScriptLanguage"));
		Assert.Equal("Hello.", language.getString(1, 6));
		Assert.Equal("1", language.getString(1, 0));   // no line end kept
		Assert.Equal("Cat", language.getString("English_Title", 1));
		Assert.Equal(1, language.getInt("Key", 1));
		Assert.Equal("Error", language.getString("Korean_Text", 1));
		Assert.Equal(-1, language.getInt("English_Text", 9));

		FileController script = new FileController();
		Assert.True(script.LoadResources("Script/WorldTestScript"));
		Assert.Equal("V009", script.getString(0, 0));
		Assert.Equal(4, script.getColLength());
		Assert.Equal("Hello.", language.getString(1, 6));
		Assert.False(new FileController().LoadResources("Script/NoSuchScript"));
	}

	// Job: the decal demo - a click puts a bullet hole on the wall under the cursor, none off the wall or
	// past 200 units - and its path helpers round a corner, end a Bezier approximation on its last
	// control point, and draw the path.
	[Fact]
	public void DecalDemoProjectsBulletHolesAndBendsPaths()
	{
		GameObject eye = new GameObject();
		eye.tag = "MainCamera";
		eye.AddComponent<Camera>();
		eye.transform.position = new Vector3(0f, 1f, -10f);
		GameObject wall = new GameObject();
		wall.transform.position = new Vector3(0f, 1f, 0f);
		wall.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 1f);
		BasicBulletHoles demo = new GameObject().AddComponent<BasicBulletHoles>();
		demo.DecalPrefab = new GameObject().AddComponent<EasyDecal>();
		Hold(KeyCode.Mouse0, 1);   // the cursor at the screen's corner, off the wall
		Assert.Equal(0, wall.transform.childCount);
		PlayerLoop.SetMousePosition(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));
		Hold(KeyCode.Mouse0, 1);
		Assert.Equal(1, wall.transform.childCount);
		Assert.NotNull(wall.transform.GetChild(0).GetComponent<EasyDecal>());
		wall.transform.position = new Vector3(0f, 1f, 191f);   // its face 200.5 from the eye
		Hold(KeyCode.Mouse0, 1);
		Assert.Equal(1, wall.transform.childCount);

		List<Vector3> corner = BezierUtil.InterpolatePath(new List<Vector3> { Vector3.zero, new Vector3(4f, 0f, 0f), new Vector3(4f, 0f, 4f) }, 3, 1f, 10f);
		Assert.Equal(new List<Vector3> { Vector3.zero, new Vector3(3f, 0f, 0f), new Vector3(3.75f, 0f, 0.25f), new Vector3(4f, 0f, 1f), new Vector3(4f, 0f, 4f) }, corner);
		Vector3[] control = { Vector3.zero, new Vector3(0f, 4f, 0f), new Vector3(4f, 4f, 0f), new Vector3(4f, 0f, 0f) };
		Vector3[] curve = BezierUtil.GetBezierApproximation(control, 4);
		Assert.Equal(5, curve.Length);
		Assert.Equal(control[0], curve[0]);
		Assert.Equal(new Vector3(2f, 3f, 0f), curve[2]);
		Assert.Equal(control[3], curve[4]);
		LineUtil.DrawPath(0.1f, new Material(), corner);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job: the cat animation demo steps its animation number through 0..size, wrapping both ways, and
	// puts the cat back at its start.
	[Fact]
	public void CatDemoStepsZeroToSizeBothWays()
	{
		GameObject go = new GameObject();
		go.transform.position = new Vector3(1f, 0f, 2f);
		go.AddComponent<Animator>();   // the demo drives its "number" parameter
		Demo_Animator_CatShort demo = go.AddComponent<Demo_Animator_CatShort>();
		demo.size = 2;
		Frames(1);
		List<int> steps = new List<int>();
		foreach (bool next in new[] { true, true, true, false, false })
		{
			go.transform.position = Vector3.zero;
			if (next) demo.NextAnimation(); else demo.BackAnimation();
			Frames(1);
			steps.Add((int)typeof(Demo_Animator_CatShort).GetField("i", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(demo));
			Assert.Equal(new Vector3(1f, 0f, 2f), go.transform.position);
		}
		Assert.Equal(new[] { 1, 2, 0, 2, 1 }, steps);
		Assert.Empty(PlayerLoop.exceptions);
	}
}
