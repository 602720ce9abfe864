/*
 * A breakable box that opens once its HP reaches zero. Opening plays the Open animation, spawns
 * its item at the box collider's centre and plays a sound. SetIsOpen(true) shows the open state
 * without an item or sound, and g_bOpen keeps the item from spawning twice.
 */
using UnityEngine;


public class TreasureBox : AttackableObject 
{
    public ItemManager.ItemType ItemType;

    private Vector3 g_v3Center;
    private ItemManager g_Item;
    private Animator g_Ani;
    private bool g_bOpen;

	void Start () 
    {
       
	}

    public override void InitData(SceneManager SM)
    {
        base.InitData(SM);

        g_Shake.Start(transform, true);
        g_v3Center = transform.position + GetComponent<BoxCollider>().center;
        g_Item = g_SM.GetItemManager();
        g_Ani = GetComponent<Animator>();

        g_bOpen = false;
    }

    protected override void Update()
    {
        base.Update();
    }

    public override void HitPhysical(AttackData AD)
    {
        base.HitPhysical(AD);

        // Checked after the base hit so that this hit's damage counts.
        if (HP <= 0 && g_bOpen == false)
        {
            SetOpen();
        }
    }
    public override void HitMagic(AttackData AD)
    {
        base.HitMagic(AD);

        if (HP <= 0 && g_bOpen == false)
        {
            SetOpen();
        }
    }


    protected void SetOpen()
    {
        g_bOpen = true;
        g_Ani.Play("Open");
        g_Item.NewItem(ItemType, g_v3Center, transform.rotation);
        g_SE.Play(0, 1f, 1f);
    }

    /// <summary>
    /// False is ignored, so a box cannot be closed again.
    /// </summary>
    public void SetIsOpen(bool bOpen)
    {
        if (bOpen == true)
        {
            g_bOpen = true;
            g_Ani.Play("Open");
        }
    }

    public bool GetIsOpen()
    {
        return g_bOpen;
    }
}
