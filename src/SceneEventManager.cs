/*
 * Sets up the scene's map areas and their events at load, then switches which maps are shown. For
 * each Scene map, InitData turns its "StaticObject" child into a collision-only copy placed beside
 * the map and strips the colliders from the original. It then hides every map, so collision stays
 * present while the visuals are off. Next it calls InitData on the SceneEvent components under the
 * AreaShow, InitEnemy and AreaEvent children. AreaCheck later shows the maps named in its argument
 * and hides the rest.
 */
using UnityEngine;

public class SceneEventManager : MonoBehaviour
{
    private SceneManager g_SM;

    public GameObject[] Scene;

    // Use this for initialization
    void Start()
    {

    }

    public void InitData(SceneManager SM)
    {
        g_SM = SM;


        for (int i = 0; i < Scene.Length; ++i)
        {
            Transform Map = Scene[i].transform;
            Transform ME = Map.FindChild("StaticObject");
            if (ME != null)
            {
                // The copy goes under the map's parent rather than the map, so it stays active
                // when the map is hidden below.
                GameObject Obj = Instantiate(ME.gameObject, Map.parent) as GameObject;
                Obj.name = "Collision:" + Map.name;

                // Reparenting and copying the world position and rotation keeps the copy aligned
                // with the original geometry.
                Obj.transform.parent = Map.parent;
                Obj.transform.position = ME.position;
                Obj.transform.rotation = ME.rotation;

                // Stripping the mesh components from the whole copy leaves it with only colliders.
                DelAllRenderer(Obj.transform);
            }

            // The original keeps its meshes but loses its box and mesh colliders, so collisions
            // come from the copy alone.
            if (ME != null)
                DelAllCollision(ME);
        }

        // All maps start hidden until AreaCheck shows the requested ones.
        for (int i = 0; i < Scene.Length; ++i)
        {
            Scene[i].SetActive(false);
        }


        Transform AreaShow = transform.FindChild("AreaShow");
        if (AreaShow != null)
        {
            for (int i = 0; i < AreaShow.childCount; ++i)
            {
                Transform AreaMap = AreaShow.GetChild(i);
                // Only children tagged AreaCheck are initialised, and a tagged child without a
                // SceneEvent is only logged.
                if (AreaMap.tag == "AreaCheck")
                {
                    SceneEvent SE = AreaMap.GetComponent<SceneEvent>();
                    if (SE != null)
                    {
                        SE.InitData(g_SM, this);
                    }
                    else
                    {
                        Debug.Log("場景事件錯誤 : " + AreaMap.name);
                    }
                }
            }
        }

        Transform InitEnemy = transform.FindChild("InitEnemy");
        if (InitEnemy != null)
        {
            // Every child of InitEnemy is initialised, with no tag filter.
            for (int i = 0; i < InitEnemy.childCount; ++i)
            {
                InitEnemy.GetChild(i).GetComponent<SceneEvent>().InitData(g_SM, this);
            }
        }

        Transform AreaEvent = transform.FindChild("AreaEvent");
        if (AreaEvent != null)
        {
            for (int i = 0; i < AreaEvent.childCount; ++i)
            {
                Transform Area = AreaEvent.GetChild(i);
                // Inactive areas are skipped, so their patrol, spawn and other events are not
                // initialised here.
                if (!Area.gameObject.activeSelf)
                    continue;

                Transform Path = Area.FindChild("PatrolPath");
                if (Path != null)
                {
                    for (int b = 0; b < Path.childCount; ++b)
                    {
                        Path.GetChild(b).GetComponent<SceneEvent>().InitData(g_SM, this);
                    }
                }
                Transform Create = Area.FindChild("AreaCreateEnemy");
                if (Create != null)
                {
                    for (int b = 0; b < Create.childCount; ++b)
                    {
                        Create.GetChild(b).GetComponent<SceneEvent>().InitData(g_SM, this);
                    }
                }

                Transform Other = Area.FindChild("Other");
                if (Other != null)
                {
                    for (int b = 0; b < Other.childCount; ++b)
                    {
                        Other.GetChild(b).GetComponent<SceneEvent>().InitData(g_SM, this);
                    }
                }

            }
        }


    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Walks obj and all its descendants depth-first, removing MeshRenderer and MeshFilter at each
    /// node.
    /// </summary>
    void DelAllRenderer(Transform obj)
    {
        Destroy(obj.GetComponent<MeshRenderer>());
        Destroy(obj.GetComponent<MeshFilter>());
        if (obj.childCount > 0)
        {
            for (int i = 0; i < obj.childCount; ++i)
            {
                DelAllRenderer(obj.GetChild(i));
            }
        }
    }

    /// <summary>
    /// Removes each BoxCollider and MeshCollider on obj and on all its descendants. Other collider
    /// types are left in place.
    /// </summary>
    void DelAllCollision(Transform obj)
    {
        BoxCollider[] BCs = obj.GetComponents<BoxCollider>();
        if (BCs.Length > 0)
        {
            for (int i = 0; i < BCs.Length; ++i)
            {
                Destroy(BCs[i]);
            }
        }
        MeshCollider[] MCs = obj.GetComponents<MeshCollider>();
        if (MCs.Length > 0)
        {
            for (int i = 0; i < MCs.Length; ++i)
            {
                Destroy(MCs[i]);
            }
        }
        if (obj.childCount > 0)
        {
            for (int i = 0; i < obj.childCount; ++i)
            {
                DelAllCollision(obj.GetChild(i));
            }
        }
    }


    /// <summary>
    /// Matches maps by name, not reference. For example, with Scene maps A, B and C and Area
    /// holding only B, B ends up active and A and C inactive.
    /// </summary>
    public void AreaCheck(GameObject[] Area)
    {
        for (int j = 0; j < Scene.Length; ++j)
        {
            bool bT = false;
            for (int k = 0; k < Area.Length; ++k)
            {
                if (Scene[j].name == Area[k].name)
                {
                    bT = true;
                    break;
                }
            }
            if (bT)
            {
                // AreaShowEnemy runs only when a map goes from hidden to shown, not for a map that
                // is already active.
                if (!Scene[j].activeSelf)
                {
                    Scene[j].SetActive(true);
                    g_SM.GetEnemyList().AreaShowEnemy(Scene[j]);
                }
            }
            else
            {
                if (Scene[j].activeSelf)
                {
                    Scene[j].SetActive(false);
                }
            }
        }
    }
}
