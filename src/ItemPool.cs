/*
 * Fixed-size ring of pre-made, inactive copies of one item prefab. Initail takes either a resource
 * path or a prefab and must run before the other methods. NewUse takes the next slot in turn,
 * places and activates it, and arms its timers. Update counts a positive lifetime down and then a
 * close delay, hiding the object when that delay ends. GetGO returns the slot used most recently.
 */
using UnityEngine;

public class ItemPool
{
	SceneManager g_SM;
	GameObject[] g_GO;
	Item[] g_Item;
	float[] g_fBirth;
	float[] g_fCloseTime;
	int g_iSize;
	float g_fLife;
	float g_fCloseTimeSet;
    float g_fUseTime;
	/// <summary>
	/// Index of the last slot handed out. It starts at -1, so the first NewUse takes slot 0.
	/// </summary>
	int g_iCount = -1;

	public ItemPool()
	{

	}

	public void Initail(SceneManager SM , string ResItemPath , Transform Parent , ItemManager.ItemType Type , int iSize , float fLife , float fCloseTime)
	{
        GameObject Item = Resources.Load(ResItemPath) as GameObject;
        if(Item == null)
        {
            Debug.LogError("讀取錯誤");
            // On this early return the arrays stay null and the size stays 0. Update then loops
            // zero times, and NewUse only sets the cursor to -1.
            return;
        }
        
        if((g_SM = SM) == null)
        {
            Debug.LogError("讀取錯誤");
            return;
        }

        // The use time is read from the prefab's own Item component, so every copy in the pool
        // shares that value.
        g_fUseTime = Item.GetComponent<Item>().GetUseItem();
        g_iSize    = iSize;
        g_fLife    = fLife;
        g_fCloseTimeSet = fCloseTime;
        g_iCount   = -1;
        g_GO       = new GameObject[g_iSize];
        g_Item     = new Item[g_iSize];
        g_fBirth        = new float[g_iSize];
        g_fCloseTime       = new float[g_iSize];

        for(int i = 0 ; i < g_iSize ; i ++)
        {
            g_GO[i]   = GameObject.Instantiate(Item , Parent);
            g_Item[i] = g_GO[i].GetComponent<Item>();
            g_Item[i].InitData(g_SM);
            g_Item[i].SetItemType(Type);
            g_fBirth[i]    = 0.0f;
            g_fCloseTime[i]   = 0.0f;
            g_GO[i].SetActive(false);
        }
	}

	public void Initail(SceneManager SM , GameObject Item , Transform Parent , ItemManager.ItemType Type , int iSize , float fLife , float fCloseTime)
	{
        if(Item == null)
        {
            Debug.LogError("讀取錯誤");
            return;
        }
        
        if((g_SM = SM) == null)
        {
            Debug.LogError("讀取錯誤");
            return;
        }
        
        g_fUseTime = Item.GetComponent<Item>().GetUseItem();
        g_iSize    = iSize;
        g_fLife    = fLife;
        g_fCloseTimeSet = fCloseTime;
        g_iCount   = -1;
        g_GO       = new GameObject[g_iSize];
        g_Item     = new Item[g_iSize];
        g_fBirth        = new float[g_iSize];
        g_fCloseTime       = new float[g_iSize];

        for(int i = 0 ; i < g_iSize ; i ++)
        {
            g_GO[i]   = GameObject.Instantiate(Item , Parent);
            g_Item[i] = g_GO[i].GetComponent<Item>();
            g_Item[i].InitData(g_SM);
            g_Item[i].SetItemType(Type);
            g_fBirth[i]    = 0.0f;
            g_fCloseTime[i]   = 0.0f;
            g_GO[i].SetActive(false);
        }
	}

    public void Update(float fDeltaTime)
    {
        if(g_fLife > 0.0f)
        {
            for(int i = 0 ; i < g_iSize ; i ++)
            {
                // A slot's lifetime runs out only once per spawn: after it goes negative, this
                // check skips the slot. Example: with a life of 10 and a close delay of 5, the
                // lifetime runs out after 10 seconds, and the close timer then hides the object 5
                // seconds later.
                if(g_fBirth[i] >= 0.0f)
                {
                    g_fBirth[i] -= fDeltaTime;
                    if(g_fBirth[i] < 0.0f)
                    {
                        g_fCloseTime[i] = g_fCloseTimeSet;
                    }
                }
            }
        }

        for(int i = 0 ; i < g_iSize ; i ++)
        {
            if(g_fCloseTime[i] > 0.0f)
            {
                // The countdown and the test happen in one step. The object is hidden on the first
                // frame the timer reaches zero or below.
                if((g_fCloseTime[i] -= fDeltaTime) <= 0.0f)
                {
                    g_GO[i].SetActive(false);
                }
            }
        }
    }

    public void NewUse(Vector3 position , Quaternion rotation)
    {
        if(g_iSize > 0)
        {
            g_iCount ++;
            // The cursor wraps cyclically. With a size of 5, the sixth call goes back to slot 0
            // and reuses it, even if that object is still active.
            if(g_iCount >= g_iSize)
            {
                g_iCount = 0;
            }

            g_GO[g_iCount].transform.position   = position;
            g_GO[g_iCount].transform.rotation   = rotation;
            g_GO[g_iCount].SetActive(true);
            // Activation comes before CheckFloor, so the raycast starts from the new position, and
            // the fall begins from this spot.
            g_GO[g_iCount].GetComponent<Item>().CheckFloor();
            g_fBirth[g_iCount]      = g_fLife;
            g_fCloseTime[g_iCount]     = 0.0f;
        }
        else
        {
            g_iCount = -1;
        }
    }

    public GameObject GetGO()
    {
        // Returns null before the first NewUse, or after a NewUse on an empty pool.
        if(g_iCount >= 0 && g_iCount < g_iSize)
        {
            return g_GO[g_iCount];
        }

        return null;
    }

    public float GetUseTime()
    {
        return g_fUseTime;
    }
}
