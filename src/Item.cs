/*
 * Pickup that falls onto a floor height and spins its visual child while it is active. Its pool
 * places it and then calls CheckFloor, which raycasts down for the floor and gives it a small
 * upward pop. Update then applies gravity each frame and holds it at that floor.
 */
using UnityEngine;

public class Item : PassiveEvent
{
    public Transform ItemObject;
    ItemManager.ItemType g_Type;
    const float g_fGravity = 20.0f;
    const float g_fFallMax = -5.0f;
    /// <summary>
    /// Vertical speed, positive upward. CheckFloor sets it to 3; at 20 per second it reaches the -5
    /// cap after 0.4 seconds.
    /// </summary>
    float g_fFall = 0.0f;
    float g_fFloorY = 0.0f;
    float g_fRotateSpeed = 100.0f;
    public float g_fUseTime = 1.0f;

    protected override void Update()
    {
        base.Update();

        if(g_SM == null)
        {
            return;
        }

        float fDeltaTime = g_SM.GetWorldDeltaTime();
        if(fDeltaTime <= 0.0f)
        {
            return;
        }

        if(transform.position.y > g_fFloorY)
        {
            transform.Translate(new Vector3(0.0f, g_fFall * fDeltaTime, 0.0f));
        }
        else if(transform.position.y < g_fFloorY)
        {
            // A step can carry it below the floor, so the next frame snaps it back up.
            transform.position = new Vector3(transform.position.x, g_fFloorY, transform.position.z);
        }

        if(g_fFall > g_fFallMax)
        {
            g_fFall -= g_fGravity * fDeltaTime;
        }

        if(ItemObject != null)
        {
            ItemObject.Rotate(0.0f , g_fRotateSpeed * fDeltaTime , 0.0f);
        }
    }

    public void SetItemType(ItemManager.ItemType Type)
    {
        g_Type = Type;
    }

    public ItemManager.ItemType GetItemType()
    {
        return g_Type;
    }

    public void PickUp()
    {
        gameObject.SetActive(false);
    }

	public void CheckFloor()
	{
		int Mask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Floor"));

        RaycastHit Hit;
        if(Physics.Raycast(transform.position , Vector3.down, out Hit , 100.0f , Mask))
        {
            g_fFloorY = Hit.point.y;
        }
        else
        {
            // If nothing on the Default or Floor layers is within 100 units below, the item keeps
            // falling to -100.
            g_fFloorY = -100.0f;
        }

        g_fFall = 3.0f;
	}

    public float GetUseItem()
    {
        return g_fUseTime;
    }
}
