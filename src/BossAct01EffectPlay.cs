/*
 * Drives the visual and audio effects of one boss: the particle systems on its children, an effect
 * light, per-instance materials, fourteen effect pools and a set of SoundEffect objects. InitData
 * must run first, because it caches every child component, builds the pools and registers four of
 * them with the SceneManager, and Update uses those caches each frame. Outside calls such as
 * OpenAllEffect, the PlayAttack and PlaySE methods and CloseAllEffect mostly set state or spawn an
 * effect. Update turns that state into gradual changes scaled by the world delta time: light
 * flicker, weapon glow decay, the death fade, and volume or pitch ramps for the shake, charge,
 * fire and explosion-charge sounds. g_bDeath and g_bSecondMode decide which of those paths run.
 */
using UnityEngine;

public class BossAct01EffectPlay : MonoBehaviour 
{
	/// <summary>
	/// 预制的动态
	/// </summary>

	public GameObject	Effect_BossAct01_Birth;
	/// <summary>
	/// Each prefab here feeds exactly one EffectPool created in InitData, and the pool fields below
	/// follow the same order.
	/// </summary>
	public GameObject	Effect_BossAct01_Attack01;
	public GameObject	Effect_BossAct01_Attack02;
	public GameObject	Effect_BossAct01_Attack03;
	public GameObject	Effect_BossAct01_Attack04;
	public GameObject	Effect_BossAct01_AttackAssault;
	public GameObject	Effect_BossAct01_AttackShield;
	public GameObject	Effect_BossAct01_AttackSwordEnergy01;
	public GameObject	Effect_BossAct01_AttackSwordEnergy02;
	public GameObject	Effect_BossAct01_AttackSwordEnergy_Collision;
	public GameObject	Effect_BossAct01_AttackSwordEnergy_WallCollision;
	public GameObject	Effect_BossAct01_AttackSkill01_01;
	public GameObject	Effect_BossAct01_AttackDashRotate01;
	public GameObject	Effect_BossAct01_AttackDashRotate02;

	/// <summary>
	/// 剑波射击点
	/// </summary>
	public Transform	AttackSwordEnergyShotPoint;

	/// <summary>
	/// 音效
	/// </summary>
	public GameObject	SE_Eye;
	/// <summary>
	/// Sound prefabs become SoundEffect instances through Common.GetSoundEffectOfPrefabs in
	/// InitData.
	/// </summary>
	public GameObject	SE_Shake;
	public GameObject	SE_Charge;
	public GameObject	SE_WeaponSecond;

	public GameObject	SE_Dash;
	public GameObject	SE_DashRotate;

	public GameObject	SE_Swing;
	public GameObject	SE_SwingAttack03;
	public GameObject	SE_Attack04Floor;
	public GameObject	SE_AttackAssault;
	public GameObject	SE_Skill01;
	public GameObject	SE_SwordDrop;
	public GameObject	SE_Dead;
	public GameObject	SE_Metal;
	public GameObject	SE_Fire;
	public GameObject	SE_ExplosionCharge;

	/// <summary>
	/// Scene lights and particle systems that OpenAllEffect and OpenAllEffectSkip switch off. Null
	/// slots are skipped and an empty array is allowed.
	/// </summary>
	public Light[]		BirthCloseLight;
	public ParticleSystem[]	BirthCloseLightEffect;

	/// <summary>
	/// Set by InitData. It supplies the world delta time, the camera controller, the pause timers
	/// and the EnemyEffect parent.
	/// </summary>
	private SceneManager	g_SM;
	/// <summary>
	/// Child named EnemyEffect under the SceneManager. It is the parent argument for every pool
	/// except Assault and DashRotate02.
	/// </summary>
	private Transform	g_EffectParent = null;

	/// <summary>
	/// Particle systems found on the boss's children. InitData and Create stop them with their
	/// children included, and SetTimeScale drives their simulation speed.
	/// </summary>
	private ParticleSystem	g_psEye = null;
	private ParticleSystem	g_psBody = null;
	private ParticleSystem	g_psShield = null;
	private ParticleSystem	g_psWeapon = null;
	private ParticleSystem	g_psWeaponCharge = null;
	private ParticleSystem	g_psWeaponSecond = null;
	private ParticleSystem	g_psSmoke = null;
	private ParticleSystem	g_psScriptCharge = null;

	/// <summary>
	/// Fire and smoke materials share g_fMatAlpha. It is 1 after OpenAllEffect and decays to 0 in
	/// Update after death, and _NoiseWidth is kept at twice the alpha on those paths.
	/// </summary>
	private Material	g_matFire = null;
	private Material	g_matSmoke = null;
	private float		g_fMatAlpha = 0f;

	/// <summary>
	/// Renderer materials whose _ShadowTexSwitch follows g_fMatAlpha. g_fWeaponLightPow drives the
	/// weapon's _ShadowPow back up toward 1, and g_cWeaponColor is its _GlowColor, which fades
	/// toward black.
	/// </summary>
	private Material	g_matBody = null;
	private Material	g_matShield = null;
	private Material	g_matWeapon = null;
	private Material	g_matShoulder = null;
	private Material	g_matHead = null;
	private float		g_fWeaponLightPow = 1f;
	private Color		g_cWeaponColor;
	
	/// <summary>
	/// The effect light plus the range and intensity it had when InitData ran. While the boss is
	/// alive, Update pulls the light toward these base values with random jitter.
	/// </summary>
	private Light		g_Light = null;
	float				g_LightRange;
	float				g_LightIntensity;

	/// <summary>
	/// One pool per prefab, and Update advances all fourteen every unpaused frame. Birth,
	/// SwordEnergy02 and both collision pools are also registered with the SceneManager, and these
	/// four are the ones StopAttackEffect and SetTimeScale leave out.
	/// </summary>
	private EffectPool	g_Birth = null;
	private EffectPool	g_Attack01 = null;
	private EffectPool	g_Attack02 = null;
	private EffectPool	g_Attack03 = null;
	private EffectPool	g_Attack04 = null;
	private EffectPool	g_AttackAssault = null;
	private EffectPool	g_AttackShield = null;
	private EffectPool	g_AttackSwordEnergy01 = null;
	private EffectPool	g_AttackSwordEnergy02 = null;
	private EffectPool	g_AttackSwordEnergyCollision = null;
	private EffectPool	g_AttackSwordEnergyWallCollision = null;
	private EffectPool	g_AttackSkill01_01 = null;
	private EffectPool	g_AttackDashRotate01 = null;
	private EffectPool	g_AttackDashRotate02 = null;

	private SoundEffect	g_SEEye = null;
	private SoundEffect	g_SEShake = null;
	/// <summary>
	/// Shake sound state. The volume ramps between 0 and 1 while g_fShakeTime counts down from
	/// g_fShakeContinuedTime, then fades out and the sound stops.
	/// </summary>
	private float		g_fShakeVolume = 0f;
	private const float g_fShakeContinuedTime = 2.5f;
	private float	g_fShakeTime = 0f;
	private SoundEffect	g_SECharge = null;
	/// <summary>
	/// Charge sound state. PlaySECharge sets g_fChargeTime, and it restarts from volume 0 and pitch
	/// 0 only when the sound is idle.
	/// </summary>
	private float		g_fChargeVolume = 0f;
	private float		g_fChargePitch = 0f;
	private float		g_fChargeTime = 0f;
	private SoundEffect	g_SEWeaponSecond = null;
	private SoundEffect g_SEDash = null;
	private SoundEffect g_SEDashRotate = null;

	private SoundEffect	g_SESwing = null;
	private SoundEffect g_SESwingAttack03 = null;
	private SoundEffect g_SEAttack04Floor = null;
	private SoundEffect g_SEAttackAssault = null;
	private SoundEffect	g_SESkill01 = null;
	private SoundEffect g_SESwordDrop = null;
	private SoundEffect g_SEDead = null;
	private SoundEffect g_SEMetal = null;
	SoundEffect			g_SEFrie = null;
	/// <summary>
	/// Fire sound state. While g_bFire is true the volume is held at 1; once it is false, Update
	/// fades it at 0.5 per second.
	/// </summary>
	float				g_fFireVolume = 0f;
	bool				g_bFire = false;
	SoundEffect			g_SEExplosionCharge = null;
	/// <summary>
	/// Explosion-charge state. The volume ramps up while g_bScriptExplosion is false; once it is
	/// true, the pitch rises to 3 and then the volume drains.
	/// </summary>
	float				g_fExplosionChargeVolume = 0f;
	float				g_fExplosionChargePitch = 0.5f;
	bool				g_bScriptExplosion = false;

	/// <summary>
	/// g_bSecondMode gates the sword-energy shots and the second weapon particles; InitData resets
	/// it and OpenSecondMode sets it. g_bDeath switches Update from the alive path to the fade-out
	/// path.
	/// </summary>
	bool				g_bSecondMode = false;
	bool				g_bDeath = false;

	/// <summary>
	/// All setup lives in InitData, which needs the SceneManager passed in.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// Must run before Update, Create or any Play method, because they all use the references
	/// cached here. Calling it again builds new pools and registers four of them with the
	/// SceneManager again.
	/// </summary>
	public void InitData( SceneManager SM )
	{
		g_SM = SM;
		// Looked up once and reused as the parent for most pools.
		g_EffectParent = g_SM.transform.FindChild( "EnemyEffect" );

		//	专属特效
		g_psEye = Common.FindChild( transform, "EyeEffect" ).GetComponent<ParticleSystem>();
		g_psEye.Stop( true );
		g_psBody = Common.FindChild( transform, "BodyEffect" ).GetComponent<ParticleSystem>();
		g_psBody.Stop( true );
		g_psShield = Common.FindChild( transform, "ShieldEffect" ).GetComponent<ParticleSystem>();
		g_psShield.Stop( true );
		g_psWeapon = Common.FindChild( transform, "WeaponEffect" ).GetComponent<ParticleSystem>();
		g_psWeapon.Stop( true );
		g_psWeaponCharge = Common.FindChild( transform, "WeaponChargeEffect" ).GetComponent<ParticleSystem>();
		g_psWeaponCharge.Stop( true );
		g_psWeaponSecond = Common.FindChild( transform, "WeaponEffectSecond" ).GetComponent<ParticleSystem>();
		g_psWeaponSecond.Stop( true );
		// These two are found with Transform.FindChild, so they must sit directly under the boss
		// by name.
		g_psSmoke = transform.FindChild( "SmokeEffect" ).GetComponent<ParticleSystem>();
		g_psSmoke.Stop( true );
		g_psScriptCharge = transform.FindChild( "EffScriptCharge" ).GetComponent<ParticleSystem>();
		g_psScriptCharge.Stop( true );

		g_Light = Common.FindChild( transform, "EffectLight" ).GetComponent<Light>();
		// Captured before the light is disabled, these become the flicker centre in Update.
		// OpenAllEffect's 20 and 10 are only start values that Update eases back toward these.
		g_LightRange = g_Light.range;
		g_LightIntensity = g_Light.intensity;
		g_Light.enabled = false;

		g_fMatAlpha = 0f;
		// Renderer.material gives this renderer its own material instance, so the property writes
		// here and in Update affect this boss only.
		g_matFire = transform.FindChild( "Fire" ).GetComponent<SkinnedMeshRenderer>().material;
		g_matFire.SetFloat( "_Alpha", g_fMatAlpha );
		g_matFire.SetFloat( "_NoiseWidth", g_fMatAlpha );
		g_matSmoke = transform.FindChild( "Smoke" ).GetComponent<SkinnedMeshRenderer>().material;
		g_matSmoke.SetFloat( "_Alpha", g_fMatAlpha );
		g_matSmoke.SetFloat( "_NoiseWidth", g_fMatAlpha );

		g_matBody = transform.FindChild( "Body" ).GetComponent<SkinnedMeshRenderer>().material;
		g_matShield = transform.FindChild( "Shield" ).GetComponent<SkinnedMeshRenderer>().material;
		g_matWeapon = transform.FindChild( "Weapon" ).GetComponent<SkinnedMeshRenderer>().material;
		g_matShoulder = transform.FindChild( "Shoulder" ).GetComponent<SkinnedMeshRenderer>().material;
		g_matHead = transform.FindChild( "Head" ).GetComponent<SkinnedMeshRenderer>().material;
		// The assignment inside the call keeps the field and the shader value both at 1, the
		// resting value that Update ramps back to.
		g_matWeapon.SetFloat( "_ShadowPow", g_fWeaponLightPow = 1f );

		g_Birth = new EffectPool();
		g_Birth.Initail( Effect_BossAct01_Birth, g_EffectParent, 1, 6.0f, 3f );
		g_SM.AddEffect( g_Birth );

		g_Attack01 = new EffectPool();
		g_Attack01.Initail( Effect_BossAct01_Attack01, g_EffectParent, 1, 3f, 3f );

		g_Attack02 = new EffectPool();
		g_Attack02.Initail( Effect_BossAct01_Attack02, g_EffectParent, 1, 3f, 3f );

		g_Attack03 = new EffectPool();
		g_Attack03.Initail( Effect_BossAct01_Attack03, g_EffectParent, 1, 3.5f, 3f );

		g_Attack04 = new EffectPool();
		g_Attack04.Initail( Effect_BossAct01_Attack04, g_EffectParent, 1, 3.5f, 3f );

		g_AttackAssault = new EffectPool();
		// Assault and DashRotate02 pass the boss's own transform as the parent argument, not the
		// EnemyEffect node.
		g_AttackAssault.Initail( Effect_BossAct01_AttackAssault, transform, 1, 3.5f, 3f );

		g_AttackShield = new EffectPool();
		// This pool gets g_fShakeContinuedTime as its fourth argument, the same 2.5 that
		// PlaySEShake puts on the shake timer.
		g_AttackShield.Initail( Effect_BossAct01_AttackShield, g_EffectParent, 1, g_fShakeContinuedTime, 3f );

		g_AttackSwordEnergy01 = new EffectPool();
		g_AttackSwordEnergy01.Initail( Effect_BossAct01_AttackSwordEnergy01, g_EffectParent, 1, 3.5f, 3f );

		g_AttackSwordEnergy02 = new EffectPool();
		g_AttackSwordEnergy02.Initail( Effect_BossAct01_AttackSwordEnergy02, g_EffectParent, 1, 3.5f, 3f );
		g_SM.AddEffect( g_AttackSwordEnergy02 );

		g_AttackSwordEnergyCollision = new EffectPool();
		// The two collision pools are created with a count argument of 3 where the others use 1.
		// Each sword-energy shot receives both pools through SetCollisionEffect.
		g_AttackSwordEnergyCollision.Initail( Effect_BossAct01_AttackSwordEnergy_Collision, g_EffectParent, 3, 2f, 3f );
		g_SM.AddEffect( g_AttackSwordEnergyCollision );

		g_AttackSwordEnergyWallCollision = new EffectPool();
		g_AttackSwordEnergyWallCollision.Initail( Effect_BossAct01_AttackSwordEnergy_WallCollision, g_EffectParent, 3, 2f, 3f );
		g_SM.AddEffect( g_AttackSwordEnergyWallCollision );

		g_AttackSkill01_01 = new EffectPool();
		g_AttackSkill01_01.Initail( Effect_BossAct01_AttackSkill01_01, g_EffectParent, 1, 5f, 3f );

		g_AttackDashRotate01 = new EffectPool();
		g_AttackDashRotate01.Initail( Effect_BossAct01_AttackDashRotate01, g_EffectParent, 1, 3.5f, 3f );

		g_AttackDashRotate02 = new EffectPool();
		g_AttackDashRotate02.Initail( Effect_BossAct01_AttackDashRotate02, transform, 1, 3.5f, 3f );

		// The PlaySE methods accept a null result here. The shake, charge and explosion-charge
		// sounds are also used without a null check in Update, and the shake sound in PlaySEShake,
		// so those prefabs need to be assigned.
		g_SEEye = Common.GetSoundEffectOfPrefabs( SE_Eye, transform );
		g_SEShake = Common.GetSoundEffectOfPrefabs( SE_Shake, transform );
		g_fShakeVolume = 0f;
		g_SECharge = Common.GetSoundEffectOfPrefabs( SE_Charge, transform );
		g_SEWeaponSecond = Common.GetSoundEffectOfPrefabs( SE_WeaponSecond, transform );
		g_SEDash = Common.GetSoundEffectOfPrefabs( SE_Dash, transform );
		g_SEDashRotate = Common.GetSoundEffectOfPrefabs( SE_DashRotate, transform );

		g_SESwing = Common.GetSoundEffectOfPrefabs( SE_Swing, transform );
		g_SESwingAttack03 = Common.GetSoundEffectOfPrefabs( SE_SwingAttack03, transform );
		g_SEAttack04Floor = Common.GetSoundEffectOfPrefabs( SE_Attack04Floor, transform );
		g_SEAttackAssault = Common.GetSoundEffectOfPrefabs( SE_AttackAssault, transform );
		g_SESkill01= Common.GetSoundEffectOfPrefabs( SE_Skill01, transform );

		g_SESwordDrop= Common.GetSoundEffectOfPrefabs( SE_SwordDrop, transform );
		g_SEDead = Common.GetSoundEffectOfPrefabs( SE_Dead, transform );
		g_SEMetal = Common.GetSoundEffectOfPrefabs( SE_Metal, transform );
		g_SEFrie = Common.GetSoundEffectOfPrefabs( SE_Fire, transform );
		g_SEExplosionCharge = Common.GetSoundEffectOfPrefabs( SE_ExplosionCharge, transform );

		// Clearing both flags means a re-init starts in first mode with the boss alive.
		g_bSecondMode = false;
		g_bDeath = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		// Uses the world delta rather than Time.deltaTime. The early return on zero or a negative
		// value skips the whole frame, including every ramp and pool update below.
		float fdt = g_SM.GetWorldDeltaTime();
		if ( fdt <= 0f ) return;

		if ( g_bDeath == false )
		{
			if ( g_Light.enabled )
			{
				// Each frame eases toward the base value plus a random offset of up to 5 either
				// way, at rate fdt*2. At fdt 0.02 it closes 4% of the gap, giving a soft flicker
				// rather than jumps.
				g_Light.range = Mathf.Lerp( g_Light.range, g_LightRange + Random.Range( -5f, 5f ), fdt * 2f );
				g_Light.intensity = Mathf.Lerp( g_Light.intensity, g_LightIntensity + Random.Range( -5f, 5f ), fdt * 2f );
			}
			// OpenWeaponSecond drops the power to 0, and at 0.5 per second it climbs back to 1 or
			// just above in about 2 s. While the boss is alive in second mode it stays where it
			// is.
			if ( g_fWeaponLightPow < 1f && g_bSecondMode == false )
			{
				g_fWeaponLightPow += fdt * 0.5f;
				g_matWeapon.SetFloat( "_ShadowPow", g_fWeaponLightPow );
			}
		}
		else
		{
			// Death fade from 1 to 0 takes 2 s at 0.5 per second, and the value is clamped so the
			// shaders never get a negative alpha. All five renderers' _ShadowTexSwitch follow the
			// same value.
			if ( g_fMatAlpha > 0f )
			{
				g_fMatAlpha -= fdt * 0.5f;
				if ( g_fMatAlpha < 0f ) g_fMatAlpha = 0f;
				g_matFire.SetFloat( "_Alpha", g_fMatAlpha );
				g_matFire.SetFloat( "_NoiseWidth", g_fMatAlpha * 2 );
				g_matSmoke.SetFloat( "_Alpha", g_fMatAlpha );
				g_matSmoke.SetFloat( "_NoiseWidth", g_fMatAlpha * 2 );
				g_matBody.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
				g_matShield.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
				g_matWeapon.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
				g_matShoulder.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
				g_matHead.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
			}
			if ( g_Light.enabled )
			{
				// After death the light shrinks toward 0 but stays enabled, so this branch keeps
				// running every frame.
				g_Light.range = Mathf.Lerp( g_Light.range, 0f, fdt * 0.5f );
				g_Light.intensity = Mathf.Lerp( g_Light.intensity, 0f, fdt * 0.5f );
			}
			// Unlike the alive branch, this ramp ignores g_bSecondMode, so a dead boss in second
			// mode still regains weapon shadow power.
			if ( g_fWeaponLightPow < 1f )
			{
				g_fWeaponLightPow += fdt * 0.5f;
				g_matWeapon.SetFloat( "_ShadowPow", g_fWeaponLightPow );
			}
		}

		// Runs every unpaused frame in both states. The glow set by OpenWeaponSecond closes 1% of
		// its gap to black per frame at fdt 0.02, which gives an exponential fade.
		g_cWeaponColor = Color.Lerp( g_cWeaponColor, Color.black, fdt * 0.5f );
		g_matWeapon.SetColor( "_GlowColor", g_cWeaponColor );

		// All fourteen pools advance here, including the four that are also registered with the
		// SceneManager.
		g_Birth.Update();
		g_Attack01.Update();
		g_Attack02.Update();
		g_Attack03.Update();
		g_Attack04.Update();
		g_AttackAssault.Update();
		g_AttackShield.Update();
		g_AttackSwordEnergy01.Update();
		g_AttackSwordEnergy02.Update();
		g_AttackSwordEnergyCollision.Update();
		g_AttackSwordEnergyWallCollision.Update();
		g_AttackSkill01_01.Update();
		g_AttackDashRotate01.Update();
		g_AttackDashRotate02.Update();

		// Shake envelope: while g_fShakeTime is above 0, the volume rises 1 per second and the
		// timer counts down; afterwards the volume falls 1 per second. With the 2.5 s timer, that
		// is about 1 s of fade-in, 1.5 s at full volume and 1 s of fade-out.
		if ( g_SEShake.GetIsPlaying() )
		{
			if ( g_fShakeTime > 0f )
			{
				if ( g_fShakeVolume < 1f )
				{
					g_fShakeVolume+=fdt;
					if ( g_fShakeVolume > 1f ) g_fShakeVolume = 1f;
					g_SEShake.SetVolume( g_fShakeVolume );
				}
				g_fShakeTime -= fdt;
			}
			else
			{
				if ( g_fShakeVolume > 0f )
				{
					g_fShakeVolume-=fdt;
					if ( g_fShakeVolume < 0f )
					{
						// Clamped to 0 before the final SetVolume, so the stopped sound is left at
						// zero rather than a negative volume.
						g_fShakeVolume = 0f;
						g_SEShake.Stop();
					}
					g_SEShake.SetVolume( g_fShakeVolume );
				}
			}
		}
		// Charge envelope: the volume rises 2 per second, and the pitch rises 1 per second only
		// while the volume is still below 1. From a fresh start the pitch therefore settles near
		// 0.5 after 0.5 s. When g_fChargeTime runs out, the volume falls 2 per second with the
		// pitch held, then both reset to 0 and the sound stops.
		if ( g_SECharge.GetIsPlaying() )
		{
			if ( g_fChargeTime > 0f )
			{
				if ( g_fChargeVolume < 1f )
				{
					g_fChargeVolume += fdt * 2f;
					if ( g_fChargeVolume > 1f ) g_fChargeVolume = 1f;
					if ( g_fChargePitch < 2f )
					{
						g_fChargePitch += fdt;
					}
					g_SECharge.Set( g_fChargeVolume, g_fChargePitch );
				}
				g_fChargeTime -= fdt;
			}
			else
			{
				if ( g_fChargeVolume > 0f )
				{
					g_fChargeVolume -= fdt * 2f;
					if ( g_fChargeVolume < 0f )
					{
						g_fChargeVolume = g_fChargePitch = 0f;
						g_SECharge.Stop();
					}
					g_SECharge.Set( g_fChargeVolume, g_fChargePitch );
				}
			}
		}
		// Fire
		if ( g_bFire == false )
		{
			if ( g_fFireVolume > 0f )
			{
				g_fFireVolume -= fdt * 0.5f;
				if ( g_fFireVolume < 0f )
				{
					g_fFireVolume = 0f;
					g_SEFrie.Stop();
				}
				g_SEFrie.SetVolume( g_fFireVolume );
			}
		}
		// explosion charge
		if ( g_SEExplosionCharge.GetIsPlaying() )
		{
			// Before SetScriptExplosion(true), only the volume changes: it climbs to 1 in 0.5 s
			// while the pitch keeps the value the sound was started with.
			if ( g_bScriptExplosion == false )
			{
				if ( g_fExplosionChargeVolume < 1f )
				{
					g_fExplosionChargeVolume += fdt * 2f;
					if ( g_fExplosionChargeVolume > 1f ) g_fExplosionChargeVolume = 1f;
					g_SEExplosionCharge.SetVolume( g_fExplosionChargeVolume );
				}
			}
			else
			{
				//	提高Pitch
				if ( g_fExplosionChargePitch < 3f )
				{
					g_fExplosionChargePitch += fdt * 2f;
					if ( g_fExplosionChargePitch > 3f ) g_fExplosionChargePitch = 3f;
				}
				if ( g_fExplosionChargePitch >= 3f )
				{
					g_fExplosionChargeVolume -= fdt * 2f;
					if ( g_fExplosionChargeVolume <= 0f )
					{
						g_SEExplosionCharge.Stop();
					}
				}
				g_SEExplosionCharge.Set( g_fExplosionChargeVolume, g_fExplosionChargePitch );
			}
		}
	}

	/// <summary>
	/// Returns the boss to its dormant look: every cached particle system stopped, the light off,
	/// fire and smoke invisible and weapon shadow power back at 1. It does not touch g_bDeath,
	/// g_bSecondMode, the sounds, the pools or the _ShadowTexSwitch values.
	/// </summary>
	public void Create()
	{
		g_psEye.Stop( true );
		g_psBody.Stop( true );
		g_psShield.Stop( true );
		g_psWeapon.Stop( true );
		g_psWeaponCharge.Stop( true );
		g_psWeaponSecond.Stop( true );
		g_psSmoke.Stop( true );
		g_psScriptCharge.Stop( true );
		g_Light.enabled = false;

		g_fMatAlpha = 0f;
		g_matFire.SetFloat( "_Alpha", g_fMatAlpha );
		g_matFire.SetFloat( "_NoiseWidth", g_fMatAlpha );
		g_matSmoke.SetFloat( "_Alpha", g_fMatAlpha );
		g_matSmoke.SetFloat( "_NoiseWidth", g_fMatAlpha );
		g_matWeapon.SetFloat( "_ShadowPow", g_fWeaponLightPow = 1f );
	}

	/// <summary>
	/// Plays the eye particles and calls PlayRandom on the eye sound; the sound is skipped if no
	/// SoundEffect was created for it.
	/// </summary>
	public void OpenEyeEffect()
	{
		g_psEye.Play( true );
		if ( g_SEEye != null ) g_SEEye.PlayRandom( 1f, 1f );
	}
	/// <summary>
	/// Starts the weapon and weapon-charge particles and a short camera shake. Through PlaySEShake
	/// it also starts both the 2.5 s shake and charge sound envelopes.
	/// </summary>
	public void OpenWeaponEffect()
	{
		g_psWeapon.Play( true );
		g_psWeaponCharge.Play( true );
		g_SM.GetCameraController().SetRandomShake( 0.05f, 50f, 9f, 9f, false );
		PlaySEShake();
	}

	/// <summary>
	/// Weapon glow flash: shadow power drops to 0 and the glow jumps to a pink colour, and Update
	/// fades both back. The extra second-weapon particles play only if OpenSecondMode was called
	/// earlier.
	/// </summary>
	public void OpenWeaponSecond()
	{
		if ( g_bSecondMode )
		{
			g_psWeaponSecond.Play( true );
		}
		g_matWeapon.SetFloat( "_ShadowPow", g_fWeaponLightPow = 0f );
		g_cWeaponColor = new Color( 1.0f, 0.48f, 0.79f );
		g_matWeapon.SetColor( "_GlowColor", g_cWeaponColor );
		if ( g_SEWeaponSecond != null ) g_SEWeaponSecond.PlayRandom( 1f, 1f );
	}

	/// <summary>
	/// Full reveal: starts the body, shield and smoke particles, lights the effect light and sets
	/// every material to alpha 1. It then spawns the birth effect, shakes the camera, pauses player
	/// and world, flashes the screen, switches off the BirthCloseLight set and starts the fire
	/// sound. It also clears g_bDeath, so a boss closed by CloseAllEffect returns to the alive path
	/// in Update.
	/// </summary>
	public void OpenAllEffect()
	{
		g_psBody.Play( true );
		g_psShield.Play( true );
		g_psSmoke.Play( true );
		g_Light.enabled = true;
		// These are start values only; Update eases range and intensity back toward the base
		// captured in InitData.
		g_Light.range = 20f;
		g_Light.intensity = 10f;
		g_fMatAlpha = 1f;
		g_matFire.SetFloat( "_Alpha", g_fMatAlpha );
		g_matFire.SetFloat( "_NoiseWidth", g_fMatAlpha * 2 );
		g_matSmoke.SetFloat( "_Alpha", g_fMatAlpha );
		g_matSmoke.SetFloat( "_NoiseWidth", g_fMatAlpha * 2 );
		g_matBody.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matShield.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matWeapon.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matShoulder.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matHead.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_Birth.NewUse( transform.position, transform.rotation );
		// GetGO is read right after NewUse, and that object's Eff_BossAct01_Birth is given the
		// SceneManager.
		g_Birth.GetGO().GetComponent<Eff_BossAct01_Birth>().InitData( g_SM );

		g_SM.GetCameraController().SetRandomShake( 1.5f, 20f, 3f, 0f, false );
		g_SM.SetPlayerPauseTime( 0.6f, 0.5f );
		g_SM.SetWorldPauseTime( 0.6f, 0.5f );

		g_bDeath = false;
		g_SM.GetCameraController().SetFlash( new Color( 0.25f, 0.4f, 1f ), 5f, 2f );
		// Null entries are skipped, so gaps in the inspector array are allowed.
		if ( BirthCloseLight.Length > 0 )
		{
			for ( int i = 0; i < BirthCloseLight.Length; ++i )
			{
				if ( BirthCloseLight[i] != null ) BirthCloseLight[i].enabled = false;
			}
		}
		if ( BirthCloseLightEffect.Length > 0 )
		{
			for ( int i = 0; i < BirthCloseLightEffect.Length; ++i )
			{
				if ( BirthCloseLightEffect[i] != null ) BirthCloseLightEffect[i].Stop( true );
			}
		}
		PlaySEFire();
	}

	/// <summary>
	/// Reaches the same body, light, material, light-set and fire-sound state as OpenAllEffect, but
	/// without the birth effect, camera shake, pauses or flash.
	/// </summary>
	public void OpenAllEffectSkip()
	{
		g_psBody.Play( true );
		g_psShield.Play( true );
		g_psSmoke.Play( true );
		g_Light.enabled = true;
		g_Light.range = 20f;
		g_Light.intensity = 10f;
		g_fMatAlpha = 1f;
		g_matFire.SetFloat( "_Alpha", g_fMatAlpha );
		g_matFire.SetFloat( "_NoiseWidth", g_fMatAlpha * 2 );
		g_matSmoke.SetFloat( "_Alpha", g_fMatAlpha );
		g_matSmoke.SetFloat( "_NoiseWidth", g_fMatAlpha * 2 );
		g_matBody.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matShield.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matWeapon.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matShoulder.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_matHead.SetFloat( "_ShadowTexSwitch", g_fMatAlpha );
		g_bDeath = false;

		if ( BirthCloseLight.Length > 0 )
		{
			for ( int i = 0; i < BirthCloseLight.Length; ++i )
			{
				if ( BirthCloseLight[i] != null ) BirthCloseLight[i].enabled = false;
			}
		}
		if ( BirthCloseLightEffect.Length > 0 )
		{
			for ( int i = 0; i < BirthCloseLightEffect.Length; ++i )
			{
				if ( BirthCloseLightEffect[i] != null ) BirthCloseLightEffect[i].Stop( true );
			}
		}
		PlaySEFire();
	}
	
	/// <summary>
	/// Stops every cached particle system and marks the boss dead, which moves Update onto the fade
	/// path for the light, materials and weapon power. The fire sound fades out over 2 s instead of
	/// cutting off, and the light is left enabled so it can dim.
	/// </summary>
	public void CloseAllEffect()
	{
		g_psEye.Stop( true );
		g_psWeapon.Stop( true );
		g_psBody.Stop( true );
		g_psShield.Stop( true );
		g_psSmoke.Stop( true );
		g_psWeaponCharge.Stop( true );
		g_psWeaponSecond.Stop( true );
		g_psScriptCharge.Stop( true );
		g_bDeath = true;
		StopSEFire();
	}
	/// <summary>
	/// Pattern shared by the non-energy attacks: place the pooled effect at the boss's position and
	/// rotation, hand its Evaporating01 the SceneManager, then call PlayEffect(false).
	/// </summary>
	public void PlayAttack01()
	{
		g_Attack01.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_Attack01.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}
	/// <summary>
	/// Second mode only: spawns a sword-energy shot at the shot point, moved by a fixed offset and
	/// rolled by a fixed local rotation for this swing. The shot gets a life of 5 and flies along
	/// the boss's forward with the vertical part removed. Example: forward (0.6, 0.8, 0) becomes
	/// (0.6, 0, 0) and then (1, 0, 0); a forward pointing straight up normalises to zero.
	/// </summary>
	public void PlayAttack01Energy()
	{
		if ( g_bSecondMode == false ) return;
		Quaternion localRotation = Quaternion.Euler( new Vector3( 2.103f, 1.034f, -12.784f ) );
		// The offset is added in world space, not rotated by the shot point, while the local
		// rotation is applied after the shot point's own rotation.
		g_AttackSwordEnergy02.NewUse( AttackSwordEnergyShotPoint.position + new Vector3( 0f, -0.08f, 0f ), AttackSwordEnergyShotPoint.rotation * localRotation );
		BossAct01_AttackSwordEnergy Effect = g_AttackSwordEnergy02.GetGO().GetComponent<BossAct01_AttackSwordEnergy>();
		Effect.SetLife( 5f );
		Vector3 v3Target = transform.forward;
		v3Target.y = 0f;
		Effect.SetTarget( v3Target.normalized );
		// Hands the shot both collision pools.
		Effect.SetCollisionEffect( g_AttackSwordEnergyCollision, g_AttackSwordEnergyWallCollision );
	}

	public void PlayAttack02()
	{
		g_Attack02.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_Attack02.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}
	/// <summary>
	/// Same steps as PlayAttack01Energy with this swing's own offset and roll.
	/// </summary>
	public void PlayAttack02Energy()
	{
		if ( g_bSecondMode == false ) return;
		Quaternion localRotation = Quaternion.Euler( new Vector3( 0f, 0f, 13.406f ) );
		g_AttackSwordEnergy02.NewUse( AttackSwordEnergyShotPoint.position + new Vector3( -0.3799998f, -0.07f, 0f ), AttackSwordEnergyShotPoint.rotation * localRotation );
		BossAct01_AttackSwordEnergy Effect = g_AttackSwordEnergy02.GetGO().GetComponent<BossAct01_AttackSwordEnergy>();
		Effect.SetLife( 5f );
		Vector3 v3Target = transform.forward;
		v3Target.y = 0f;
		Effect.SetTarget( v3Target.normalized );
		Effect.SetCollisionEffect( g_AttackSwordEnergyCollision, g_AttackSwordEnergyWallCollision );
	}

	public void PlayAttack03()
	{
		g_Attack03.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_Attack03.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}
	/// <summary>
	/// Same steps again, with a larger roll of about 67 degrees and the offset raised 0.68 on Y.
	/// </summary>
	public void PlayAttack03Energy()
	{
		if ( g_bSecondMode == false ) return;
		Quaternion localRotation = Quaternion.Euler( new Vector3( 0f, 0f, 67.174f ) );
		g_AttackSwordEnergy02.NewUse( AttackSwordEnergyShotPoint.position + new Vector3( -0.28f, 0.68f, -0.08f ), AttackSwordEnergyShotPoint.rotation * localRotation );
		BossAct01_AttackSwordEnergy Effect = g_AttackSwordEnergy02.GetGO().GetComponent<BossAct01_AttackSwordEnergy>();
		Effect.SetLife( 5f );
		Vector3 v3Target = transform.forward;
		v3Target.y = 0f;
		Effect.SetTarget( v3Target.normalized );
		Effect.SetCollisionEffect( g_AttackSwordEnergyCollision, g_AttackSwordEnergyWallCollision );
	}

	public void PlayAttack04()
	{
		g_Attack04.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_Attack04.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}
	/// <summary>
	/// Same steps, rolled -90 degrees around Z and raised 1 unit above the shot point.
	/// </summary>
	public void PlayAttack04Energy()
	{
		if ( g_bSecondMode == false ) return;
		Quaternion localRotation = Quaternion.Euler( new Vector3( 0f, 0f, -90f ) );
		g_AttackSwordEnergy02.NewUse( AttackSwordEnergyShotPoint.position + new Vector3( 0f, 1f, 0f ), AttackSwordEnergyShotPoint.rotation * localRotation );
		BossAct01_AttackSwordEnergy Effect = g_AttackSwordEnergy02.GetGO().GetComponent<BossAct01_AttackSwordEnergy>();
		Effect.SetLife( 5f );
		Vector3 v3Target = transform.forward;
		v3Target.y = 0f;
		Effect.SetTarget( v3Target.normalized );
		Effect.SetCollisionEffect( g_AttackSwordEnergyCollision, g_AttackSwordEnergyWallCollision );
	}

	public void PlayAttackAssault()
	{
		g_AttackAssault.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_AttackAssault.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}

	public void PlayAttackShield()
	{
		g_AttackShield.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_AttackShield.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}

	public void PlayAttackSwordEnergy01()
	{
		g_AttackSwordEnergy01.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_AttackSwordEnergy01.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}
	/// <summary>
	/// Unlike the AttackEnergy variants, this fires from the shot point without any offset or roll
	/// and without the second-mode check.
	/// </summary>
	public void PlayAttackSwordEnergy02()
	{
		g_AttackSwordEnergy02.NewUse( AttackSwordEnergyShotPoint.position, AttackSwordEnergyShotPoint.rotation );
		BossAct01_AttackSwordEnergy Effect = g_AttackSwordEnergy02.GetGO().GetComponent<BossAct01_AttackSwordEnergy>();
		Effect.SetLife( 5f );
		Vector3 v3Target = transform.forward;
		v3Target.y = 0f;
		Effect.SetTarget( v3Target.normalized );
		Effect.SetCollisionEffect( g_AttackSwordEnergyCollision, g_AttackSwordEnergyWallCollision );
	}

	public void PlayAttackSkill01_01()
	{
		g_AttackSkill01_01.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_AttackSkill01_01.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}

	public void PlayAttackDashRotate()
	{
		g_AttackDashRotate01.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_AttackDashRotate01.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}
	public void PlayAttackDashRotate02()
	{
		g_AttackDashRotate02.NewUse( transform.position, transform.rotation );
		Evaporating01 Effect = g_AttackDashRotate02.GetGO().GetComponent<Evaporating01>();
		Effect.InitDate( g_SM );
		Effect.PlayEffect( false );
	}

	/// <summary>
	/// Each of these one-shot sounds calls PlayRandom with volume 1 and pitch 1, but only if its
	/// SoundEffect exists.
	/// </summary>
	public void PlaySEDash()
	{
		if ( g_SEDash != null ) g_SEDash.PlayRandom( 1f, 1f );
	}
	public void PlaySEDashRotate()
	{
		if ( g_SEDashRotate != null ) g_SEDashRotate.PlayRandom( 1f, 1f );
	}

	/// <summary>
	/// Every call resets g_fShakeTime, which extends a running shake. The sound is restarted only
	/// when idle and at the current g_fShakeVolume, so a retrigger during fade-out ramps up from
	/// where it was.
	/// </summary>
	public void PlaySEShake()
	{
		g_fShakeTime = g_fShakeContinuedTime;
		if ( g_SEShake.GetIsPlaying() == false )
		{
			g_SEShake.Play( 0, g_fShakeVolume, 1f );
		}
		PlaySECharge( g_fShakeContinuedTime );
	}
	/// <summary>
	/// g_fChargeTime is set even when the charge sound is missing. A fresh start begins at volume 0
	/// and pitch 0 for Update to ramp; a call while the sound is playing only refreshes the timer.
	/// </summary>
	public void PlaySECharge( float fTime = 1f )
	{
		g_fChargeTime = fTime;
		if ( g_SECharge != null )
		{
			if ( g_SECharge.GetIsPlaying() == false )
			{				
				g_SECharge.Play( 0, g_fChargeVolume = 0f, g_fChargePitch = 0f );
			}
		}
	}

	public void PlaySESwing()
	{
		if ( g_SESwing != null ) g_SESwing.PlayRandom( 1f, 1f );
	}

	/// <summary>
	/// Plays the plain swing sound together with the Attack03 swing sound.
	/// </summary>
	public void PlaySESwingAttack03()
	{
		if ( g_SESwing != null ) g_SESwing.PlayRandom( 1f, 1f );
		if ( g_SESwingAttack03 != null ) g_SESwingAttack03.PlayRandom( 1f, 1f );
	}

	public void PlaySEAttack04Collision()
	{
		if ( g_SEAttack04Floor != null ) g_SEAttack04Floor.PlayRandom( 1f, 1f );
	}

	public void PlaySEAttackAssault()
	{
		if ( g_SEAttackAssault != null ) g_SEAttackAssault.PlayRandom( 1f, 1f );
	}

	public void PlaySESkill01()
	{
		if ( g_SESkill01 != null ) g_SESkill01.PlayRandom( 1f, 1f );
	}

	public void PlaySESwordDrop()
	{
		if ( g_SESwordDrop != null ) g_SESwordDrop.PlayRandom( 1f, 1f );
	}

	/// <summary>
	/// Plays the death sound by index i instead of through PlayRandom.
	/// </summary>
	public void PlayDead( int i )
	{
		if ( g_SEDead != null ) g_SEDead.Play( i, 1f, 1f );
	}

	public void PlaySEMetal()
	{
		if ( g_SEMetal != null ) g_SEMetal.PlayRandom( 1f, 1f );
	}

	/// <summary>
	/// The volume is forced to 1 on every call, which cancels any fade in progress, and g_bFire is
	/// set only if the sound exists.
	/// </summary>
	public void PlaySEFire()
	{
		if ( g_SEFrie != null )
		{
			g_bFire = true;
			g_SEFrie.PlayRandom( g_fFireVolume = 1f, 1f );
		}
	}
	public void StopSEFire()
	{
		g_bFire = false;
	}

	/// <summary>
	/// Clears the script flag first, so a repeat call sends an explosion-charge that is draining
	/// back to its ramp-up branch. A fresh start begins at volume 0 and pitch 0.6.
	/// </summary>
	public void PlaySEExplosionCharge()
	{
		g_bScriptExplosion = false;
		if ( g_SEExplosionCharge != null )
		{
			if ( g_SEExplosionCharge.GetIsPlaying() == false )
			{				
				g_SEExplosionCharge.Play( 0, g_fExplosionChargeVolume = 0f, g_fExplosionChargePitch = 0.6f );
			}
		}
	}
	/// <summary>
	/// True switches Update to the pitch-up-then-drain branch for the explosion-charge sound.
	/// </summary>
	public void SetScriptExplosion( bool bExplosion )
	{
		g_bScriptExplosion = bExplosion;
	}

	/// <summary>
	/// For each listed pool that has a current object, calls StopEffect on its Evaporating01, then
	/// calls Stop(3f) on the pool whether an object was found or not. It also halts the
	/// weapon-charge particles. Birth, SwordEnergy02 and the collision pools are not touched.
	/// </summary>
	public void StopAttackEffect()
	{
		if ( g_Attack01.GetGO() != null )
		{
			Evaporating01 Effect = g_Attack01.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_Attack01.Stop( 3f );

		if ( g_Attack02.GetGO() != null )
		{
			Evaporating01 Effect = g_Attack02.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_Attack02.Stop( 3f );
		
		if ( g_Attack03.GetGO() != null )
		{
			Evaporating01 Effect = g_Attack03.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_Attack03.Stop( 3f );

		if ( g_Attack04.GetGO() != null )
		{
			Evaporating01 Effect = g_Attack04.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_Attack04.Stop( 3f );

		if ( g_AttackAssault.GetGO() != null )
		{
			Evaporating01 Effect = g_AttackAssault.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_AttackAssault.Stop( 3f );

		if ( g_AttackShield.GetGO() != null )
		{
			Evaporating01 Effect = g_AttackShield.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_AttackShield.Stop( 3f );

		if ( g_AttackDashRotate01.GetGO() != null )
		{
			Evaporating01 Effect = g_AttackDashRotate01.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_AttackDashRotate01.Stop( 3f );

		if ( g_AttackDashRotate02.GetGO() != null )
		{
			Evaporating01 Effect = g_AttackDashRotate02.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_AttackDashRotate02.Stop( 3f );

		if ( g_AttackSwordEnergy01.GetGO() != null )
		{
			Evaporating01 Effect = g_AttackSwordEnergy01.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_AttackSwordEnergy01.Stop( 3f );

		if ( g_AttackSkill01_01.GetGO() != null )
		{
			Evaporating01 Effect = g_AttackSkill01_01.GetGO().GetComponent<Evaporating01>();
			if ( Effect != null )
			{
				Effect.StopEffect();
			}
		}
		g_AttackSkill01_01.Stop( 3f );

		g_psWeaponCharge.Stop( true );
	}
	/// <summary>
	/// Passes one time scale to ten pools and their current Evaporating01 objects, to each cached
	/// particle system and its direct children, and to each sound that exists.
	/// </summary>
	public void SetTimeScale( float fTimeScale )
	{
		g_Attack01.SetTimeScale( fTimeScale );
		GameObject Go = g_Attack01.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_Attack02.SetTimeScale( fTimeScale );
		Go = g_Attack02.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_Attack03.SetTimeScale( fTimeScale );
		Go = g_Attack03.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_Attack04.SetTimeScale( fTimeScale );
		Go = g_Attack04.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_AttackAssault.SetTimeScale( fTimeScale );
		Go = g_AttackAssault.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_AttackShield.SetTimeScale( fTimeScale );
		Go = g_AttackShield.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_AttackSwordEnergy01.SetTimeScale( fTimeScale );
		Go = g_AttackSwordEnergy01.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_AttackSkill01_01.SetTimeScale( fTimeScale );
		Go = g_AttackSkill01_01.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_AttackDashRotate01.SetTimeScale( fTimeScale );
		Go = g_AttackDashRotate01.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}
		g_AttackDashRotate02.SetTimeScale( fTimeScale );
		Go = g_AttackDashRotate02.GetGO();
		if ( Go != null )
		{
			Go.GetComponent<Evaporating01>().SetTimeScale( fTimeScale );
		}

		ParticleSystem.MainModule PSMain;
		float	fTimeScaleEffect = fTimeScale;
		// Particles get at least 0.001, so a scale of 0 or below nearly freezes them, while the
		// pools and sounds receive the raw value.
		if ( fTimeScaleEffect <= 0f )
		{
			fTimeScaleEffect = 0.001f;
		}
		PSMain = g_psEye.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		// Only direct children are visited, and each one is expected to carry a ParticleSystem.
		if ( g_psEye.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psEye.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psEye.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}
		PSMain = g_psBody.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		if ( g_psBody.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psBody.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psBody.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}
		PSMain = g_psShield.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		if ( g_psShield.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psShield.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psShield.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}
		PSMain = g_psWeapon.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		if ( g_psWeapon.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psWeapon.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psWeapon.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}
		PSMain = g_psWeaponCharge.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		if ( g_psWeaponCharge.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psWeaponCharge.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psWeaponCharge.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}
		PSMain = g_psWeaponSecond.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		if ( g_psWeaponSecond.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psWeaponSecond.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psWeaponSecond.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}
		PSMain = g_psSmoke.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		if ( g_psSmoke.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psSmoke.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psSmoke.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}
		PSMain = g_psScriptCharge.main;
		PSMain.simulationSpeed = fTimeScaleEffect;
		if ( g_psScriptCharge.transform.childCount > 0 )
		{
			for ( int i = 0; i < g_psScriptCharge.transform.childCount; ++ i )
			{
				ParticleSystem PSTemp = g_psScriptCharge.transform.GetChild( i ).GetComponent<ParticleSystem>();
				PSMain = PSTemp.main;
				PSMain.simulationSpeed = fTimeScaleEffect;
			}
		}



		if ( g_SEEye != null ) g_SEEye.SetTimeScale( fTimeScale );
		if ( g_SEShake != null ) g_SEShake.SetTimeScale( fTimeScale );
		if ( g_SECharge != null ) g_SECharge.SetTimeScale( fTimeScale );
		if ( g_SEWeaponSecond != null ) g_SEWeaponSecond.SetTimeScale( fTimeScale );
		if ( g_SEDash != null ) g_SEDash.SetTimeScale( fTimeScale );
		if ( g_SEDashRotate != null ) g_SEDashRotate.SetTimeScale( fTimeScale );
		if ( g_SESwing != null ) g_SESwing.SetTimeScale( fTimeScale );
		if ( g_SESwingAttack03 != null ) g_SESwingAttack03.SetTimeScale( fTimeScale );
		if ( g_SEAttack04Floor != null ) g_SEAttack04Floor.SetTimeScale( fTimeScale );
		if ( g_SEAttackAssault != null ) g_SEAttackAssault.SetTimeScale( fTimeScale );
		if ( g_SESkill01 != null ) g_SESkill01.SetTimeScale( fTimeScale );
		if ( g_SESwordDrop != null ) g_SESwordDrop.SetTimeScale( fTimeScale );
		if ( g_SEDead != null ) g_SEDead.SetTimeScale( fTimeScale );
		if ( g_SEMetal != null ) g_SEMetal.SetTimeScale( fTimeScale );
		if ( g_SEFrie != null ) g_SEFrie.SetTimeScale( fTimeScale );
		if ( g_SEExplosionCharge != null ) g_SEExplosionCharge.SetTimeScale( fTimeScale );
	}

	/// <summary>
	/// Only sets the flag. It has to be called before OpenWeaponSecond or the energy attacks for
	/// them to take the second-mode path.
	/// </summary>
	public void OpenSecondMode()
	{
		g_bSecondMode = true;
	}

	/// <summary>
	/// Scripted eye opening: besides the eye effect and sound, it sets the smoke material to alpha
	/// 1 and noise width 2, leaving the fire and other materials alone.
	/// </summary>
	public void ScriptOpenEye()
	{
		g_psEye.Play( true );
		if ( g_SEEye != null ) g_SEEye.PlayRandom( 1f, 1f );
		g_matSmoke.SetFloat( "_Alpha", 1f );
		g_matSmoke.SetFloat( "_NoiseWidth", 2f );
	}
	
	public void ScriptChargeEffect()
	{
		g_psScriptCharge.Play( true );
	}

	/// <summary>
	/// Ends the scripted charge and repeats OpenAllEffect's birth burst, camera shake, pauses and
	/// flash. It does not turn on the body effects, light or materials.
	/// </summary>
	public void ScriptExplosion()
	{
		g_psScriptCharge.Stop( true );
		g_Birth.NewUse( transform.position, transform.rotation );
		g_Birth.GetGO().GetComponent<Eff_BossAct01_Birth>().InitData( g_SM );

		g_SM.GetCameraController().SetRandomShake( 1.5f, 20f, 3f, 0f, false );
		g_SM.SetPlayerPauseTime( 0.6f, 0.5f );
		g_SM.SetWorldPauseTime( 0.6f, 0.5f );

		g_SM.GetCameraController().SetFlash( new Color( 0.25f, 0.4f, 1f ), 5f, 2f );
	}
}
