using System;
using System.Reflection;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Enemies (EnemysManage, NPCManage, the AIs) and scene events (SceneEventManager and its events) in Act01_02.
public class EnemyTests : TestGame
{
	// Act01_02 as the host builds it (root SceneManager), with the scene's objects made first, so that
	// SceneManager.Awake finds them as a scene's: a floor, enemies by tag, events under its SceneEventManager.
	static void LoadLevel(Action<Transform> build)
	{
		PlayerLoop.RegisterScene("Act01_02", () =>
		{
			GameObject root = PlayerLoop.CreatePlaceholder("SceneManager");
			root.tag = "SceneManager";
			GameObject floor = new GameObject();
			floor.layer = LayerMask.NameToLayer("Floor");
			floor.AddComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
			floor.transform.position = new Vector3(0f, -1.5f, 0f);   // its top under the characters' controllers
			build(root.transform);
			root.AddComponent<SceneManager>();
		});
		Load("Act01_02");
	}

	// An enemy as the scene places its prefab: its name, place and facing.
	static NPCManage Enemy(string prefab, Vector3 position, float yaw)
	{
		GameObject go = PlayerLoop.CreatePlaceholder(prefab);
		go.transform.position = position;
		go.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		return go.GetComponent<NPCManage>();
	}

	// Where SceneEventManager.InitData sets up an area's events: SEM/AreaEvent/Area01/<group>.
	static Transform Area01(Transform root, string group)
	{
		return Group(Group(Group(Sem(root).transform, "AreaEvent"), "Area01"), group);
	}

	// A scene event there: SEM/AreaEvent/Area01/<group>/<name>.
	static T Event<T>(Transform root, string group, string name, bool trigger = false) where T : SceneEvent
	{
		T e = Child<T>(Area01(root, group), name);
		e.CheckPlayerEnter = trigger;
		return e;
	}

	// The level's SceneEventManager (SceneManager.SEM finds it in the scene root), with no areas unless a test gives some.
	static SceneEventManager Sem(Transform root)
	{
		SceneEventManager[] found = root.GetComponentsInChildren<SceneEventManager>();
		if (found.Length > 0) return found[0];
		SceneEventManager sem = Child<SceneEventManager>(root, "SEM");
		sem.Scene = new GameObject[0];
		return sem;
	}

	// A trigger box across her path, z to z + 2.
	static BoxCollider Trigger(Component c, float z)
	{
		BoxCollider box = c.gameObject.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(10f, 4f, 2f);
		c.transform.position = new Vector3(0f, 0f, z + 1f);
		return box;
	}

	// An area switch as the scene holds it: under SEM/AreaShow, tagged AreaCheck, showing one map.
	static AreaCheck AreaSwitch(Transform root, float z, GameObject map)
	{
		AreaCheck area = Child<AreaCheck>(Group(Sem(root).transform, "AreaShow"), "Area" + z);
		area.tag = "AreaCheck";
		area.ShowArea = new[] { map };
		Trigger(area, z);
		return area;
	}

	static T Child<T>(Transform parent, string name) where T : Component
	{
		GameObject go = new GameObject();
		go.name = name;
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static Transform Group(Transform parent, string name)
	{
		Transform t = parent.FindChild(name);
		return t != null ? t : Child<Transform>(parent, name);
	}

	static Transform Point(float x, float z)
	{
		Transform t = new GameObject().transform;
		t.position = new Vector3(x, 0f, z);
		return t;
	}

	// A player's blow as her attack collision hands it to the enemy (AnimAttackCollision.PlayerAttackCollision).
	AttackData Blow(Component target, float strength)
	{
		AttackData d = new GameObject().AddComponent<AttackData>();
		d.g_fStrength = strength;
		d.SetHit(target.GetComponent<Collider>(), target.transform.position);
		d.SetHitDirection(Player.transform.position - target.transform.position);
		return d;
	}

	// She walks forward (W) until done, at most 3 s.
	static bool Walk(Func<bool> done)
	{
		PlayerLoop.PressKey(KeyCode.W);
		bool b = Until(done, 180);
		PlayerLoop.ReleaseKey(KeyCode.W);
		return b;
	}

	static bool Until(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++) PlayerLoop.Frame();
		return done();
	}

	// The tagged ghost is registered (HP bar, lock point), patrols its points in order, notices and fights her, dies, drops souls and fires its death events.
	[Fact]
	public void GhostAPatrolsNoticesFightsDiesDropsSoulsAndFiresItsDeathEvents()
	{
		NPCManage ghost = null;
		SceneEvent opened = null, released = null;
		LoadLevel(root =>
		{
			ghost = Enemy("GhostA", new Vector3(16f, 0f, 0f), 90f);   // out of sight, facing away
			ghost.DeathMoney = 5;
			EnemyPatrolPath path = Event<EnemyPatrolPath>(root, "PatrolPath", "Path01");
			path.Enemy = new[] { ghost };
			path.PathPoint = new[] { Point(18f, 0f), Point(6f, 0f) };   // point 1 brings her into sight
			path.MoveTime = new[] { 2f, 8f };
			SetEnemyDeathEvent death = Event<SetEnemyDeathEvent>(root, "Other", "Death");
			death.Enemy = new[] { ghost };
			death.DeathOpenEvent = new[] { opened = Event<SceneEvent>(root, "Other", "Opened") };
			death.DeathReleaseEvent = new[] { released = Event<SceneEvent>(root, "Other", "Released") };
		});
		EnemysManage list = SM.GetEnemyList();
		Assert.Same(ghost, list.GetNPCM(0));
		Assert.Equal(1, list.GetLockCount());
		Assert.False(list.GetHPBarUI(0).activeSelf);

		Assert.True(Until(() => ghost.GetAIStatus() == AI_NPC.AIStatus.Patrol && ghost.transform.position.x > 17.5f, 600));   // at point 0
		Assert.True(Until(() => ghost.GetAIStatus() == AI_NPC.AIStatus.Confirming, 900));   // on to point 1, sees her
		Assert.True(ghost.transform.position.x < 13f);
		Assert.True(Until(() => ghost.GetAIStatus() == AI_NPC.AIStatus.Fighting, 900));   // tracked her into reach
		Assert.True(ghost.transform.position.x < 3.5f);
		Assert.True(Until(() => Player.GetCharacterBaseData().GetHP() < 100f, 600));   // its attack clip opens its zone on her

		Assert.True(ghost.Hit(Blow(ghost, 30f)));
		Assert.True(list.GetHPBarUI(0).activeSelf);
		Assert.InRange(ghost.GetComponent<CharacterBaseData>().GetHP(), 60f, 75f);
		Assert.True(ghost.Hit(Blow(ghost, 300f)));
		Assert.Equal(AI_NPC.AIStatus.Death, ghost.GetAIStatus());
		Assert.False(ghost.Hit(Blow(ghost, 30f)));   // a blow on the dying ghost does not land

		Assert.True(Until(() => !ghost.GetLockPosition()[0].GetLockEnable(), 240));   // faded: no lock, souls out
		Assert.True(Until(() => !ghost.gameObject.activeSelf, 300));
		Assert.True(ghost.GetIsDeath());
		Assert.True(opened.GetIsOpenEvent());
		Assert.True(released.GetIsReleaseEvent());
		Assert.True(Until(() => Player.GetPlayerItem().GetMoney() == 6, 900));   // 5 rounds up to 6: three small souls, two coins each
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The other ghosts, each placed by its prefab's name facing her: its attack hurts her, her
	// attack key lowers its HP, blows kill it, and it fades, firing its death events.
	[Theory]
	[InlineData("GhostB")]
	[InlineData("GhostC")]
	[InlineData("GhostC_B")]
	public void EachOtherGhostHurtsHerLosesHPToHerAttackKeyAndDies(string prefab)
	{
		NPCManage enemy = null;
		SceneEvent opened = null, released = null;
		LoadLevel(root =>
		{
			enemy = Enemy(prefab, new Vector3(0f, 0f, 3f), 180f);
			enemy.DeathOpenEvent = new[] { opened = Event<SceneEvent>(root, "Other", "Opened") };
			enemy.DeathReleaseEvent = new[] { released = Event<SceneEvent>(root, "Other", "Released") };
		});
		HurtsHerAndLosesHPToHerAttackKey(enemy);

		Assert.True(enemy.Hit(Blow(enemy, 300f)));
		Assert.True(Until(() => opened.GetIsOpenEvent(), 1200));
		Assert.True(released.GetIsReleaseEvent());
		Assert.False(enemy.GetLockPosition()[0].GetLockEnable());
		Assert.False(enemy.gameObject.activeSelf);
		Assert.True(enemy.GetIsDeath());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// The boss, placed by its prefab's name, its fight opened by the scene's event: its blows hurt her, her attack
	// key lowers its HP; at half HP its second mode's sword waves fly at her; blows kill it and it fires its death events.
	[Fact]
	public void BossHurtsHerLosesHPToHerAttackKeyFiresSwordWavesInItsSecondModeAndDies()
	{
		NPCManage boss = null;
		EnemyEvent fight = null;
		SceneEvent opened = null;
		LoadLevel(root =>
		{
			boss = Enemy("BossAct01", new Vector3(0f, 0f, 3f), 180f);
			(fight = Event<EnemyEvent>(root, "Other", "Fight")).Type = EnemyEvent.EventType.AIStatusfighting;
			fight.Enemy = new[] { boss };
			boss.DeathOpenEvent = new[] { opened = Event<SceneEvent>(root, "Other", "Opened") };
		});
		for (int i = 0; i < 3; i++) { fight.OpenEvent(); Frames(10); }   // the opening's two steps, then the fight
		HurtsHerAndLosesHPToHerAttackKey(boss);

		Transform effects = SM.transform.FindChild("EnemyEffect");
		Assert.Empty(effects.GetComponentsInChildren<BossAct01_AttackSwordEnergy>());   // in reach its first mode swings only
		boss.Hit(Blow(boss, 50f));   // to half its HP
		Hold(KeyCode.S, 90);   // she backs off, out of its blows' reach
		Assert.True(Until(() => Array.Exists(effects.GetComponentsInChildren<BossAct01_AttackSwordEnergy>(), w => w.transform.position.z < boss.transform.position.z - 2f), 2400));

		Assert.True(boss.Hit(Blow(boss, 300f)));
		Assert.True(Until(() => opened.GetIsOpenEvent(), 1200));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// An enemy facing her hurts her; she walks up to it and her attack key lowers its HP.
	void HurtsHerAndLosesHPToHerAttackKey(NPCManage enemy)
	{
		CharacterBaseData her = Player.GetCharacterBaseData(), data = enemy.GetComponent<CharacterBaseData>();
		Assert.True(Until(() => her.GetHP() < 100f, 1200));
		Hold(KeyCode.C, 1);   // locked on, she walks at it
		for (int i = 0; i < 20 && data.GetHP() >= 100f; i++)
		{
			Walk(() => (enemy.transform.position - Player.transform.position).magnitude < 1.3f);
			Hold(KeyCode.Mouse0, 1);
			Frames(20);
		}
		Assert.True(data.GetHP() < 100f);
	}

	// Fault of the ray hit: her blow on a ghost's bone collider (the ghost's root out of reach) is a blow on the ghost.
	[Fact]
	public void HerBlowOnAGhostsBoneLowersItsHP()
	{
		NPCManage ghost = null;
		LoadLevel(root =>
		{
			ghost = Enemy("GhostA", new Vector3(0f, 0f, 3f), 0f);   // facing away
			Common.FindChild(ghost.transform, "Bone_Head").localPosition = new Vector3(0f, 1.5f, -2.6f);   // its head in her reach
		});
		Frames(2);
		Hold(KeyCode.Mouse0, 1);   // the attack key; its clip opens her zone
		Frames(10);
		Assert.True(ghost.GetComponent<CharacterBaseData>().GetHP() < 100f);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Faults of Create and the death flag: an area's ghost comes back whole (lock point on) as she enters the area, and once killed stays gone.
	[Fact]
	public void AreaGhostComesWithItsAreaAndStaysGoneOnceDead()
	{
		NPCManage ghost = null;
		GameObject map = null, other = null;
		LoadLevel(root =>
		{
			(map = new GameObject()).name = "Map01";
			(other = new GameObject()).name = "Map02";
			ghost = Enemy("GhostA", new Vector3(0f, 0f, -10f), 180f);
			EnemyEvent create = Event<EnemyEvent>(root, "AreaCreateEnemy", "Create01");
			create.Type = EnemyEvent.EventType.AreaCreateEnemy;
			create.Enemy = new[] { ghost };
			create.CreateEnemyDeploySaene = map;
			AreaSwitch(root, 2f, map);
			AreaSwitch(root, 6f, other);
			AreaSwitch(root, 10f, map);
			Sem(root).Scene = new[] { map, other };
		});
		Assert.False(ghost.gameObject.activeSelf);
		Assert.False(ghost.GetLockPosition()[0].GetLockEnable());

		Assert.True(Walk(() => map.activeSelf));
		Assert.True(ghost.gameObject.activeSelf);
		Assert.True(ghost.GetLockPosition()[0].GetLockEnable());

		ghost.Hit(Blow(ghost, 300f));
		Assert.True(Until(() => !ghost.gameObject.activeSelf, 600));
		Assert.True(Walk(() => other.activeSelf));
		Assert.False(map.activeSelf);
		Assert.True(Walk(() => map.activeSelf));
		Assert.False(ghost.gameObject.activeSelf);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Faults of ReceiveSound and SetAiStatus: a NoHear ghost stays deaf to her footstep; a MonsterAura raises its ghost to fight, not to die.
	[Fact]
	public void EnemyEventsDeafenOrRaiseTheirGhosts()
	{
		NPCManage deaf = null, hearing = null, raised = null;
		MonsterAura aura = null;
		LoadLevel(root =>
		{
			deaf = Enemy("GhostA", new Vector3(4f, 0f, 0f), 90f);   // facing away
			hearing = Enemy("GhostA", new Vector3(-4f, 0f, 0f), -90f);
			raised = Enemy("GhostA", new Vector3(0f, 0f, -8f), 180f);
			EnemyEvent noHear = Event<EnemyEvent>(root, "Other", "NoHear");
			noHear.Type = EnemyEvent.EventType.NoHear;
			noHear.Enemy = new[] { deaf };
			GameObject go = PlayerLoop.CreatePlaceholder("Aura");   // its aura effect prefab left to the placeholder
			go.transform.parent = Area01(root, "Other");
			Trigger(go.AddComponent<BoxCollider>(), 2f);
			aura = go.AddComponent<MonsterAura>();
			aura.Type = EnemyEvent.EventType.MonsterAura;
			aura.Enemy = new[] { raised };
		});
		Assert.False(raised.gameObject.activeSelf);
		Frames(30);
		Player.SlipSmoke();   // the slide's animation event: a footstep sound wave of radius 10
		Assert.Equal(AI_NPC.AIStatus.Hear, hearing.GetAIStatus());
		Assert.Equal(AI_NPC.AIStatus.Idle, deaf.GetAIStatus());

		Assert.True(Walk(() => raised.gameObject.activeSelf));
		Frames(30);
		Assert.NotEqual(AI_NPC.AIStatus.Death, raised.GetAIStatus());
		Assert.False(raised.GetIsDeath());
		Assert.True(Vector3.Distance(raised.transform.position, aura.transform.position) < 4f);
		aura.ReleaseEvent();
		Assert.Equal(AI_NPC.AIStatus.Death, raised.GetAIStatus());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Fault of the hit-stop: a blow's pause at time scale 0 freezes the ghost only for the pause, then it tracks her.
	[Fact]
	public void HitStopAtScaleZeroEndsWithItsTime()
	{
		NPCManage ghost = null;
		LoadLevel(root => ghost = Enemy("GhostA", new Vector3(8f, 0f, 0f), 90f));
		Frames(90);
		ghost.Hit(Blow(ghost, 10f));
		ghost.SetPauseTime(0.5f, 0f);   // as PlayerAttackCollision pauses an enemy it hit
		Vector3 at = ghost.transform.position;
		Frames(20);
		Assert.Equal(at, ghost.transform.position);
		Frames(60);
		Assert.Equal(AI_NPC.AIStatus.Track, ghost.GetAIStatus());
		Assert.True(ghost.transform.position.x < at.x - 1f);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Faults of the boss: Remove drops its lock point; the fight event firing again mid-fight does not restart its opening; Boss01Event reports open.
	[Fact]
	public void BossOpensItsFightOnceAndItsEventsAndRemovalHold()
	{
		NPCManage boss = null;
		EnemyEvent create = null, remove = null, fight = null;
		Boss01Event blast = null;
		LoadLevel(root =>
		{
			boss = Enemy("BossAct01", new Vector3(0f, 0f, 8f), 180f);
			(create = Event<EnemyEvent>(root, "Other", "Create")).Type = EnemyEvent.EventType.AreaCreateEnemy;
			(remove = Event<EnemyEvent>(root, "Other", "Remove")).Type = EnemyEvent.EventType.Remove;
			(fight = Event<EnemyEvent>(root, "Other", "Fight")).Type = EnemyEvent.EventType.AIStatusfighting;
			create.Enemy = remove.Enemy = fight.Enemy = new[] { boss };
			blast = Event<Boss01Event>(root, "Other", "Blast");
			blast.Type = Boss01Event.EventType.Explosion;
			blast.g_BossEffect = boss.GetComponent<BossAct01EffectPlay>();
		});
		Assert.False(boss.gameObject.activeSelf);   // its area event removed it
		create.OpenEvent();
		Assert.True(boss.GetLockPosition()[0].GetLockEnable());
		remove.OpenEvent();
		Assert.False(boss.gameObject.activeSelf);
		Assert.False(boss.GetLockPosition()[0].GetLockEnable());
		create.OpenEvent();

		for (int i = 0; i < 3; i++) { fight.OpenEvent(); Frames(10); }   // the opening's two steps, then the fight
		CharacterBaseData data = boss.GetComponent<CharacterBaseData>();
		boss.Hit(Blow(boss, 20f));
		Assert.True(data.GetHP() < 100f);
		float hp = data.GetHP();
		fight.OpenEvent();
		Frames(10);
		boss.Hit(Blow(boss, 20f));
		Assert.True(data.GetHP() < hp);

		blast.OpenEvent();
		Frames(60);
		Assert.True(blast.GetIsOpenEvent());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Triggers: her entering opens the area, music, fog and zone sound, her leaving closes them; another collider opens or closes none.
	[Fact]
	public void HerEnteringZonesOpensAreaMusicFogAndSoundButAnotherColliderDoesNot()
	{
		GameObject map = null;
		ChangeFog fog = null;
		BGMPlay music = null;
		SoundEffect sound = null;
		LoadLevel(root =>
		{
			(map = new GameObject()).name = "Map01";
			Sem(root).Scene = new[] { map };
			AreaSwitch(root, 2f, map);
			Trigger(fog = Event<ChangeFog>(root, "Other", "Fog", true), 2f);
			fog.FogColor = Color.red;
			Trigger(music = Event<BGMPlay>(root, "Other", "Music", true), 2f);
			RadiusPlayerCheck zone = Child<RadiusPlayerCheck>(root, "Zone");
			zone.tag = "AreaAffectPlayer";
			zone.Type = RadiusPlayerCheck.PlyaerCheckTypre.BGSE;
			zone.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			zone.transform.position = new Vector3(0f, 0f, 3f);
			GameObject se = PlayerLoop.CreatePlaceholder("SoundEffect");   // the zone's looping background sound
			se.transform.parent = zone.transform;
			(sound = se.AddComponent<SoundEffect>()).Loop = true;
		});
		RenderSettings.fogColor = Color.white;
		Transform rock = new GameObject().AddComponent<BoxCollider>().transform;   // another collider, e.g. a thrown rock
		rock.position = new Vector3(0f, 0f, 3f);
		Frames(2);
		Assert.False(map.activeSelf);
		Assert.False(fog.GetIsOpenEvent());
		Assert.False(music.GetIsOpenEvent());
		Assert.False(sound.GetIsPlaying());
		rock.position = new Vector3(0f, 0f, 30f);

		Assert.True(Walk(() => sound.GetIsPlaying()));
		Assert.True(map.activeSelf);
		Assert.True(fog.GetIsOpenEvent());
		Assert.True(music.GetIsOpenEvent());
		rock.position = new Vector3(0.5f, 0f, 3f);
		Frames(2);
		rock.position = new Vector3(0f, 0f, 30f);
		Frames(30);
		Assert.True(fog.GetIsOpenEvent());
		Assert.True(sound.GetIsPlaying());
		Assert.True(RenderSettings.fogColor.g < 0.7f);   // white turning red

		Assert.True(Walk(() => !fog.GetIsOpenEvent()));
		Assert.False(sound.GetIsPlaying());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Linked events: MultipleEventOpen opens each after its delay, MultipleEventPause resets them (delays count again), Close releases.
	[Fact]
	public void MultipleEventsOpenAfterTheirDelaysPauseResetsTheDelaysAndCloseReleases()
	{
		SceneEvent first = null, second = null;
		MultipleEventOpen open = null;
		MultipleEventPause pause = null;
		MultipleEventClose close = null;
		LoadLevel(root =>
		{
			first = Event<SceneEvent>(root, "Other", "First");
			second = Event<SceneEvent>(root, "Other", "Second");
			Trigger(open = Event<MultipleEventOpen>(root, "Other", "Open", true), 2f);
			open.OpenMultipleEvent = new[] { first, second };
			open.DeltaTime = new[] { 0.5f, 1.5f };
			(pause = Event<MultipleEventPause>(root, "Other", "Pause")).PauseMultipleEvent = new[] { open, first, second };
			(close = Event<MultipleEventClose>(root, "Other", "Close")).CloseMultipleEvent = new[] { first, second };
		});
		Assert.True(Walk(() => open.GetIsOpenEvent()));
		Frames(36);
		Assert.True(first.GetIsOpenEvent());
		Assert.False(second.GetIsOpenEvent());
		Frames(60);
		Assert.True(second.GetIsOpenEvent());

		pause.OpenEvent();
		Assert.False(open.GetIsOpenEvent());
		Assert.False(first.GetIsOpenEvent());
		open.OpenEvent();   // set off again
		Frames(12);
		Assert.False(first.GetIsOpenEvent());
		Frames(30);
		Assert.True(first.GetIsOpenEvent());

		close.OpenEvent();
		Assert.True(first.GetIsReleaseEvent());
		Assert.True(second.GetIsReleaseEvent());
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Tutorial popup: the check key at a PassiveEventPrompt opens UIPassiveEventPrompt, which stops game time until cancelled.
	[Fact]
	public void TutorialPromptOpensOnCheckStopsTimeAndCloses()
	{
		LoadLevel(root =>
		{
			PassiveEventPrompt prompt = Child<PassiveEventPrompt>(root, "Prompt");
			prompt.tag = "PassiveEvent";
			prompt.gameObject.layer = LayerMask.NameToLayer("PassiveEvent");
			prompt.EventType = PassiveEvent.PassiveEventType.Prompt;
			prompt.PromptType = UIPassiveEventPrompt.PromptType.TutorialAttackJump;
			prompt.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			prompt.transform.position = new Vector3(0f, -1f, 1.5f);
		});
		Config.iKM_Check = (int)KeyCode.E;
		Frames(20);
		Assert.True(Walk(() => Player.transform.position.z > 1.2f));
		Frames(20);
		UIPassiveEventPrompt popup = SM.GetSystemUI().transform.Find("PassiveEventPrompt").GetComponent<UIPassiveEventPrompt>();

		Hold(KeyCode.E, 1);
		Assert.True(SM.GetSystemUI().GetPassiveEventPrompt());
		Assert.Equal("Attack / Jump", popup.transform.Find("ITitle").GetComponent<Text>().text);
		Assert.Equal(0f, SM.GetWorldDeltaTime());
		Vector3 at = Player.transform.position;
		Hold(KeyCode.W, 20);
		Assert.Equal(at, Player.transform.position);

		Hold(KeyCode.Backspace, 1);
		Frames(2);
		Assert.False(SM.GetSystemUI().GetPassiveEventPrompt());
		Assert.True(SM.GetWorldDeltaTime() > 0f);
		Hold(KeyCode.W, 20);
		Assert.True(Player.transform.position.z > at.z + 0.3f);
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Switches: a broken SwitchDevice releases the MagicWall she raised, kills its ghost and, by OpenSwitchDevice's souls, wakes the next switch.
	[Fact]
	public void BrokenSwitchReleasesTheWallKillsItsGhostAndWakesTheNextSwitch()
	{
		MagicWall wall = null;
		SwitchDevice hit = null, next = null;
		NPCManage ghost = null;
		LoadLevel(root =>
		{
			ghost = Enemy("GhostA", new Vector3(0f, 0f, -10f), 180f);
			GameObject go = PlayerLoop.CreatePlaceholder("Wall");   // the barrier's effect prefab left to the placeholder
			go.transform.parent = Area01(root, "Other");
			Trigger(go.AddComponent<BoxCollider>(), 2f);
			wall = go.AddComponent<MagicWall>();
			hit = Switch(new Vector3(3f, 0f, 3f));
			next = Switch(new Vector3(3f, 0f, 8f));
			next.Passive = true;
			OpenSwitchDevice open = Event<OpenSwitchDevice>(root, "Other", "Open");
			open.SD = next;
			open.CreateSoulPosition = hit.transform;
			hit.ReleaseSceneEvent = new SceneEvent[] { wall };
			hit.OpenSceneEvent = new SceneEvent[] { open };
			hit.KillEnemy = new[] { ghost };
		});
		Assert.False(next.gameObject.activeSelf);
		Assert.True(Walk(() => wall.GetIsOpenEvent()));

		hit.HitPhysical(Blow(hit, 30f));
		Assert.True(wall.GetIsReleaseEvent());
		Assert.Equal(AI_NPC.AIStatus.Death, ghost.GetAIStatus());
		Assert.True(Until(() => next.gameObject.activeSelf, 900));
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Hazard and kills: the lightning trap she stands in charges and strikes her 4 s later (HP down), once, and released it strikes no more and goes;
	// EnemyDeadEvent opens and releases its events only when the last of its ghosts is dead.
	[Fact]
	public void LightningTrapStrikesHerOnceAndEnemyDeadEventWaitsForItsLastGhost()
	{
		NPCManage a = null, b = null;
		Trap_Lightning trap = null;
		SceneEvent opened = null, released = null;
		LoadLevel(root =>
		{
			a = Enemy("GhostA", new Vector3(16f, 0f, 0f), 90f);   // facing away from her
			b = Enemy("GhostA", new Vector3(-16f, 0f, 0f), -90f);
			EnemyDeadEvent dead = Event<EnemyDeadEvent>(root, "Other", "Dead");
			dead.Enemy = new[] { a, b };
			dead.DeathOpenEvent = new[] { opened = Event<SceneEvent>(root, "Other", "Opened") };
			dead.DeathReleaseEvent = new[] { released = Event<SceneEvent>(root, "Other", "Released") };
			GameObject go = PlayerLoop.CreatePlaceholder("Lightning");   // its effect prefabs left to the placeholder
			go.transform.parent = Area01(root, "Other");
			go.AddComponent<AttackData>().g_fStrength = 20f;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2f, 4f, 2f);
			go.transform.position = new Vector3(0f, 0f, 1f);
			trap = go.AddComponent<Trap_Lightning>();
			trap.CheckPlayerEnter = true;
		});
		CharacterBaseData her = Player.GetCharacterBaseData();
		float hp = her.GetHP();
		Assert.True(trap.GetIsOpenEvent());
		a.Hit(Blow(a, 300f));
		Frames(210);
		Assert.Equal(hp, her.GetHP());
		Assert.True(Until(() => her.GetHP() < hp, 60));
		Assert.Equal(hp - 20f, her.GetHP());
		Assert.Equal(PlayerController.Status.Hit, Player.GetPlayerStatus());
		trap.ReleaseEvent();   // as a script step or a broken switch releases it

		Assert.True(Until(() => !a.gameObject.activeSelf, 600));
		Assert.False(opened.GetIsOpenEvent());
		Assert.False(released.GetIsReleaseEvent());
		b.Hit(Blow(b, 300f));
		Assert.True(Until(() => !b.gameObject.activeSelf, 600));
		Assert.True(opened.GetIsOpenEvent());
		Assert.True(released.GetIsReleaseEvent());
		Assert.True(Until(() => !trap.gameObject.activeSelf, 600));
		Assert.Equal(hp - 20f, her.GetHP());   // past 14 s, when an unreleased trap strikes again
		Assert.Empty(PlayerLoop.exceptions);
	}

	// Script events: PlayerEvent turns her gaze (IK look-at) to its target and its cancel lets it go for good;
	// CatEvent shows the cat's head alone and fades its magic in.
	[Fact]
	public void PlayerEventTurnsHerGazeAndCatEventShowsTheCatsHeadInMagic()
	{
		PlayerEvent look = null, cancel = null;
		CatEvent cat = null;
		LoadLevel(root =>
		{
			look = Event<PlayerEvent>(root, "Other", "Look");
			look.Type = new[] { PlayerEvent.EventType.LookAtTarget };
			look.LookAtTarget = Point(2f, 5f);
			look.LookAtTarget.position += new Vector3(0f, 1.5f, 0f);
			(cancel = Event<PlayerEvent>(root, "Other", "Cancel")).Type = new[] { PlayerEvent.EventType.CancelLookAtTarget };
			GameObject go = new GameObject();   // the level's cat (tag NPC), its three meshes
			go.tag = "NPC";
			go.AddComponent<Animator>();
			foreach (string mesh in new[] { "Cat_Body", "Cat_Head", "Cat_Claw" })
				Child<SkinnedMeshRenderer>(go.transform, mesh);
			cat = Event<CatEvent>(root, "Other", "Cat");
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

	// A switch device as the scene holds it: a prop tagged AttackableObject, its parts left to the placeholder.
	static SwitchDevice Switch(Vector3 position)
	{
		GameObject go = PlayerLoop.CreatePlaceholder("Switch");
		go.tag = "AttackableObject";
		go.transform.position = position;
		SwitchDevice sd = go.AddComponent<SwitchDevice>();
		sd.Type = AttackableObject.ObjectType.SwitchDevice;
		sd.HP = 10f;
		return sd;
	}
}
