/*
 * Creates the scene's music players and switches between them. InitData instantiates every BGM
 * prefab and the death music under a new object named BGM, stores their BGM components, and
 * initializes each one. A slot holds null where a prefab or component is missing. g_iIndex holds
 * the slot now playing, or -1 for none. Playing a track asks the current one to stop, and since
 * BGM stops by fading out, the old and new tracks overlap during the fade.
 */
using UnityEngine;

public class SceneBGMController : MonoBehaviour 
{
    public GameObject DeathBGM;
    public GameObject[] BGMObject;

    private BGM g_DeathBGM;
    private BGM[] g_Music;

    private int g_iIndex;

    public void InitData(SceneManager SM)
    {
        if (BGMObject.Length <= 0)
        {
            return;
        }

        //設置父容器
        GameObject Con = new GameObject();
        // Without a SceneManager, the container stays at the scene root.
        if (SM != null)
        {
            Con.transform.parent = SM.transform;
        }
        else
        {
            Con.transform.parent = null;
        }
        Con.name = "BGM";

        g_Music = new BGM[BGMObject.Length];
        for (int i = 0; i < g_Music.Length; i++)
        {
            if (BGMObject[i] != null)
            {
                GameObject Dummy = (GameObject)GameObject.Instantiate(BGMObject[i]);
                Dummy.transform.parent = Con.transform;
                BGM Dbgm = Dummy.GetComponent<BGM>();
                if (Dbgm != null)
                {
                    g_Music[i] = Dbgm;
                    g_Music[i].InitData();
                }
                else
                {
                    g_Music[i] = null;
                }
            }
            else
            {
                g_Music[i] = null;
            }
        }
        g_iIndex = -1;

        if (DeathBGM != null)
        {
            GameObject Dummy = (GameObject)GameObject.Instantiate(DeathBGM);
            Dummy.transform.parent = Con.transform;
            g_DeathBGM = Dummy.GetComponent<BGM>();
            if (g_DeathBGM != null)
            {
                g_DeathBGM.InitData();
            }
            else
            {
                g_DeathBGM = null;
            }
        }
        else
        {
            g_DeathBGM = null;
        }
    }

    // 播放BGM
    public void PlayBGM(int Index)
    {
        // 防呆
        if (Index >= g_Music.Length || Index < 0)
        {
            Debug.Log("播放BGM編號錯誤 : " + Index);
            return;
        }
        if (g_Music[Index] == null)
        {
            Debug.Log("播放BGM編號錯誤為無效 : " + Index);
            return;
        }

        // Replaying the current index stops and then plays the same BGM; while it is still
        // playing, this cancels its fade-out instead of restarting it.
        if (g_iIndex >= 0 && g_iIndex < g_Music.Length)
        {
            g_Music[g_iIndex].StopBGM();
        }
        if (g_DeathBGM != null)
        {
            g_DeathBGM.StopBGM();
        }
        g_iIndex = Index;
        g_Music[g_iIndex].PlayBGM();
    }

    // 播放死亡BGM
    public void PlayDeathBGM()
    {
        if (g_DeathBGM == null)
        {
            Debug.Log("找不到死亡音樂");
            return;
        }
        // Stopping the current track first also resets the index to -1, so a later PlayBGM has
        // nothing left to stop.
        StopBGM();
        g_DeathBGM.PlayBGM();
    }

    // 停止BGM
    public void StopBGM()
    {
        if (g_iIndex >= g_Music.Length || g_iIndex < 0)
        {
            return;
        }
        if (g_Music[g_iIndex] == null)
        {
            return;
        }

        g_Music[g_iIndex].StopBGM();
        // Marking no track as current keeps a second StopBGM or PlayBGM from stopping it again.
        g_iIndex = -1;
    }

    /// <summary>
    /// Reapplies the stored fade level to every track so that changed volume settings take effect.
    /// </summary>
    public void ResetVolume()//主角重生時重置聲音
    {
        for (int i = 0; i < g_Music.Length; i++)
        {
            if (g_Music[i] != null)
            {
                g_Music[i].ReSetVolume();
            }
        }
        if(g_DeathBGM != null)
        {
            g_DeathBGM.ReSetVolume();
        }
    }
}
