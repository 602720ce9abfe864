/*
 * On each left-button release, casts a ray from the main camera through the cursor for up to 200
 * units and projects the decal prefab at the hit point, aligned to the surface normal; alternate
 * decals have their fade cancelled.
 */
using UnityEngine;
using ch.sycoforge.Decal;

namespace ch.sycoforge.Decal.Demo
{
    public class BasicBulletHoles : MonoBehaviour
    {
        public EasyDecal DecalPrefab;

        bool t;
        public void Start()
        {
            // Only logs; Update still reads DecalPrefab.gameObject on a hit.
            if (DecalPrefab == null)
                Debug.LogError("The DynamicDemo script has no decal prefab attached.");
        }
        
        public void Update()
        {   	
            if (Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 200))
                {
                    Debug.DrawLine(ray.origin, hit.point, Color.red);
                    var decal = EasyDecal.ProjectAt(DecalPrefab.gameObject, hit.collider.gameObject, hit.point, hit.normal);
                    
                    // t starts false and flips on every hit, so the first, third, fifth and later
                    // odd-numbered decals skip fading.
                    t = !t;
                    if (t)
                        decal.CancelFade();
                }
            }
        }
    }
}
