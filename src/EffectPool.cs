/*
 * Keeps a fixed ring of pre-built copies of one particle effect and reuses them instead of
 * instantiating one per use. Initail builds the copies and must come first. NewUse claims the next
 * slot, plays it and starts its life timer. Update, which the owner must call each frame, stops a
 * slot when its life runs out and deactivates it after a further close delay. Stop, StopAll and
 * SetTimeScale work on the same per-slot arrays, and the getters expose the slot NewUse last
 * claimed.
 */
using UnityEngine;

public class EffectPool {
    #region 變數

    private Transform g_Source;
    private GameObject[] g_GO;
    private ParticleSystem[] g_PS;
    private SoundEffect[] g_SE;
    private float[] g_fBirth;
    private float[] g_fCloseTime;
    
    private float g_fLife;
    private int  g_iSize;
    private float g_fCloseTimeSet;

    /// <summary>
    /// Index of the slot NewUse last claimed; at -1, Stop does nothing and the getters return null.
    /// </summary>
    private int g_iCount = -1;
    /// <summary>
    /// Scales both timers and the particle simulation speed; a negative value makes Update return
    /// at once, freezing every timer.
    /// </summary>
    private float g_fTimeScale = 1f;

    #endregion

    #region 主程式

    public EffectPool()
    {

    }


    /// <summary>
    /// Loads the prefab from Resources by path, then builds the slots the same way as the
    /// GameObject overload.
    /// </summary>
    public void Initail(string ResEffectPath, Transform Parent, int iSize, float fLife = 1.0f, float fCloseTime = 3.0f)
    {

        g_iSize = iSize;
        g_fLife = fLife;
        g_fCloseTimeSet = fCloseTime;
        g_iCount = -1;

        g_GO = new GameObject[g_iSize];
        g_PS = new ParticleSystem[g_iSize];
        g_fBirth = new float[g_iSize];
        g_fCloseTime = new float[g_iSize];

        GameObject Target = Resources.Load(ResEffectPath) as GameObject;
        g_Source = Target.transform;
        // Sound slots exist only when the source carries a SoundEffect; everywhere else, a null
        // g_SE marks a silent pool.
        if (Target.GetComponent<SoundEffect>() != null)
        {
            g_SE = new SoundEffect[g_iSize];
        }


        for (int i = 0; i < g_iSize; ++i)
        {
            if (Target == null)
            {
                Debug.LogError("讀取錯誤");
            }

            g_GO[i] = GameObject.Instantiate(Target, Parent);
            g_PS[i] = g_GO[i].GetComponent<ParticleSystem>();
            // Each copy is stopped here and deactivated below, so nothing plays until NewUse.
            g_PS[i].Stop(true);
            g_fCloseTime[i] = 0;
            if(g_SE != null)
            {
                // Each copy gets its own child sound object, copied from the source's SoundEffect
                // and initialised, so slots can sound at the same time.
                GameObject SE = new GameObject();
                SE.name = "SoundEffect";
                SE.tag = "SoundEffect";
                SE.transform.parent = g_GO[i].transform;
                SE.transform.localPosition = new Vector3(0, 0, 0);
                g_SE[i] = SE.AddComponent<SoundEffect>();
                g_SE[i].Copy(Target.GetComponent<SoundEffect>());
                g_SE[i].InidData();
            }
            g_GO[i].SetActive(false);


        }

    }

    public void Initail(GameObject Effect, Transform Parent, int iSize, float fLife = 1.0f, float fCloseTime = 3.0f)
    {
        g_Source = Effect.transform;
        g_iSize = iSize;
        g_fLife = fLife;
        g_fCloseTimeSet = fCloseTime;
        g_iCount = -1;
       
        g_GO = new GameObject[g_iSize];
        g_PS = new ParticleSystem[g_iSize];
        g_fBirth = new float[g_iSize];
        g_fCloseTime = new float[g_iSize];
        if (Effect.GetComponent<SoundEffect>() != null)
        {
            g_SE = new SoundEffect[g_iSize];
        }
        for (int i = 0; i < g_iSize; ++i)
        {
            if (Effect == null)
            {
                Debug.LogError("讀取錯誤");
            }

            g_GO[i] = GameObject.Instantiate(Effect, Parent);
            g_PS[i] = g_GO[i].GetComponent<ParticleSystem>();
            g_PS[i].Stop(true);
            g_fCloseTime[i] = 0;
            if (g_SE != null)
            {
                GameObject SE = new GameObject();
                SE.name = "SoundEffect";
                SE.tag = "SoundEffect";
                SE.transform.parent = g_GO[i].transform;
                SE.transform.localPosition = new Vector3(0, 0, 0);
                g_SE[i] = SE.AddComponent<SoundEffect>();
                g_SE[i].Copy(Effect.GetComponent<SoundEffect>());
                g_SE[i].InidData();
            }
            g_GO[i].SetActive(false);

        }
    }

    public void Update()
    {
        if(g_fTimeScale < 0)
        {
            return;
        }

        // With a life of zero or less this countdown is skipped, so slots keep playing until Stop
        // or StopAll sets a close timer.
        if(g_fLife > 0)
        {
            for(int i = 0; i <  g_iSize ; ++i )
            {
                // Only a slot with time left counts down; once it goes below zero it is skipped.
                // Unused slots start at 0, so on the first Update each one is stopped and given a
                // close timer that later deactivates an already inactive object.
                if(g_fBirth[i] >= 0)
                {
                    g_fBirth[i] -= Time.deltaTime*g_fTimeScale;
                    if(g_fBirth[i]  < 0 )
                    {
                        // Stopping first lets live particles fade during the close delay; for
                        // example, a life of 2 and a close of 3 deactivate the object about 5 s
                        // after NewUse at scale 1.
                        g_PS[i].Stop(true);
                        g_fCloseTime[i] = g_fCloseTimeSet;
                    }
                }
               
            }
            
        }
        for (int i = 0; i < g_iSize; ++i)
        {
            if (g_fCloseTime[i] > 0)
            {
                // Counts Time.deltaTime times the pool's own scale, not the scene manager's
                // clocks; at scale 0 no timer moves.
                g_fCloseTime[i] -= Time.deltaTime * g_fTimeScale;
                if (g_fCloseTime[i] <= 0)
                {
                    g_GO[i].SetActive(false);
                }
           }
        }
    }
    /// <summary>
    /// Advances round-robin: with size 3 the slots go 0, 1, 2, 0, so a fourth call restarts slot 0
    /// even while it still plays.
    /// </summary>
    public void NewUse(Vector3 position, Quaternion rotation)
    {
        if (g_iSize > 0)
        {
            g_iCount++;
            if (g_iCount >= g_iSize)
            {

                g_iCount = 0;
            }

            g_GO[g_iCount].transform.position = position;
            g_GO[g_iCount].transform.rotation = rotation;
           
            g_GO[g_iCount].SetActive(true);
            g_PS[g_iCount].Play(true);
            g_fBirth[g_iCount] = g_fLife;
            // Clearing the close timer keeps a pending deactivation from hiding the restarted
            // effect.
            g_fCloseTime[g_iCount] = 0f;

            if (g_SE != null)
            {
                g_SE[g_iCount].PlayRandom(1, 1);
                g_SE[g_iCount].SetTimeScale(g_fTimeScale);
            }

            // Applies the raw scale to the root and to its direct children only; deeper particle
            // systems keep their own speed.
            var main = g_PS[g_iCount].main;
            main.simulationSpeed = g_fTimeScale;
            int iSize;
            if ((iSize = g_PS[g_iCount].transform.childCount) > 0)
            {
                for (int i = 0; i < iSize; ++i)
                {
                    ParticleSystem Child = g_PS[g_iCount].transform.GetChild(i).GetComponent<ParticleSystem>();
                    if (Child != null)
                    {
                        var m = Child.main;
                        m.simulationSpeed = g_fTimeScale;
                    }
                }
            }

        }
        else
        {
            // An empty pool holds the index at -1, so the getters return null.
            g_iCount = -1;
        }

    }

    /// <summary>
    /// Same as the positioned overload, but the slot stays wherever it last was.
    /// </summary>
    public void NewUse()
    {
        if (g_iSize > 0)
        {
            g_iCount++;
            if (g_iCount >= g_iSize)
            {

                g_iCount = 0;
            }


            g_GO[g_iCount].SetActive(true);
            g_PS[g_iCount].Play(true);
            g_fBirth[g_iCount] = g_fLife;
            g_fCloseTime[g_iCount] = 0f;

            if (g_SE != null)
            {
                g_SE[g_iCount].PlayRandom(1, 1);
                g_SE[g_iCount].SetTimeScale(g_fTimeScale);
            }

            var main = g_PS[g_iCount].main;
            main.simulationSpeed = g_fTimeScale;
            int iSize;
            if((iSize = g_PS[g_iCount].transform.childCount) >0)
            {
                for(int  i = 0; i <iSize; ++i)
                {
                    ParticleSystem Child = g_PS[g_iCount].transform.GetChild(i).GetComponent<ParticleSystem>();
                    if(Child!= null)
                    {
                        var m = Child.main;
                        m.simulationSpeed = g_fTimeScale;
                    }
                }
            }
            

        }
        else
        {
            g_iCount = -1;
        }

    }

    /// <summary>
    /// Affects only the slot NewUse last claimed; Update then deactivates it once the close time
    /// has run out.
    /// </summary>
    public void Stop(float fCloseTime)
    {
        if( g_iCount >= 0 && g_iCount < g_iSize)
        {
            g_PS[g_iCount].Stop(true);
            g_fCloseTime[g_iCount] = fCloseTime;
            if (g_SE != null)
            {
                g_SE[g_iCount].Stop();
            }
        }
        
    }

    public void StopAll(float fCloseTime)
    {
        // Gives every slot the same close delay, including unused ones, which only deactivates
        // objects that are already inactive.
        for(int i = 0; i < g_iSize; ++i)
        {
            if (g_PS[i] != null)
            {
                g_PS[i].Stop(true);
                g_fCloseTime[i] = fCloseTime;
            }
            if (g_SE != null)
            {
                g_SE[i].Stop();
            }

        }

    }

    /// <summary>
    /// Stores the raw scale for the timers, but the particle speed is floored at 0.001, so a zero
    /// or negative scale slows particles almost to a stop. Only active slots are updated here;
    /// inactive ones take the scale on their next NewUse.
    /// </summary>
    public void SetTimeScale(float fTimeScale)
    {
        g_fTimeScale = fTimeScale;
        float TimeScale = g_fTimeScale;
        if(TimeScale <= 0)
        {
            TimeScale = 0.001f;
        }
        for (int i = 0; i < g_iSize; ++i)
        {

            if (g_PS[i] != null && g_GO[i].activeSelf)
            {
                var main = g_PS[i].main;
                main.simulationSpeed = TimeScale;
                if (g_SE != null)
                {
                    g_SE[i].SetTimeScale(g_fTimeScale);
                }
                if(g_PS[i].transform.childCount > 0)
                {
                    for(int j = 0; j < g_PS[i].transform.childCount; ++j)
                    {
                        ParticleSystem PS = g_PS[i].transform.GetChild(j).GetComponent<ParticleSystem>();
                        if(PS != null)
                        {
                            var PMain = PS.main;
                            PMain.simulationSpeed = TimeScale;
                        }
                        
                    }
                }
            }

        }
    }

    /// <summary>
    /// Returns the object of the slot NewUse last claimed, not necessarily one that is still
    /// playing.
    /// </summary>
    public GameObject GetGO()
    {
        if (g_iCount >= 0 && g_iCount < g_iSize)
        {
            return g_GO[g_iCount];
        }
        else
        {
            return null;
        }
        
    }

    public ParticleSystem GetPS()
    {
        if(g_iCount>=0 && g_iCount< g_iSize)
        {
            return g_PS[g_iCount];
        }
        else
        {
            return null;
        }
       
    }

    public Transform GetSource()
    {
        return g_Source;
    }

    public float GetLife()
    {
        return g_fLife;
    }
    #endregion

    #region 測試

    #endregion
}
