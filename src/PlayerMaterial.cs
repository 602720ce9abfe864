/*
 * Drives the shader look of a multi-part character model by writing the same shadow, glow and rim
 * values to every material it collects. Start must run first: it looks up each part by child name,
 * keeps its material (one array for the face), and stores the effect player. Each frame, Update
 * eases a glow level toward a target built from the SetGlow value and two one-second flashes. It
 * then colors that glow by the current magic type and pushes it to all materials. SetShadowSwitch
 * is called separately and blends the rim color between a dark and a bright tint.
 */
using UnityEngine;

public class PlayerMaterial
{
	private Transform g_This = null;
	private Material g_mHat = null;
	private Material g_mBag = null;
	private Material g_mBody = null;
	private Material g_mCloak = null;
	private Material g_mFoot = null;
	private Material g_mHairBack = null;
	private Material g_mHairFront = null;
	private Material g_mHand = null;
	private Material g_mTongue = null;
	private Material g_mWeapon = null;
	private Material g_mOK = null;
	/// <summary>
	/// Only entries 0 and 1 are written by the setters below, so the face mesh must have at least
	/// two materials.
	/// </summary>
	private Material[] g_mFace = null;
	/// <summary>
	/// Displayed glow level, which rises at once but falls by one unit per second of delta time
	/// toward the clamped target.
	/// </summary>
	private float g_fGlow = 0.0f;
	private float g_fGlowSet = 0.0f;
	/// <summary>
	/// Multiplier that replaces g_fGlow as the color scale while above 1, and is held at 1 or more.
	/// </summary>
	private float g_fColExposure = 1.0f;
	private Color g_GlowColor = new Color(0.0f, 0.0f, 0.0f);
	private PlayerEffectPlay g_Effect = null;

	/// <summary>
	/// Item and soul flashes start at 1 and count down by delta time each frame, so each one lasts
	/// about one second.
	/// </summary>
	private float g_fItemGlow = 0.0f;
	private float g_fSoulGlow = 0.0f;
	private Color g_ItemColor = Color.black;

	private Color g_ShadowDarkRim = new Color(0.35f, 0.35f, 0.45f);			// 陰處是的輪廓HDR色
	private Color g_ShadowBrightRim = new Color(0.6f, 0.5f, 0.6f);			// 亮場所的輪廓HDR色

	
	/// <summary>
	/// 開始
	/// </summary>
	public void Start(Transform This, PlayerEffectPlay Effect)
	{
		if((g_This = This) == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		// Unity's Renderer.material gives this renderer its own material instance, so changes here
		// affect only this character.
		g_mHat = g_This.Find("WizardGir_Hat").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mHat == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mBag = g_This.Find("WizardGirl_Bag").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mBag == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mBody = g_This.Find("WizardGirl_Body").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mBody == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mCloak = g_This.Find("WizardGirl_Cloak").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mCloak == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mFoot = g_This.Find("WizardGirl_Foot").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mFoot == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mHairBack = g_This.Find("WizardGirl_Hair").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mHairBack == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mHairFront = g_This.Find("WizardGirl_Hair_Front").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mHairFront == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mHand = g_This.Find("WizardGirl_Hand").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mHand == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mTongue = g_This.Find("WizardGirl_Tongue").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mTongue == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mWeapon = Common.FindChild(g_This, "WizardGirl_Weapon").GetComponent<MeshRenderer>().material;
		if(g_mWeapon == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mOK = Common.FindChild(g_This, "WizardGirl_Ok").GetComponent<SkinnedMeshRenderer>().material;
		if(g_mOK == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		g_mFace = Common.FindChild(g_This, "WizardGirl_Face_Mesh").GetComponent<SkinnedMeshRenderer>().materials;
		if(g_mFace == null){
			Debug.LogError("PlayerMaterial錯誤");
		}

		// Update reads the magic type from this object every frame that glow is positive.
		if((g_Effect = Effect) == null){
			Debug.LogError("PlayerMaterial錯誤");
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update(float fDeltaTime)
	{
		// A zero or negative delta leaves every timer and material unchanged.
		if(fDeltaTime <= 0.0f){
			return;
		}

		// Example: a set glow of 0.5 plus an item flash of 0.8 sums to 1.3, which clamps to 1.0.
		float fGlow = Common.Clamp(g_fGlowSet + g_fItemGlow + g_fSoulGlow, 0.0f, 1.0f);

		// Example: with g_fGlow at 1, a target of 0.2 and a delta of 0.1, the glow drops to 0.9
		// this frame.
		if(g_fGlow < fGlow){
			g_fGlow = fGlow;
		}
		else if(g_fGlow > fGlow){
			g_fGlow -= fDeltaTime;
			if(g_fGlow < fGlow){
				g_fGlow = fGlow;
			}
		}

		if(g_fItemGlow > 0.0f){
			g_fItemGlow -= fDeltaTime;
		}

		if(g_fSoulGlow > 0.0f){
			g_fSoulGlow -= fDeltaTime;
		}

		// Materials are written only while glow is positive; once it reaches zero, the shaders
		// keep the last values sent.
		if(g_fGlow > 0.0f){
			// Shadow strength falls as glow rises; a glow of 0.3 gives 0.7.
			float fShadowPow = 1.0f - g_fGlow;
			SetShadow(fShadowPow);

			switch(g_Effect.GetMagicType()){
			case PlayerEffectPlay.Magic.Null:
			default:
				g_GlowColor = new Color(0.1f, 0.15f, 0.3f);
				break;

			case PlayerEffectPlay.Magic.Ice:
				g_GlowColor = new Color(0.0f, 0.1f, 0.4f);
				break;

			case PlayerEffectPlay.Magic.Fire:
				g_GlowColor = new Color(0.4f, 0.15f, 0.0f);
				break;

			case PlayerEffectPlay.Magic.Lightning:
				g_GlowColor = new Color(0.35f, 0.3f, 0.0f);
				break;
			}


			Color GlowColor;
			// Example: an exposure of 3 with a delta of 0.05 falls to 2.5, and the base color is
			// scaled by 2.5 rather than by g_fGlow.
			if(g_fColExposure > 1.0f){
				g_fColExposure -= fDeltaTime * 10.0f;		// 取出曝光10倍速降逐漸下去
				if(g_fColExposure < 1.0f){
					g_fColExposure = 1.0f;
				}

				GlowColor = g_GlowColor * g_fColExposure;
			}
			else{
				GlowColor = g_GlowColor * g_fGlow;
			}

			// At the start of a flash, the item color is added at four times its strength, fading
			// to nothing over about a second.
			if(g_fItemGlow > 0.0f){
				GlowColor += g_ItemColor * (g_fItemGlow * 4.0f);		// 任務成功發光
			}
			// The soul flash adds a fixed bluish tint at up to twice its strength.
			if(g_fSoulGlow > 0.0f){
				GlowColor += new Color(0.1f, 0.15f, 0.3f) * (g_fSoulGlow * 2.0f);		// Soul受發光
			}

			SetGlowColor(GlowColor);
		}
	}

	/// <summary>
	/// 光度設定
	/// </summary>
	public void SetGlow(float fGlow)
	{
		g_fGlowSet = fGlow;
	}

	/// <summary>
	/// Exposure設定
	/// </summary>
	public void SetExposure(float fExposure)
	{
		// Values below 1 are raised to 1 so the exposure path cannot dim the glow.
		if(fExposure < 1.0f){
			fExposure = 1.0f;
		}

		g_fColExposure = fExposure;
	}
	
	/// <summary>
	/// 道具成效功課
	/// </summary>
	public void SetItemSuccess(Color col)
	{
		// Resetting exposure to 1 cancels any exposure boost still running, so the flash color is
		// added to the glow-scaled base.
		g_fItemGlow = 1.0f;
		g_ItemColor = col;
		g_fColExposure = 1.0f;
	}

	/// <summary>
	/// Soul受課
	/// </summary>
	public void SetReceiveSoul()
	{
		g_fSoulGlow = 1.0f;
		g_fColExposure = 1.0f;
	}


	/// <summary>
	/// 陰影強度設定
	/// </summary>
	private void SetShadow(float fShadowPow)
	{
		// The same value goes to all eleven single materials and both face materials; a new body
		// part must be added to each of the three setters.
		g_mHat.SetFloat("_ShadowPow", fShadowPow);
		g_mBag.SetFloat("_ShadowPow", fShadowPow);
		g_mBody.SetFloat("_ShadowPow", fShadowPow);
		g_mCloak.SetFloat("_ShadowPow", fShadowPow);
		g_mFoot.SetFloat("_ShadowPow", fShadowPow);
		g_mHairBack.SetFloat("_ShadowPow", fShadowPow);
		g_mHairFront.SetFloat("_ShadowPow", fShadowPow);
		g_mHand.SetFloat("_ShadowPow", fShadowPow);
		g_mTongue.SetFloat("_ShadowPow", fShadowPow);
		g_mOK.SetFloat("_ShadowPow", fShadowPow);
		g_mWeapon.SetFloat("_ShadowPow", fShadowPow);
		g_mFace[0].SetFloat("_ShadowPow", fShadowPow);
		g_mFace[1].SetFloat("_ShadowPow", fShadowPow);
	}

	/// <summary>
	/// 發光色設定
	/// </summary>
	private void SetGlowColor(Color GlowColor)
	{
		g_mHat.SetColor("_GlowColor", GlowColor);
		g_mBag.SetColor("_GlowColor", GlowColor);
		g_mBody.SetColor("_GlowColor", GlowColor);
		g_mCloak.SetColor("_GlowColor", GlowColor);
		g_mFoot.SetColor("_GlowColor", GlowColor);
		g_mHairBack.SetColor("_GlowColor", GlowColor);
		g_mHairFront.SetColor("_GlowColor", GlowColor);
		g_mHand.SetColor("_GlowColor", GlowColor);
		g_mTongue.SetColor("_GlowColor", GlowColor);
		g_mOK.SetColor("_GlowColor", GlowColor);
		g_mWeapon.SetColor("_GlowColor", GlowColor);
		g_mFace[0].SetColor("_GlowColor", GlowColor);
		g_mFace[1].SetColor("_GlowColor", GlowColor);
	}

	/// <summary>
	/// 陰影切換設定
	/// </summary>
	public void SetShadowSwitch(float fSwitch)
	{
		g_mHat.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mBag.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mBody.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mCloak.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mFoot.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mHairBack.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mHairFront.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mHand.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mTongue.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mOK.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mWeapon.SetFloat("_ShadowTexSwitch", fSwitch);
		g_mFace[0].SetFloat("_ShadowTexSwitch", fSwitch);
		g_mFace[1].SetFloat("_ShadowTexSwitch", fSwitch);

		// Linear blend: a switch of 0 gives the dark rim, 1 gives the bright rim, and 0.5 gives
		// (0.475, 0.425, 0.525).
		Color RimColor = g_ShadowDarkRim * (1.0f - fSwitch) + g_ShadowBrightRim * fSwitch;

		g_mHat.SetColor("_RimColor", RimColor);
		g_mBag.SetColor("_RimColor", RimColor);
		g_mBody.SetColor("_RimColor", RimColor);
		g_mCloak.SetColor("_RimColor", RimColor);
		g_mFoot.SetColor("_RimColor", RimColor);
		g_mHairBack.SetColor("_RimColor", RimColor);
		g_mHairFront.SetColor("_RimColor", RimColor);
		g_mHand.SetColor("_RimColor", RimColor);
		g_mTongue.SetColor("_RimColor", RimColor);
		g_mOK.SetColor("_RimColor", RimColor);
		g_mWeapon.SetColor("_RimColor", RimColor);
		g_mFace[0].SetColor("_RimColor", RimColor);
		g_mFace[1].SetColor("_RimColor", RimColor);
	}
}
