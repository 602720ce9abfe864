/*
 * A sphere trigger zone that reacts while the player is inside it, in one of three modes. InitData
 * must run first: it reads the sphere radius and fetches the player manager, and in the background
 * sound mode it also finds the child sound effect. Entering and leaving Player-tagged colliders
 * toggle g_bEnter. While it is set, Update scales the shadow or the mana recovery by how close the
 * player is to the centre. Leaving resets those values or stops the sound.
 */
using UnityEngine;

public class RadiusPlayerCheck : MonoBehaviour
{
    private WizardGirlManage g_WGM;
    private float g_fRadius;
    private bool g_bEnter;
    private SoundEffect g_SE;

    public PlyaerCheckTypre Type;

    public enum PlyaerCheckTypre
    {
        Default = 0,
        PlayerShadow,
        ReplyMana,
        BGSE
    }

	void Start ()
    {
	
	}

    public void InitData(SceneManager SM)
    {
        g_fRadius = GetComponent<SphereCollider>().radius;
        g_bEnter = false;
        g_WGM = SM.GetPlayerManage();

        if (Type == PlyaerCheckTypre.BGSE)
        {
            Transform NewSE = transform.FindChild("SoundEffect");
            if (NewSE != null)
            {
                g_SE = NewSE.GetComponent<SoundEffect>();
                if (g_SE == null)
                {
                    Debug.LogError("背景音效錯誤 : " + name);
                }
                else
                {
                    g_SE.InidData();
                 }
            }
            else
            {
                Debug.LogError("背景音效錯誤 : " + name);
            }
        }
    }
	
	void Update ()
    {
        if (g_WGM == null)
        {
            return;
        }


        if (g_bEnter == false)
        {
            return;
        }

        switch (Type)
        {
            case PlyaerCheckTypre.PlayerShadow:
                {
                    // Distance is taken as a fraction of the radius: at the centre dis is 0,
                    // giving 1.2; at half the radius it is 0.5, giving 0.6; at the edge it gives
                    // 0.
                    float dis = Vector3.Distance(g_WGM.GetCenter(), transform.position) / g_fRadius;
                    g_WGM.SetShadowSwitch((1f - dis) * 1.2f);
                    break;
                }
            case PlyaerCheckTypre.ReplyMana:
                {
                    // Radius minus distance, doubled: with radius 3 and the player 1 away,
                    // recovery is 4, falling to 0 at the edge.
                    float dis = g_fRadius - Vector3.Distance(g_WGM.GetCenter(), transform.position);
                    g_WGM.SetMPRecoveryExternal(dis * 2);
                    break;
                }    
            case PlyaerCheckTypre.BGSE:
                break;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        // Only the player starts the zone.
        if(collision.tag != "Player")
        {
            return;
        }
        g_bEnter = true;

        switch (Type)
        {
            case PlyaerCheckTypre.PlayerShadow:
                break;
            case PlyaerCheckTypre.ReplyMana:
                break;
            case PlyaerCheckTypre.BGSE:
                if (g_SE != null)
                {
                    g_SE.Play(0, 1f, 1f);
                }
                break;
        }
    }
    void OnTriggerExit(Collider collision)
    {
        if(collision.tag != "Player")
        {
            return;
        }
        g_bEnter = false;

        switch (Type)
        {
            case PlyaerCheckTypre.PlayerShadow:
                g_WGM.SetShadowSwitch(0f);
                break;
            case PlyaerCheckTypre.ReplyMana:
                // Leaving restores recovery to 1 and shadow to 0, the values used outside the
                // zone.
                g_WGM.SetMPRecoveryExternal(1f);
                break;
            case PlyaerCheckTypre.BGSE:
                if (g_SE != null)
                {
                    g_SE.Stop();
                }
                break;
        }
    }
}
