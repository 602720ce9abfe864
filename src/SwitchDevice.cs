/*
 * A damageable switch whose material pulses between two colour pairs while a looping sound fades
 * in. InitData must run before Update: it builds two effect pools, deactivates the device if
 * Passive, and otherwise starts the sound at zero volume. The first hit that leaves g_bDamage set
 * stops the particles, plays the damage effect and runs ReleaseDevice. Open shows the particles
 * and, two seconds of world time later, opens any release events not yet open.
 */
using UnityEngine;

public class SwitchDevice : DamageObject 
{
    public ParticleSystem PS;
    public GameObject DamageEffect;
    public GameObject ShowEffect;

    public SceneEvent[] ReleaseSceneEvent;
    public SceneEvent[] OpenSceneEvent;
    public NPCManage[] KillEnemy;

    public bool Passive;

    private Material g_Mat;
    private float g_fTime;
    private EffectPool g_DamageEffect;
    private EffectPool g_ShowEffect;
    private Vector3 g_v3DamageEffectPos;
    private const float g_ColorSpeed = 4f;
    private Color g_AlbedoColor;
    private Color g_EmissionColor;
    private bool g_bOpenOtherDevice;
    private float g_fOpenOtherDeviceTime;

    private bool g_bSound = true;
    private float g_fVolume;

	void Start () 
    {
	    
	}

    public override void InitData(SceneManager SM)
    {
        base.InitData(SM);

        if (PS == null)
        {
            Debug.Log("沒有載入特效");
        }

        // Reading material gives this renderer its own material instance, so the pulse changes
        // only this device.
        g_Mat = Original.GetComponent<MeshRenderer>().material;
        if (g_Mat == null)
        {
            Debug.Log(name + "沒有載入材質");
        }

        g_AlbedoColor = new Color(1f, 0.738f, 0.828f);
        g_EmissionColor = new Color(0.408f, 0.1f, 0.195f);

        g_DamageEffect = new EffectPool();
        g_DamageEffect.Initail(DamageEffect, g_SM.transform.FindChild("EnemyEffect"), 1, 5f, 2f);
        g_SM.AddEffect(g_DamageEffect);
        // Both pools spawn at the particle system's position captured here, so PS must be
        // assigned.
        g_v3DamageEffectPos = PS.transform.position;

        g_ShowEffect = new EffectPool();
        g_ShowEffect.Initail(ShowEffect, g_SM.transform.FindChild("EnemyEffect"), 1, 3f, 2f);
        g_SM.AddEffect(g_ShowEffect);

        // Passive devices start inactive and silent; Update runs only on an active object, so the
        // object must be reactivated before Open's countdown can run.
        if (Passive)
        {
            gameObject.SetActive(false);
            PS.gameObject.SetActive(false);
        }

        g_bOpenOtherDevice = false;
        // The delay is set only here, so the countdown to OpenOtherDevice runs down once.
        g_fOpenOtherDeviceTime = 2f;

        if (Passive == false)
        {
            g_bSound = true;
            // The assignment resets g_fVolume to 0 and plays at that volume, so Update fades the
            // sound in.
            g_SE.Play(0, g_fVolume = 0f, 1f);
        }
        else
        {
            g_bSound = false;
        }


    }

    protected override void Update()
    {
        base.Update();

        if (g_fDeltaTime <= 0f)
        {
            return;
        }

        // g_fTime advances 4 radians per second, so one pulse takes about 1.57 seconds while
        // sinValue swings between 0 and 1.
        g_fTime += g_fDeltaTime * g_ColorSpeed;
        float sinValue = Mathf.Sin(g_fTime) * 0.5f + 0.5f;
       
        // At sinValue 1 the result is white with black emission, and at 0 it is the two colours
        // set in InitData, with a linear blend between.
        Color NewColor = Color.white * sinValue + g_AlbedoColor * (1f - sinValue);
        Color NewEmissionColor = Color.black * sinValue + g_EmissionColor * (1f - sinValue);
        g_Mat.SetColor("_Color", NewColor);
        g_Mat.SetColor("_EmissionColor", NewEmissionColor);

        g_DamageEffect.Update();
        g_ShowEffect.Update();

        if (g_bOpenOtherDevice)
        {
            if (g_fOpenOtherDeviceTime >= 0f)
            {
                g_fOpenOtherDeviceTime -= g_fDeltaTime;
                if (g_fOpenOtherDeviceTime <= 0f)
                {
                    OpenOtherDevice();
                }
            }
        }

        // Volume moves one unit per world second, toward 1 while g_bSound is set and toward 0
        // after a hit. It can pass either bound by one frame's delta, as 0.98 plus 0.05 gives
        // 1.03.
        if (g_bSound)
        {
            if (g_fVolume < 1f)
            {
                g_fVolume += g_fDeltaTime;
            }
        }
        else
        {
            if (g_fVolume > 0f)
            {
                g_fVolume -= g_fDeltaTime;
            }
        }
        g_SE.SetVolume(g_fVolume);
    }

	public override void HitPhysical(AttackData AD)
    {
        // Once damaged, the device ignores further hits, so the release runs only once.
        if (g_bDamage)
        {
            return;
        }

        base.HitPhysical(AD);
		
		if(g_bDamage)
		{
            g_bSound = false;

			PS.Stop(true);
			g_DamageEffect.NewUse(g_v3DamageEffectPos, transform.rotation);
			ReleaseDevice();
		}
    }

    public override void HitPhysical(float fStrength)
    {
        if (g_bDamage)
        {
            return;
        }

        base.HitPhysical(fStrength);
        // Shows the strength, truncated to an int, as a hit number one unit above the device.
        g_SM.SetHitNumber((int)fStrength, transform.position + new Vector3(0f, 1f, 0f), PlayerEffectPlay.Magic.Null);
        if (g_bDamage)
        {
            g_bSound = false;

            PS.Stop(true);
            g_DamageEffect.NewUse(g_v3DamageEffectPos, transform.rotation);
            ReleaseDevice();
        }
    }

    public override void HitMagic(AttackData AD)
    {
        if (g_bDamage)
        {
            return;
        }

        // Magic deals a tenth of its strength here instead of through the base method: 35 strength
        // removes 3.5 HP but shows 3.
        float fStrength = AD.g_fStrength * 0.1f;
        g_SM.SetHitNumber((int)fStrength, transform.position + new Vector3(0f, 1f, 0f), PlayerEffectPlay.Magic.Null);

        HP -= fStrength;
        if (HP <= 0)
        {
            SetDamage();
        }

        if (g_bDamage)
        {
            g_bSound = false;

            PS.Stop(true);
            g_DamageEffect.NewUse(g_v3DamageEffectPos, transform.rotation);
            ReleaseDevice();
        }
    }

    public void Open()
    {
        PS.gameObject.SetActive(true);
        g_ShowEffect.NewUse(g_v3DamageEffectPos, transform.rotation);
        g_bOpenOtherDevice = true;

        g_bSound = true;
        g_SE.Play(0, g_fVolume = 0f, 1f);
    }

    /// <summary>
    /// Skips null entries and events that are already open.
    /// </summary>
    private void OpenOtherDevice()
    {
        int iSceneEventNumber = ReleaseSceneEvent.Length;
        if (iSceneEventNumber > 0)
        {
            for (int i = 0; i < iSceneEventNumber; ++i)
            {
                if (ReleaseSceneEvent[i] != null &&
                    ReleaseSceneEvent[i].GetIsOpenEvent() == false)
                {
                    ReleaseSceneEvent[i].OpenEvent();
                }
            }
        }
    }

    /// <summary>
    /// Releases each release event, opens each open event and puts each listed enemy into the Death
    /// state, logging null entries.
    /// </summary>
    private void ReleaseDevice()
    {
        int iSceneEventNumber = ReleaseSceneEvent.Length;
        if (iSceneEventNumber > 0)
        {
            for (int i = 0; i < iSceneEventNumber; ++i)
            {
                if (ReleaseSceneEvent[i] != null )
                {
                    ReleaseSceneEvent[i].ReleaseEvent();
                }
                else
                {
                    Debug.Log(name + ":找不到解除場景裝置");
                }
            }
        }

        iSceneEventNumber = OpenSceneEvent.Length;
        if (iSceneEventNumber > 0)
        {
            for (int i = 0; i < iSceneEventNumber; ++i)
            {
                if (OpenSceneEvent[i] != null)
                {
                    OpenSceneEvent[i].OpenEvent();
                }
                else
                {
                    Debug.Log(name + ":找不到開啟場景裝置");
                }
            }
        }

        int iKillEnemyNumber = KillEnemy.Length;
        if (iKillEnemyNumber > 0)
        {
            for (int i = 0; i < iKillEnemyNumber; ++i)
            {
                if (KillEnemy[i] != null)
                {
                    KillEnemy[i].SetAIStatus(AI_NPC.AIStatus.Death);
                }
                else
                {
                    Debug.Log(name + ":找不到怪物");
                }
            }
        }
    }

    public Vector3 GetCenter()
    {
        return Original.transform.position;
    }
}
