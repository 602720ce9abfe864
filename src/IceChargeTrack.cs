/*
 * Moves a projectile in a straight line and stops it at the first floor, character or special
 * object it sweeps through. Callers set the direction with SetTarget, a positive life with SetLife
 * and an effect pool with SetCollisionPool. Life starts at zero, so Update does nothing until
 * SetLife runs. Each frame moves the object by the player delta time from SceneManager and
 * box-casts over the covered span. On a hit it passes this object's AttackData to whichever
 * NPCManage or WizardGirlManage sits on the hit transform.
 */
using UnityEngine;

public class IceChargeTrack : MonoBehaviour
{
    private SceneManager g_SM;
    private AttackData g_AData;
    private Vector3 g_Direction;
    private Vector3 g_PrePosition;
    /// <summary>
    /// Set on the first hit. While it is true, Update does nothing, including the life countdown,
    /// until ResetIsCollision clears it.
    /// </summary>
    private bool g_bCollision;
    private float g_fLife;
    private EffectPool g_CollisionPool;
    public float g_fSpeed = 50f;
    public Vector3 g_v3Size = new Vector3(0.05f, 0.05f, 0.1f);

    void Start()
    {
        g_SM = GameObject.FindGameObjectWithTag("SceneManager").GetComponent<SceneManager>();
        if (g_SM == null)
        {
            Debug.LogError("找不到SceneManager");
        }

        g_AData = this.GetComponent<AttackData>();
        if (g_AData == null)
        {
            Debug.LogError(this.transform.name + " 攻擊資料錯誤");
        }

        g_bCollision = false;
    }

    void Update()
    {
        if (g_bCollision || g_fLife <= 0f)
        {
            return;
        }

        float fDeltaTime = g_SM.GetPlayerDeltaTime();

        if (fDeltaTime <= 0f)
        {
            return;
        }

        // The cast starts one unit behind the pre-move position because g_Direction is normalized.
        // With speed 50 and a 0.02 delta the move is 1 unit, so the cast below runs from one unit
        // behind the old position over a length of 2, covering the whole step plus a margin behind
        // it.
        g_PrePosition = transform.position - g_Direction;
        transform.Translate(g_Direction * g_fSpeed * fDeltaTime, Space.World);
        RaycastHit vHit;
        LayerMask mask = ((1 << LayerMask.NameToLayer("Floor")) | (1 << LayerMask.NameToLayer("Character")) | (1 << LayerMask.NameToLayer("SpecialObject")));
        // g_v3Size is used as half extents, and the box takes the object's rotation, which
        // SetTarget turned toward the travel direction with LookAt.
        bool bHit = Physics.BoxCast(g_PrePosition, g_v3Size, g_Direction, out vHit, this.transform.rotation, (transform.position - g_PrePosition).magnitude, mask.value);
        if (bHit)
        {
            g_SM.CreateSoundWave(vHit.point, 8f, SceneManager.SoundWaveType.Battle);
            ParticleSystem ps = this.GetComponent<ParticleSystem>();
            if (ps != null)
            {
                ps.Stop(true);
            }
            else
            {
                Debug.LogError("錯誤");
            }

            // This check and the WizardGirlManage check below both run on the same hit, so a
            // transform carrying both components would go through both branches.
            NPCManage vNPCManage = vHit.transform.GetComponent<NPCManage>();
            if (vNPCManage != null)
            {
                if (g_AData != null)
                {
                    g_AData.SetHit(vHit.collider, this.transform.position);
                    g_AData.SetHitDirection(-g_Direction);

                    vNPCManage.Hit(g_AData);
                    g_CollisionPool.NewUse(vHit.point, this.transform.rotation);
                }
                else
                {
                    Debug.Log(this.transform.name + " AttackData錯誤 ");
                }
            }
            WizardGirlManage vWizardGirlManage = vHit.transform.GetComponent<WizardGirlManage>();
            if (vWizardGirlManage != null)
            {
                if (g_AData != null)
                {
                    // The player-side target takes one fifth of the strength. The original value
                    // is put back afterwards because the same AttackData instance is used again
                    // for later hits.
                    float fOriginalStrength = g_AData.g_fStrength;
                    g_AData.g_fStrength *= 0.2f;
                    g_AData.SetHit(vHit.collider, this.transform.position);
                    g_AData.SetHitDirection(-g_Direction);

                    if (vWizardGirlManage.Hit(g_AData, true))
                    {
                        g_SM.SetPlayerPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                        g_SM.SetWorldPauseTime(g_AData.g_fPauseTime, g_AData.g_fPauseScaleTime);
                        vWizardGirlManage.GetCamera().SetShake(g_AData.g_v3CameraDriection,
                                                               g_AData.g_fCameraMagnitude,
                                                               g_AData.g_fCameraRoughness,
                                                               g_AData.g_fCameraFadeOutTime,
                                                               0f);
                        g_CollisionPool.NewUse(vHit.point, this.transform.rotation);
                    }
                    else
                    {
                        // When Hit returns false, no effect or shake is spawned, but a fixed pause
                        // is still applied.
                        g_SM.SetPlayerPauseTime(0.5f, 0.4f);
                        g_SM.SetWorldPauseTime(0.5f, 0.4f);
                    }

                    g_AData.g_fStrength = fOriginalStrength;
                }
                else
                {
                    Debug.Log(this.transform.name + " AttackData錯誤 ");
                }
            }

            g_bCollision = true;
        }

        // Life counts down only on frames that reach this point, so a zero or negative delta time
        // does not age the projectile.
        g_fLife -= fDeltaTime;
        if (g_fLife <= 0)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void SetTarget(Vector3 Target)
    {
        // Normalizing keeps the speed independent of how far away the target is. If Target equals
        // the current position, the direction becomes zero and the projectile does not move.
        g_Direction = Target - this.transform.position;
        g_Direction.Normalize();
        transform.LookAt(Target);
    }

    public void SetLife(float fLife)
    {
        g_fLife = fLife;
    }

    public void SetCollisionPool(EffectPool Effect)
    {
        g_CollisionPool = Effect;
    }

    public void ResetIsCollision()
    {
        g_bCollision = false;
    }
}
