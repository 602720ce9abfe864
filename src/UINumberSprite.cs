/*
 * Holds four Inspector-assigned sprite arrays (plain, ice, fire and lightning) and returns the
 * sprite at a given index from the matching array.
 */
using UnityEngine;

public class UINumberSprite : MonoBehaviour
{
    public Sprite[] sNumber;
    public Sprite[] sIceNumber;
    public Sprite[] sFireNumber;
    public Sprite[] sLightningNumber;

    void Start()
    {
    
    }

    void Update()
    {

    }

    public Sprite GetSpriteNumber(int i)
    {
        // Every getter returns null for an index outside its array instead of throwing; for
        // example, index 10 on a ten-entry array gives null.
        if (i >= sNumber.Length || i < 0) return null;
        return sNumber[i];
    }
    public Sprite GetIceSpriteNumber(int i)
    {
        if (i >= sIceNumber.Length || i < 0) return null;
        return sIceNumber[i];
    }
    public Sprite GetFireSpriteNumber(int i)
    {
        if (i >= sFireNumber.Length || i < 0) return null;
        return sFireNumber[i];
    }
    public Sprite GetLightningSpriteNumber(int i)
    {
        if (i >= sLightningNumber.Length || i < 0) return null;
        return sLightningNumber[i];
    }
}
