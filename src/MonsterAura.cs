/*
 * Spawns enemies from an aura. Opening shows the aura effect; after that, every CreateMonsterRate
 * seconds of scaled time, one inactive enemy is revived near this transform and set to fighting.
 * Releasing stops the aura and sets every enemy to Death.
 */
using UnityEngine;

public class MonsterAura : EnemyEvent
{
    public float CreateMonsterRate = 5.0f; //數字越小越容易
    private float g_fRate;

    public GameObject MagicAura;
    private int g_iIndex;

    EffectPool g_MagicAura;

    public override void InitData(SceneManager SM, SceneEventManager SEM)
    {
        base.InitData(SM, SEM);

        // Starts full, so the first enemy appears on the first update after opening.
        g_fRate = CreateMonsterRate;
        g_iIndex = -1;

        g_MagicAura = new EffectPool();
        g_MagicAura.Initail(MagicAura, g_SM.transform.FindChild("EnemyEffect"), 1, -1, 3.0f);
        g_SM.AddEffect(g_MagicAura);
    }

    protected override void Update()
    {
        if (!g_bOpenEvent)
            return;

        base.Update();

        if (g_fDeltaTime <= 0.0f)
            return;

        g_MagicAura.Update();

        if (g_bReleaseEvent)
            return;

        // Leftover time carries over; for example, with rate 5 and 0.1 steps, the first tick
        // reaches 5.1 and spawns, leaving 0.1.
        g_fRate += g_fDeltaTime;
        if (g_fRate >= CreateMonsterRate)
        {
            g_fRate -= CreateMonsterRate;

            // Round-robin: the search resumes after the last slot tried and checks each slot at
            // most once per tick. The first inactive enemy found is spawned; if all are active,
            // nothing spawns.
            for (int i = 0; i < Enemy.Length; i++)
            {
                g_iIndex++;

                if (g_iIndex >= Enemy.Length)
                    g_iIndex = 0;

                if (!Enemy[g_iIndex].gameObject.activeSelf)
                {
                    Enemy[g_iIndex].gameObject.SetActive(true);
                    Enemy[g_iIndex].Resurrection();
                    // Random offset of up to one unit on X and Z.
                    Enemy[g_iIndex].transform.position = transform.position + new Vector3(Random.Range(-1.0f, 1.0f), 0.0f, Random.Range(-1.0f, 1.0f));
                    Enemy[g_iIndex].transform.rotation = transform.rotation;
                    Enemy[g_iIndex].SetAIStatus(AI_NPC.AIStatus.Fighting);
                    break;
                }
            }
        }
    }

    public override void OpenEvent()
    {
        // Only sets the flag; base OpenEvent is not called here.
        g_bOpenEvent = true;

        g_MagicAura.NewUse(transform.position, transform.rotation);
    }

    public override void ReleaseEvent()
    {
        base.ReleaseEvent();

        if (!g_bOpenEvent)
        {
            Debug.LogError(name + "怪物箱尚未被建立");
            return;
        }
        g_MagicAura.StopAll(3.0f);

        for (int i = 0; i < Enemy.Length; i++)
        {
            Enemy[i].SetAIStatus(AI_NPC.AIStatus.Death);
        }
    }
}
