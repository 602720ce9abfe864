/*
 * Toggles the visibility of a character's skinned mesh parts, treating the hat and cloak as
 * accessories with their own switch. Start must run first to look up each part by child name; the
 * eye mask is optional and is skipped when absent. The two flags combine so that the hat and cloak
 * show only while both the accessory switch and the overall switch are on. Each setter leaves
 * those two parts alone whenever the other switch says so.
 */
using UnityEngine;


public class DisplayController
{
	private Transform g_This;
	private bool g_bAllEnable = true;						//是否啟用主題
	private bool g_bAccessories = true;						//是否啟用飾品

	//各項外觀
	private SkinnedMeshRenderer g_mHat;						//帽子
	private SkinnedMeshRenderer g_mBag;						//背包
	private SkinnedMeshRenderer g_mBody;						//身體
	private SkinnedMeshRenderer g_mCloak;						//披風
	private SkinnedMeshRenderer g_mFoot;						//腳
	private SkinnedMeshRenderer g_mHair;						//髮
	private SkinnedMeshRenderer g_mHairFront;				//前髮
	private SkinnedMeshRenderer g_mHand;						//手
	private SkinnedMeshRenderer g_mOK;						//OK板
	private SkinnedMeshRenderer g_mPupil;					//瞳孔上
	private SkinnedMeshRenderer g_mTongue;					//舌頭
	private SkinnedMeshRenderer g_mFace;						//臉部
	private SkinnedMeshRenderer g_mMaskFace;					//瞳孔

	public DisplayController ()
	{}
	
	public void Start ( Transform This )
	{
		if ( ( g_This = This ) == null )
		{
			Debug.LogError ( "錯誤" );
		}

		// Transform.FindChild searches only direct children, while the face and eye mask below are
		// found through Common.FindChild.
		g_mHat = g_This.FindChild ( "WizardGir_Hat" ).GetComponent<SkinnedMeshRenderer> ();
		g_mBag = g_This.FindChild ( "WizardGirl_Bag" ).GetComponent<SkinnedMeshRenderer> ();
		g_mBody = g_This.FindChild ( "WizardGirl_Body" ).GetComponent<SkinnedMeshRenderer> ();
		g_mCloak = g_This.FindChild ( "WizardGirl_Cloak" ).GetComponent<SkinnedMeshRenderer> ();
		g_mFoot = g_This.FindChild ( "WizardGirl_Foot" ).GetComponent<SkinnedMeshRenderer> ();
		g_mHair = g_This.FindChild ( "WizardGirl_Hair" ).GetComponent<SkinnedMeshRenderer> ();
		g_mHairFront = g_This.FindChild ( "WizardGirl_Hair_Front" ).GetComponent<SkinnedMeshRenderer> ();
		g_mHand = g_This.FindChild ( "WizardGirl_Hand" ).GetComponent<SkinnedMeshRenderer> ();
		g_mOK = g_This.FindChild ( "WizardGirl_Ok" ).GetComponent<SkinnedMeshRenderer> ();
		g_mPupil = g_This.FindChild ( "WizardGirl_Pupil" ).GetComponent<SkinnedMeshRenderer> ();
		g_mTongue = g_This.FindChild ( "WizardGirl_Tongue" ).GetComponent<SkinnedMeshRenderer> ();
		g_mFace = Common.FindChild(g_This, "WizardGirl_Face_Mesh").GetComponent<SkinnedMeshRenderer> (); 
		Transform maskFace = Common.FindChild (g_This, "WizardGirl_Eye_Mask" );
		if ( maskFace != null )
		{
			g_mMaskFace = maskFace.GetComponent<SkinnedMeshRenderer> ();
		}
	}

	/*==============================================================*/
	//設定飾品啟用
	//args1：設定飾品要啟用?
	/*==============================================================*/
	public void SetAccessoriesEnable ( bool bEnable )
	{
		g_bAccessories = bEnable;
		// While everything is hidden the flag is only stored, and SetAllEnable applies it when the
		// character is shown again.
		if ( g_bAllEnable )
		{
			g_mHat.enabled = g_bAccessories;
			g_mCloak.enabled = g_bAccessories;
		}
	}
	
	/*==============================================================*/
	//取得飾品啟用
	//return:　飾品狀態.
	/*==============================================================*/
	public bool GetAccessoriesEnable ()
	{
		return g_bAccessories;
	}

	/*==============================================================*/
	//設定整體啟用
	//args1：設定為啟用?
	/*==============================================================*/
	public void SetAllEnable ( bool bEnable )
	{
		// Passing the current value again does nothing, so repeated calls never touch the
		// renderers.
		if ( g_bAllEnable != bEnable )
		{
			g_mBag.enabled = bEnable;
			g_mBody.enabled = bEnable;
			g_mFoot.enabled = bEnable;
			g_mHair.enabled = bEnable;
			g_mHairFront.enabled = bEnable;
			g_mHand.enabled = bEnable;
			g_mOK.enabled = bEnable;
			g_mPupil.enabled = bEnable;
			g_mTongue.enabled = bEnable;
			g_mFace.enabled = bEnable; 
			if ( g_mMaskFace != null )
			{
				g_mMaskFace.enabled = bEnable;
			}
			// With accessories off, the hat and cloak stay hidden through both hiding and showing.
			// For example, SetAccessoriesEnable(false) followed by SetAllEnable(false) and
			// SetAllEnable(true) leaves them hidden.
			if ( g_bAccessories )
			{
				g_mHat.enabled = bEnable;
				g_mCloak.enabled = bEnable;
			}
			
			g_bAllEnable = bEnable;
		}
	}
}
