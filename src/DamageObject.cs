/*
 * Breakable object that swaps its intact model for physics fragments once HP reaches zero. On
 * breaking it drops money, HP and MP souls plus an item at a cached centre point, then fades the
 * fragments out and deactivates itself. InitData must run before any hit, because it caches the
 * item manager, that centre point and the starting HP that SetRecovery restores. Each hit method
 * calls SetDamage when HP is at or below zero, and the g_bDamage flag it sets does three things:
 * it blocks later hits, skips the base LateUpdate and starts the timed fade in Update.
 * SetTimeScale rescales fragment physics to match the scaled game clock.
 */
using UnityEngine;

public class DamageObject : AttackableObject
{
    public GameObject Original;
    public GameObject Damage;

    public int DamageMoney;
	public int DamageHP;
	public int DamageMP;

    public ItemManager.ItemType ItemType;

    private Vector3 g_v3Center;

    private ItemManager g_Item;

    protected bool g_bDamage;

    private const float g_fDisTime = 5.0f;
    private const float g_fDisSpeed = 1.0f;

    private float g_fDisTimeVal;

    private float g_fOriginalHP;
    private float g_fOriginalMass = 1.0f;
    private float g_fOriginalAngularDrag = 0.05f;

    private float g_fAlpha = 1.0f;

    // Use this for initialization
    void Start()
    {
    }

    public override void InitData(SceneManager SM)
    {
        base.InitData(SM);
        g_Item = g_SM.GetItemManager();
        Damage.SetActive(false);

        // Drop point for souls and the item: the world position plus the box collider's center
        // offset, taken once here, so later movement of the object does not change it.
        g_v3Center = transform.position + GetComponent<BoxCollider>().center;

        g_fAlpha = 1.0f;
        g_bDamage = false;

        g_fDisTimeVal = g_fDisTime;
        // Kept so SetRecovery can restore the starting HP after a break.
        g_fOriginalHP = HP;
        g_Shake.Start(transform, true);
    }

    protected override void Update()
    {
        base.Update();

        // No scaled time this frame, so neither the break timer nor the fade advances.
        if (g_fDeltaTime <= 0.0f)
            return;

       if(g_bDamage)
       {
           // With g_fDisTime at 5, the fragment container's box collider is switched off once the
           // timer falls below 4, about one second after breaking; the timer keeps running the
           // full five seconds before fading begins.
           if (g_fDisTimeVal > 0.0f)
           {
               if (Damage.GetComponent<BoxCollider>().enabled)
               {
                   if (g_fDisTimeVal < (g_fDisTime - 1.0f))
                   {
                       Damage.GetComponent<BoxCollider>().enabled = false;
                   }
               }
               g_fDisTimeVal -= g_fDeltaTime;
           }
           else
           {
               // Alpha falls by one per second of scaled time, so the fade lasts about a second;
               // the frame after alpha reaches zero or below, the whole object is deactivated.
               if (g_fAlpha > 0.0f)
               {
                   g_fAlpha -= g_fDeltaTime;
               }
               else
               {
                   gameObject.SetActive(false);
               }

               for (int i = 0; i < Damage.transform.childCount; i++)
               {
                   // Reading material gives each fragment renderer its own material instance, so
                   // every fragment is faded one by one.
                   Damage.transform.GetChild(i).GetComponent<MeshRenderer>().material.SetFloat("_Alpha", g_fAlpha);
               }
           }
       }
	}

    protected override void LateUpdate()
    {
        // Once broken, the base late update stays skipped until SetRecovery clears g_bDamage.
        if(!g_bDamage)
            base.LateUpdate();
    }

    public override void HitPhysical(AttackData AD)
    {
        // Hits after breaking are ignored, so souls and the item drop only once.
        if(g_bDamage)
            return;

        base.HitPhysical(AD);

		if (HP <= 0.0f)
        {
            SetDamage();
        }
    }

    /// <summary>
    /// Overload for plain strength hits; hits after breaking are ignored so rewards drop only once.
    /// </summary>
    public virtual void HitPhysical(float fStrength)
    {
        if (g_bDamage)
            return;

        g_Shake.SetRandomShake(0.3f, 0.5f * 12.0f, 0.5f * 1.2f, 0.0f, false);
        // Strength comes straight off HP; for example, HP 10 hit with 4 and then 6 breaks on the
        // second hit, since 0 counts as broken.
        HP -= fStrength;
        if (HP <= 0.0f)
        {
            SetDamage();
        }
    }

    public override void HitMagic(AttackData AD)
    {
        if (g_bDamage)
            return;

        base.HitMagic(AD);

        if (HP <= 0.0f)
        {
            SetDamage();
        }
        
    }

    //碎石
    protected void SetDamage()
    {
        // The intact collider goes off, and each fragment's Rigidbody is freed from frozen
        // rotation and given gravity, with its mesh collider turned on, so the pieces fall apart.
        GetComponent<BoxCollider>().enabled = false;

        for (int i = 0; i < Damage.transform.childCount; i++)
        {
            Transform Child = Damage.transform.GetChild(i);
            Rigidbody Rigi = Child.GetComponent<Rigidbody>();
            Rigi.useGravity = true;
            Rigi.freezeRotation = false;
            Child.GetComponent<MeshCollider>().enabled = true;
        }

        Damage.SetActive(true);
        Original.SetActive(false);

        // Souls spawn only when a scene manager is set; each reward above zero makes one soul of
        // its type carrying that amount.
        if(g_SM != null)
        {
			if (DamageMoney > 0.0f)
			{
				g_SM.CreateSoul(SoulSystem.SoulType.Money, g_v3Center, DamageMoney);
			}
			if (DamageHP > 0.0f)
			{
				g_SM.CreateSoul(SoulSystem.SoulType.HP, g_v3Center, DamageHP);
			}
			if (DamageMP > 0.0f)
			{
				g_SM.CreateSoul(SoulSystem.SoulType.MP, g_v3Center, DamageMP);
			}
        }

        // The item drop does not depend on g_SM being set.
        g_Item.NewItem(ItemType, g_v3Center, transform.rotation);

        // Set after the drops; from here Update runs the break timer and fade, and further hits
        // return early.
        g_bDamage = true;

        if (g_SE != null)
        {
            g_SE.Play(0, 1.0f, 1.0f);
        }
    }

    /// <summary>
    /// Reverses SetDamage: every fragment is frozen again without gravity or a collider, moved to
    /// its parent's origin and made fully opaque, both colliders come back, and the timer, alpha
    /// and HP are reset.
    /// </summary>
    public void SetRecovery()
    {
        for (int i = 0; i < Damage.transform.childCount; i++)
        {
            Transform Child = Damage.transform.GetChild(i);
            Rigidbody Rigi = Child.GetComponent<Rigidbody>();
            Rigi.useGravity = false;
            Rigi.freezeRotation = true;
            Child.GetComponent<MeshCollider>().enabled = false;

            Child.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            Child.localRotation = Quaternion.LookRotation(new Vector3(0.0f, 90.0f, 0.0f));
            Child.GetComponent<MeshRenderer>().material.SetFloat("_Alpha", 1.0f);
        }

        Damage.SetActive(false);
        Original.SetActive(true);

        GetComponent<BoxCollider>().enabled = true;
        Damage.GetComponent<BoxCollider>().enabled = true;

        g_fAlpha = 1.0f;
        g_bDamage = false;

        g_fDisTimeVal = g_fDisTime;
        HP = g_fOriginalHP;
    }

    public override void SetTimeScale(float fTimeScale)
    {
        base.SetTimeScale(fTimeScale);

        for (int i = 0; i < Damage.transform.childCount; i++)
        {
            Transform Child = Damage.transform.GetChild(i);
            Rigidbody Rigi = Child.GetComponent<Rigidbody>();
            // Fragment physics follow the time scale; for example, 0.5 gives mass 0.5, angular
            // drag 0.1 and drag 0.5, while 1.0 restores mass 1, angular drag 0.05 and drag 0.
            Rigi.mass = g_fOriginalMass * fTimeScale;
            Rigi.angularDrag = g_fOriginalAngularDrag / fTimeScale;
            Rigi.drag = 1.0f - fTimeScale;
        }
    }

    public bool GetIsDamage()
    {
        return g_bDamage;
    }
}
