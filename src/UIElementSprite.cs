/*
 * Holds Inspector-assigned sprites for the small element icon, the charge bar, the charge bar
 * background, the aim and the background smoke. Each comes in Null, Ice, Fire and Lightning
 * variants. Its Start and Update are empty, so it only stores data.
 */
using UnityEngine;

public class UIElementSprite : MonoBehaviour {

    public Sprite ElementSmall_Null;
    public Sprite ElementSmall_Ice;
    public Sprite ElementSmall_Fire;
    public Sprite ElementSmall_Lightning;

    public Sprite ChargeBur_Null;
    public Sprite ChargeBur_Ice;
    public Sprite ChargeBur_Fire;
    public Sprite ChargeBur_Lightning;

    public Sprite ChargeBurBG_Null;
    public Sprite ChargeBurBG_Ice;
    public Sprite ChargeBurBG_Fire;
    public Sprite ChargeBurBG_Lightning;

    public Sprite Aim_Null;
    public Sprite Aim_Ice;
    public Sprite Aim_Fire;
    public Sprite Aim_Lightning;

    public Sprite ElementBGSmoke_Null;
    public Sprite ElementBGSmoke_Ice;
    public Sprite ElementBGSmoke_Fire;
    public Sprite ElementBGSmoke_Lightning;

    // Use this for initialization
	void Start () {
	

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
