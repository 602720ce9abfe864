/*
 * Keeps two registries for the scene's enemies: one record per enemy, holding its transform,
 * NPCManage, CharacterBaseData and, for Monster-level enemies, an HP-bar UI with its lerp scale
 * and alpha; and one record per lock point, each with its own lock-marker UI. Start must run
 * first. It stores the prefabs and UI roots, creates both lists, then registers each tagged enemy
 * through AddEnemy. Callers read and write records by list index. Because the records are structs,
 * each setter copies the entry out, changes it and writes it back. SortDistanceLock refreshes
 * screen data and reorders the lock list, so a lock index is only valid until the next sort.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class EnemysManage
{
	/// <summary>
	/// Being a struct, g_Enemy[i] yields a copy, so changing a field only sticks once the whole
	/// value is written back into the list.
	/// </summary>
	public struct EnemyData
	{
		public Transform Position;
		public NPCManage NPCM;
		public CharacterBaseData CharData;
		public Transform HPPosition;
		public GameObject uiHPBar;
		public float fHPBarLerpScale;
		public float fHPBarAlpha;
	}
	/// <summary>
	/// IsEnable holds the LockPoint component itself, whose GetLockEnable flag is read during
	/// sorting.
	/// </summary>
	public struct LockData
	{
		public LockPoint IsEnable;
		public Transform LockPosition;
		public GameObject uiLock;
		public float fWorldDistance;
		public float fLockScale;
		public float fLockAlpha;
		public Vector3 v3ScreenPos;
		public float fScreenDistance;
		public bool bIsLockedIn;
	}

	/// <summary>
	/// Indexed in the order enemies were added; RemoveAt shifts every later entry down by one.
	/// </summary>
	private List<EnemyData> g_Enemy;
	/// <summary>
	/// One flat list of lock points from all enemies, not grouped per enemy; its order is rebuilt
	/// by every SortDistanceLock call.
	/// </summary>
	private List<LockData> g_Lock;

	private GameObject g_uiHPBarPrefab;
	private Transform g_HPBarRoot;
	private GameObject g_uiLockPrefab;
	private Transform g_LockRoot;

	public void Start(SceneManager SM, GameObject uiHPBarPrefab, Transform HPBarRoot, GameObject uiLockPrefab, Transform LockRoot)
	{
		g_Enemy = new List<EnemyData>();
		g_Lock = new List<LockData>();
		// Each test stores the argument and checks it in one step; a null only logs an error, and
		// Start carries on.
		if ((g_uiHPBarPrefab = uiHPBarPrefab) == null)
		{
			Debug.LogError("UIHP物件讀取失敗");
		}
		if ((g_HPBarRoot = HPBarRoot) == null)
		{
			Debug.LogError("UIHP物件Root讀取失敗");
		}
		if ((g_uiLockPrefab = uiLockPrefab) == null)
		{
			Debug.LogError("Lock物件讀取失敗");
		}
		if ((g_LockRoot = LockRoot) == null)
		{
			Debug.LogError("Lock物件Root讀取失敗");
		}
		// FindGameObjectsWithTag returns only active objects, so enemies inactive at this point
		// are not registered here.
		GameObject[] EnemyGroup = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject Enemy in EnemyGroup)
		{
			AddEnemy(Enemy, SM);
		}
	}

	//---------------------------------------新增敵人-----------------------------------------//
	public void AddEnemy(GameObject Enemy, SceneManager SM)
	{
		if (Enemy == null)
		{
			Debug.LogError("新增敵人資料錯誤");
			return;
		}
		EnemyData _Enemy = new EnemyData();
		_Enemy.Position = Enemy.transform;
		_Enemy.NPCM = Enemy.GetComponent<NPCManage>();
		if (_Enemy.NPCM == null)
		{
			Debug.LogError("新增敵人NPCManage錯誤");
		}
		// The index passed is the count before this enemy is added, which is the slot it takes in
		// g_Enemy: the first enemy gets 0, the third gets 2.
		_Enemy.NPCM.InitData(SM, g_Enemy.Count);
		_Enemy.CharData = Enemy.GetComponent<CharacterBaseData>();
		if (_Enemy.CharData == null)
		{
			Debug.LogError("新增敵人CharacterBaseData錯誤");
		}
		if(_Enemy.NPCM.GetAILevel() == NPCManage.AILevel.Monster)
		{
			// Only Monster-level enemies get an HP bar; other levels keep a null HPPosition and
			// uiHPBar.
			_Enemy.HPPosition = _Enemy.Position.FindChild("HP_Position");
			if (_Enemy.HPPosition == null)
			{
				Debug.LogError("新增敵人血條位置錯誤");
			}
			// The bar is created under the HP-bar root and is hidden right after it is stored,
			// starting at lerp scale 1 and alpha 0.
			_Enemy.uiHPBar = GameObject.Instantiate(g_uiHPBarPrefab, g_HPBarRoot);
			if (_Enemy.uiHPBar == null)
			{
				Debug.LogError("新增敵人血條UI錯誤");
			}
			_Enemy.fHPBarLerpScale = 1;
			_Enemy.fHPBarAlpha = 0;
			g_Enemy.Add(_Enemy);
			_Enemy.uiHPBar.SetActive(false);
		}
		else
		{
			g_Enemy.Add(_Enemy);
		}
		// Each lock point the NPC reports gets its own entry and hidden marker, whatever the AI
		// level. Markers start at scale 2 with zero alpha.
		LockPoint[] LockPosition = _Enemy.NPCM.GetLockPosition();
		int count = LockPosition.Length;
		for (int i = 0; i < count; i++)
		{
			LockData _Lock = new LockData();
			_Lock.IsEnable = LockPosition[i];
			_Lock.LockPosition = LockPosition[i].GetTransform();
			_Lock.uiLock = GameObject.Instantiate(g_uiLockPrefab, g_LockRoot);
			_Lock.fWorldDistance = 0;
			_Lock.fLockAlpha = 0;
			_Lock.fLockScale = 2;
			_Lock.fScreenDistance = 0;
			_Lock.bIsLockedIn = false;
			g_Lock.Add(_Lock);
			_Lock.uiLock.SetActive(false);
		}
	}

	//---------------------------------------透過ID刪除敵人-----------------------------------------//
	public void RemoveObjectID(int ID)
	{
		// Compares the Transform's instance ID, so callers pass Position.GetInstanceID(). Only the
		// first match is removed, with its HP bar destroyed. Its lock entries are left to
		// SortDistanceLock, which drops an entry once its transform reads as null.
		for (int i = 0; i < g_Enemy.Count; i++)
		{
			if (g_Enemy[i].Position.GetInstanceID() == ID)
			{
				GameObject.Destroy(g_Enemy[i].uiHPBar);
				g_Enemy.RemoveAt(i);
				break;
			}
		}
	}

	//---------------------------------------敵人屬性-----------------------------------------------//
	public int GetCount()
	{
		return g_Enemy.Count;
	}
	/// <summary>
	/// Like the other range-checked getters, this returns null (or -1 for floats) for an index
	/// outside the list instead of throwing.
	/// </summary>
	public Transform GetTransform(int Index)
	{
		if (Index >= g_Enemy.Count || Index < 0)
		{
			return null;
		}
		return g_Enemy[Index].Position;
	}
	public Transform GetHPPosition(int Index)
	{
		if (Index >= g_Enemy.Count || Index < 0)
		{
			return null;
		}
		return g_Enemy[Index].HPPosition;
	}
	public NPCManage GetNPCM(int Index)
	{
		if (Index >= g_Enemy.Count || Index < 0)
		{
			return null;
		}
		return g_Enemy[Index].NPCM;
	}
	public CharacterBaseData GetCharData(int Index)
	{
		if (Index >= g_Enemy.Count || Index < 0)
		{
			return null;
		}
		return g_Enemy[Index].CharData;
	}
	public GameObject GetHPBarUI(int Index)
	{
		if (Index >= g_Enemy.Count || Index < 0)
		{
			return null;
		}
		return g_Enemy[Index].uiHPBar;
	}
	public void SetHPBarLerpScale(int Index, float fScale)
	{
		// The index must be in range: there is no guard here, so the List indexer throws
		// otherwise.
		EnemyData _Enemy = g_Enemy[Index];
		_Enemy.fHPBarLerpScale = fScale;
		g_Enemy[Index] = _Enemy;
	}
	public float GetHPBarLerpScale(int Index)
	{
		if (Index >= g_Enemy.Count || Index < 0)
		{
			return -1;
		}
		return g_Enemy[Index].fHPBarLerpScale;
	}
	public void SetHPBarAlpha(int Index, float fAlpha)
	{
		EnemyData _Enemy = g_Enemy[Index];
		_Enemy.fHPBarAlpha = fAlpha;
		g_Enemy[Index] = _Enemy;
	}
	public float GetHPBarAlpha(int Index)
	{
		if (Index >= g_Enemy.Count || Index < 0)
		{
			return -1;
		}
		return g_Enemy[Index].fHPBarAlpha;
	}

	//---------------------------------------鎖定----------------------------------------------//
	public int GetLockCount()
	{
		return g_Lock.Count;
	}
	public LockPoint GetLockEnable(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return null;
		}
		return g_Lock[i].IsEnable;
	}
	public Transform GetLockPosition(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return null;
		}
		return g_Lock[i].LockPosition;
	}
	public GameObject GetLockUI(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return null;
		}
		return g_Lock[i].uiLock;
	}
	/// <summary>
	/// No range check. The marker is destroyed before the entry is removed, and later lock indices
	/// shift down by one.
	/// </summary>
	public void LockRemoveAt(int i)
	{
		GameObject.Destroy(g_Lock[i].uiLock);
		g_Lock.RemoveAt(i);
	}
	public float GetLockAlpha(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return -1;
		}
		return g_Lock[i].fLockAlpha;
	}
	public void SetLockAlpha(int i, float fAlpha)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return;
		}
		LockData _Lock = g_Lock[i];
		_Lock.fLockAlpha = fAlpha;
		g_Lock[i] = _Lock;
	}
	public float GetLockScale(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return -1;
		}
		return g_Lock[i].fLockScale;
	}
	public void SetLockScale(int i, float fScale)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return;
		}
		LockData _Lock = g_Lock[i];
		_Lock.fLockScale = fScale;
		g_Lock[i] = _Lock;
	}
	public void SetLock(int i, float fAlpha, float fScale)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return;
		}
		LockData _Lock = g_Lock[i];
		_Lock.fLockAlpha = fAlpha;
		// The marker hides only when alpha has reached zero and the lock is not locked in, so a
		// locked-in marker stays active even at alpha 0.
		if (_Lock.fLockAlpha <= 0 && _Lock.bIsLockedIn == false)
		{
			_Lock.uiLock.SetActive(false);
		}
		_Lock.fLockScale = fScale;
		g_Lock[i] = _Lock;
	}
	/// <summary>
	/// No range check; an out-of-range index throws.
	/// </summary>
	public bool IsLockedIn(int i)
	{
		return g_Lock[i].bIsLockedIn;
	}
	/// <summary>
	/// Setting true also activates the marker. Setting false leaves it active, and hiding then
	/// waits for SetLock to bring alpha to zero.
	/// </summary>
	public void SetLockedInIndex(int i, bool bLockedIn)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return;
		}
		LockData _Lock = g_Lock[i];
		_Lock.bIsLockedIn = bLockedIn;
		if (_Lock.bIsLockedIn == true)
		{
			_Lock.uiLock.SetActive(true);
		}
		g_Lock[i] = _Lock;
	}
	/// <summary>
	/// Matches the LockPoint transform's instance ID and changes only the first match.
	/// </summary>
	public void SetLockedinID(int ID, bool bLockedIn)
	{
		int Count = g_Lock.Count;
		for (int i = 0; i < Count; i++)
		{
			if (g_Lock[i].LockPosition.GetInstanceID() == ID)
			{
				LockData _Lock = g_Lock[i];
				_Lock.bIsLockedIn = bLockedIn;
				if (_Lock.bIsLockedIn == true)
				{
					_Lock.uiLock.SetActive(true);
				}
				g_Lock[i] = _Lock;
				break;
			}
		}
	}
	public Vector3 GetLockScreenPos(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return Vector3.zero;
		}
		return g_Lock[i].v3ScreenPos;
	}
	public float GetLockScreenDis(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return -1;
		}
		return g_Lock[i].fScreenDistance;
	}
	public float GetLockWorldDis(int i)
	{
		if (i >= g_Lock.Count || i < 0)
		{
			return -1;
		}
		return g_Lock[i].fWorldDistance;
	}
	/// <summary>
	/// Clears lock-in state and cached screen position on every entry, but leaves markers,
	/// distances, alpha and scale as they are.
	/// </summary>
	public void LockReset()
	{
		int Count = g_Lock.Count;
		for (int i = 0; i < Count; i++)
		{
			LockData _Lock = g_Lock[i];
			_Lock.bIsLockedIn = false;
			_Lock.v3ScreenPos = Vector3.zero;
			g_Lock[i] = _Lock;
		}
	}
	/// <summary>
	/// v3Center is compared with each lock point's screen x and y, with z dropped, so it is a
	/// screen-space point.
	/// </summary>
	public void SortDistanceLock(Camera PlayerCamera, Vector3 v3Center)
	{
		if(g_Lock.Count <= 0 || g_Lock == null)
		{
			return;
		}
		for (int i = 0; i < g_Lock.Count; i++)
		{
			// Unity's null check is true for a destroyed transform, so entries whose enemy object
			// is gone are dropped along with their markers.
			if (g_Lock[i].LockPosition == null)
			{
				GameObject.Destroy(g_Lock[i].uiLock);
				g_Lock.RemoveAt(i);
			}
			else
			{
				// A disabled LockPoint loses its locked-in state, but its marker position and
				// distances are still updated.
				if (g_Lock[i].IsEnable.GetLockEnable() == false)
				{
					SetLockedInIndex(i, false);
				}
				Vector3 v3Screen = PlayerCamera.WorldToScreenPoint(g_Lock[i].LockPosition.position);
				g_Lock[i].uiLock.GetComponent<RectTransform>().position = v3Screen;
				float fScreenDistance = Vector3.Distance(v3Center, new Vector3(v3Screen.x, v3Screen.y, 0));
				float fWorldDistance = Vector3.Distance(PlayerCamera.transform.position, g_Lock[i].LockPosition.position);
				// Negative z means the point is behind the camera. Adding 1000 sorts it after
				// on-screen candidates: a point 50 pixels from center but behind the camera sorts
				// as 1050.
				if (v3Screen.z < 0)
				{
					fScreenDistance += 1000;
				}
				LockData _Lock = g_Lock[i];
				_Lock.fWorldDistance = fWorldDistance;
				_Lock.fScreenDistance = fScreenDistance;
				_Lock.v3ScreenPos = v3Screen;
				g_Lock[i] = _Lock;
			}
		}
		// OrderBy is a stable sort that builds a new list, so equal distances keep their previous
		// relative order.
		g_Lock = g_Lock.OrderBy(x => x.fScreenDistance).ToList();
	}
	//---------------------------------------關卡進入---------------------------------------------//
	public void AreaShowEnemy(GameObject Scane)
	{
		// An enemy is activated and Create is called on it only when its deploy scene has the same
		// name as the given object, it is inactive, and it is not dead. Matching is by name alone.
		int Count = g_Enemy.Count;
		for (int i = 0; i < Count; i++)
		{
			GameObject DeployScene = g_Enemy[i].NPCM.GetDeployScene();
			if (DeployScene == null)
			{
				continue;
			}
			if (DeployScene.name != Scane.name)
			{
				continue;
			}
			if (g_Enemy[i].Position.gameObject.activeSelf == false)
			{
				if (g_Enemy[i].NPCM.GetIsDeath() == false)
				{
					g_Enemy[i].Position.gameObject.SetActive(true);
					g_Enemy[i].NPCM.Create();
				}
			}
		}
	}
}
