/*
 * A scene event trap that, once opened, charges and strikes lightning on a cycle until released.
 * InitData builds four effect pools and fetches the AttackData; Update and Attack use them without
 * null checks, so all must be set. Update runs only while the event is open and world time
 * advances: every Frequency seconds it fires a charge effect and arms a strike four seconds later.
 * Attack hits tagged enemies and the player on the Character layer within radius 2. After
 * ReleaseEvent, the loop and charge pools stop and the object deactivates once its close time runs
 * out.
 */
using UnityEngine;

public class Trap_Lightning : SceneEvent 
{
    public GameObject EffectLightningLoop;
    public GameObject EffectLightningCharge;
    public GameObject EffectLightningAttack;
    public GameObject EffectLightningCollision;
    public float Frequency = 10f;                   // 閃電的頻率
    private EffectPool g_LightningLoop;
    private EffectPool g_LightningCharge;
    private EffectPool g_LightningAttack;
    private EffectPool g_Collision;
    private float g_fFrequency;

    private AttackData g_AD;
    private bool g_bAttack;
    private float g_fAttackTime = 4f;

    private float g_fCloseTime;

	void Start () 
    {
	
	}

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        if (EffectLightningLoop != null)
        {
            g_LightningLoop = new EffectPool();
            g_LightningLoop.Initail(EffectLightningLoop, g_SM.transform.FindChild("EnemyEffect"), 1, -1f, 3f);
            g_SM.AddEffect(g_LightningLoop);
        }
        else
        {
            Debug.LogError(name + " : 沒有設定EffectLightningLoop");
        }

        if (EffectLightningCharge != null)
        {
            g_LightningCharge = new EffectPool();
            g_LightningCharge.Initail(EffectLightningCharge, g_SM.transform.FindChild("EnemyEffect"), 2, 10f, 3f);
            g_SM.AddEffect(g_LightningCharge);
        }
        else
        {
            Debug.LogError(name + " : 沒有設定EffectLightningCharge");
        }

        if (EffectLightningAttack != null)
        {
            g_LightningAttack = new EffectPool();
            g_LightningAttack.Initail(EffectLightningAttack, g_SM.transform.FindChild("EnemyEffect"), 2, 5f, 3f);
            g_SM.AddEffect(g_LightningAttack);
        }
        else
        {
            Debug.LogError(name + " : 沒有設定EffectLightningAttack");
        }

        if (EffectLightningCollision != null)
        {
            g_Collision = new EffectPool();
            g_Collision.Initail(EffectLightningCollision, g_SM.transform.FindChild("EnemyEffect"), 5, 2f, 3f);
            g_SM.AddEffect(g_Collision);
        }
        else
        {
            Debug.LogError(name + " : 沒有設定EffectLightningCollision");
        }

        g_AD = GetComponent<AttackData>();
        if (g_AD == null)
        {
            Debug.LogError(name + " : 找不到AttackData");
        }

        g_fFrequency = 0f;
        g_bAttack = true;
    }

    protected override void Update()
    {
        base.Update();

        if (g_fDeltaTime <= 0f)
        {
            return;
        }

        // Until the event is open, not even the pools are updated.
        if (g_bOpenEvent == false)
        {
            return;
        }

        g_LightningLoop.Update();
        g_LightningCharge.Update();
        g_LightningAttack.Update();
        g_Collision.Update();


        // After release only the pools update, and the object deactivates once g_fCloseTime, set
        // to 10 by OpenEvent, runs out.
        if (g_bReleaseEvent)
        {
            if (g_fCloseTime <= 0f)
            {
                gameObject.SetActive(false);
            }
            else
            {
                g_fCloseTime -= g_fDeltaTime;
            }

            return;
        }

        // With Frequency 10, charges fire at 0 and 10 seconds, and strikes follow at about 4 and
        // 14 seconds.
        if (g_fFrequency <= 0f)
        {
            g_LightningCharge.NewUse(transform.position, transform.rotation);
            g_fFrequency = Frequency;   //放電
            g_bAttack = false;          //準備工作
            g_fAttackTime = 4f;

        }
        else
        {
            g_fFrequency -= g_fDeltaTime;
        }

        // g_bAttack marks this cycle's strike as done; the timer then stays at or below 0 until
        // the next charge resets it to 4.
        if (g_bAttack == false && g_fAttackTime <= 0f)
        {
            Attack();
        }
        else if (g_fAttackTime > 0f)
        {
            g_fAttackTime -= g_fDeltaTime;
        }
    }

    public override void OpenEvent()
    {
        base.OpenEvent();
        g_LightningLoop.NewUse(transform.position, transform.rotation);
        // The first Update after opening also charges and resets the timer to 4, since
        // g_fFrequency starts at 0.
        g_bAttack = false;          //準備工作
        g_fAttackTime = 4f;
        g_fCloseTime = 10f;

    }
    public override void ReleaseEvent()
    {
        base.ReleaseEvent();
        // Only the loop and charge pools are stopped here.
        g_LightningLoop.StopAll(3f);
        g_LightningCharge.StopAll(3f);
    }

    private void Attack()
    {
        g_LightningAttack.NewUse(transform.position, transform.rotation);
        // The camera shakes on every strike, even with no target in range.
        g_SM.GetCameraController().SetRandomShake(g_AD.g_fCameraMagnitude, g_AD.g_fCameraRoughness, g_AD.g_fCameraFadeOutTime, 0f, false);

        g_bAttack = true;

        // 檢查範圍
        Collider[] HitObjects;
        // Limits the sphere test to the Character layer.
        LayerMask LM = 1 << LayerMask.NameToLayer("Character");
        HitObjects = Physics.OverlapSphere(transform.position, 2f, LM);
        for (int i = 0; i < HitObjects.Length; ++i)
        {
            if (HitObjects[i].tag == "Enemy")
            {
                NPCManage Object = HitObjects[i].transform.GetComponent<NPCManage>();
                if (Object != null)
                {
                    // Enemies are hit at their first lock position, which must exist.
                    Vector3 NearCenter = Object.GetLockPosition()[0].GetTransform().position;

                    g_AD.SetHit(HitObjects[i].GetComponent<Collider>(), NearCenter);
                    // Hit direction points from the target toward the trap.
                    g_AD.SetHitDirection(transform.position - Object.transform.position);

                    Object.Hit(g_AD);
                    g_Collision.NewUse(NearCenter, HitObjects[i].transform.rotation);
                }
            }
            else if(HitObjects[i].tag == "Player")
            {
                WizardGirlManage Object = HitObjects[i].transform.GetComponent<WizardGirlManage>();
                if (Object != null)
                {
                    g_AD.SetHit(HitObjects[i], Object.GetCenter());
                    g_AD.SetHitDirection(transform.position - Object.transform.position);

                    // On a true result the collision effect plays and both player and world pause
                    // with the AttackData's timings; otherwise a fixed 0.5 and 0.4 pause applies.
                    if (Object.Hit(g_AD, true))
                    {
                        g_Collision.NewUse(Object.GetCenter(), HitObjects[i].transform.rotation);
                        g_SM.SetPlayerPauseTime(g_AD.g_fPauseTime, g_AD.g_fPauseScaleTime);
                        g_SM.SetWorldPauseTime(g_AD.g_fPauseTime, g_AD.g_fPauseScaleTime);
                    }
                    else
                    {
                        g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                        g_SM.SetWorldPauseTime(0.5f, 0.4f);
                    }
                }
            }
        }
    }
}
