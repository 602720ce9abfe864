using System;
using System.Reflection;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

// Scene events (issue 8, job 2) that EnemyTests leaves out: EnemyDeadEvent, Trap_Lightning, PlayerEvent, CatEvent, in Act01_02 built as EnemyTests builds it.
public class SceneEventTests : TestGame
{
	// Act01_02 as the host builds it (root SceneManager), with the scene's objects made first so that
	// SceneManager.Awake finds them: a floor, the objects, the events under SEM/AreaEvent/Area01/Other.
	static void LoadLevel(Action<Transform> build)
	{
		PlayerLoop.RegisterScene("Act01_02", () =>
		{
			GameObject root = PlayerLoop.CreatePlaceholder("SceneManager");
			root.tag = "SceneManager";
			GameObject floor = new GameObject();
			floor.layer = LayerMask.NameToLayer("Floor");
			floor.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
			floor.transform.position = new Vector3(0f, -1.5f, 0f);
			SceneEventManager sem = Child(root.transform, "SEM").gameObject.AddComponent<SceneEventManager>();
			sem.Scene = new GameObject[0];
			build(Child(Child(Child(sem.transform, "AreaEvent"), "Area01"), "Other"));
			root.AddComponent<SceneManager>();
		});
		Load("Act01_02");
	}

	static Transform Child(Transform parent, string name)
	{
		GameObject go = new GameObject();
		go.name = name;
		go.transform.parent = parent;
		return go.transform;
	}

	static T Event<T>(Transform other, GameObject go = null) where T : SceneEvent
	{
		go = go ?? new GameObject();
		go.transform.parent = other;
		T e = go.AddComponent<T>();
		e.CheckPlayerEnter = go.GetComponent<BoxCollider>() != null;
		return e;
	}

	// A ghost as the scene holds it (EnemyTests.Enemy), facing away from her.
	static NPCManage Ghost(float x)
	{
		PlayerLoop.SetPlaceholderChildren("EnemyGhostA", "Eye", "Bone_Head", "Bone_Spine2", "Bip001");
		PlayerLoop.SetPlaceholderArray("g_LockPosition", 1);
		GameObject go = PlayerLoop.CreatePlaceholder("EnemyGhostA");
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Character");
		go.transform.position = new Vector3(x, 0f, 0f);
		go.transform.rotation = Quaternion.Euler(0f, x > 0f ? 90f : -90f, 0f);
		NPCManage npc = go.AddComponent<NPCManage>();
		npc.g_sAICharacter = NPCManage.AIType.GhostA;
		return npc;
	}

	// A deadly blow of hers, as her attack collision hands it to the ghost.
	void Kill(NPCManage ghost)
	{
		AttackData d = new GameObject().AddComponent<AttackData>();
		d.g_fStrength = 300f;
		d.SetHit(ghost.GetComponent<Collider>(), ghost.transform.position);
		d.SetHitDirection(Player.transform.position - ghost.transform.position);
		ghost.Hit(d);
	}

	static bool Until(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) PlayerLoop.Frame();
		return done();
	}

	// Job 2, hazard and kills: the lightning trap she stands in charges and strikes her 4 s later (HP down), once, and released it strikes no more and goes;
	// EnemyDeadEvent opens and releases its events only when the last of its ghosts is dead.
	[Fact]
	public void LightningTrapStrikesHerOnceAndEnemyDeadEventWaitsForItsLastGhost()
	{
		NPCManage a = null, b = null;
		Trap_Lightning trap = null;
		SceneEvent opened = null, released = null;
		LoadLevel(other =>
		{
			a = Ghost(16f);
			b = Ghost(-16f);
			EnemyDeadEvent dead = Event<EnemyDeadEvent>(other);
			dead.Enemy = new[] { a, b };
			dead.DeathOpenEvent = new[] { opened = Event<SceneEvent>(other) };
			dead.DeathReleaseEvent = new[] { released = Event<SceneEvent>(other) };
			GameObject go = PlayerLoop.CreatePlaceholder("Lightning");   // its effect prefabs left to the placeholder
			go.AddComponent<AttackData>().g_fStrength = 20f;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2f, 4f, 2f);
			go.transform.position = new Vector3(0f, 0f, 1f);
			trap = Event<Trap_Lightning>(other, go);
		});
		CharacterBaseData her = Player.GetCharacterBaseData();
		float hp = her.GetHP();
		Assert.True(trap.GetIsOpenEvent());
		Kill(a);
		Frames(210);
		Assert.Equal(hp, her.GetHP());
		Assert.True(Until(() => her.GetHP() < hp, 60));
		Assert.Equal(hp - 20f, her.GetHP());
		Assert.Equal(PlayerController.Status.Hit, Player.GetPlayerStatus());
		trap.ReleaseEvent();   // as a script step or a broken switch releases it

		Assert.True(Until(() => !a.gameObject.activeSelf, 600));
		Assert.False(opened.GetIsOpenEvent());
		Assert.False(released.GetIsReleaseEvent());
		Kill(b);
		Assert.True(Until(() => !b.gameObject.activeSelf, 600));
		Assert.True(opened.GetIsOpenEvent());
		Assert.True(released.GetIsReleaseEvent());
		Assert.True(Until(() => !trap.gameObject.activeSelf, 600));
		Assert.Equal(hp - 20f, her.GetHP());   // past 14 s, when an unreleased trap strikes again
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Job 2, script events: PlayerEvent turns her gaze (IK look-at) to its target and its cancel lets it go for good;
	// CatEvent shows the cat's head alone and fades its magic in.
	[Fact]
	public void PlayerEventTurnsHerGazeAndCatEventShowsTheCatsHeadInMagic()
	{
		PlayerEvent look = null, cancel = null;
		CatEvent cat = null;
		LoadLevel(other =>
		{
			look = Event<PlayerEvent>(other);
			look.Type = new[] { PlayerEvent.EventType.LookAtTarget };
			look.LookAtTarget = new GameObject().transform;
			look.LookAtTarget.position = new Vector3(2f, 1.5f, 5f);
			(cancel = Event<PlayerEvent>(other)).Type = new[] { PlayerEvent.EventType.CancelLookAtTarget };
			GameObject go = new GameObject();   // the level's cat (tag NPC), its three meshes
			go.tag = "NPC";
			go.AddComponent<Animator>();
			foreach (string mesh in new[] { "Cat_Body", "Cat_Head", "Cat_Claw" })
				Child(go.transform, mesh).gameObject.AddComponent<SkinnedMeshRenderer>();
			cat = Event<CatEvent>(other);
			cat.Cat = go.AddComponent<NPC_Cat>();
			cat.Type = new[] { CatEvent.EventType.DisplayHead, CatEvent.EventType.MagicOpen };
		});
		IKSolver gaze = Common.FindChild(Player.transform, "IK").GetComponent<LookAtIK>().solver;
		Transform body = cat.Cat.transform;
		Frames(30);
		Assert.Equal(0f, gaze.IKPositionWeight);
		Assert.True(body.Find("Cat_Body").GetComponent<SkinnedMeshRenderer>().enabled);

		look.OpenEvent();   // as a script step opens its event (ScriptMode: g_Event[i].OpenEvent())
		cat.OpenEvent();
		Frames(150);
		Assert.Equal(1f, gaze.IKPositionWeight);
		Assert.True(body.Find("Cat_Head").GetComponent<SkinnedMeshRenderer>().enabled);
		Assert.False(body.Find("Cat_Body").GetComponent<SkinnedMeshRenderer>().enabled);
		Assert.False(body.Find("Cat_Claw").GetComponent<SkinnedMeshRenderer>().enabled);
		Assert.Equal(1f, typeof(NPC_Cat).GetField("g_fMagicMode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cat.Cat));

		cancel.OpenEvent();
		Player.SetLockTarget(null);   // her gaze taken off, as turning the lock off does (UIController.SetPerspectiveLock)
		Frames(240);                  // past the 2 s after which a script target would take her gaze again
		Assert.Equal(0f, gaze.IKPositionWeight);
		Assert.Empty(PlayerLoop.exceptions);
	}
}
