/*
 * Holds Inspector-assigned sprites, one per item kind, plus a Null entry.
 */
using UnityEngine;

public class UIItemSprite : MonoBehaviour {
    public Sprite Null;
    public Sprite HPCure;
    public Sprite MPCure;
    public Sprite HPMaxAdd;
    public Sprite MPMaxAdd;
    public Sprite SPMaxAdd;
    public Sprite BagMaxAdd;

}
