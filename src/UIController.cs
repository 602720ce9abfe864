/*
 * Drives the in-game HUD on a Unity canvas: player HP, MP and SP bars, the charge and cooldown
 * gauges, enemy and boss health bars, the lock-on and aim reticles, the radial magic selector, the
 * bottom item bar, money digits, interaction and prompt messages, letterbox bars, a full-screen
 * fade and the dialog window. InitData must run first; it caches scene references from the
 * SceneManager, finds every widget under this object by child name and puts each one into its
 * hidden or starting state. SetEffectData must also supply the player's PlayerEffectPlay before
 * Update runs, because several animators read the current magic type from it. Each frame Update
 * copies the system UI alpha and the frame time into fields, then calls one private animator per
 * widget, which eases stored alphas, scales and positions toward targets. The public Set methods
 * that gameplay code calls mostly change those targets or flags, so their visible effect appears
 * over the following frames.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// One MonoBehaviour holds the state of every HUD widget; the private animators each own a group of
/// the fields below, and the public setters change those fields for Update to act on.
/// </summary>
public class UIController : MonoBehaviour {

	#region 參考物件(這些東西應該要知道)
	private SceneManager       g_SM;
	private SystemUIController g_SystemUI;
	private Camera             g_CameraComponent;    //玩家攝影機的Camera
	private PlayerCamera       g_CameraController;   //玩家攝影機控制程式
	private Transform          g_Player;             //玩家的Transform
	private CharacterBaseData  g_CharData;           //玩家的屬性資料
	private PlayerMagicData    g_PlayerMagicData;
	private PlayerEffectPlay   g_Effect;
	#endregion


	#region 屬性UI
	public  GameObject    g_EnemyHPImage;

	private RectTransform g_PlayerInformationUp;     //玩家UI根物件
	private RectTransform g_PlayerInformationBackUp;     //玩家UI根物件
	private RectTransform g_PlayerInformationButtom; //屬性UI的底部屬性
	/// <summary>
	/// Current Y offsets of the top HUD groups and of the bottom group; PlayerInformation eases
	/// them toward their shown or hidden positions every frame.
	/// </summary>
	private	float         g_fPlayerInformationUpY;
	private	float         g_fPlayerInformationButtomY;

	/// <summary>
	/// Starting X offset for a new prompt message, which then slides from here to 0. InitData also
	/// uses the same 400 as the top HUD's starting Y, so the top HUD slides down into place on the
	/// first frames.
	/// </summary>
	private const float   g_fPromptMessagePosXStart = 400.0f;

	private RectTransform g_HP;                      //HP顯示條(遮罩)
	private RectTransform g_HPUnder;                 //HP底下的顯示條(遮罩)
	/// <summary>
	/// Set by UpdatePlayerHP and cleared by PlayerHP once both bars settle, so the HP bar scales
	/// and the HP number are only recomputed while a change is animating.
	/// </summary>
	private bool          g_bHPUpdate;               //是不是應該更新HP
	/// <summary>
	/// Width of the lagging under-bar as a 0..1 fraction; when HP falls it trails behind the front
	/// bar and shows the lost amount.
	/// </summary>
	private float          g_HPUnderScale = 1.0f;    //HP底下的BarScale數值
	private Text           g_THPValue;
	private Image          g_IHPValueBG;     

	private Image          g_HPWarning;              //HP低的時候警示
	/// <summary>
	/// g_fHPWarning is the current warning overlay alpha, and fHPWarningCos is the cosine phase
	/// that makes it pulse while HP is low.
	/// </summary>
	private float          g_fHPWarning   = 0.0f;
	private float          fHPWarningCos  = 0.0f;
	private Image          g_HPCure;
	/// <summary>
	/// Alpha of the heal flash; UpdatePlayerHP(true) sets it to 0.5 and PlayerHP drains it.
	/// </summary>
	private float          g_fHPCureAlpha = 0.0f;

	private RectTransform g_MP;                      //MP顯示條(遮罩)
	private RectTransform g_MPUnder;                 //MP底下的顯示條(遮罩)
	private bool          g_bMPUpdate;               //是不是應該更新MP
	private float          g_MPUnderScale = 1.0f;    //MP底下的BarScale數值
	private Text           g_TMPValue;
	private Image          g_IMPValueBG;

	private Image          g_MPWarning;              //MP低的時候警示
	private float          g_fMPWarning   = 0.0f;
	private float          fMPWarningCos  = 0.0f;
	private Image g_MPCure; 
	private float g_fMPCureAlpha = 0.0f;

	private RectTransform g_SP;
	private RectTransform g_SPUnder;
	/// <summary>
	/// Lagging SP under-bar width; SP has no update flag because PlayerSP redraws it every frame.
	/// </summary>
	private float g_SPUnderScale = 1.0f;
	private Image g_SPWarning;              //SP低的時候警示
	private float g_fSPWarning   = 0.0f;
	private float fSPWarningCos  = 0.0f;
	private Image g_SPCure; 
	private float g_fSPCureAlpha = 0.0f;


	private UIElementSprite      g_ElementSprite;       //屬性圖片容器
	private Image                g_ChargeMask;          //充能狀態的遮罩
	private Image                g_ChargeBar;
	private Image                g_ChargeBarBG;
	private Image                g_ElementSmall;        //屬性小圖

	private Image                g_ElementBGSmoke;      //看不清楚的圖案
	private RectTransform        g_rtElementBGSmoke;
	/// <summary>
	/// Alpha, cosine phase, scale and Z rotation of the smoke image behind the element icon;
	/// SwitchMagic zeroes the alpha and phase so the smoke grows back after each magic change.
	/// </summary>
	private float                g_fElementBGSmokeAlpha;
	private float                g_fElementBGSmokeCos;
	private float                g_fElementBGSmokeSize = 1.0f;
	private float                g_fElementBGSmokeRot;

	private Image                g_ChargeBlink;          //充能條閃爍
	private Image                g_ChargeBarBlink;
	/// <summary>
	/// Alpha and phase of the blink shown while charge is full, and the scale of the element icon
	/// and blink image, which SwitchMagic raises to 1.25 and Update shrinks back to 1.
	/// </summary>
	private float                g_fChargeBlinkAlpha;
	private float                g_fChargeBlinkCos;
	private float                g_fChargeBlinkSize = 1.0f;

	private Image                g_CDMask;              //冷卻時間遮罩
	#endregion


	#region 鎖定UI
	private RectTransform         g_RTPerspectiveLock;          //遠視鎖定的根物件
	private RectTransform         g_RTPerspectiveLockUp;        //四個方向的物件及圖片
	private RectTransform         g_RTPerspectiveLockDown;
	private RectTransform         g_RTPerspectiveLockLeft;
	private RectTransform         g_RTPerspectiveLockRight;
	private Image                 g_IPerspectiveLockUp;
	private Image                 g_IPerspectiveLockDown;
	private Image                 g_IPerspectiveLockLeft;
	private Image                 g_IPerspectiveLockRight;
	/// <summary>
	/// True while a perspective lock is held; PerspectiveLock clears it when the target becomes
	/// invalid.
	/// </summary>
	private bool                  g_bPerspectiveLockEnable;     //遠視鎖定是不是目前開啟的
	private float                 g_fPerspectiveLockAlpha;      //遠視鎖定現在的透明度
	private Transform             g_PerspectiveLockTarget;      //遠視鎖定的對象
	/// <summary>
	/// Lock point of the current target, checked every frame through GetLockEnable so the lock
	/// drops as soon as that point is disabled.
	/// </summary>
	private LockPoint             g_PerspectiveLockTargerEnable;//遠視鎖定對象的LockPoint
	/// <summary>
	/// 50 units: how far from the player a perspective lock may reach. The same constant is also
	/// the aim reticle's base size in pixels, the cursor clamp radius in the magic selector and the
	/// Fire world lock range.
	/// </summary>
	private const float           g_fPerspectiveLockDistance = 50.0f;       //遠視鎖定的有效距離

	private Image                 g_Aim;                        //射擊鎖定
	private float                 g_fAimAlpha;                  //瞄準UI現在的透明度
	/// <summary>
	/// Multiplier on the 50-pixel base reticle size; AimUI eases it between g_fAimScaleMin and
	/// g_fAimScaleMax, whose values SwitchMagic sets per magic.
	/// </summary>
	private float                 g_fAimScale;                  //瞄準UI現在的大小
	private float                 g_fAimScaleMax = 7.0f;        //瞄準UI最大的大小
	private float                 g_fAimScaleMin = 3.0f;        //瞄準UI最小的大小
	private bool                  g_bAimStatus;                 //目前瞄準狀態
	/// <summary>
	/// When true and not aiming, AimUI fades the reticle in slowly instead of hiding it;
	/// ShowShotAim sets it.
	/// </summary>
	private bool                  g_bSmoothShow;                //平滑淡入淡出

	/// <summary>
	/// Short-lived enlargement after a shot; SetAimShotSizeAdd raises it up to 3 and AimUI relaxes
	/// it back toward 1.
	/// </summary>
	private float                 g_fAimShotSize = 1.0f;        //瞄準的大小

	public  GameObject            g_IceLockUIPrefabs;           //冰鎖定圖檔
	/// <summary>
	/// How many targets LockUI may hold at once; SwitchMagic sets 5 for Ice, 1 for Fire and 0
	/// otherwise, and 0 turns the locking pass off.
	/// </summary>
	private int                   g_iIceLockMax;                //冰最大鎖定數
	private List<LockedIn>        g_LockedIn;                   //已鎖定清單
	/// <summary>
	/// Screen-space radius, in pixels, within which a lock point can be taken; SwitchMagic and
	/// ResetResolution scale it by Screen.height / 1080, so it covers the same share of the screen
	/// at any resolution.
	/// </summary>
	private float                 g_fIceLockRange = 300.0f;     //螢幕上可鎖定的有效距離
	/// <summary>
	/// World distance limit for taking a lock point, set per magic by SwitchMagic.
	/// </summary>
	private float                 g_fIceLockWorldRange = 25.0f; //有效距離

	/// <summary>
	/// Minimum gap, in player delta time, between two newly taken locks; g_fLockWaitVal is the
	/// countdown that Update decreases and LockUI resets.
	/// </summary>
	private float                 g_fLockWait = 0.4f;           //鎖定等待
	private float                 g_fLockWaitVal;               //鎖定等待判斷值

	private GameObject            g_MagicSelectRoot;            //魔法選擇介面
	/// <summary>
	/// Whether the magic selector is open; MagicSelectUI keeps animating after it turns false until
	/// the fade-out finishes.
	/// </summary>
	private bool                  g_bMagicSelect;

	private RectTransform[]       g_rtMagic;                    //魔法圖示
	private Image[]               g_Magic;
	/// <summary>
	/// Per-icon scale, frame alpha and frame scale, eased each frame toward the highlighted or
	/// normal values for that icon.
	/// </summary>
	private float[]               g_fMagicSize;
	private Image[]               g_MagicFrame;                 //魔法圖示框
	private float[]               g_fMagicFrameAlpha;
	private float[]               g_fMagicFrameSize;
	private Image[]               g_MagicAdd;                   //魔法圖示框光暈
	private float                 g_fMagicAddAlpha;
	/// <summary>
	/// g_fMagicAddAlpha pulses between 0 and 1 from the cosine phase g_fMagicAddAlphaCos and
	/// brightens the glow on the highlighted icon.
	/// </summary>
	private float                 g_fMagicAddAlphaCos;
	private Image[]               g_MagicBG;                    //魔法圖示背景光暈
	private float                 g_fMagicBGAlpha;
	private float                 g_fMagicBGSize;
	private float                 g_fMagicBGCos;
	/// <summary>
	/// Shared alpha, scale, cosine phase and rotation of the four background glows behind the
	/// selector icons.
	/// </summary>
	private float                 g_fMagicBGRot;

	private Image                 g_MagicSelectBG;              //魔法介面背景
	private RectTransform         g_MagicSelectArrowRot;        //魔法介面方向針角度
	private Image                 g_MagicSelectArrow;           //魔法介面方向針
	private Image                 g_MagicSelectCenterBlack;     //魔法介面中心黑
	private Image                 g_MagicSelectReelArray;       //移動帶
	private float                 g_fMagicSelectAlpha;          //魔法介面現在的透明度
	/// <summary>
	/// Radius of the icon ring when the selector is fully shown; at zero alpha the ring is twice as
	/// wide, 500, so the icons fly in as it opens.
	/// </summary>
	private const float           g_fMagicDis = 250;            //魔法圖示延伸距離
	private const float           g_fMagicSpeed = 6.0f;

	/// <summary>
	/// Magic currently highlighted in the selector; closing the selector applies it through
	/// SwitchMagic.
	/// </summary>
	private PlayerEffectPlay.Magic g_MagicID;                  //魔法ID

	private RectTransform         g_testCursor;                 //魔法介面游標
	private float                 g_fCursorX;                   //魔法介面游標的X座標
	/// <summary>
	/// Virtual cursor in selector space, built up from GameInput cursor deltas and kept within a
	/// radius of 50.
	/// </summary>
	private float                 g_fCursorY;                   //魔法介面游標的Y座標

	private Text                  g_TMagic;                     //魔法文字
	private Text                  g_TExplanation;               //解釋文字

	/// <summary>
	/// Previous highlighted magic, compared each frame so the selection sound plays once per
	/// change.
	/// </summary>
	private PlayerEffectPlay.Magic g_PreMagicID;               //上一個魔法ID


	#endregion
	#region 傷害
	public  GameObject            g_HitNumberPrefabs;           //傷害數字Prefabs的路徑
	/// <summary>
	/// Next slot of the 25-entry hit number ring; SetHitNumber wraps it back to 0.
	/// </summary>
	private int                   g_iHitNumberCount;            //傷害數字輪流用的索引
	private readonly int           g_iHitNumberLength  = 25;     //傷害物件陣列數量
	/// <summary>
	/// Pre-instantiated hit number objects and their UIJumpNumber components, with matching
	/// indices.
	/// </summary>
	private GameObject[]          g_HitNumber;                  //傷害物件陣列
	private UIJumpNumber[]        g_HitNumCon;                  //UIJumpNumber陣列

	private RectTransform         g_HitNumberRoot;              //傷害UIRoot
	private UINumberSprite        g_NumberSprite;               //數字Sprite容器
	#endregion


	#region 下方道具欄
	public  GameObject            g_ItemBottomPrefabs;          //道具物件Prefabs的路徑
	private RectTransform[]       g_ItemBottom;                 //道具的位置
	private UIItem[]              g_ItemImg;                    //道具圖片和數量的控制程式
	private RectTransform         g_ItemBottomRoot;             //道具根物件(用來給下方道具移動的部分)
	/// <summary>
	/// InitData creates eight slot objects when the prefab is set; g_iItemSize only decides how
	/// many of them SetItemSize keeps active.
	/// </summary>
	private readonly int           g_iItemSizeMax      = 8;      //道具位置的最多數量(不要改動)
	private int                   g_iItemSize         = 4;      //道具位置的目前目量
	/// <summary>
	/// Target X of the item bar root; Update eases the root toward it after SetItemSize changes it.
	/// </summary>
	private float                 g_fItemRootPos = -135.0f;
	private UIItemSprite          g_ItemSprite;                 //道具Sprite容器

	private RectTransform         g_ItemSelect;                 //道具選擇框
	/// <summary>
	/// Selected slot, kept within 0 .. g_iItemSize - 1 by SetItemSelectMove.
	/// </summary>
	private int                   g_iItemSelectPos;             //道具選擇的目前位置

	private RectTransform         g_NewItemPos;                 //新獲得的道具要閃一下
	private Image                 g_NewItemImg;
	/// <summary>
	/// Alpha of the flash over the newest slot; SetItemSize sets it to 1 and Update drains it at 1
	/// per second.
	/// </summary>
	private float                 g_fNewItemAlpha;

	private Image                 g_InstructionsBottom;         //道具說明底圖
	private Text                  g_Instructions;               //道具說明文字
	private float                 g_fInstructionsAlpha;         //道具說明文字的A值
	private const float           g_fInstructionsStayTime = 3.0f;     //道具說明文字停留時間
	/// <summary>
	/// Seconds the help text has left at full alpha before Update starts fading it.
	/// </summary>
	private float                 g_fInstructionsStayTimeVal = 0.0f;  //道具說明文字停留時間的倒數
	#endregion


	#region 錢幣
	private int                   g_iMoneySet;                  //設定的金錢數量
	/// <summary>
	/// g_iMoneySet is written by SetMoney; Money copies it into g_iMoney, which is the value whose
	/// digits are drawn.
	/// </summary>
	private int                   g_iMoney;                     //金錢數量
	/// <summary>
	/// Five digit images, index 0 for the ones digit up to index 4 for the ten-thousands digit.
	/// </summary>
	private Image[]               g_Money;
	#endregion


	#region BOSS血條
	/// <summary>
	/// Health data of the boss whose bar is shown; null makes BossHP fade the bar out.
	/// </summary>
	private CharacterBaseData     g_BossData;                   //BOSS資料
	private RectTransform         g_trBossBar;                  //根物件
	private RectTransform         g_trBossHP;
	private RectTransform         g_trBossHPUnder;
	private Image                 g_imBossHP;
	private Image                 g_imBossHPUnder;
	private Image                 g_imBossBarM;
	private Image                 g_imBossBarL;
	private Image                 g_imBossBarR;
	private Image                 g_imBossFrameL;
	private Image                 g_imBossFrameR;
	private Text                  g_TBossName;
	/// <summary>
	/// Front and lagging under-bar widths as 0..1 fractions, plus the shared fade alpha of the
	/// whole boss bar.
	/// </summary>
	private float                 g_fBossHPScale  = 1.0f;
	private float                 g_fBossHPUnderScale = 1.0f;
	private float                 g_fBossHPAlpha;
	#endregion


	#region 互動事件
	private PassiveEvent.PassiveEventType g_PEType;                 //目前互動的物件類型
	private Transform             g_PassiveEventObject;             //目前互動的物件

	/// <summary>
	/// Which of the two message slots holds the current interaction; SetPassiveEvent alternates
	/// between them so the old message fades out while the new one fades in.
	/// </summary>
	private int                   g_iPassiveEventIndex;             //目前顯示的是哪個
	/// <summary>
	/// Per-slot flag: true fades the slot in, false fades it out and finally deactivates it.
	/// </summary>
	private bool[]                g_bPassiveEvent;                  //每個位置顯示狀態
	private RectTransform[]       g_trPassiveEvent;                 //每個位置的RectTransform
	private Image[]               g_iPassiveEvent;                  //每個位置的背景條
	private Text[]                g_tPassiveEvent;                  //每個位置的文字欄。
	private float[]               g_fPassiveEventAlpha;             //每個位置現在目前的透明度和位置Y的值
	private float[]               g_fPassiveEventPosY;
	private const float           g_fPassiveEventSpeed = 6.0f;      //每個位置的淡入淡出速度
	private Image[]               g_iPassiveEventKey;               //按鍵提示的按鈕圖片
	private Text[]                g_iPassiveEventKeyText;           //按鍵提示的按鈕文字
	private Image[]               g_iPassiveEventCon;               //按鍵提示的搖桿圖片
	#endregion


	#region 提示訊息
	/// <summary>
	/// Slot that the next SetPromptMessage call fills; it cycles through 0 to 4.
	/// </summary>
	private int                   g_iPMIndex;
	private bool[]                g_bPromptMessage;             
	private RectTransform[]       g_trPromptMessage;
	private Image[][]             g_iPromptMessage;
	private Text[]                g_tPromptMessage;
	private float[]               g_fPromptMessageAlpha;
	private float[]               g_fPromptMessagePosX;
	private float[]               g_fPromptMessagePosY;
	/// <summary>
	/// Y each prompt slot eases toward; every new message lowers the other slots' targets by 60.
	/// </summary>
	private float[]               g_fPromptMessagePosYTarget;
	/// <summary>
	/// Seconds a prompt keeps full alpha before it starts to fade.
	/// </summary>
	private float[]               g_fPromptMessageTime;
	private const float           g_fPromptMessageTimeMax = 4.0f;
	private const float           g_fPromptMessageSpeed = 6.0f;
	#endregion


	#region 黑幕
	private Image                 g_Black;                      //黑幕Image
	/// <summary>
	/// Black() moves the alpha by g_fBlackSpeed * 0.5 = 2 per second, so a full fade takes 0.5 s.
	/// </summary>
	private const float           g_fBlackSpeed = 4.0f;         //更改時的過渡時間
	private bool                  g_bBlackEnable;               //是否開啟黑幕
	private float                 g_fBlackAlpha = 1.0f;         //黑幕現在的透明度

	/// <summary>
	/// Easing rate for the letterbox bars; BlackFrame multiplies it by the frame time.
	/// </summary>
	private readonly float         g_fBlackFrameSpeed = 1.5f;
	private RectTransform         g_BlackFrame;
	private Image                 g_BlackUp;
	private Image                 g_BlackBottom;
	/// <summary>
	/// Current alpha of the letterbox bars, with g_bBlackFrame as the target state.
	/// </summary>
	private float                 g_fBalckFrameAlpha;
	private bool                  g_bBlackFrame;
	#endregion

	#region 對話視窗
	private bool                  g_bDialog;
	private RectTransform         g_Dialog;
	private RectTransform         g_DialogArrow;
	private float                 g_fDialogY;
	private float                 g_fDialogArrowY;
	private Image[]               g_DialogBottom;
	private Image                 g_DialogNameTag;
	private Text                  g_DialogText;
	private Text                  g_DialogSpeaker;
	private	float                 g_fDialogAlpha;
	private	float                 g_fDialogNameTagAlpha;
	/// <summary>
	/// Both constants are -540, half of 1080 below the anchor, so Dialog eases the window toward
	/// the same Y when opening and closing and only its alpha changes.
	/// </summary>
	private const float           g_fDialogYStart = -1.0f * 1080 * 0.5f;
	private const float           g_fDialogYTarget = -1.0f * 1080 * 0.5f;
	#endregion

	#region 系統資訊

	/// <summary>
	/// Time gathered since the FPS text last changed; the text refreshes every 0.5 s.
	/// </summary>
	private float elapsed = 0.0f;          //經過時間
	private Text                  g_FPS;
	private Text                  g_TGameTime;

	/// <summary>
	/// Filled at the start of each Update so every animator in the frame uses the same system UI
	/// alpha multiplier and the same frame time.
	/// </summary>
	private float                 g_fSystemAlpha;
	private float                 g_fDeltaTime;
	#endregion


	/// <summary>
	/// Left empty; the owner must call InitData instead, since the widgets are wired up there.
	/// </summary>
	void Start ()
	{
	}

	/// <summary>
	/// Caches the scene references, finds every HUD widget under this transform by child name and
	/// puts each one into its hidden or starting state. It must run before the first Update, which
	/// reads most of these fields without null checks. Failed lookups are reported with
	/// Debug.LogError, and initialization then continues with the next section.
	/// </summary>
	public void InitData (SceneManager SM, SystemUIController System)
	{
		#region 取得物件資料
		if((g_SM = SM) == null)
		{
			Debug.LogError(this.name + " : 找不到SceneManager");
		}
		if((g_SystemUI = System) == null)
		{
			Debug.LogError(this.name + " : 找不到系統 UI");
		}

		// The player transform is needed right away, because the PlayerMagicData lookup below
		// calls GetComponent on it.
		g_Player = g_SM.GetPlayerTransfrom();
		if(g_Player == null)
		{
			Debug.LogError(this.name + " : 找不到玩家");
		}

		g_CharData = g_SM.GetPlayerCharData();
		if(g_CharData == null)
		{
			Debug.LogError(this.name + " : 找不到玩家資料");
		}
		g_PlayerMagicData = g_Player.GetComponent<PlayerMagicData>();
		if(g_PlayerMagicData == null)
		{
			Debug.LogError(this.name + " : 找不到玩家魔法資料");
		}
		g_CameraComponent = g_SM.GetCameraComponent();
		if(g_CameraComponent == null)
		{
			Debug.LogError(this.name + " : 找不到鏡頭元件");
		}
		g_CameraController = g_SM.GetCameraController();
		if(g_CameraController == null)
		{
			Debug.LogError(this.name + " : 找不到鏡頭控制");
		}

		#endregion


		#region 玩家資料
		g_PlayerInformationUp = transform.FindChild("PlayerInformation_Up").GetComponent<RectTransform>();
		g_PlayerInformationBackUp = transform.FindChild("PlayerInformation_BackUp").GetComponent<RectTransform>();
		// The top HUD starts 400 units up and the bottom HUD 200 units down; PlayerInformation
		// eases both to 0, so the HUD slides in when the scene starts.
		g_fPlayerInformationUpY = g_fPromptMessagePosXStart;

		g_PlayerInformationButtom = transform.FindChild("PlayerInformation_Buttom").GetComponent<RectTransform>();
		g_fPlayerInformationButtomY = -200.0f;

		g_HP = g_PlayerInformationUp.FindChild("Value").FindChild("HP_Mask").FindChild("HP_Value").GetComponent<RectTransform>();
		g_HPUnder = g_PlayerInformationUp.FindChild("Value").FindChild("HP_Mask").FindChild("HP_ValueUnder").GetComponent<RectTransform>();
		if(g_HP == null || g_HPUnder == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		g_HPWarning = g_PlayerInformationUp.FindChild("Value").FindChild("HP_Mask").FindChild("HP_Warning").GetComponent<Image>();
		g_THPValue = g_PlayerInformationUp.FindChild("Value").FindChild("THPValue").GetComponent<Text>();
		g_IHPValueBG = g_PlayerInformationUp.FindChild("Value").FindChild("IHPValueBG").GetComponent<Image>();

		// The HP and MP numbers and their backings start invisible; MagicSelectUI drives their
		// alpha, so they appear while the magic selector is visible.
		g_THPValue.color = 
			g_IHPValueBG.color = new Color(1,1,1,0);

		g_HPCure = g_PlayerInformationUp.FindChild("Value").FindChild("HP_Mask").FindChild("HP_ValueLight").GetComponent<Image>();
		// The heal flash starts transparent; PlayerHP rewrites its colour from g_fHPCureAlpha
		// every frame.
		g_HPCure.color = new Color(1,1,1,g_fHPCureAlpha = 0.0f);

		g_MP = g_PlayerInformationUp.FindChild("Value").FindChild("MP_Mask").FindChild("MP_Value").GetComponent<RectTransform>();
		g_MPUnder = g_PlayerInformationUp.FindChild("Value").FindChild("MP_Mask").FindChild("MP_ValueUnder").GetComponent<RectTransform>();
		if(g_MP == null || g_MPUnder == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		g_MPWarning = g_PlayerInformationUp.FindChild("Value").FindChild("MP_Mask").FindChild("MP_Warning").GetComponent<Image>();
		g_TMPValue = g_PlayerInformationUp.FindChild("Value").FindChild("TMPValue").GetComponent<Text>();
		g_IMPValueBG = g_PlayerInformationUp.FindChild("Value").FindChild("IMPValueBG").GetComponent<Image>();

		g_TMPValue.color = 
		g_IMPValueBG.color = new Color(1,1,1,0);

		g_MPCure = g_PlayerInformationUp.FindChild("Value").FindChild("MP_Mask").FindChild("MP_ValueLight").GetComponent<Image>();
		// The MP and SP heal flashes start fully transparent; PlayerMP and PlayerSP rewrite them
		// as white with their own alpha every frame, so the black colour set here only lasts until
		// the first Update.
		g_MPCure.color = new Color(0,0,0,g_fMPCureAlpha = 0.0f);

		g_SP = g_PlayerInformationUp.FindChild("Value").FindChild("SP_Mask").FindChild("SP_Value").GetComponent<RectTransform>();
		g_SPUnder = g_PlayerInformationUp.FindChild("Value").FindChild("SP_Mask").FindChild("SP_ValueUnder").GetComponent<RectTransform>();
		if(g_SP == null || g_SPUnder == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		g_SPWarning = g_PlayerInformationUp.FindChild("Value").FindChild("SP_Mask").FindChild("SP_Warning").GetComponent<Image>();

		g_SPCure = g_PlayerInformationUp.FindChild("Value").FindChild("SP_Mask").FindChild("SP_ValueLight").GetComponent<Image>();
		g_SPCure.color = new Color(0,0,0,g_fSPCureAlpha = 0.0f);


		g_ChargeMask = g_PlayerInformationBackUp.FindChild("Element").FindChild("Charge_Mask").GetComponent<Image>();
		if(g_ChargeMask == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		// The charge gauge starts empty until Update copies the character's charge into
		// fillAmount.
		g_ChargeMask.fillAmount = 0.0f;
		g_ChargeBar = g_PlayerInformationBackUp.FindChild("Element").FindChild("Charge_Mask").FindChild("Charge").GetComponent<Image>();
		if(g_ChargeBar == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		g_ChargeBarBG = g_PlayerInformationBackUp.FindChild("Element").FindChild("ChargeBar").GetComponent<Image>();
		g_ChargeBlink = g_PlayerInformationBackUp.FindChild("Element").FindChild("ChargeBlink").GetComponent<Image>();
		g_ChargeBarBlink = g_PlayerInformationBackUp.FindChild("Element").FindChild("Charge_Mask").FindChild("ChargeBarBlink").GetComponent<Image>();

		g_ElementSmall = g_PlayerInformationBackUp.FindChild("Element").FindChild("ElementSmall").GetComponent<Image>();
		if(g_ElementSmall == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		g_rtElementBGSmoke = g_PlayerInformationBackUp.FindChild("Element").FindChild("ElementBGSmoke").GetComponent<RectTransform>();
		// The smoke Image sits on the same object as the RectTransform, so the one lookup serves
		// both the colour and the transform.
		g_ElementBGSmoke = g_rtElementBGSmoke.GetComponent<Image>();

		g_ElementSprite = g_PlayerInformationBackUp.FindChild("Element").GetComponent<UIElementSprite>();
		if(g_ElementSprite == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		g_CDMask = g_PlayerInformationBackUp.FindChild("Element").FindChild("ElementCDMask").GetComponent<Image>();
		if(g_CDMask == null)
		{
			Debug.LogError(this.name + "血條圖檔讀取失敗");
		}
		// The cooldown mask starts uncovered; Update sets it each frame from GetCDScale.
		g_CDMask.fillAmount = 0.0f;
		#endregion

		#region 瞄準UI
		g_RTPerspectiveLock = transform.FindChild("PerspectiveLock").GetComponent<RectTransform>();
		g_RTPerspectiveLockUp = g_RTPerspectiveLock.FindChild("Up").GetComponent<RectTransform>();
		g_IPerspectiveLockUp = g_RTPerspectiveLockUp.GetComponent<Image>();
		g_RTPerspectiveLockDown = g_RTPerspectiveLock.FindChild("Down").GetComponent<RectTransform>();
		g_IPerspectiveLockDown = g_RTPerspectiveLockDown.GetComponent<Image>();
		g_RTPerspectiveLockLeft = g_RTPerspectiveLock.FindChild("Left").GetComponent<RectTransform>();
		g_IPerspectiveLockLeft = g_RTPerspectiveLockLeft.GetComponent<Image>();
		g_RTPerspectiveLockRight = g_RTPerspectiveLock.FindChild("Right").GetComponent<RectTransform>();
		g_IPerspectiveLockRight = g_RTPerspectiveLockRight.GetComponent<Image>();
		g_bPerspectiveLockEnable = false;
		g_fPerspectiveLockAlpha = 0.0f;
		g_IPerspectiveLockUp.color = 
			g_IPerspectiveLockRight.color = 
				g_IPerspectiveLockLeft.color = 
					g_IPerspectiveLockDown.color = new Color(1,1,1,g_fPerspectiveLockAlpha);
		// The lock reticle root starts inactive; SetPerspectiveLock activates it only when a
		// target is found.
		g_RTPerspectiveLock.gameObject.SetActive(false);
		g_PerspectiveLockTarget = null;
		g_PerspectiveLockTargerEnable = null;


		g_Aim = transform.FindChild("Aim").GetComponent<Image>();
		if(g_Aim != null)
		{
			g_Aim.color = new Color(1,1,1,g_fAimAlpha = 0.0f);
			// The reticle starts invisible at its largest size, 50 × 7 = 350 pixels square.
			g_fAimScale = g_fAimScaleMax;
			g_Aim.rectTransform.sizeDelta = new Vector2(g_fPerspectiveLockDistance * g_fAimScale, g_fPerspectiveLockDistance * g_fAimScale);
		}
		else
		{
			Debug.LogError(this.name + "瞄準圖檔讀取失敗");
		}

		g_LockedIn = new List<LockedIn>();
		// The lock wait starts full, so LockUI cannot take a target during the first 0.4 s of
		// player time.
		g_fLockWaitVal = g_fLockWait;
		if(g_IceLockUIPrefabs == null)
		{
			Debug.LogError(this.name + "冰鎖定圖檔讀取失敗");
		}
		#endregion


		#region 魔法選擇介面
		Transform trMagic = transform.FindChild("MagicSelect");
		if(trMagic == null)
		{
			Debug.LogError("魔法選擇介面錯誤");
		}
		else
		{
			g_MagicSelectRoot = trMagic.gameObject;
			g_fMagicSelectAlpha = 0.0f;
			Color newColor = new Color(1,1,1,g_fMagicSelectAlpha);
			// Index i of these arrays is the PlayerEffectPlay.Magic value MagicSelectUI casts from
			// i, and it also fixes each icon's place on the ring: 0 top, 1 right, 2 bottom, 3
			// left.
			g_rtMagic = new RectTransform[4];
			g_rtMagic[0] = trMagic.FindChild("Dark").GetComponent<RectTransform>();
			g_rtMagic[1] = trMagic.FindChild("Ice").GetComponent<RectTransform>();
			g_rtMagic[2] = trMagic.FindChild("Fire").GetComponent<RectTransform>();
			g_rtMagic[3] = trMagic.FindChild("Lightning").GetComponent<RectTransform>();

			g_Magic = new Image[4];
			g_fMagicSize = new float[4];
			g_MagicFrame = new Image[4];
			g_fMagicFrameAlpha = new float[4];
			g_fMagicFrameSize = new float[4];
			g_MagicAdd = new Image[4];

			for(int i = 0;i < g_Magic.Length;i++)
			{
				g_Magic[i] = g_rtMagic[i].FindChild("Magic").GetComponent<Image>();
				// All icon parts start at alpha 0, the same colour that MagicSelectUI later fades
				// in.
				g_Magic[i].color = newColor;
				g_fMagicSize[i] = 1.0f;

				g_MagicFrame[i] = g_rtMagic[i].FindChild("Select").GetComponent<Image>();
				g_MagicFrame[i].color = newColor;

				g_MagicAdd[i] = g_Magic[i].transform.FindChild("Add").GetComponent<Image>();
				g_MagicAdd[i].color = newColor;

				g_fMagicFrameAlpha[i] = 0.0f;
				g_fMagicFrameSize[i] = 1.0f;
			}
			g_fMagicAddAlphaCos = g_fMagicAddAlpha = 0.0f;


			g_MagicBG = new Image[4];
			g_fMagicBGAlpha = 0.0f;
			g_fMagicBGSize = 1.0f;
			g_fMagicBGCos = 0.0f;
			g_fMagicBGRot = 0.0f;
			g_MagicBG[0] = trMagic.FindChild("DarkBG").GetComponent<Image>();
			g_MagicBG[0].color = newColor;
			g_MagicBG[1] = trMagic.FindChild("IceBG").GetComponent<Image>();
			g_MagicBG[1].color = newColor;
			g_MagicBG[2] = trMagic.FindChild("FireBG").GetComponent<Image>();
			g_MagicBG[2].color = newColor;
			g_MagicBG[3] = trMagic.FindChild("LightningBG").GetComponent<Image>();
			g_MagicBG[3].color = newColor;

			g_MagicSelectBG = trMagic.FindChild("BG").GetComponent<Image>();
			g_MagicSelectBG.color = newColor;
			g_MagicSelectCenterBlack = trMagic.FindChild("CenterBlack").GetComponent<Image>();
			g_MagicSelectCenterBlack.color = newColor;

			g_MagicSelectReelArray = trMagic.FindChild("ReelArray").GetComponent<Image>();
			g_MagicSelectReelArray.color = newColor;

			g_MagicSelectArrowRot = trMagic.FindChild("SelectArrowRot").GetComponent<RectTransform>();
			g_MagicSelectArrow = g_MagicSelectArrowRot.FindChild("SelectArrow").GetComponent<Image>();

			g_testCursor = trMagic.FindChild("TestCursor").GetComponent<RectTransform>();
			// The cursor starts at the centre; SetMagicSelectEnable moves it toward the current
			// magic whenever the selector opens.
			g_fCursorY = g_fCursorX = 0.0f;

			g_TMagic = trMagic.FindChild("TMagic").GetComponent<Text>();
			g_TExplanation = trMagic.FindChild("TExplanation").GetComponent<Text>();
		}
		// The selector starts hidden; SetMagicSelectEnable(true) activates it and MagicSelectUI
		// deactivates it once its fade-out ends.
		g_MagicSelectRoot.SetActive(false);
		#endregion


		#region 傷害數字
		g_HitNumberRoot = transform.FindChild("HitNumberRoot").GetComponent<RectTransform>();
		if(g_HitNumberRoot == null)
		{
			Debug.LogError("傷害數字Root讀取失敗");
		}
		if(g_HitNumberPrefabs != null)
		{
			// Twenty-five hit number objects are created under HitNumberRoot and hidden;
			// SetHitNumber reuses them in turn instead of instantiating new ones.
			g_HitNumber = new GameObject[g_iHitNumberLength];
			g_HitNumCon = new UIJumpNumber[g_iHitNumberLength];
			for(int i = 0;i < g_iHitNumberLength;i++)
			{
				g_HitNumber[i] = Instantiate(g_HitNumberPrefabs, g_HitNumberRoot.transform) as GameObject;
				g_HitNumCon[i] = g_HitNumber[i].GetComponent<UIJumpNumber>();
				g_HitNumCon[i].InitData(g_SM, g_HitNumberRoot.GetComponent<UINumberSprite>());
				g_HitNumber[i].SetActive(false);
			}
		}
		else
		{
			Debug.LogError("傷害數字物件讀取失敗");
		}
		g_NumberSprite = g_HitNumberRoot.GetComponent<UINumberSprite>();
		#endregion


		#region 玩家道具
		g_ItemBottomRoot = g_PlayerInformationButtom.FindChild("Item").GetComponent<RectTransform>();
		// The root starts at X -105, the position SetItemSize also uses for four or fewer slots.
		g_ItemBottomRoot.anchoredPosition = new Vector2(g_fItemRootPos = -105, 0);
		g_ItemSprite = g_ItemBottomRoot.GetComponent<UIItemSprite>();
		if(g_ItemBottomRoot == null)
		{
			Debug.LogError("道具路徑錯誤");
		}
		if(g_ItemBottomPrefabs != null)
		{
			g_ItemBottom = new RectTransform[g_iItemSizeMax];
			g_ItemImg = new UIItem[g_iItemSizeMax];
			GameObject[] goItemBottom = new GameObject[g_iItemSizeMax];
			for(int i = 0;i < g_iItemSizeMax;i++)
			{
				goItemBottom[i] = Instantiate(g_ItemBottomPrefabs, g_ItemBottomRoot) as GameObject;
				g_ItemBottom[i] = goItemBottom[i].GetComponent<RectTransform>();
				// Slots sit 72 units apart in one row at Y -486, slot i at X = 72 × i, so slot 7
				// is at 504.
				g_ItemBottom[i].anchoredPosition = new Vector2(i * 72, -486);
				g_ItemImg[i] = goItemBottom[i].GetComponent<UIItem>();
				g_ItemImg[i].InitData();
			}
			// Labels the slots with the configured shortcut keys as soon as they exist.
			UpdateItemFastKey();
		}

		g_ItemSelect = g_ItemBottomRoot.FindChild("ItemSelect").GetComponent<RectTransform>();
		if(g_ItemSelect == null)
		{
			Debug.LogError("道具選擇框錯誤");
		}

		g_NewItemPos = g_ItemBottomRoot.FindChild("NewItemPos").GetComponent<RectTransform>();
		g_NewItemImg = g_NewItemPos.GetComponent<Image>();
		// The new-item flash starts transparent; SetItemSize sets it to full alpha and Update
		// drains it.
		g_NewItemImg.color = new Color(1,1,1,g_fNewItemAlpha = 0.0f);

		g_InstructionsBottom = g_PlayerInformationButtom.FindChild("Instructions_Bottom").GetComponent<Image>();
		g_InstructionsBottom.color = new Color(1,1,1,0);
		g_Instructions = g_PlayerInformationButtom.FindChild("Instructions").GetComponent<Text>();
		g_Instructions.color = new Color(1,1,1,0);
		// The help text and its backing start transparent with no stay time, so nothing shows
		// until UpdateInstructions is called.
		g_fInstructionsAlpha = g_fInstructionsStayTimeVal = 0.0f;
		#endregion
	
		#region 金錢
		Transform Money = g_PlayerInformationButtom.FindChild("Money");
		if(Money != null)
		{
			g_iMoney = g_iMoneySet = 0;

			// g_Money[i] takes the Money object's child i, and Money() treats index 0 as the ones
			// digit, so the children must run from the ones digit upward.
			g_Money = new Image[5];
			for(int i = 0;i < Money.childCount;i++)
			{
				g_Money[i] = Money.GetChild(i).GetComponent<Image>();
			}
			// With money at 0, Money() shows a single 0 on the first Update.
			SetMoney(0);
		}
		else
		{
			// A null array tells Money() to skip drawing when this HUD has no money display.
			g_Money = null;
		}
		#endregion
	

		#region BOSS血條
		g_BossData = null;

		g_trBossBar = transform.FindChild("EnemyHP").FindChild("BossHP").GetComponent<RectTransform>();
		g_trBossHP = g_trBossBar.FindChild("HP").GetComponent<RectTransform>();
		g_trBossHPUnder = g_trBossBar.FindChild("HP_Under").GetComponent<RectTransform>();

		g_fBossHPAlpha = 0.0f;
		// Every boss bar part starts transparent, and the bar root is deactivated until SetBossHP
		// brings it back.
		Color BossBarColor = new Color(1,1,1,g_fBossHPAlpha);
		g_imBossBarM = g_trBossBar.FindChild("HP_BarM").GetComponent<Image>();
		g_imBossBarM.color = BossBarColor;
		g_imBossBarL = g_trBossBar.FindChild("HP_BarL").GetComponent<Image>();
		g_imBossBarL.color = BossBarColor;
		g_imBossBarR = g_trBossBar.FindChild("HP_BarR").GetComponent<Image>();
		g_imBossBarR.color = BossBarColor;
		g_imBossFrameL = g_trBossBar.FindChild("HP_BarFrameL").GetComponent<Image>();
		g_imBossFrameL.color = BossBarColor;
		g_imBossFrameR = g_trBossBar.FindChild("HP_BarFrameR").GetComponent<Image>();
		g_imBossFrameR.color = BossBarColor;
		g_imBossHP = g_trBossHP.GetComponent<Image>();
		g_imBossHP.color = BossBarColor;
		g_imBossHPUnder = g_trBossHPUnder.GetComponent<Image>();
		g_imBossHPUnder.color = BossBarColor;
		g_TBossName = g_trBossBar.FindChild("BossName").GetComponent<Text>();
		g_TBossName.color = BossBarColor;
		g_trBossBar.gameObject.SetActive(false);
		#endregion

		#region 互動事件
		Color newAlpha0 = new Color(1,1,1,0);
		Color newColorA0 = new Color(0,0,0,0);
		// No interaction is selected at the start, so the first SetPassiveEvent with an object
		// always counts as a new one.
		g_PEType = global::PassiveEvent.PassiveEventType.Null;
		g_PassiveEventObject = null;
		g_iPassiveEventIndex = 0;
		// Two interaction message slots let one fade out while the other fades in.
		g_bPassiveEvent = new bool[2];
		g_trPassiveEvent = new RectTransform[2];
		g_trPassiveEvent[0] = g_PlayerInformationButtom.FindChild("PassiveEventMessage").FindChild("01").GetComponent<RectTransform>();
		g_trPassiveEvent[1] = g_PlayerInformationButtom.FindChild("PassiveEventMessage").FindChild("02").GetComponent<RectTransform>();
		g_fPassiveEventAlpha = new float[2];
		g_iPassiveEvent = new Image[2];
		g_tPassiveEvent = new Text[2];
		g_fPassiveEventPosY = new float[2];
		g_iPassiveEventKey = new Image[2];
		g_iPassiveEventKeyText = new Text[2];
		g_iPassiveEventCon = new Image[2];
		for(int i = 0;i < 2;i++)
		{
			g_bPassiveEvent[i] = false;
			g_fPassiveEventAlpha[i] = 0.0f;

			g_iPassiveEvent[i] = g_trPassiveEvent[i].FindChild("Bar").GetComponent<Image>();
			g_iPassiveEvent[i].color = newAlpha0;

			g_tPassiveEvent[i] = g_trPassiveEvent[i].FindChild("Text").GetComponent<Text>();
			g_tPassiveEvent[i].color = newAlpha0;

			// Each slot rests 32 units below its shown position, so a new message rises into place
			// as it fades in.
			g_fPassiveEventPosY[i] = -32.0f;

			#region 按鈕提示

			g_iPassiveEventKey[i] = g_trPassiveEvent[i].FindChild("Key").GetComponent<Image>();
			g_iPassiveEventKey[i].color = newAlpha0;
			g_iPassiveEventKeyText[i] = g_trPassiveEvent[i].FindChild("KeyText").GetComponent<Text>();
			g_iPassiveEventKeyText[i].color = newAlpha0;
			g_iPassiveEventCon[i] = g_trPassiveEvent[i].FindChild("Controller").GetComponent<Image>();
			g_iPassiveEventCon[i].color = newAlpha0;

			#endregion

			g_trPassiveEvent[i].anchoredPosition = new Vector2(0, g_fPassiveEventPosY[i]);
			g_trPassiveEvent[i].gameObject.SetActive(false);
		}
		#endregion

		#region 提示訊息
		g_iPMIndex = 0;
		// Five prompt slots, each with left, middle and right bar images and a text, start hidden.
		g_bPromptMessage = new bool[5];
		g_trPromptMessage = new RectTransform[5];
		g_trPromptMessage[0] = transform.FindChild("PromptMessage").FindChild("01").GetComponent<RectTransform>();
		g_trPromptMessage[1] = transform.FindChild("PromptMessage").FindChild("02").GetComponent<RectTransform>();
		g_trPromptMessage[2] = transform.FindChild("PromptMessage").FindChild("03").GetComponent<RectTransform>();
		g_trPromptMessage[3] = transform.FindChild("PromptMessage").FindChild("04").GetComponent<RectTransform>();
		g_trPromptMessage[4] = transform.FindChild("PromptMessage").FindChild("05").GetComponent<RectTransform>();
		g_iPromptMessage = new Image[5][];
		g_tPromptMessage = new Text[5];
		g_fPromptMessageAlpha = new float[5];
		g_fPromptMessagePosX = new float[5];
		g_fPromptMessagePosY = new float[5];
		g_fPromptMessagePosYTarget = new float[5];
		g_fPromptMessageTime = new float[5];
		for(int i = 0;i < 5;i++)
		{
			g_bPromptMessage[i] = false;
			g_iPromptMessage[i] = new Image[3];
			g_iPromptMessage[i][0] = g_trPromptMessage[i].FindChild("BarL").GetComponent<Image>();
			g_iPromptMessage[i][1] = g_trPromptMessage[i].FindChild("BarM").GetComponent<Image>();
			g_iPromptMessage[i][2] = g_trPromptMessage[i].FindChild("BarR").GetComponent<Image>();
			g_iPromptMessage[i][2].color =
				g_iPromptMessage[i][1].color =
					g_iPromptMessage[i][0].color = new Color(1f, 1f, 1f, 0.0f);
			g_tPromptMessage[i] = g_trPromptMessage[i].FindChild("Text").GetComponent<Text>();
			g_tPromptMessage[i].color = new Color(1f, 1f, 1f, 0.0f);
			g_fPromptMessageAlpha[i] = 0.0f;
			g_fPromptMessageTime[i] =  g_fPromptMessageTimeMax;
			// Initial X of the hidden slots; SetPromptMessage replaces it with 400 when a slot is
			// used.
			g_fPromptMessagePosX[i] = 330f;
			g_fPromptMessagePosY[i] = 0.0f;
			g_fPromptMessagePosYTarget[i] = 0.0f;

			g_trPromptMessage[i].anchoredPosition = new Vector2(g_fPromptMessagePosX[i], g_fPromptMessagePosY[i]);
			g_trPromptMessage[i].gameObject.SetActive(false);
		}
		#endregion


		#region 螢幕黑邊
		// The letterbox bars, the full-screen black and the dialog window all live under the
		// ScriptMode child.
		RectTransform ScriptMode = transform.FindChild("ScriptMode").GetComponent<RectTransform>();
		g_BlackFrame = ScriptMode.FindChild("BlackFrame").GetComponent<RectTransform>();
		g_BlackUp = g_BlackFrame.FindChild("up").GetComponent<Image>();
		g_BlackUp.color = newColorA0;
		g_BlackBottom = g_BlackFrame.FindChild("bottom").GetComponent<Image>();
		g_BlackBottom.color = newColorA0;
		g_fBalckFrameAlpha = 0.0f;
		g_bBlackFrame = false;
		g_BlackFrame.gameObject.SetActive(false);
		g_Black = ScriptMode.FindChild("Black").GetComponent<Image>();
		// The full-screen black starts transparent and inactive, even though the field's declared
		// default alpha is 1.
		g_Black.color = new Color(0, 0, 0, g_fBlackAlpha = 0.0f);
		g_bBlackEnable = false;
		g_Black.gameObject.SetActive(false);
		#endregion

		#region 對話視窗
		g_Dialog = ScriptMode.FindChild("Dialog").GetComponent<RectTransform>();
		// The dialog starts at its resting Y, fully transparent, with empty texts and its arrow
		// hidden.
		g_Dialog.anchoredPosition = new Vector2(0, g_fDialogY = g_fDialogYStart);
		g_DialogBottom = new Image[5];
		g_DialogBottom[0] = g_Dialog.FindChild("DialogL").GetComponent<Image>();
		g_DialogBottom[1] = g_Dialog.FindChild("DialogR").GetComponent<Image>();
		g_DialogBottom[2] = g_Dialog.FindChild("DialogM01").GetComponent<Image>();
		g_DialogBottom[3] = g_Dialog.FindChild("DialogM02").GetComponent<Image>();
		g_DialogBottom[4] = g_Dialog.FindChild("DialogM03").GetComponent<Image>();
		g_DialogArrow = g_Dialog.FindChild("Arrow").GetComponent<RectTransform>();
		g_DialogNameTag = g_Dialog.FindChild("NameTag").GetComponent<Image>();
		g_DialogText = g_Dialog.FindChild("Text").GetComponent<Text>();
		g_DialogSpeaker = g_Dialog.FindChild("Speaker").GetComponent<Text>();
		g_DialogSpeaker.color = 
			g_DialogText.color = 
				g_DialogNameTag.color =
					g_DialogBottom[4].color =
						g_DialogBottom[3].color =
							g_DialogBottom[2].color =
								g_DialogBottom[1].color =
									g_DialogBottom[0].color = new Color(1, 1, 1, g_fDialogNameTagAlpha = g_fDialogAlpha = 0.0f);
		g_DialogSpeaker.text = g_DialogText.text = string.Empty;
		g_DialogArrow.anchoredPosition = new Vector2(0, g_fDialogArrowY = 0);
		g_DialogArrow.gameObject.SetActive(false);
		g_Dialog.gameObject.SetActive(g_bDialog = false);
		#endregion
		


		#region FPS顯示器
		// Both lookups are used through null checks in Update, so a HUD without these children
		// still runs.
		g_FPS = transform.FindChild("FPS").GetComponent<Text>();
		g_TGameTime = transform.FindChild("GameTime").GetComponent<Text>();
		#endregion
	}
	
	/// <summary>
	/// Runs every widget animator once per frame in a fixed order; InitData and SetEffectData must
	/// have run before the first call.
	/// </summary>
	void Update ()
	{
		g_fDeltaTime = Time.deltaTime;
		// All fades below multiply by this value, so the system UI can dim the whole HUD at once.
		g_fSystemAlpha = g_SystemUI.GetSystemAlpha();

		PlayerHP();
		PlayerMP();
		PlayerSP();

		#region 充能條
		// The charge gauge fill is the charge scale minus the fade amount, both taken from
		// CharacterBaseData.
		g_ChargeMask.fillAmount = g_CharData.GetChargeScale() - g_CharData.GetChargeFade();
		#region 充能閃爍
		if(g_CharData.IsChargeMax())
		{
			// While charge is full, alpha = 1 - (cos(c) + 1) / 2 swings between 0 and 1 starting
			// at 0; c grows 40 radians per second, so one blink lasts about 2π / 40 ≈ 0.16 s.
			g_fChargeBlinkAlpha = (1.0f - (Mathf.Cos(g_fChargeBlinkCos) + 1.0f) * 0.5f) * 1.0f;
			g_fChargeBlinkCos += g_fDeltaTime * 40.0f;
			Color newColor = new Color(1,1,1, g_fChargeBlinkAlpha);
			g_ChargeBlink.color = newColor;
			g_ChargeBarBlink.color = newColor;
		}
		else
		{
			if(g_fChargeBlinkAlpha > 0.0f)
			{
				// After the charge leaves full, the blink fades at 1 per second and its phase
				// resets, so the next full charge starts blinking from 0.
				g_fChargeBlinkAlpha -= g_fDeltaTime;
				Color newColor = new Color(1,1,1, g_fChargeBlinkAlpha);
				g_ChargeBlink.color = newColor;
				g_ChargeBarBlink.color = newColor;
				g_fChargeBlinkCos = 0.0f;
				if(g_fChargeBlinkSize > 1.0f)
				{
					// Easing toward 0.99 instead of 1 lets the size cross below 1 and snap to
					// exactly 1, instead of approaching 1 without ever reaching it; the element
					// icon shares the same scale.
					g_fChargeBlinkSize = Mathf.Lerp(g_fChargeBlinkSize, 0.99f, g_fDeltaTime * 3.0f);
					if(g_fChargeBlinkSize < 1.0f)
					{
						g_fChargeBlinkSize = 1.0f;
					}
					RectTransform rt = g_ChargeBlink.rectTransform;
					Vector3 newScale = new Vector3(g_fChargeBlinkSize, g_fChargeBlinkSize, g_fChargeBlinkSize);
					g_ElementSmall.rectTransform.localScale = newScale;
					rt.localScale = newScale;
				}
			}
		}
		#endregion
		#region 背景模糊
		if(g_fElementBGSmokeAlpha < 0.999f)
		{
			// The smoke fades in at a rate of 1, which is slow; SwitchMagic restarts it from 0 on
			// every magic change.
			g_fElementBGSmokeAlpha = Mathf.Lerp(g_fElementBGSmokeAlpha, 1.0f, g_fDeltaTime);
		}

		g_fElementBGSmokeCos += g_fDeltaTime;
		// The size breathes by ±0.05 around the alpha, so the smoke grows from nothing to about
		// full size while it turns 4 degrees per second.
		g_fElementBGSmokeSize = g_fElementBGSmokeAlpha + Mathf.Cos(g_fElementBGSmokeCos) * 0.05f;
		g_fElementBGSmokeRot += g_fDeltaTime * 4.0f;
		g_ElementBGSmoke.color = new Color(1, 1, 1, g_fElementBGSmokeAlpha);
		g_rtElementBGSmoke.localScale = new Vector3(g_fElementBGSmokeSize, g_fElementBGSmokeSize, g_fElementBGSmokeSize);
		g_rtElementBGSmoke.eulerAngles = new Vector3(0, 0, g_fElementBGSmokeRot);
		#endregion
		#endregion

		#region CD顯示器
		// The cooldown mask covers 1 minus the CD scale; a scale of 0.25 leaves three quarters of
		// the icon covered.
		g_CDMask.fillAmount = 1.0f - g_CharData.GetCDScale();
		#endregion

		ShowEnemyHP();
		BossHP();

		AimUI();
		LockUI();

		if(g_fLockWaitVal > 0.0f)
		{
			// The lock wait counts down with g_SM.GetPlayerDeltaTime() rather than Time.deltaTime.
			g_fLockWaitVal -= g_SM.GetPlayerDeltaTime();
		}
		PerspectiveLock();
		MagicSelectUI();


		#region 下方道具欄
		float ItemRootPosTemp = g_ItemBottomRoot.anchoredPosition.x;
		if(ItemRootPosTemp != g_fItemRootPos)
		{
			// Eases the item bar toward the X chosen by SetItemSize at rate 4 and snaps within
			// 0.01, so the inequality above stops being true once it arrives.
			ItemRootPosTemp = Mathf.Lerp(ItemRootPosTemp, g_fItemRootPos, g_fDeltaTime * 4.0f);
			if(Common.Gap(ItemRootPosTemp, g_fItemRootPos) < 0.01f)
			{
				ItemRootPosTemp = g_fItemRootPos;
			}
			g_ItemBottomRoot.anchoredPosition = new Vector2(ItemRootPosTemp, 0);
		}
		if(g_fNewItemAlpha > 0.0f)
		{
			// The new-item flash fades out over one second.
			g_fNewItemAlpha -= g_fDeltaTime;
			if(g_fNewItemAlpha < 0.0f)
			{
				g_fNewItemAlpha = 0.0f;
			}
			g_NewItemImg.color = new Color(1, 1, 1, g_fNewItemAlpha);
		}


		// Help text stays at full alpha for 3 s after UpdateInstructions and then fades at 1 per
		// second; its backing uses 75% of the text alpha.
		if(g_fInstructionsAlpha > 0.0f)
		{
			if(g_fInstructionsStayTimeVal > 0)
			{
				g_fInstructionsStayTimeVal -= g_fDeltaTime;
			}
			else
			{
				if(g_fInstructionsAlpha > 0.0f)
				{
					g_fInstructionsAlpha -= g_fDeltaTime;
				}
				if(g_fInstructionsAlpha < 0.0f)
				{
					g_fInstructionsAlpha = 0.0f;
				}
				g_Instructions.color = new Color(1,1,1,g_fInstructionsAlpha);
				g_InstructionsBottom.color = new Color(1,1,1,g_fInstructionsAlpha * 0.75f);
			}
		}

		#endregion

		PassiveEvent();
		PromptMessage();
		Money();
		BlackFrame();
		PlayerInformation();
		Black();
		Dialog();


		if(g_FPS != null && g_FPS.gameObject.activeSelf == true)
		{
			elapsed += g_fDeltaTime;
			
			if( elapsed > 0.5f ){
				// Subtracting 0.5 instead of zeroing keeps the refresh on a steady 0.5 s grid. The
				// figure shows only the current frame's rate: a deltaTime of 0.016 gives 1 / 0.016
				// = 62.5, which rounds up to 63.
				elapsed -= 0.5f;
				string fps = "FPS : " + Mathf.Ceil( 1f / g_fDeltaTime ).ToString();
				g_FPS.text = fps;
			}
		}
		if(g_TGameTime != null)
		{
			// Nothing is written while no play time has been recorded. For 3725 s: m = 62 and s =
			// 5; m ≥ 60 gives h = 1 and m = 2, which shows 1:02:05.
			if(SaveData.fGameTime > 0)
			{
				int h = 0;
				int m = (int)(SaveData.fGameTime / 60f);
				int s = (int)(SaveData.fGameTime % 60f);
				if(m >= 60)
				{	
					h = m / 60;
					m %= 60;
				}
				// Minutes and seconds are padded to two digits by printing their tens and ones
				// separately; hours are not padded.
				g_TGameTime.text = "遊戲時間 : " +
					h + ":" + (m / 10).ToString() + (m % 10).ToString() + ":" +
					(s / 10).ToString() + (s % 10).ToString();
			}

		}
	}

	/// <summary>
	/// Shows or hides the FPS text and records the choice for GetFPSEnable; the counter in Update
	/// runs only while the text object is active.
	/// </summary>
	public void SetFPSEnable(bool bEnable)
	{
		g_FPS.gameObject.SetActive(g_bFPS = bEnable);
	}
	public bool GetFPSEnable()
	{
		return g_bFPS;
	}

	/// <summary>
	/// Starts true to match the FPS text, which is active in the scene until SetFPSEnable hides it.
	/// </summary>
	private bool g_bFPS = true;







#region 魔法選擇介面UI
	/// <summary>
	/// Animates the radial magic selector while it is open or fading, places the icons of the
	/// magics the save data has unlocked, moves the virtual cursor, highlights the unlocked icon
	/// nearest to the cursor's direction and shows that magic's name and explanation.
	/// </summary>
	private void MagicSelectUI()
	{
		// Fully hidden and closed: nothing to animate, and the cursor does not move.
		if(g_fMagicSelectAlpha <= 0.0f && g_bMagicSelect == false)
		{
			return;
		}

		if(g_bMagicSelect == true)
		{
			// Opening: the panel eases to alpha 1 at rate 6, while the background glows fade in
			// more slowly at rate 1 and breathe by ±0.05 in size.
			g_fMagicSelectAlpha = Mathf.Lerp(g_fMagicSelectAlpha, 1.0f, g_fDeltaTime * g_fMagicSpeed);

			g_fMagicBGAlpha = Mathf.Lerp(g_fMagicBGAlpha, 1.0f, g_fDeltaTime);
			g_fMagicBGCos += g_fDeltaTime;
			g_fMagicBGSize = g_fMagicBGAlpha + Mathf.Cos(g_fMagicBGCos) * 0.05f;
			g_fMagicBGRot += g_fDeltaTime * 4.0f;
		}
		else
		{
			g_fMagicSelectAlpha = Mathf.Lerp(g_fMagicSelectAlpha, 0.0f, g_fDeltaTime * g_fMagicSpeed);

			g_fMagicBGAlpha = Mathf.Lerp(g_fMagicBGAlpha, 0.0f, g_fDeltaTime * g_fMagicSpeed);
			g_fMagicBGCos += g_fDeltaTime;
			// Closing: the background glows grow toward size 2 as they fade, so they appear to
			// burst outward.
			g_fMagicBGSize = (1.0f - g_fMagicBGAlpha) * 2.0f + Mathf.Cos(g_fMagicBGCos) * 0.05f;
			g_fMagicBGRot += g_fDeltaTime * 4.0f;

			// Snapping below 0.01 lets the check at the end of this method deactivate the root,
			// since the easing alone would never reach 0.
			if(g_fMagicSelectAlpha < 0.01f)
			{
				g_fMagicSelectAlpha = 0.0f;
			}
		}
		Color newBGColor = new Color(1,1,1,g_fMagicSelectAlpha * g_fSystemAlpha);
		g_MagicSelectBG.color = newBGColor * 0.8f;
		// The HP and MP numbers share the selector's fade, so they are readable while the menu is
		// up.
		g_THPValue.color = g_TMPValue.color = newBGColor;
		g_IHPValueBG.color = g_IMPValueBG.color = newBGColor * 0.25f;
		g_MagicSelectCenterBlack.color = newBGColor;
		g_MagicSelectReelArray.color = newBGColor;

		// The reel starts at scale 2 and a Z tilt of 1 - alpha, and reaches scale 1 with the
		// identity rotation (0, 0, 0, 1) when alpha is 1.
		g_MagicSelectReelArray.rectTransform.localScale = new Vector3(2.0f - g_fMagicSelectAlpha, 2.0f - g_fMagicSelectAlpha, 2.0f - g_fMagicSelectAlpha);
		g_MagicSelectReelArray.rectTransform.localRotation = new Quaternion(0, 0, 1.0f - g_fMagicSelectAlpha, 1);

		float fx = 0.0f;
		float fy = 0.0f;
		// At alpha 0 the ring is rotated by 4 radians and has radius 500; at alpha 1 there is no
		// extra rotation and the radius is 250, so the icons spiral inward as the panel opens.
		float fFar = 4.0f - g_fMagicSelectAlpha * 4.0f;
		float fDis = g_fMagicDis * (2.0f - g_fMagicSelectAlpha);
		for(int i = 0;i < g_Magic.Length;i++)
		{
			// Icon i sits at angle iπ/2 measured clockwise from the top: with full alpha, i = 0
			// lands at (0, 250) and i = 1 at (250, 0).
			fx = Mathf.Sin((( (float)i / 2.0f) * Mathf.PI) + fFar) * fDis;
			fy = Mathf.Cos((( (float)i / 2.0f) * Mathf.PI) + fFar) * fDis;

			bool bHaveMagic = false;
			// Index 0 is always shown; indices 1 to 3 appear only when the matching SaveData
			// counter is positive, and icons that stay hidden keep their initial alpha of 0.
			switch(i)
			{
			case 0:
				bHaveMagic = true;
				break;
			case 1:
				if(SaveData.iMagicIce > 0)
				{
					bHaveMagic = true;
				}
				break;
			case 2:
				if(SaveData.iMagicFire > 0)
				{
					bHaveMagic = true;
				}
				break;
			case 3:
				if(SaveData.iMagicLightning > 0)
				{
					bHaveMagic = true;
				}
				break;
			}
			if(bHaveMagic == true)
			{
				g_Magic[i].color = newBGColor;
				g_rtMagic[i].localPosition = new Vector3(fx,fy,1);
				g_MagicBG[i].color = new Color(1,1,1,g_fMagicBGAlpha);
				g_MagicBG[i].rectTransform.localScale = new Vector3(g_fMagicBGSize, g_fMagicBGSize, g_fMagicBGSize);
				g_MagicBG[i].rectTransform.eulerAngles = new Vector3(0, 0, g_fMagicBGRot);
			}
		}
		


		#region 判斷選擇的魔法
		g_fCursorX += GameInput.GetCursorX();
		g_fCursorY += GameInput.GetCursorY();
		Vector3 MousePos = new Vector3(g_fCursorX, g_fCursorY, 0);

		g_MagicSelectArrow.color = newBGColor;
		// The cursor is held within radius 50: an accumulated (60, 80) has length 100 and is
		// divided by 2, becoming (30, 40), and the stored values are clamped too so the overshoot
		// does not build up.
		if(MousePos.magnitude > g_fPerspectiveLockDistance)
		{
			MousePos /= MousePos.magnitude / g_fPerspectiveLockDistance;
			g_fCursorX = MousePos.x;
			g_fCursorY = MousePos.y;
		}
		if(g_testCursor.gameObject.activeSelf == true)
		{
			// The test cursor is moved only while its object is active.
			g_testCursor.anchoredPosition = MousePos;
		}

		float fAngle = Common.YAxisDegreeBetween2Vector(new Vector3(0, 0, 1),
		                                            new Vector3(g_fCursorX, 0, g_fCursorY));
		// The arrow points along the angle Common.YAxisDegreeBetween2Vector returns for the cursor
		// on the XZ plane, and it spins in by up to 500 extra degrees while alpha is below 1.
		g_MagicSelectArrowRot.eulerAngles = new Vector3(0, 0, -fAngle + (1.0f - g_fMagicSelectAlpha) * 500);
		g_MagicSelectArrowRot.localScale = new Vector3(g_fMagicSelectAlpha, g_fMagicSelectAlpha, g_fMagicSelectAlpha);
		// A cursor at the exact centre keeps the previous choice; otherwise the unlocked icon
		// whose unit direction is nearest to the cursor direction wins.
		if(MousePos != Vector3.zero)
		{
			MousePos.Normalize();
			float fMousePosX = MousePos.x;
			float fMousePosY = MousePos.y;
			float fDistance = 1000.0f;
			for(int i = 0;i < g_Magic.Length;i++)
			{
				switch (i)
				{
				case 1:
					if (SaveData.iMagicIce <= 0)
					{
						// This continue skips the rest of this loop pass, so a locked magic can
						// never be highlighted.
						continue;
					}
					break;
				case 2:
					if (SaveData.iMagicFire <= 0)
					{
						continue;
					}
					break;
				case 3:
					if (SaveData.iMagicLightning <= 0)
					{
						continue;
					}
					break;
				}
				// Both points share z = 1, so this is the plain 2D distance between the icon's
				// unit direction and the normalised cursor.
				float fDisTemp = Vector3.Distance(new Vector3(Mathf.Sin(( (float)i / 2.0f ) * Mathf.PI), Mathf.Cos(( (float)i / 2.0f ) * Mathf.PI), 1), new Vector3(fMousePosX, fMousePosY, 1));
				if(fDisTemp < fDistance)
				{
					g_MagicID = (PlayerEffectPlay.Magic)i;
					fDistance = fDisTemp;
				}
			}
		}
		#endregion

		if(g_PreMagicID != g_MagicID && g_bMagicSelect == true)
		{
			// Plays only while open, so changes caused during the fade-out stay silent.
			g_SystemUI.GetSystemSound().PlayButtonSE(SystemUISoundEffect.ButtonSEType.MAGICSELECT);
			g_PreMagicID = g_MagicID;
		}


		for(int i = 0;i < g_Magic.Length;i++)
		{
			// This phase advances once per icon, so with four icons the glow pulse moves 4 × 2 = 8
			// radians per second.
			g_fMagicAddAlphaCos += g_fDeltaTime * 2.0f;
			g_fMagicAddAlpha = (Mathf.Cos(g_fMagicAddAlphaCos) + 1.0f) * 0.5f;
			if(i == (int)g_MagicID)
			{
				// Highlighted icon: frame fades in and settles at size 1, icon grows to 1.1. Other
				// icons: frames fade out while growing to 1.2, icons shrink to 0.95.
				g_fMagicFrameAlpha[i] = Mathf.Lerp(g_fMagicFrameAlpha[i], 1.0f, g_fDeltaTime * g_fMagicSpeed);
				g_fMagicFrameSize[i] = Mathf.Lerp(g_fMagicFrameSize[i], 1.0f, g_fDeltaTime * g_fMagicSpeed);
				g_fMagicSize[i] = Mathf.Lerp(g_fMagicSize[i], 1.1f, g_fDeltaTime * g_fMagicSpeed);
			}
			else
			{
				g_fMagicFrameAlpha[i] = Mathf.Lerp(g_fMagicFrameAlpha[i], 0.0f, g_fDeltaTime * g_fMagicSpeed);
				g_fMagicFrameSize[i] = Mathf.Lerp(g_fMagicFrameSize[i], 1.2f, g_fDeltaTime * g_fMagicSpeed);
				g_fMagicSize[i] = Mathf.Lerp(g_fMagicSize[i], 0.95f, g_fDeltaTime * g_fMagicSpeed);
			}
			
			g_MagicFrame[i].color = new Color(1,1,1,g_fMagicFrameAlpha[i] * g_fMagicSelectAlpha);
			g_MagicFrame[i].rectTransform.localScale = new Vector3(g_fMagicFrameSize[i], g_fMagicFrameSize[i], g_fMagicFrameSize[i]);
			g_rtMagic[i].localScale = new Vector3(g_fMagicSize[i], g_fMagicSize[i], g_fMagicSize[i]);
			g_MagicAdd[i].color = new Color(1,1,1,g_fMagicFrameAlpha[i] * g_fMagicAddAlpha * g_fMagicSelectAlpha);
		}


		// The name text takes a colour per magic, with the selector alpha so it fades together
		// with the panel.
		switch(g_MagicID)
		{
		case PlayerEffectPlay.Magic.Null:
			g_TMagic.text = g_SystemUI.GetSystemUILanguage().GetNullMagic();
			g_TMagic.color = new Color(0.695f, 0.683f, 0.824f, g_fMagicSelectAlpha);
			g_TExplanation.text = g_SystemUI.GetSystemUILanguage().GetNullMagicExp();
			break;
		case PlayerEffectPlay.Magic.Ice:
			g_TMagic.text = g_SystemUI.GetSystemUILanguage().GetIceMagic();
			g_TMagic.color = new Color(0.320f, 0.945f, 0.992f, g_fMagicSelectAlpha);
			g_TExplanation.text = g_SystemUI.GetSystemUILanguage().GetIceMagicExp();
			break;
		case PlayerEffectPlay.Magic.Fire:
			g_TMagic.text = g_SystemUI.GetSystemUILanguage().GetFireMagic();
			g_TMagic.color = new Color(1.0f, 0.215f, 0.215f, g_fMagicSelectAlpha);
			g_TExplanation.text = g_SystemUI.GetSystemUILanguage().GetFireMagicExp();
			break;
		case PlayerEffectPlay.Magic.Lightning:
			g_TMagic.text = g_SystemUI.GetSystemUILanguage().GetLightningMagic();
			g_TMagic.color = new Color(0.953f, 0.804f, 0.183f, g_fMagicSelectAlpha);
			g_TExplanation.text = g_SystemUI.GetSystemUILanguage().GetLightningMagicExp();
			break;
		}
		g_TExplanation.color = newBGColor;

		// The root is deactivated only once the fade-out has snapped to 0, which brings back the
		// early return at the top.
		if(g_fMagicSelectAlpha <= 0.0f)
		{
			g_MagicSelectRoot.SetActive(false);
		}
	}
#endregion

#region 血條、MP條、SP條
	/// <summary>
	/// Updates the HP warning pulse and heal flash every frame, and while g_bHPUpdate is set it
	/// also animates the front and lagging HP bars and the HP number until both bars reach the
	/// current ratio.
	/// </summary>
	private void PlayerHP()
	{
		// The fraction of maximum HP: 30 of 100 gives 0.3, below the one-third threshold, so the
		// warning pulses.
		float fScale = g_CharData.GetHP() / g_CharData.g_fHealthPoints;
		if(fScale < 0.33333f)
		{
			// The same 0..1 cosine pulse as the charge blink at 10 radians per second, about 0.63
			// s per pulse; the overlay shows it at half strength.
			g_fHPWarning = 1.0f - (Mathf.Cos(fHPWarningCos) + 1.0f) * 0.5f;
			fHPWarningCos += g_fDeltaTime * 10.0f;
		}
		else
		{
			if(g_fHPWarning > 0.0f)
			{
				// Above one third, the warning fades at 1 per second and its phase resets so the
				// next warning starts dark.
				g_fHPWarning -= g_fDeltaTime;
				fHPWarningCos = 0.0f;
			}
		}
		Color HPWarningColor = new Color(1,1,1,g_fHPWarning * 0.5f);
		g_HPWarning.color = HPWarningColor;


		if(g_fHPCureAlpha > 0.0f)
		{
			// The heal flash drains at 2 per second, so the 0.5 set by UpdatePlayerHP lasts 0.25
			// s.
			g_fHPCureAlpha -= g_fDeltaTime * 2.0f;
			if(g_fHPCureAlpha < 0.0f)
			{
				g_fHPCureAlpha = 0.0f;
			}
		}
		g_HPCure.color = new Color(1,1,1,g_fHPCureAlpha);


		if(g_bHPUpdate == false)
		{
			return;
		}

		// Rounded up, so 12.2 HP shows as 13 and a living player never shows 0.
		g_THPValue.text = Mathf.Ceil(g_CharData.GetHP()).ToString();

		float Temp1 = fScale;
		float Temp2 = g_HP.localScale.x;
		// Damage shrinks the front bar at once and flashes the warning at 0.5; healing grows it
		// smoothly.
		if(Temp2 > Temp1)
		{
			Temp2 = Temp1;
			g_fHPWarning = 0.5f;
		}
		else
		{
			Temp2 = Mathf.Lerp(Temp2, Temp1, g_fDeltaTime);
		}
		g_HP.localScale = new Vector3(Temp2, 1, 1);
		// The under-bar falls slowly from the old value and jumps up at once on healing. Going
		// from 0.8 to 0.5, the front bar reads 0.5 right away while the under-bar slides from 0.8
		// and shows the lost part.
		if(g_HPUnderScale >= Temp1)
		{
			g_HPUnderScale = Mathf.Lerp(g_HPUnderScale, Temp1, g_fDeltaTime);
		}
		else
		{
			g_HPUnderScale = Temp1;
		}
		g_HPUnder.localScale = new Vector3(g_HPUnderScale, 1, 1);

		// Both bars within 0.001 of the target ends the animation until the next UpdatePlayerHP.
		if(Common.Gap(g_HPUnderScale, Temp1) < 0.001f && Common.Gap(Temp2, Temp1) < 0.001f)
		{
			g_bHPUpdate = false;
			g_HPUnderScale = Temp1;
		}
	}
	/// <summary>
	/// Gameplay calls this after HP changes; bCure also triggers the heal flash.
	/// </summary>
	public void UpdatePlayerHP(bool bCure = false)
	{
		if(bCure)
		{
			g_fHPCureAlpha = 0.5f;
		}
		g_bHPUpdate = true;
	}


	/// <summary>
	/// Same scheme as PlayerHP for MP, except the warning depends on whether MP covers a cast of
	/// the current magic rather than on a fixed ratio.
	/// </summary>
	private void PlayerMP()
	{
		// Warns when MP is below what PlayerMagicData.GetNormalExp returns for the current magic
		// type; g_Effect is read here without a null check, so SetEffectData must run before the
		// first Update.
		if(g_CharData.GetMP() < g_PlayerMagicData.GetNormalExp(g_Effect.GetMagicType()))
		{
			g_fMPWarning = 1.0f - (Mathf.Cos(fMPWarningCos) + 1.0f) * 0.5f;
			fMPWarningCos += g_fDeltaTime * 10.0f;
		}
		else
		{
			if(g_fMPWarning > 0.0f)
			{
				g_fMPWarning -= g_fDeltaTime;
				fMPWarningCos = 0.0f;
			}
		}
		Color MPWarningColor = new Color(1,1,1,g_fMPWarning * 0.5f);
		g_MPWarning.color = MPWarningColor;


		if(g_fMPCureAlpha > 0.0f)
		{
			g_fMPCureAlpha -= g_fDeltaTime * 2.0f;
			if(g_fMPCureAlpha < 0.0f)
			{
				g_fMPCureAlpha = 0.0f;
			}
		}
		g_MPCure.color = new Color(1,1,1,g_fMPCureAlpha);

		if(g_bMPUpdate == false)
		{
			return;
		}

		g_TMPValue.text = Mathf.Ceil(g_CharData.GetMP()).ToString();

		float Temp1 = g_CharData.GetMP() / g_CharData.g_fManaPoints;
		float Temp2 = g_MP.localScale.x;
		// Spending MP shrinks the front bar at once; regaining it grows the bar smoothly.
		if(Temp2 > Temp1)
		{
			Temp2 = Temp1;
		}
		else
		{
			Temp2 = Mathf.Lerp(Temp2, Temp1, g_fDeltaTime);
		}
		g_MP.localScale = new Vector3(Temp2, 1, 1);
		if(g_MPUnderScale >= Temp1)
		{
			g_MPUnderScale = Mathf.Lerp(g_MPUnderScale, Temp1, g_fDeltaTime);
		}
		else
		{
			g_MPUnderScale = Temp1;
		}
		g_MPUnder.localScale = new Vector3(g_MPUnderScale, 1, 1);

		// MP uses a tighter settle tolerance, 0.0001, than HP's 0.001.
		if(Common.Gap(g_MPUnderScale, Temp1) < 0.0001f && Common.Gap(Temp2, Temp1) < 0.0001f)
		{
			g_bMPUpdate = false;
			g_MPUnderScale = Temp1;
		}
	}
	/// <summary>
	/// Gameplay calls this after MP changes; bCure also triggers the heal flash.
	/// </summary>
	public void UpdatePlayerMP(bool bCure = false)
	{
		if(bCure)
		{
			g_fMPCureAlpha = 0.5f;
		}
		g_bMPUpdate = true;
	}

	
	/// <summary>
	/// Updates the SP warning and heal flash and redraws the SP bars every frame without an update
	/// flag, since stamina is expected to change continuously.
	/// </summary>
	private void PlayerSP()
	{
		// Here the warning follows the character's tired state rather than a ratio.
		if(g_CharData.GetIsTired() == true)
		{
			g_fSPWarning = 1.0f - (Mathf.Cos(fSPWarningCos) + 1.0f) * 0.5f;
			fSPWarningCos += g_fDeltaTime * 10.0f;
		}
		else
		{
			if(g_fSPWarning > 0.0f)
			{
				g_fSPWarning -= g_fDeltaTime;
				fSPWarningCos = 0.0f;
			}
		}
		Color SPWarningColor = new Color(1,1,1,g_fSPWarning * 0.5f);
		g_SPWarning.color = SPWarningColor;


		if(g_fSPCureAlpha > 0.0f)
		{
			g_fSPCureAlpha -= g_fDeltaTime * 2.0f;
			if(g_fSPCureAlpha < 0.0f)
			{
				g_fSPCureAlpha = 0.0f;
			}
		}
		g_SPCure.color = new Color(1,1,1,g_fSPCureAlpha);

		float Temp1 = g_CharData.GetSP() / g_CharData.g_fStaminaPoints;
		float Temp2 = g_SP.localScale.x;
		// The front SP bar always equals the current ratio; only the under-bar is animated.
		Temp2 = Temp1;
		g_SP.localScale = new Vector3(Temp2, 1, 1);

		if(g_SPUnderScale >= Temp1)
		{
			g_SPUnderScale = Mathf.Lerp(g_SPUnderScale, Temp1, g_fDeltaTime);
		}
		else
		{
			g_SPUnderScale = Temp1;
		}
		g_SPUnder.localScale = new Vector3(g_SPUnderScale, 1, 1);

		// Snaps within 0.01 so the under-bar does not creep toward the ratio for long.
		if(Common.Gap(g_SPUnderScale, Temp1) < 0.01f)
		{
			g_SPUnderScale = Temp1;
		}
	}
	/// <summary>
	/// Only triggers the heal flash, because PlayerSP already redraws the bars every frame.
	/// </summary>
	public void UpdatePlayerSP(bool bCure = false)
	{
		if(bCure)
		{
			g_fSPCureAlpha = 0.5f;
		}
	}
#endregion

#region NPC血條
	/// <summary>
	/// Positions and fills the floating health bar of each non-boss enemy that EnemysManage lists,
	/// keeping the lagging width and the alpha of each bar inside EnemysManage between frames.
	/// </summary>
	private void ShowEnemyHP()
	{
		EnemysManage Enemys = g_SM.GetEnemyList();
		if(Enemys == null)
		{
			return;
		}
		for(int i = 0;i < Enemys.GetCount();i++)
		{
			if(Enemys.GetTransform(i) == null)
			{
				// Destroyed enemies are skipped.
				continue;
			}
			if(Enemys.GetNPCM(i).GetAILevel() == NPCManage.AILevel.Boss)
			{
				// Boss enemies are left to the boss bar instead.
				continue;
			}
			GameObject HPUI = Enemys.GetHPBarUI(i);
			// The bar is placed at the screen projection of the enemy's HP anchor point; z is the
			// depth, and a negative value means the point is behind the camera.
			Vector3 v3ScreenPos = g_CameraComponent.WorldToScreenPoint(Enemys.GetHPPosition(i).position);
			HPUI.GetComponent<RectTransform>().position = v3ScreenPos;
			CharacterBaseData CharDataTemp = Enemys.GetCharData(i);
			float HP = CharDataTemp.GetHP() / CharDataTemp.g_fHealthPoints;

			RectTransform rtHP = HPUI.transform.FindChild("HP").GetComponent<RectTransform>();
			rtHP.localScale = new Vector3(HP, 1, 1);
			RectTransform rtHPUnder = HPUI.transform.FindChild("HP_Under").GetComponent<RectTransform>();
			// The front bar jumps to the HP ratio while the under-bar eases toward it at rate 1,
			// with its width stored per enemy in EnemysManage.
			Enemys.SetHPBarLerpScale(i, Mathf.Lerp(Enemys.GetHPBarLerpScale(i), HP, g_fDeltaTime));
			rtHPUnder.localScale = new Vector3(Enemys.GetHPBarLerpScale(i), 1, 1);

			float Alpha = Enemys.GetHPBarAlpha(i);
			if(v3ScreenPos.z < 0)
			{
				// A point behind the camera hides the bar at once, so it is not drawn mirrored.
				Alpha = 0.0f;
			}
			else if(CharDataTemp.GetHPShow() && Enemys.GetNPCM(i).GetAIStatus() != AI_NPC.AIStatus.Destroy)
			{
				// Fades in at 1 per second while the enemy's HP is flagged visible and its AI is
				// not being destroyed; otherwise it fades out.
				if(Alpha < 1.0f)
				{
					Alpha += g_fDeltaTime;
				}
			}
			else
			{
				if(Alpha > 0.0f)
				{
					Alpha -= g_fDeltaTime;
				}
			}
			Enemys.SetHPBarAlpha(i, Alpha);

			Color newColor = new Color(1,1,1,Alpha * g_fSystemAlpha);
			HPUI.transform.FindChild("HP").GetComponent<Image>().color = newColor;
			// The under-bar is drawn at half the brightness and alpha of the rest.
			HPUI.transform.FindChild("HP_Under").GetComponent<Image>().color = newColor * 0.5f;
			Image TempHP = HPUI.transform.FindChild("HP_BarL").GetComponent<Image>();
			HPUI.transform.FindChild("HP_BarFrameR").GetComponent<Image>().color = newColor;
			HPUI.transform.FindChild("HP_BarFrameL").GetComponent<Image>().color = newColor;
			HPUI.transform.FindChild("HP_BarR").GetComponent<Image>().color = newColor;
			HPUI.transform.FindChild("HP_BarM").GetComponent<Image>().color =
				TempHP.color = newColor;

			if(Alpha <= 0.0f)
			{
				// A fully faded bar is deactivated, and this loop does not activate it again.
				Enemys.GetHPBarUI(i).SetActive(false);
			}
		}
	}

	#region Boss 血條
	/// <summary>
	/// Passing a boss shows the bar and starts its fade-in in BossHP; passing null lets the bar
	/// fade out. The name is written either way.
	/// </summary>
	public void SetBossHP(CharacterBaseData Boss, string sBossName)
	{
		g_BossData = Boss;
		g_TBossName.text = sBossName;
		if(g_BossData != null)
		{
			g_trBossBar.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Fades the boss bar in or out and animates its front and lagging HP widths while a boss is
	/// set.
	/// </summary>
	private void BossHP()
	{
		if(g_BossData == null)
		{
			if(g_fBossHPAlpha > 0.0f)
			{
				// Fades out at 0.5 per second, taking 2 s from full.
				g_fBossHPAlpha -= g_fDeltaTime * 0.5f;
				if(g_fBossHPAlpha < 0.0f)
				{
					// Once fully faded, both widths reset to 0 and the root is deactivated, so the
					// next boss bar fills up from empty.
					g_fBossHPScale = g_fBossHPUnderScale = g_fBossHPAlpha = 0.0f;
					g_trBossBar.gameObject.SetActive(false);
				}
				else
				{
					Color BossBarColor = new Color(1, 1, 1, g_fBossHPAlpha * g_fSystemAlpha);
					g_imBossBarM.color = BossBarColor;
					g_imBossBarL.color = BossBarColor;
					g_imBossBarR.color = BossBarColor;
					g_imBossFrameL.color = BossBarColor;
					g_imBossFrameR.color = BossBarColor;
					g_imBossHP.color = new Color(1, 1, 1, g_fBossHPAlpha * 0.8f);
					g_imBossHPUnder.color = new Color(1, 1, 1, g_fBossHPAlpha * 0.4f);
					g_TBossName.color = BossBarColor;
				}
			}
		}
		else
		{
			float fBossHP = g_BossData.GetHP() / g_BossData.g_fHealthPoints;

			// Damage shrinks the front bar at once; otherwise it eases up, which is how the bar
			// fills from 0 when a boss first appears.
			if(g_fBossHPScale > fBossHP)
			{
				g_fBossHPScale = fBossHP;
			}
			else
			{
				g_fBossHPScale = Mathf.Lerp(g_fBossHPScale, fBossHP, g_fDeltaTime);
			}
			g_trBossHP.localScale = new Vector3(g_fBossHPScale, 1, 1);

			// The under-bar eases both ways at rate 1, trailing the front bar.
			g_fBossHPUnderScale = Mathf.Lerp(g_fBossHPUnderScale, fBossHP, g_fDeltaTime);
			g_trBossHPUnder.localScale = new Vector3(g_fBossHPUnderScale, 1, 1);

			if(g_fBossHPAlpha < 1.0f)
			{
				// Fades in at 0.5 per second, so the bar needs 2 s to reach full alpha.
				g_fBossHPAlpha += g_fDeltaTime * 0.5f;
				if(g_fBossHPAlpha > 1.0f)
				{
					g_fBossHPAlpha = 1.0f;
				}
				Color BossBarColor = new Color(1, 1, 1, g_fBossHPAlpha * g_fSystemAlpha);
				g_imBossBarM.color = BossBarColor;
				g_imBossBarL.color = BossBarColor;
				g_imBossBarR.color = BossBarColor;
				g_imBossFrameL.color = BossBarColor;
				g_imBossFrameR.color = BossBarColor;
				g_TBossName.color = BossBarColor;
				g_imBossHP.color = new Color(1, 1, 1, g_fBossHPAlpha * 0.8f);
				g_imBossHPUnder.color = new Color(1, 1, 1, g_fBossHPAlpha * 0.4f);
			}
		}
	}
	#endregion
#endregion




	
#region 鎖定瞄準
	#region 互動術
	/// <summary>
	/// Fades each of the two interaction message slots toward its flag: a shown slot rises from -32
	/// to 0 as it fades in, and a hidden slot drifts up toward +32 as it fades out and is then
	/// deactivated.
	/// </summary>
	private void PassiveEvent()
	{
		for(int i = 0;i < 2;i++)
		{
			if(g_bPassiveEvent[i] == true && g_trPassiveEvent[i].gameObject.activeSelf == true)
			{
				if(g_fPassiveEventAlpha[i] < 1.0f)
				{
					g_fPassiveEventAlpha[i] = Mathf.Lerp(g_fPassiveEventAlpha[i], 1.0f, g_fDeltaTime * g_fPassiveEventSpeed);
					g_iPassiveEvent[i].color = new Color(1,1,1, g_fPassiveEventAlpha[i]);
					Color newAlpha = new Color(1,1,1, g_fPassiveEventAlpha[i]);
					g_iPassiveEventKey[i].color =
						g_iPassiveEventCon[i].color =
							g_tPassiveEvent[i].color = newAlpha;
					// The key label keeps full alpha but is tinted by this colour, which scales
					// its red, green and blue.
					g_iPassiveEventKeyText[i].color = newAlpha * new Color(0.129f, 0.953f, 0.797f);

					g_fPassiveEventPosY[i] = Mathf.Lerp(g_fPassiveEventPosY[i], 0, g_fDeltaTime * g_fPassiveEventSpeed);
					g_trPassiveEvent[i].anchoredPosition = new Vector2(0, g_fPassiveEventPosY[i]);
				}
			}
			else
			{
				if(g_fPassiveEventAlpha[i] > 0.0f)
				{
					g_fPassiveEventAlpha[i] = Mathf.Lerp(g_fPassiveEventAlpha[i], 0.0f, g_fDeltaTime * g_fPassiveEventSpeed);
					g_iPassiveEvent[i].color = new Color(1,1,1, g_fPassiveEventAlpha[i]);
					Color newAlpha = new Color(1,1,1, g_fPassiveEventAlpha[i]);
					g_iPassiveEventKey[i].color =
						g_iPassiveEventCon[i].color =
							g_tPassiveEvent[i].color = newAlpha;
					g_iPassiveEventKeyText[i].color = newAlpha * new Color(0.129f, 0.953f, 0.797f);

					g_fPassiveEventPosY[i] = Mathf.Lerp(g_fPassiveEventPosY[i], 32, g_fDeltaTime * g_fPassiveEventSpeed);
					g_trPassiveEvent[i].anchoredPosition = new Vector2(0, g_fPassiveEventPosY[i]);

					// Deactivates below 0.001, since the easing alone would never reach 0.
					if(g_fPassiveEventAlpha[i] <= 0.001f)
					{
						g_trPassiveEvent[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the prompt for a new interactable. A non-null type with a different object swaps slots
	/// and writes the text for that type; repeating the same object changes nothing on screen. A
	/// Null type or a null object hides both slots.
	/// </summary>
	public void SetPassiveEvent(PassiveEvent.PassiveEventType Type, Transform EventObject)
	{
		if((g_PEType = Type) != global::PassiveEvent.PassiveEventType.Null && EventObject != null)
		{
			if(g_PassiveEventObject != EventObject)
			{
				g_SystemUI.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.PASSIVEEVENT);
				g_PassiveEventObject = EventObject;
				// The slot in use starts fading out, and the other one is reset to transparent at
				// -32 and activated for the new text.
				g_bPassiveEvent[g_iPassiveEventIndex] = false;

				g_iPassiveEventIndex ++;
				if(g_iPassiveEventIndex >= 2)
				{
					g_iPassiveEventIndex = 0;
				}
				g_bPassiveEvent[g_iPassiveEventIndex] = true;
				g_trPassiveEvent[g_iPassiveEventIndex].gameObject.SetActive(true);
				g_fPassiveEventAlpha[g_iPassiveEventIndex] = 0.0f;
				g_iPassiveEvent[g_iPassiveEventIndex].color = new Color(1,1,1, g_fPassiveEventAlpha[g_iPassiveEventIndex]);
				Color newAlpha = new Color(1,1,1, g_fPassiveEventAlpha[g_iPassiveEventIndex]);

				g_iPassiveEventKeyText[g_iPassiveEventIndex].color = newAlpha;
				g_iPassiveEventKey[g_iPassiveEventIndex].color = newAlpha;
				g_iPassiveEventCon[g_iPassiveEventIndex].color = newAlpha;
				g_tPassiveEvent[g_iPassiveEventIndex].color = newAlpha;

				g_fPassiveEventPosY[g_iPassiveEventIndex] = -32.0f;
				g_trPassiveEvent[g_iPassiveEventIndex].anchoredPosition = new Vector2(0, g_fPassiveEventPosY[g_iPassiveEventIndex]);

				// Items show the get text plus the item's name; save points and prompt objects get
				// their own text; any other type falls back to the generic check text.
				switch (g_PEType)
				{
				case global::PassiveEvent.PassiveEventType.Item:
					Item IM = g_PassiveEventObject.GetComponent<Item>();
					if(IM == null)
					{
						Debug.LogError(g_PassiveEventObject.name + " : 無法取的ItemScript");
						g_tPassiveEvent[g_iPassiveEventIndex].text = g_SystemUI.GetSystemUILanguage().GetItemGet();
					}
					else
					{
						g_tPassiveEvent[g_iPassiveEventIndex].text = g_SystemUI.GetSystemUILanguage().GetItemGet()
							+ " " + g_SM.GetItemManager().GetItemName(IM.GetItemType());
					}
					break;
				case global::PassiveEvent.PassiveEventType.SavePoint:
					g_tPassiveEvent[g_iPassiveEventIndex].text = g_SystemUI.GetSystemUILanguage().GetPassiveSaveGame();
					break;
				case global::PassiveEvent.PassiveEventType.Prompt:
					g_tPassiveEvent[g_iPassiveEventIndex].text = g_SystemUI.GetSystemUILanguage().GetPassiveViewTip();
					break;
				default:
					g_tPassiveEvent[g_iPassiveEventIndex].text = g_SystemUI.GetSystemUILanguage().GetPassiveCheck();
					break;
				}
			}
		}
		else
		{
			// Clearing the stored object lets the same object count as new the next time it is
			// passed.
			g_PEType = global::PassiveEvent.PassiveEventType.Null;
			g_PassiveEventObject = null;
			g_bPassiveEvent[0] = false;
			g_bPassiveEvent[1] = false;
		}
	}

	/// <summary>
	/// Updates the button hints in both interaction slots for the current input device; with
	/// keyboard input it shows the configured key's sprite or a text label on a key base, with a
	/// gamepad it shows the controller button sprite.
	/// </summary>
	public void UpdatePassiveEventButtonSprite()
	{
		if(GameInput.bInputKeyboard == true)
		{
			Sprite keyboardSprite = g_SystemUI.GetControllerImage().GetKeyboardMouseSprite(Config.iKM_Check);
			for(int i = 0;i < g_trPassiveEvent.Length;i++)
			{
				g_iPassiveEventKey[i].gameObject.SetActive(true);
				g_iPassiveEventKeyText[i].gameObject.SetActive(true);

				if(keyboardSprite != null)
				{
					g_iPassiveEventKey[i].sprite = keyboardSprite;
					g_iPassiveEventKeyText[i].text = string.Empty;
				}
				else
				{
					// Codes below 1000 are cast to KeyCode for the label; larger ones are axis ids
					// that GameInput.GetAxisIDName names.
					if(Config.iKM_Check < 1000)
					{
						g_iPassiveEventKeyText[i].text = ((KeyCode)Config.iKM_Check).ToString();
					}
					else
					{
						g_iPassiveEventKeyText[i].text = GameInput.GetAxisIDName(Config.iKM_Check);
					}

					// Labels of four or more characters get a smaller font, the wide key base and
					// a 0.65 scale: "Space", five letters, takes this path, while "E" gets the
					// small base.
					if(g_iPassiveEventKeyText[i].text.Length >= 4)
					{
						g_iPassiveEventKeyText[i].fontSize = 16;
						g_iPassiveEventKey[i].sprite = g_SystemUI.GetControllerImage().Keyboard_Base;

						g_iPassiveEventKey[i].rectTransform.localScale = 
							g_iPassiveEventKeyText[i].rectTransform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
					}
					else
					{
						g_iPassiveEventKeyText[i].fontSize = 20;
						g_iPassiveEventKey[i].sprite = g_SystemUI.GetControllerImage().Keyboard_BaseSmall;

						g_iPassiveEventKey[i].rectTransform.localScale = 
							g_iPassiveEventKeyText[i].rectTransform.localScale = new Vector3(1, 1, 1);
					}
				}
				g_iPassiveEventCon[i].gameObject.SetActive(false);
			}
		}
		else
		{
			Sprite controllerSprite;
			// Config.iGameControllerType 1 picks one gamepad sprite set; any other value picks the
			// other, and a missing sprite falls back to a placeholder from the same controller
			// image set.
			if(Config.iGameControllerType == 1)
			{
				controllerSprite = g_SystemUI.GetControllerImage().GetPS4Sprite(Config.iPS4_Check);
			}
			else
			{
				controllerSprite = g_SystemUI.GetControllerImage().GetXBoxOneSprite(Config.iXB_Check);
			}

			for(int i = 0;i < g_trPassiveEvent.Length;i++)
			{
				g_iPassiveEventCon[i].gameObject.SetActive(true);

				if(controllerSprite != null)
				{
					g_iPassiveEventCon[i].sprite = controllerSprite;
				}
				else
				{
					g_iPassiveEventCon[i].sprite = g_SystemUI.GetControllerImage().XB_Unknow;
				}

				g_iPassiveEventKey[i].gameObject.SetActive(false);
				g_iPassiveEventKeyText[i].gameObject.SetActive(false);
			}
		}
	}
	#endregion


	/// <summary>
	/// Slides every active prompt slot toward X 0 and its target Y, keeps it opaque while its timer
	/// runs, then eases its alpha down and deactivates the slot once it is nearly transparent.
	/// </summary>
	private void PromptMessage()
	{
		for(int i = 0;i < 5;i++)
		{
			if(g_trPromptMessage[i].gameObject.activeSelf == true)
			{
				g_fPromptMessagePosX[ i ] = Mathf.Lerp(g_fPromptMessagePosX[ i ], 0.0f, g_fDeltaTime * g_fPromptMessageSpeed);
				g_fPromptMessagePosY[ i ] = Mathf.Lerp(g_fPromptMessagePosY[ i ], g_fPromptMessagePosYTarget[ i ], g_fDeltaTime * g_fPromptMessageSpeed);
				g_trPromptMessage[i].anchoredPosition = new Vector2(g_fPromptMessagePosX[i], g_fPromptMessagePosY[i]);
				if(g_bPromptMessage[i] == true)
				{
					// A message stays at full alpha for 4 s before it starts fading.
					if(g_fPromptMessageTime[i] > 0.0f)
					{
						g_fPromptMessageTime[i] -= g_fDeltaTime;
					}
					else
					{
						g_bPromptMessage[i] = false;
					}
					g_iPromptMessage[i][2].color =
						g_iPromptMessage[i][1].color =
							g_iPromptMessage[i][0].color = new Color(1, 1, 1, g_fPromptMessageAlpha[i] * g_fSystemAlpha);
					g_tPromptMessage[i].color = new Color(1, 1, 1, g_fPromptMessageAlpha[i] * g_fSystemAlpha);
				}
				else
				{
					g_fPromptMessageAlpha[i] = Mathf.Lerp(g_fPromptMessageAlpha[i], 0.0f, g_fDeltaTime * g_fPromptMessageSpeed);
					g_iPromptMessage[i][2].color =
						g_iPromptMessage[i][1].color =
							g_iPromptMessage[i][0].color = new Color(1, 1, 1, g_fPromptMessageAlpha[i] * g_fSystemAlpha);
					g_tPromptMessage[i].color = new Color(1, 1, 1, g_fPromptMessageAlpha[i] * g_fSystemAlpha);

					// Deactivates below 0.001, since the easing alone would never reach 0.
					if(g_fPromptMessageAlpha[i] < 0.001f)
					{
						g_trPromptMessage[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// 設定提示訊息，請輸入要顯示的字串。
	/// </summary>
	/// <param name="Text">要顯示的字串。</param>
	public void SetPromptMessage(string Text)
	{
		// Fills the next slot of the five-slot ring at full alpha, 400 units to the right of its
		// resting X, and lowers the other slots' target Y by 60. Three messages in a row end up at
		// Y -120, -60 and 0, oldest lowest; a sixth message reuses the oldest slot.
		g_SystemUI.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.PROMPTMESSAGE);

		g_bPromptMessage[g_iPMIndex] = true;
		g_trPromptMessage[g_iPMIndex].gameObject.SetActive(true);
		g_fPromptMessagePosX[g_iPMIndex] = g_fPromptMessagePosXStart;
		g_fPromptMessagePosY[g_iPMIndex] = g_fPromptMessagePosYTarget[g_iPMIndex] = 0.0f;
		g_trPromptMessage[g_iPMIndex].anchoredPosition = new Vector2(g_fPromptMessagePosX[g_iPMIndex], g_fPromptMessagePosY[g_iPMIndex]);
		g_fPromptMessageAlpha[g_iPMIndex] = 1.0f;
		g_iPromptMessage[g_iPMIndex][2].color =
			g_iPromptMessage[g_iPMIndex][1].color =
				g_iPromptMessage[g_iPMIndex][0].color = new Color(1, 1, 1, g_fPromptMessageAlpha[g_iPMIndex] * g_fSystemAlpha);
		g_tPromptMessage[g_iPMIndex].color = new Color(1, 1, 1, g_fPromptMessageAlpha[g_iPMIndex] * g_fSystemAlpha);
		g_tPromptMessage[g_iPMIndex].text = Text;
		g_fPromptMessageTime[g_iPMIndex] = g_fPromptMessageTimeMax;
		// The slot tested here was just activated, so every other slot's target drops by 60; a
		// hidden slot's target is reset to 0 when it is reused.
		for(int i = 0;i < 5;i++)
		{
			if(g_trPromptMessage[g_iPMIndex].gameObject.activeSelf == true && i != g_iPMIndex)
			{
				g_fPromptMessagePosYTarget[i] -= 60.0f;
			}
		}

		g_iPMIndex ++;
		if(g_iPMIndex >= 5)
		{
			g_iPMIndex = 0;
		}
	}
#endregion


#region 鎖定瞄準
	/// <summary>
	/// 設定遠視鎖定是開啟還是關閉
	/// </summary>
	/// <param name="bEnable">是否開啟</param>
	public void SetPerspectiveLock(bool bEnable)
	{
		// Turning the lock off clears the target on the camera and the player manager and plays
		// the cancel sound. Turning it on picks the visible lock point nearest the screen centre
		// within range, or turns the lock back off and resets the camera if there is none.
		if((g_bPerspectiveLockEnable = bEnable) == false)
		{
			g_CameraController.SetLockTarget(g_PerspectiveLockTarget = null);
			g_SM.GetPlayerManage().SetLockTarget(g_PerspectiveLockTarget);
			g_Player.GetComponent<PlayerSound>().PlayCancelPerspectiveLock();
			return;
		}

		EnemysManage EList = g_SM.GetEnemyList();
		if(EList == null)
		{
			Debug.LogError("UIController-SetPrespectiveLock(bool)找不到EnemysManage");
			return;
		}
		// Sorts the lock list by SortDistanceLock with the camera and the screen centre before the
		// screen and world distances are read below.
		EList.SortDistanceLock(g_CameraComponent, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));

		float iDistance = 1000.0f;
		bool bOK = false;
		// The Character and Item terms are 0 << n, which is 0, so only the Default and Floor
		// layers can block line of sight.
		LayerMask layerMask = 1 << LayerMask.NameToLayer("Default") |
			1 << LayerMask.NameToLayer("Floor") |
				0 << LayerMask.NameToLayer("Character") |
					0 << LayerMask.NameToLayer("Item");
		for(int i = 0;i < EList.GetLockCount();i++)
		{
			// Candidates must be under 50 units away, have an enabled lock point and have positive
			// screen depth, so they are in front of the camera.
			if(EList.GetLockWorldDis(i) < g_fPerspectiveLockDistance && EList.GetLockEnable(i).GetLockEnable() == true)
			{
				if(EList.GetLockScreenPos(i).z > 0)
				{
					RaycastHit hit;
					Vector3 Origin = g_CameraComponent.transform.position;
					Vector3 direction = EList.GetLockPosition(i).position - Origin;
					float Length = direction.magnitude;
					direction.Normalize();
					// The ray runs from the camera to the lock point; any hit on a blocking layer
					// before reaching it rules the point out.
					if(Physics.Raycast(Origin, direction, out hit, Length, layerMask) == false)
					{
						// Among the visible candidates the smallest screen distance wins; the 1000
						// start value is a ceiling that any candidate has to beat.
						if(EList.GetLockScreenDis(i) < iDistance)
						{
							iDistance = EList.GetLockScreenDis(i);
							g_PerspectiveLockTarget = EList.GetLockPosition(i);
							g_PerspectiveLockTargerEnable = EList.GetLockEnable(i);
							bOK = true;
						}
					}
				}
			}
		}

		if(bOK == false)
		{
			g_bPerspectiveLockEnable = false;
			g_PerspectiveLockTarget = null;
			g_CameraController.CameraReset();
		}
		else
		{
			g_RTPerspectiveLock.gameObject.SetActive(true);
			g_Player.GetComponent<PlayerSound>().PlayPerspectiveLock();
		}

		// The target is passed on even when null, which clears any stale lock on the camera and
		// the player manager.
		g_CameraController.SetLockTarget(g_PerspectiveLockTarget);
		g_SM.GetPlayerManage().SetLockTarget(g_PerspectiveLockTarget);
	}

	/// <summary>
	/// 切換瞄準目標(平方向)
	/// </summary>
	/// <param name="bDirection">要交換的方向，true是右false是左</param>
	public void SwitchPerspectiveLock(bool bDirection)
	{
		// Moves the lock to the visible candidate nearest the reticle horizontally on the chosen
		// side; if no other candidate qualifies, the current target stays.
		if(g_bPerspectiveLockEnable == false)
		{
			return;
		}
		EnemysManage EList = g_SM.GetEnemyList();
		if(EList == null)
		{
			Debug.LogError("UIController-SetPrespectiveLock(bool)找不到EnemysManage");
			return;
		}
		EList.SortDistanceLock(g_CameraComponent, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));

		float iDistance = 1000.0f;
		bool bOK = false;
		LayerMask layerMask = 1 << LayerMask.NameToLayer("Default") |
			1 << LayerMask.NameToLayer("Floor") |
				0 << LayerMask.NameToLayer("Character") |
					0 << LayerMask.NameToLayer("Item");
		// g_PerspectiveLockTarget is dereferenced here; the enable check above covers this,
		// because PerspectiveLock clears the flag once the target is gone.
		int iCurrentID = g_PerspectiveLockTarget.GetInstanceID();
		for(int i = 0;i < EList.GetLockCount();i++)
		{
			if(EList.GetLockWorldDis(i) < g_fPerspectiveLockDistance && EList.GetLockEnable(i).GetLockEnable() == true)
			{
				if(EList.GetLockScreenPos(i).z > 0)
				{
					RaycastHit hit;
					Vector3 Origin = g_CameraComponent.transform.position;
					Vector3 direction = EList.GetLockPosition(i).position - Origin;
					float Length = direction.magnitude;
					direction.Normalize();
					if(Physics.Raycast(Origin, direction, out hit, Length, layerMask) == false)
					{
						// Converts screen pixels to the 1920-wide reference space centred at 0
						// used by the reticle's anchoredPosition: on a 1280-wide screen, x = 960
						// gives (960 - 640) × 1.5 = 480.
						float fXTemp = (EList.GetLockScreenPos(i).x - Screen.width * 0.5f) * (1920.0f / Screen.width);
						float fDistance = Mathf.Abs(fXTemp - g_RTPerspectiveLock.anchoredPosition.x);
						// true looks only at candidates right of the reticle and false only at
						// those to the left, and the current target is excluded.
						if(bDirection)
						{
							if(fXTemp > g_RTPerspectiveLock.anchoredPosition.x)
							{
								if(iCurrentID != EList.GetLockPosition(i).GetInstanceID())
								{
									if(fDistance < iDistance)
									{
										iDistance = fDistance;
										g_PerspectiveLockTarget = EList.GetLockPosition(i);
										g_PerspectiveLockTargerEnable = EList.GetLockEnable(i);
										bOK = true;
									}
								}
							}
						}
						else
						{
							if(fXTemp < g_RTPerspectiveLock.anchoredPosition.x)
							{
								if(iCurrentID != EList.GetLockPosition(i).GetInstanceID())
								{
									if(fDistance < iDistance)
									{
										iDistance = fDistance;
										g_PerspectiveLockTarget = EList.GetLockPosition(i);
										g_PerspectiveLockTargerEnable = EList.GetLockEnable(i);
										bOK = true;
									}
								}
							}
						}
					}
				}
			}
		}
		if(bOK == true)
		{
			g_Player.GetComponent<PlayerSound>().PlayPerspectiveLock();
			g_CameraController.SetLockTarget(g_PerspectiveLockTarget);
			g_SM.GetPlayerManage().SetLockTarget(g_PerspectiveLockTarget);
		}
	}
	/// <summary>
	/// 切換瞄準目標(方向鍵)
	/// </summary>
	/// <param name="v2Direction">方向</param>
	public void SwitchPerspectiveLock(Vector2 v2Direction)
	{
		// Moves the lock to another visible candidate whose direction from the reticle lies within
		// about 45.6 degrees of v2Direction (dot product above 0.7).
		if(g_bPerspectiveLockEnable == false)
		{
			return;
		}
		EnemysManage EList = g_SM.GetEnemyList();
		if(EList == null)
		{
			Debug.LogError("UIController-SetPrespectiveLock(bool)找不到EnemysManage");
			return;
		}
		EList.SortDistanceLock(g_CameraComponent, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));

		float iDistance = 1000.0f;
		bool bOK = false;
		LayerMask layerMask = 1 << LayerMask.NameToLayer("Default") |
			1 << LayerMask.NameToLayer("Floor") |
				0 << LayerMask.NameToLayer("Character") |
					0 << LayerMask.NameToLayer("Item");
		int iCurrentID = g_PerspectiveLockTarget.GetInstanceID();
		for(int i = 0;i < EList.GetLockCount();i++)
		{
			if(EList.GetLockWorldDis(i) < g_fPerspectiveLockDistance && EList.GetLockEnable(i).GetLockEnable() == true)
			{
				if(EList.GetLockScreenPos(i).z > 0)
				{
					RaycastHit hit;
					Vector3 Origin = g_CameraComponent.transform.position;
					Vector3 direction = EList.GetLockPosition(i).position - Origin;
					float Length = direction.magnitude;
					direction.Normalize();
					if(Physics.Raycast(Origin, direction, out hit, Length, layerMask) == false)
					{
						float fXTemp = (EList.GetLockScreenPos(i).x - Screen.width * 0.5f) * (1920.0f / Screen.width);
						float fYTemp = (EList.GetLockScreenPos(i).y - Screen.height * 0.5f) * (1080.0f / Screen.height);
						Vector2 v2Lock = new Vector2(fXTemp, fYTemp);
						// The ranking distance is measured from v2Direction taken as a point in
						// the same centred reference space, while the angle test uses the
						// candidate's offset from the reticle.
						float fDistance = Vector2.Distance(v2Direction, v2Lock);
						float fCossThea = Vector2.Dot(v2Direction.normalized, (v2Lock - g_RTPerspectiveLock.anchoredPosition).normalized);
						if(fDistance < iDistance && fCossThea > 0.7f)
						{
							if(iCurrentID != EList.GetLockPosition(i).GetInstanceID())
							{
								iDistance = fDistance;
								g_PerspectiveLockTarget = EList.GetLockPosition(i);
								g_PerspectiveLockTargerEnable = EList.GetLockEnable(i);
								bOK = true;
							}
						}
					}
				}
			}
		}
		if(bOK == true)
		{
			g_Player.GetComponent<PlayerSound>().PlayPerspectiveLock();
			g_CameraController.SetLockTarget(g_PerspectiveLockTarget);
			g_SM.GetPlayerManage().SetLockTarget(g_PerspectiveLockTarget);
		}
	}


	/// <summary>
	/// 遠視瞄準開啟時的更新事件
	/// </summary>
	private void PerspectiveLock()
	{
		// Keeps the lock reticle on its target, fades it in while the target is in front of the
		// camera and out while behind, and drops the lock when the target stops qualifying. With
		// the lock off it fades out and deactivates the root.
		if(g_RTPerspectiveLock.gameObject.activeSelf == false)
		{
			return;
		}

		if(g_bPerspectiveLockEnable == true)
		{
			#region 遠視鎖定
			// Distance is measured from the player, not the camera. A destroyed target, leaving 50
			// units, a disabled lock point or a game state other than Normal drops the lock.
			if(g_PerspectiveLockTarget == null ||
				g_PerspectiveLockTargerEnable.GetLockEnable() == false ||
				Vector3.Distance(g_Player.position, g_PerspectiveLockTarget.position) > g_fPerspectiveLockDistance ||
			   g_SM.GetGameStatus() != SceneManager.GameStatus.Normal)
			{
				g_bPerspectiveLockEnable = false;
				g_CameraController.SetLockTarget(g_PerspectiveLockTarget = null);
				g_SM.GetPlayerManage().SetLockTarget(g_PerspectiveLockTarget);
				g_Player.GetComponent<PlayerSound>().PlayPerspectiveLock();
				return;
			}
			
			bool bOK = false;
			if(g_PerspectiveLockTarget != null)
			{
				// The reticle follows the target even while it is behind the camera; only its
				// alpha shows whether it is in view.
				Vector3 v3Screen = g_CameraComponent.WorldToScreenPoint(g_PerspectiveLockTarget.position);
				if(v3Screen.z >= 0.0f)
				{
					bOK = true;
				}
				g_RTPerspectiveLock.anchoredPosition = new Vector2((v3Screen.x - Screen.width * 0.5f) * (1920.0f / Screen.width), (v3Screen.y - Screen.height * 0.5f) * (1080.0f / Screen.height));
			}
			if(bOK == true)
			{
				if(g_fPerspectiveLockAlpha < 1.0f)
				{
					// Easing toward 1.01 instead of 1 lets alpha pass 1 and be clamped, so the
					// fade finishes in finite time; the -0.01 target in the fade-out does the same
					// toward 0.
					g_fPerspectiveLockAlpha = Mathf.Lerp(g_fPerspectiveLockAlpha, 1.01f, g_fDeltaTime * 5.0f);
					if(g_fPerspectiveLockAlpha > 1.0f)
					{
						g_fPerspectiveLockAlpha = 1.0f;
					}
					g_IPerspectiveLockUp.color = 
						g_IPerspectiveLockRight.color = 
							g_IPerspectiveLockLeft.color = 
								g_IPerspectiveLockDown.color = new Color(1,1,1,g_fPerspectiveLockAlpha);
				}
			}
			else
			{
				if(g_fPerspectiveLockAlpha > 0.0f)
				{
					g_fPerspectiveLockAlpha = Mathf.Lerp(g_fPerspectiveLockAlpha, -0.01f, g_fDeltaTime * 10.0f);
					if(g_fPerspectiveLockAlpha < 0.0f)
					{
						g_fPerspectiveLockAlpha = 0.0f;
					}
					g_IPerspectiveLockUp.color = 
						g_IPerspectiveLockRight.color = 
							g_IPerspectiveLockLeft.color = 
								g_IPerspectiveLockDown.color = new Color(1,1,1,g_fPerspectiveLockAlpha);
				}
			}
			// The four arms sit (1 - alpha) × 100 + 20 units from the centre: 120 when invisible
			// and 20 at full alpha, so the reticle closes in on the target as it appears.
			float fPerspectiveLockAlpha = (1.0f - g_fPerspectiveLockAlpha) * 100 + 20;
			g_RTPerspectiveLockUp.anchoredPosition = new Vector2(0, fPerspectiveLockAlpha);
			g_RTPerspectiveLockDown.anchoredPosition = new Vector2(0, -fPerspectiveLockAlpha);
			g_RTPerspectiveLockLeft.anchoredPosition = new Vector2(-fPerspectiveLockAlpha, 0);
			g_RTPerspectiveLockRight.anchoredPosition = new Vector2(fPerspectiveLockAlpha, 0);
			#endregion
		}
		else
		{
			#region 遠視鍵關閉瞄準的UI
			if(g_fPerspectiveLockAlpha > 0.0f)
			{
				g_fPerspectiveLockAlpha = Mathf.Lerp(g_fPerspectiveLockAlpha, -0.01f, g_fDeltaTime * 10.0f);
				if(g_fPerspectiveLockAlpha < 0.0f)
				{
					g_fPerspectiveLockAlpha = 0.0f;
					// The root is deactivated only once alpha reaches 0, which makes the early
					// return at the top take over.
					g_RTPerspectiveLock.gameObject.SetActive(false);
				}
				g_IPerspectiveLockUp.color = 
					g_IPerspectiveLockRight.color = 
						g_IPerspectiveLockLeft.color = 
							g_IPerspectiveLockDown.color = new Color(1,1,1,g_fPerspectiveLockAlpha);
			}
			float fPerspectiveLockAlpha = (1.0f - g_fPerspectiveLockAlpha) * 100 + 20;
			g_RTPerspectiveLockUp.anchoredPosition = new Vector2(0, fPerspectiveLockAlpha);
			g_RTPerspectiveLockDown.anchoredPosition = new Vector2(0, -fPerspectiveLockAlpha);
			g_RTPerspectiveLockLeft.anchoredPosition = new Vector2(-fPerspectiveLockAlpha, 0);
			g_RTPerspectiveLockRight.anchoredPosition = new Vector2(fPerspectiveLockAlpha, 0);
			#endregion
		}
	}

	/// <summary>
	/// 取遠視鎖定是不是開啟目前
	/// </summary>
	/// <returns>是否開啟</returns>
	public bool GetPerspectiveLockEnable()
	{
		return g_bPerspectiveLockEnable;
	}


	/// <summary>
	/// 瞄準UI事件
	/// </summary>
	private void AimUI()
	{
		// Eases the aim reticle's size and alpha from the aim state and the current magic, and
		// relaxes the post-shot enlargement back toward 1.
		g_fAimShotSize = Mathf.Lerp(g_fAimShotSize, 1.0f, g_fDeltaTime * 2.0f);
		if(g_Effect == null)
		{
			// Nothing is drawn until SetEffectData has supplied the effect player.
			return;
		}
		if(g_bAimStatus == true)
		{
			// While aiming, Lightning widens the reticle to its maximum and every other magic
			// narrows it to its minimum.
			switch (g_Effect.GetMagicType())
			{
			case PlayerEffectPlay.Magic.Lightning:
				g_fAimScale = Mathf.Lerp(g_fAimScale, g_fAimScaleMax, g_fDeltaTime * 4.0f);
				break;
			default:
				g_fAimScale = Mathf.Lerp(g_fAimScale, g_fAimScaleMin, g_fDeltaTime * 4.0f);
				break;
			}

			// At full charge with any magic but Null, the reticle fades out while aiming.
			if(g_CharData.IsChargeMax() && g_Effect.GetMagicType() != PlayerEffectPlay.Magic.Null)
			{
				g_fAimAlpha = Mathf.Lerp(g_fAimAlpha, 0.0f, g_fDeltaTime * 6.0f);
			}
			else
			{
				g_fAimAlpha = Mathf.Lerp(g_fAimAlpha, 1.0f, g_fDeltaTime * 6.0f);
			}
			g_bSmoothShow = false;
		}
		else
		{
			g_fAimScale = Mathf.Lerp(g_fAimScale, g_fAimScaleMax, g_fDeltaTime * 4.0f);
			// Not aiming: the reticle widens to its maximum and stays visible only while
			// ShowShotAim asked for a smooth show, fading in at rate 1; otherwise it fades at rate
			// 6.
			if(g_bSmoothShow == true)
			{
				g_fAimAlpha = Mathf.Lerp(g_fAimAlpha, 1.0f, g_fDeltaTime);
			}
			else
			{
				g_fAimAlpha = Mathf.Lerp(g_fAimAlpha, 0.0f, g_fDeltaTime * 6.0f);
			}
		}
		g_Aim.color = new Color(1,1,1,g_fAimAlpha * g_fSystemAlpha);
		// The side length is 50 × scale × shot size: Ice aiming at scale 2 gives 100 pixels, and
		// one default shot (+0.5) briefly makes it 150.
		g_Aim.rectTransform.sizeDelta = new Vector2(g_fPerspectiveLockDistance * g_fAimScale * g_fAimShotSize, g_fPerspectiveLockDistance * g_fAimScale * g_fAimShotSize);
	}
	/// <summary>
	/// 開槍瞬間瞄準放大
	/// </summary>
	public void SetAimShotSizeAdd(float fSize = 0.5f)
	{
		// Each shot enlarges the reticle, capped at three times its size; AimUI then eases it
		// back.
		g_fAimShotSize += fSize;
		if(g_fAimShotSize > 3.0f)
		{
			g_fAimShotSize = 3.0f;
		}
	}


	/// <summary>
	/// 冰的鎖定測試
	/// </summary>
	public void LockUI()
	{
		// Drops dead or disabled locks, lets an aiming, fully charged player take new lock points
		// up to the current magic's limit (one every 0.4 s of player time, replacing the worst one
		// when full), then animates every lock marker that EnemysManage holds.
		EnemysManage EList = g_SM.GetEnemyList();
		if(EList == null)
		{
			return;
		}
		#region 魔法裡定
		//移除鎖定
		for(int i = 0;i < g_LockedIn.Count;i++)
		{
			// Entries whose transform has been destroyed or whose lock point is disabled are
			// removed.
			if(g_LockedIn[i].Trans == null)
			{
				g_LockedIn.RemoveAt(i);
			}
			else
			{
				if(g_LockedIn[i].IsEnable.GetLockEnable() == false)
				{
					g_LockedIn.RemoveAt(i);
				}
			}
		}

		EList.SortDistanceLock(g_CameraComponent, new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
		for(int i = 0;i < EList.GetLockCount();i++)
		{
			// With no lock capacity for the current magic, the taking pass stops at once and only
			// the marker animation runs.
			if(g_iIceLockMax <= 0)
			{
				break;
			}
			// A candidate needs to be inside the screen radius, in front of the camera, inside the
			// world range and enabled.
			if(EList.GetLockScreenDis(i) < g_fIceLockRange)
			{
				if(EList.GetLockScreenPos(i).z > 0)
				{
					if(EList.GetLockWorldDis(i) < g_fIceLockWorldRange && EList.GetLockEnable(i).GetLockEnable() == true)
					{
						RaycastHit hit;
						// Line of sight starts at the player's centre rather than at the camera.
						Vector3 Origin = g_Player.GetComponent<WizardGirlManage>().GetCenter();
						Vector3 direction = EList.GetLockPosition(i).position - Origin;
						float Length = direction.magnitude;
						direction.Normalize();

						// As in SetPerspectiveLock, only Default and Floor block the ray, because
						// the other two terms shift 0.
						LayerMask layerMask = 1 << LayerMask.NameToLayer("Default") |
							1 << LayerMask.NameToLayer("Floor") |
								0 << LayerMask.NameToLayer("Character") |
									0 << LayerMask.NameToLayer("Item");
						if(Physics.Raycast(Origin, direction, out hit, Length, layerMask) == false)
						{
							if(EList.IsLockedIn(i) == false)
							{
								// New locks are taken only while aiming at full charge and once
								// the lock wait has run out.
								if(g_bAimStatus == true && g_CharData.IsChargeMax() && g_fLockWaitVal <= 0.0f)
								{
									if(g_LockedIn.Count < g_iIceLockMax)
									{
										LockedIn newlock;
										newlock = new LockedIn();
										newlock.IsEnable = EList.GetLockEnable(i);
										newlock.Trans = EList.GetLockPosition(i);
										newlock.ID = EList.GetLockPosition(i).GetInstanceID();
										// The point is added and marked as locked in EnemysManage,
										// the wait restarts and the lock sound plays.
										g_LockedIn.Add(newlock);
										EList.SetLockedInIndex(i, true);
										g_fLockWaitVal = g_fLockWait;
										PlayerSound ps = g_Player.GetComponent<PlayerSound>();
										if(ps != null)
										{
											ps.PlayAimLock();
										}
									}
									else
									{
										// When full, the held lock farthest from the screen centre
										// is the one to replace.
										float fMaxDis = 0.0f;
										int iIndex = -1;
										for(int j = 0;j < g_LockedIn.Count;j++)
										{
											Vector3 v3Screen = g_CameraComponent.WorldToScreenPoint(g_LockedIn[j].Trans.position);
											float iDistancetemp =  Vector3.Distance(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0), new Vector3(v3Screen.x, v3Screen.y, 0));
											if(v3Screen.z < 0)
											{
												// A held lock behind the camera gets 1000 extra
												// pixels, so it is replaced before any visible one.
												iDistancetemp +=  1000;
											}
											if(fMaxDis < iDistancetemp)
											{
												fMaxDis = iDistancetemp;
												iIndex = j;
											}
										}
										// The swap happens only when the new candidate is closer
										// to the centre than the worst held lock, and the old
										// point's flag in EnemysManage is cleared by its instance
										// ID.
										if(EList.GetLockScreenDis(i) < fMaxDis)
										{
											EList.SetLockedinID(g_LockedIn[iIndex].ID, false);
											EList.SetLockedInIndex(i, true);
											LockedIn templock;
											templock = g_LockedIn[iIndex];
											templock.ID = EList.GetLockPosition(i).GetInstanceID();
											templock.Trans = EList.GetLockPosition(i);
											templock.IsEnable = EList.GetLockEnable(i);
											// LockedIn is a struct, so the changed copy has to be
											// written back into the list.
											g_LockedIn[iIndex] = templock;
											g_fLockWaitVal = g_fLockWait;
											PlayerSound ps = g_Player.GetComponent<PlayerSound>();
											if(ps != null)
											{
												ps.PlayAimLock();
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
		#endregion
		// Every lock marker moves alpha and scale by 5 per second: locked and in front of the
		// camera it fades in and shrinks toward scale 1, otherwise it fades out and grows toward
		// scale 2.
		for(int i = 0;i < EList.GetLockCount();i++)
		{
			float fAlpha = EList.GetLockAlpha(i);
			float fScale = EList.GetLockScale(i);
			if(EList.IsLockedIn(i) == true)
			{
				if(EList.GetLockScreenPos(i).z > 0)
				{
					if(fAlpha < 1)
					{
						fAlpha += g_fDeltaTime * 5;
					}
					if(fScale > 1)
					{
						fScale -= g_fDeltaTime * 5;
						if(fScale < 1)
						{
							fScale = 1;
						}
					}
				}
				else
				{
					if(fAlpha > 0)
					{
						fAlpha -= g_fDeltaTime * 5;
					}
					if(fScale < 2)
					{
						fScale += g_fDeltaTime * 5;
						if(fScale > 2)
						{
							fScale = 2;
						}
					}
				}
			}
			else
			{
				if(fAlpha > 0)
				{
					fAlpha -= g_fDeltaTime * 5;
				}
				if(fScale < 2)
				{
					fScale += g_fDeltaTime * 5;
					if(fScale > 2)
					{
						fScale = 2;
					}
				}
			}

			// The alpha and scale are kept per lock point in EnemysManage between frames.
			EList.SetLock(i, fAlpha, fScale);
			Image I = EList.GetLockUI(i).GetComponent<Image>();
			// Markers use the current magic's aim sprite; g_Effect is read here without a null
			// check.
			switch (g_Effect.GetMagicType())
			{
			case PlayerEffectPlay.Magic.Null:
				I.sprite = g_ElementSprite.Aim_Null;
				break;
			case PlayerEffectPlay.Magic.Ice:
				I.sprite = g_ElementSprite.Aim_Ice;
				break;
			case PlayerEffectPlay.Magic.Fire:
				I.sprite = g_ElementSprite.Aim_Fire;
				break;
			case PlayerEffectPlay.Magic.Lightning:
				I.sprite = g_ElementSprite.Aim_Lightning;
				break;
			}

			I.color = new Color(1,1,1, fAlpha * g_fSystemAlpha);
			// Marker side is 150 × scale, so a new lock shrinks from 300 to 150 pixels as it
			// settles.
			I.rectTransform.sizeDelta = new Vector2(150 * fScale, 150 * fScale);
		}
	}

	/// <summary>
	/// 設定瞄準是否開啟
	/// </summary>
	/// <param name="bStatus">是否開啟</param>
	public void SetAimStatus(bool bStatus)
	{
		// Entering or leaving aim mode also cancels any pending smooth show of the reticle.
		g_bAimStatus = bStatus;
		g_bSmoothShow = false;
	}
	/// <summary>
	/// With bSmooth false the reticle shows at full alpha at once and then fades as AimUI decides;
	/// with true it fades in slowly while not aiming.
	/// </summary>
	public void ShowShotAim(bool bSmooth = false)
	{
		g_bSmoothShow = bSmooth;
		if(g_bSmoothShow == false)
		{
			g_fAimAlpha = 1.0f;
		}
	}
	/// <summary>
	/// Stops the smooth show, so the reticle fades out on the next frames when not aiming.
	/// </summary>
	public void CloseShowAim()
	{
		g_bSmoothShow = false;
	}
	/// <summary>
	/// 取得鎖定目標
	/// </summary>
	public Transform[] GetLockTarget()
	{
		// Returns null rather than an empty array when nothing is locked, so callers must check
		// for null.
		Transform[] Trans = null;
		if(g_LockedIn.Count > 0)
		{
			Trans = new Transform[ g_LockedIn.Count ];
			for(int i = 0;i < Trans.Length;i++)
			{
				Trans[i] = g_LockedIn[i].Trans;
			}
		}
		return Trans;
	}
	/// <summary>
	/// 解除鎖定
	/// </summary>
	public void CancelLock()
	{
		// Clears the held locks and the lock flags in EnemysManage, and plays the cancel sound
		// when the player has a PlayerSound.
		g_LockedIn.Clear();
		EnemysManage EList = g_SM.GetEnemyList();
		if(EList != null)
		{
			EList.LockReset();
		}
		PlayerSound ps = g_Player.GetComponent<PlayerSound>();
		if(ps != null)
		{
			ps.PlayCancelAimLock();
		}
	}

	/// <summary>
	/// One held lock: the lock point whose enable flag is checked each frame, the transform to aim
	/// at, and the instance ID used to clear that point's flag in EnemysManage when it is replaced.
	/// </summary>
	private struct LockedIn
	{
		public LockPoint IsEnable;
		public Transform Trans;
		public int ID;
	};
#endregion

#region 下方 道具欄

	/// <summary>
	/// 設定道具格數及UI
	/// </summary>
	/// <param name="ItemSize">道具欄設定的大小</param>
	public void SetItemSize(int ItemSize)
	{
		// Sets the number of usable item slots from 1 to 8, shows the matching slot objects, moves
		// the bar so it stays centred, flashes the newest slot and clamps the selection. Values
		// outside 1..8 are ignored.
		if(ItemSize <= 0 || ItemSize > g_iItemSizeMax)
		{
			return;
		}
		g_iItemSize = ItemSize;
		switch (g_iItemSize)
		{
		case 1:
		case 2:
		case 3:
		case 4:
		default:
			// Sizes 1 to 3 still show four slot objects; only g_iItemSize, and therefore the
			// selection limit, is smaller.
			for(int i = 0; i < 4;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(true);
			}
			for(int i = 4; i < g_iItemSizeMax;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(false);
			}
			// The root X moves 35 further left for each slot beyond four: 5 slots give -140 and 8
			// give -245.
			g_fItemRootPos = -105;
			break;
		case 5:
			for(int i = 0; i < 5;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(true);
			}
			for(int i = 5; i < g_iItemSizeMax;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(false);
			}
			g_fItemRootPos = -140;
			break;
		case 6:
			for(int i = 0; i < 6;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(true);
			}
			for(int i = 6; i < g_iItemSizeMax;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(false);
			}
			g_fItemRootPos = -175;
			break;
		case 7:
			for(int i = 0; i < 7;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(true);
			}
			g_ItemBottom[7].gameObject.SetActive(false);
			g_fItemRootPos = -210;
			break;
		case 8:
			for(int i = 0; i < g_iItemSizeMax;i++)
			{
				g_ItemBottom[i].gameObject.SetActive(true);
			}
			g_fItemRootPos = -245;
			break;
		}
		
		// Detaching and reattaching makes the flash and the selection frame the last children of
		// the root, so they draw over the slot images.
		g_NewItemPos.SetParent(null);
		g_NewItemPos.SetParent(g_ItemBottomRoot);
		g_NewItemPos.anchoredPosition = g_ItemBottom[g_iItemSize - 1].anchoredPosition;
		g_fNewItemAlpha = 1.0f;
		g_ItemSelect.SetParent(null);
		g_ItemSelect.SetParent(g_ItemBottomRoot);
		// Re-applying the selection clamps it to the new size and moves the frame onto the slot.
		SetItemSelectMove(g_iItemSelectPos);
	}

	/// <summary>
	/// 設定道具欄位置
	/// </summary>
	/// <param name="iPos">位置索引值。</param>
	public void SetItemSelectMove(int iPos)
	{
		// Clamps iPos to 0 .. g_iItemSize - 1: with 4 slots, 6 becomes 3 and -1 becomes 0.
		if(iPos < 0)
		{
			g_iItemSelectPos = 0;
		}
		else if(iPos >= g_iItemSize)
		{
			g_iItemSelectPos = g_iItemSize - 1;
		}
		else
		{
			g_iItemSelectPos = iPos;
		}
		g_ItemSelect.anchoredPosition = g_ItemBottom[g_iItemSelectPos].anchoredPosition;
	}

	/// <summary>
	/// 取得目前道具欄位置
	/// </summary>
	/// <returns>目前道具欄的索引值。</returns>
	public int GetItemSelectPos()
	{
		return g_iItemSelectPos;
	}

	/// <summary>
	/// 更新道具說明文字
	/// </summary>
	/// <param name="Type">目前選中道具的類型</param>
	public void UpdateInstructions(ItemManager.ItemType Type)
	{
		// Shows the selected item's help text at full alpha and restarts the 3 s stay time; an
		// empty help string hides the text and its backing at once.
		bool bShow = true;
		g_Instructions.text = g_SM.GetItemManager().GetItemHelp(Type);
		if(g_Instructions.text == string.Empty)
		{
			bShow = false;
		}
		if(bShow == true)
		{
			g_fInstructionsAlpha = 1.0f;
			g_fInstructionsStayTimeVal = g_fInstructionsStayTime;
			g_Instructions.color = new Color(1,1,1,g_fInstructionsAlpha);
			g_InstructionsBottom.color = new Color(1,1,1,g_fInstructionsAlpha * 0.75f);
		}
		else
		{
			g_fInstructionsAlpha = 0.0f;
			g_fInstructionsStayTimeVal = 0.0f;
			g_Instructions.color = new Color(1,1,1,g_fInstructionsAlpha);
			g_InstructionsBottom.color = new Color(1,1,1,g_fInstructionsAlpha * 0.75f);
		}
	}

	/// <summary>
	/// 更新道具的圖片
	/// </summary>
	/// <param name="HoldItem">ItemType[]類型的道具陣列</param>
	public void UpdateItemSprite(ItemManager.ItemType[] HoldItem)
	{
		// Reads HoldItem[0 .. g_iItemSize - 1], so the array needs at least that many entries; a
		// type without a case leaves that slot's sprite unchanged.
		for(int i = 0;i < g_iItemSize;i++)
		{
			switch (HoldItem[i])
			{
			case ItemManager.ItemType.Null:
				g_ItemImg[i].SetItemSprite(g_ItemSprite.Null);
				break;
			case ItemManager.ItemType.HPCure:
				g_ItemImg[i].SetItemSprite(g_ItemSprite.HPCure);
				break;
			case ItemManager.ItemType.HPMaxAdd:
				g_ItemImg[i].SetItemSprite(g_ItemSprite.HPMaxAdd);
				break;
			case ItemManager.ItemType.MPCure:
				g_ItemImg[i].SetItemSprite(g_ItemSprite.MPCure);
				break;
			case ItemManager.ItemType.MPMaxAdd:
				g_ItemImg[i].SetItemSprite(g_ItemSprite.MPMaxAdd);
				break;
			case ItemManager.ItemType.SPMaxAdd:
				g_ItemImg[i].SetItemSprite(g_ItemSprite.SPMaxAdd);
				break;
			case ItemManager.ItemType.BagMaxAdd:
				g_ItemImg[i].SetItemSprite(g_ItemSprite.BagMaxAdd);
				break;
			}
		}
	}

	/// <summary>
	/// 更新道具快捷鍵
	/// </summary>
	public void UpdateItemFastKey()
	{
		// With keyboard input each of the eight slots shows its configured shortcut; with any
		// other input all labels are cleared.
		for(int i = 0;i < g_iItemSizeMax;i++)
		{
			if(GameInput.bInputKeyboard == true)
			{
				switch (i)
				{
				case 0:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem00));
					break;
				case 1:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem01));
					break;
				case 2:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem02));
					break;
				case 3:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem03));
					break;
				case 4:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem04));
					break;
				case 5:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem05));
					break;
				case 6:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem06));
					break;
				case 7:
					g_ItemImg[i].SetTextNumber(GetItemFastKeyText((KeyCode)Config.iKM_FastItem07));
					break;
				}
			}
			else
			{
				g_ItemImg[i].SetTextNumber(string.Empty);
			}
		}
	}
	private string GetItemFastKeyText(KeyCode KC)
	{
		// Number row keys are shortened to their digit; any other key shows its KeyCode name, such
		// as "F1".
		switch (KC)
		{
		case KeyCode.Alpha0:
			return "0";
		case KeyCode.Alpha1:
			return "1";
		case KeyCode.Alpha2:
			return "2";
		case KeyCode.Alpha3:
			return "3";
		case KeyCode.Alpha4:
			return "4";
		case KeyCode.Alpha5:
			return "5";
		case KeyCode.Alpha6:
			return "6";
		case KeyCode.Alpha7:
			return "7";
		case KeyCode.Alpha8:
			return "8";
		case KeyCode.Alpha9:
			return "9";
		default:
			return KC.ToString();
		}
	}
#endregion

#region 屬性
	/// <summary>
	/// 設定魔法選擇介面是否開啟
	/// </summary>
	/// <param name="bEnable">是否開啟</param>
	public void SetMagicSelectEnable(bool bEnable)
	{
		// Opening plays a sound, points the cursor at the current magic, activates the selector
		// and passes 0.2 to SetMenuTimeScale; closing plays a sound, passes 1.0 and applies the
		// highlighted magic. Asking for the current state does nothing.
		if(g_bMagicSelect == bEnable)
		{
			return;
		}
		g_bMagicSelect = bEnable;
		if(g_bMagicSelect)
		{
			#region 顯示介面
			g_SystemUI.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.MAGICSELECTON);
			switch (g_Effect.GetMagicType())
			{
			case PlayerEffectPlay.Magic.Null:
				// The cursor starts 25 units toward the current magic's icon, so that magic stays
				// highlighted until the player moves the cursor.
				g_fCursorX = 0;
				g_fCursorY = 25;
				break;
			case PlayerEffectPlay.Magic.Ice:
				g_fCursorX = 25;
				g_fCursorY = 00;
				break;
			case PlayerEffectPlay.Magic.Fire:
				g_fCursorX = 00;
				g_fCursorY = -25;
				break;
			case PlayerEffectPlay.Magic.Lightning:
				g_fCursorX = -25;
				g_fCursorY = 00;
				break;
			}
			g_MagicSelectRoot.SetActive(true);
			g_SM.SetMenuTimeScale(0.2f, 0.0f);
			#endregion
		}
		else
		{
			#region 關閉介面
			g_SystemUI.GetSystemSound().PlayWindowSE(SystemUISoundEffect.WindowSEType.MAGICSELECTOFF);
			g_SM.SetMenuTimeScale(1.0f, 0.0f);
			// The highlighted magic is applied only on close; SwitchMagic refuses locked magics
			// with a prompt.
			SwitchMagic(g_MagicID);
			#endregion
		}
	}

	/// <summary>
	/// 取得魔法介面是不是開啟的
	/// </summary>
	/// <returns>魔法介面是否開啟</returns>
	public bool GetMagicSelectEnable()
	{
		return g_bMagicSelect;
	}

	/// <summary>
	/// 改變魔法屬性
	/// </summary>
	/// <param name="MagicType">要切換的魔法屬性</param>
	public void SwitchMagic(PlayerEffectPlay.Magic MagicType)
	{
		// Applies a magic type: a locked Ice, Fire or Lightning shows a prompt and changes
		// nothing; otherwise it sets the type on the effect player, restarts the element blink and
		// smoke, and sets the aim size range, aim field of view, lock limits and element sprites
		// for that magic.
		switch (MagicType)
		{
		case PlayerEffectPlay.Magic.Ice:
			if(SaveData.iMagicIce <= 0)
			{
				SetPromptMessage(g_SystemUI.GetSystemUILanguage().GetPromptNoIce());
				return;
			}
			break;
		case PlayerEffectPlay.Magic.Fire:
			if(SaveData.iMagicFire <= 0)
			{
				SetPromptMessage(g_SystemUI.GetSystemUILanguage().GetPromptNoFire());
				return;
			}
			break;
		case PlayerEffectPlay.Magic.Lightning:
			if(SaveData.iMagicLightning <= 0)
			{
				SetPromptMessage(g_SystemUI.GetSystemUILanguage().GetPromptNoLightning());
				return;
			}
			break;
		}
		g_Effect.SetMagicType(MagicType, false);
		PlayerCamera Camera = g_Player.GetComponent<WizardGirlManage>().GetCamera();
		if(Camera == null)
		{
			Debug.Log("鏡頭取得失敗");
		}
		// A full blink at scale 1.25 and smoke from zero mark the change; Update fades and shrinks
		// them back.
		g_fChargeBlinkAlpha = 1.0f;
		g_fChargeBlinkSize = 1.25f;
		g_fElementBGSmokeAlpha = g_fElementBGSmokeCos = 0.0f;

		switch (MagicType)
		{
		case PlayerEffectPlay.Magic.Null:
		default:
			g_fAimScaleMax = 5.0f;
			g_fAimScaleMin = 2.0f;
			g_CameraController.SetAimFOV(60);
			g_iIceLockMax = 0;
			// The screen lock radius is scaled to the screen height: 300 × 720 / 1080 = 200 pixels
			// on a 720-line screen.
			g_fIceLockRange = 300.0f * (Screen.height / 1080.0f);
			g_fIceLockWorldRange = 25.0f;
			g_Aim.sprite = g_ElementSprite.Aim_Null;
			g_ElementSmall.sprite = g_ElementSprite.ElementSmall_Null;
			g_ChargeMask.sprite = g_ElementSprite.ChargeBur_Null;
			g_ChargeBar.sprite = g_ElementSprite.ChargeBur_Null;
			g_ChargeBarBG.sprite = g_ElementSprite.ChargeBurBG_Null;
			g_ChargeBlink.sprite = g_ElementSprite.ElementSmall_Null;
			g_ChargeBarBlink.sprite = g_ElementSprite.ChargeBur_Null;
			g_ElementBGSmoke.sprite = g_ElementSprite.ElementBGSmoke_Null;
			break;
		case PlayerEffectPlay.Magic.Ice:
			g_fAimScaleMax = 5.0f;
			g_fAimScaleMin = 2.0f;
			g_CameraController.SetAimFOV(40);
			g_iIceLockMax = 5;
			g_fIceLockRange = 300.0f * (Screen.height / 1080.0f);
			g_fIceLockWorldRange = 40.0f;
			g_Aim.sprite = g_ElementSprite.Aim_Ice;
			g_ElementSmall.sprite = g_ElementSprite.ElementSmall_Ice;
			g_ChargeMask.sprite = g_ElementSprite.ChargeBur_Ice;
			g_ChargeBar.sprite = g_ElementSprite.ChargeBur_Ice;
			g_ChargeBarBG.sprite = g_ElementSprite.ChargeBurBG_Ice;
			g_ChargeBlink.sprite = g_ElementSprite.ElementSmall_Ice;
			g_ChargeBarBlink.sprite = g_ElementSprite.ChargeBur_Ice;
			g_ElementBGSmoke.sprite = g_ElementSprite.ElementBGSmoke_Ice;
			break;
		case PlayerEffectPlay.Magic.Fire:
			g_fAimScaleMax = 10.0f;
			g_fAimScaleMin = 8.0f;
			g_CameraController.SetAimFOV(60);
			g_iIceLockMax = 1;
			g_fIceLockRange = 200.0f * (Screen.height / 1080.0f);
			// Fire locks one target over the full 50-unit perspective range, but within a tighter
			// 200-pixel screen radius.
			g_fIceLockWorldRange = g_fPerspectiveLockDistance;
			g_Aim.sprite = g_ElementSprite.Aim_Fire;
			g_ElementSmall.sprite = g_ElementSprite.ElementSmall_Fire;
			g_ChargeMask.sprite = g_ElementSprite.ChargeBur_Fire;
			g_ChargeBar.sprite = g_ElementSprite.ChargeBur_Fire;
			g_ChargeBarBG.sprite = g_ElementSprite.ChargeBurBG_Fire;
			g_ChargeBlink.sprite = g_ElementSprite.ElementSmall_Fire;
			g_ChargeBarBlink.sprite = g_ElementSprite.ChargeBur_Fire;
			g_ElementBGSmoke.sprite = g_ElementSprite.ElementBGSmoke_Fire;
			break;
		case PlayerEffectPlay.Magic.Lightning:
			g_fAimScaleMax = 2.5f;
			g_fAimScaleMin = 1.5f;
			g_CameraController.SetLightningAimFOV();
			g_iIceLockMax = 0;
			g_fIceLockRange = 300.0f * (Screen.height / 1080.0f);
			g_fIceLockWorldRange = 25.0f;
			g_Aim.sprite = g_ElementSprite.Aim_Lightning;
			g_ElementSmall.sprite = g_ElementSprite.ElementSmall_Lightning;
			g_ChargeMask.sprite = g_ElementSprite.ChargeBur_Lightning;
			g_ChargeBar.sprite = g_ElementSprite.ChargeBur_Lightning;
			g_ChargeBarBG.sprite = g_ElementSprite.ChargeBurBG_Lightning;
			g_ChargeBlink.sprite = g_ElementSprite.ElementSmall_Lightning;
			g_ChargeBarBlink.sprite = g_ElementSprite.ChargeBur_Lightning;
			g_ElementBGSmoke.sprite = g_ElementSprite.ElementBGSmoke_Lightning;
			break;
		}
	}

	public void SetEffectData(PlayerEffectPlay Effect)
	{
		// AimUI, PlayerMP, LockUI, SetMagicSelectEnable, SwitchMagic and ResetResolution read
		// g_Effect, so this must be called before they run.
		if((g_Effect = Effect) == null)
		{
			Debug.LogError("特效資料錯誤");
		}
	}

	/// <summary>
	/// 設定傷害數字
	/// </summary>
	/// <param name="iHitNumber">要顯示的數字</param>
	/// <param name="v3Pos">顯示的座標</param>
	/// <param name="iElement">屬性</param>
	public void SetHitNumber(int iHitNumber, Vector3 v3Pos, PlayerEffectPlay.Magic iElement = PlayerEffectPlay.Magic.Null)
	{
		// Reuses the ring slots in turn: the 26th call takes slot 0 again, even if its number is
		// still showing.
		g_HitNumber[g_iHitNumberCount].SetActive(true);
		g_HitNumCon[g_iHitNumberCount].SetNumber(iHitNumber, iElement);
		g_HitNumCon[g_iHitNumberCount].SetPos(v3Pos);
		// Reattaching makes this number the last child of the root, so the newest number draws
		// above older ones.
		g_HitNumCon[g_iHitNumberCount].SetParent(null);
		g_HitNumCon[g_iHitNumberCount].SetParent(g_HitNumberRoot);
		g_iHitNumberCount ++;
		if(g_iHitNumberCount >= g_iHitNumberLength)
		{
			g_iHitNumberCount = 0;
		}
	}
#endregion

#region 金錢
	/// <summary>
	/// Draws g_iMoney with up to five digit images and hides leading zeros.
	/// </summary>
	public void Money()
	{
		if(g_Money == null)
		{
			return;
		}
		if(g_iMoney < g_iMoneySet)
		{
			g_iMoney = g_iMoneySet;
		}
		// Amounts above 99999 show as 99999.
		if(g_iMoney > 99999)
		{
			for(int i = 0;i < 5;i++)
			{
				g_Money[i].sprite = g_NumberSprite.GetSpriteNumber(9);
				g_Money[i].color = new Color(1,1,1,1);
			}
		}
		else
		{
			if(g_iMoney <= 0)
			{
				// Zero shows a single 0 in the ones place with the other digits hidden.
				for(int i = 1;i < 5;i++)
				{
					g_Money[i].color = new Color(1,1,1,0);
				}
				g_Money[0].sprite = g_NumberSprite.GetSpriteNumber(0);
			}
			else
			{
				// Each digit is hidden only while it is 0 and the amount has no higher digit: 1205
				// shows 1, 2, 0, 5, and its tens 0 stays visible because the amount is at least
				// 100.
				int iTemp = g_iMoney;
				int i10000 = iTemp / 10000;
				if(i10000 == 0)
				{
					g_Money[4].color = new Color(1,1,1,0);
				}
				else
				{
					g_Money[4].sprite = g_NumberSprite.GetSpriteNumber(i10000);
					g_Money[4].color = new Color(1,1,1,1);
				}
				iTemp -= i10000 * 10000;
				int i1000 = iTemp / 1000;
				if(i1000 == 0 && g_iMoney < 10000)
				{
					g_Money[3].color = new Color(1,1,1,0);
				}
				else
				{
					g_Money[3].sprite = g_NumberSprite.GetSpriteNumber(i1000);
					g_Money[3].color = new Color(1,1,1,1);
				}
				iTemp -= i1000 * 1000;
				int i100 = iTemp / 100;
				if(i100 == 0 && g_iMoney < 1000)
				{
					g_Money[2].color = new Color(1,1,1,0);
				}
				else
				{
					g_Money[2].sprite = g_NumberSprite.GetSpriteNumber(i100);
					g_Money[2].color = new Color(1,1,1,1);
				}
				iTemp -= i100 * 100;
				int i10 = iTemp / 10;
				if(i10 == 0 && g_iMoney < 100)
				{
					g_Money[1].color = new Color(1,1,1,0);
				}
				else
				{
					g_Money[1].sprite = g_NumberSprite.GetSpriteNumber(i10);
					g_Money[1].color = new Color(1,1,1,1);
				}
				iTemp -= i10 * 10;
				int i1 = iTemp;
				g_Money[0].sprite = g_NumberSprite.GetSpriteNumber(i1);
			}
		}
	}
	/// <summary>
	/// 設定金錢數量
	/// </summary>
	/// <param name="iMoney">數量</param>
	public void SetMoney(int iMoney)
	{
		// The display catches up on the next Update, in Money().
		g_iMoneySet = iMoney;
	}
#endregion

#region 螢幕黑邊
	/// <summary>
	/// Turning on activates the letterbox bars for BlackFrame to fade in; turning off only clears
	/// the flag, and BlackFrame fades them out and then deactivates them.
	/// </summary>
	public void SetBlackFrame(bool bEnable)
	{
		if((g_bBlackFrame = bEnable) == true)
		{
			g_BlackFrame.gameObject.SetActive(true);
		}
	}

	private void BlackFrame()
	{
		if(g_BlackFrame.gameObject.activeSelf == true)
		{
			if(g_bBlackFrame == true)
			{
				if(g_fBalckFrameAlpha < 0.9999f)
				{
					// Eases toward 1 at rate 1.5 and stops updating above 0.9999.
					g_fBalckFrameAlpha = Mathf.Lerp(g_fBalckFrameAlpha, 1, g_fDeltaTime * g_fBlackFrameSpeed);
					Color BlackFrame = new Color(1,1,1,g_fBalckFrameAlpha * g_fSystemAlpha);
					g_BlackUp.color = BlackFrame;
					g_BlackBottom.color = BlackFrame;
				}
			}
			else
			{
				if(g_fBalckFrameAlpha > 0.0001f)
				{
					g_fBalckFrameAlpha = Mathf.Lerp(g_fBalckFrameAlpha, 0, g_fDeltaTime * g_fBlackFrameSpeed);
					Color BlackFrame = new Color(1,1,1,g_fBalckFrameAlpha * g_fSystemAlpha);
					g_BlackUp.color = BlackFrame;
					g_BlackBottom.color = BlackFrame;
				}
				else
				{
					// The bars are deactivated once their alpha falls below 0.0001.
					g_BlackFrame.gameObject.SetActive(false);
				}
			}
		}
	}
#endregion

#region 屬性列
	/// <summary>
	/// 開關屬性列
	/// </summary>
	/// <param name="bEnable">目前開啟與否</param>
	public void SetPlayerInformation(bool bEnable)
	{
		// Only stores the flag; PlayerInformation slides the HUD over the following frames.
		g_bPlayerInformation = bEnable;
	}
	/// <summary>
	/// 取得屬性列目前開啟狀態
	/// </summary>
	public bool GetPlayerInformation()
	{
		return g_bPlayerInformation;
	}
	/// <summary>
	/// 屬性列事件
	/// </summary>
	private void PlayerInformation()
	{
		// Slides the top HUD groups toward Y 0 when shown or 500 when hidden, and the bottom group
		// toward 0 or -400, easing at rate 2 every frame.
		if(g_bPlayerInformation)
		{
			g_fPlayerInformationUpY = Mathf.Lerp(g_fPlayerInformationUpY, 0.0f, g_fDeltaTime * g_fPlayerInformationSpeed);
			g_fPlayerInformationButtomY = Mathf.Lerp(g_fPlayerInformationButtomY, 0, g_fDeltaTime * g_fPlayerInformationSpeed);
			Vector2 newVector = new Vector2(0, g_fPlayerInformationUpY);
			g_PlayerInformationBackUp.anchoredPosition =
				g_PlayerInformationUp.anchoredPosition = newVector;
			g_PlayerInformationButtom.anchoredPosition = new Vector2(0, g_fPlayerInformationButtomY);
		}
		else
		{
			g_fPlayerInformationUpY = Mathf.Lerp(g_fPlayerInformationUpY, 500f, g_fDeltaTime * g_fPlayerInformationSpeed);
			g_fPlayerInformationButtomY = Mathf.Lerp(g_fPlayerInformationButtomY, -400.0f, g_fDeltaTime * g_fPlayerInformationSpeed);
			Vector2 newVector = new Vector2(0, g_fPlayerInformationUpY);
			g_PlayerInformationBackUp.anchoredPosition =
				g_PlayerInformationUp.anchoredPosition = newVector;
			g_PlayerInformationButtom.anchoredPosition = new Vector2(0, g_fPlayerInformationButtomY);
		}
	}
	private bool g_bPlayerInformation = true;
	private readonly float g_fPlayerInformationSpeed = 2.0f;
#endregion

#region 對話
	/// <summary>
	/// Opening activates the window, clears both texts and hides the name tag so it fades in with
	/// the first speaker; closing only clears the flag for Dialog to fade the window out. The
	/// continue arrow is hidden in both cases.
	/// </summary>
	public void SetDialogEnable(bool bEnable)
	{
		if((g_bDialog = bEnable) == true)
		{
			g_fDialogNameTagAlpha = 0.0f;
			g_Dialog.gameObject.SetActive(g_bDialog);
			g_DialogText.text = g_DialogSpeaker.text = string.Empty;
		}
		g_DialogArrow.gameObject.SetActive(false);
	}
	/// <summary>
	/// Texts change at once; the name tag fades in or out over the next frames depending on whether
	/// the speaker is empty.
	/// </summary>
	public void SetDialogText(string sSpeaker, string sText)
	{
		g_DialogText.text = sText;
		g_DialogSpeaker.text = sSpeaker;
	}
	/// <summary>
	/// Fades the open dialog window in or out at rate 8, fades the name tag at twice that rate, and
	/// bobs the continue arrow while it is active.
	/// </summary>
	private void Dialog()
	{

		if(g_Dialog.gameObject.activeSelf)
		{
			float fSpeed = g_fDeltaTime * 4.0f * 2.0f;
			if(g_bDialog == true)
			{
				g_fDialogAlpha = Mathf.Lerp(g_fDialogAlpha, 1.0f, fSpeed);
				Color DialogAlpha = new Color(1, 1, 1, g_fDialogAlpha * g_fSystemAlpha);
				for(int i = 0;i < g_DialogBottom.Length;i++)
				{
					g_DialogBottom[i].color = DialogAlpha;
				}
				g_DialogSpeaker.color = g_DialogText.color = DialogAlpha;
				g_fDialogY = Mathf.Lerp(g_fDialogY, g_fDialogYStart, fSpeed);
				g_Dialog.anchoredPosition = new Vector2(0, g_fDialogY);

				// An empty speaker fades the name tag out, and any speaker fades it in.
				if(g_DialogSpeaker.text == string.Empty)
				{
					g_fDialogNameTagAlpha = Mathf.Lerp(g_fDialogNameTagAlpha, 0.0f, fSpeed * 2.0f);
				}
				else
				{
					g_fDialogNameTagAlpha = Mathf.Lerp(g_fDialogNameTagAlpha, 1.0f, fSpeed * 2.0f);
				}
				g_DialogNameTag.color = DialogAlpha * g_fDialogNameTagAlpha;
			}
			else
			{
				g_fDialogAlpha = Mathf.Lerp(g_fDialogAlpha, 0.0f, fSpeed);
				// The window is deactivated once its alpha falls below 0.0001.
				if(g_fDialogAlpha < 0.0001f)
				{
					g_Dialog.gameObject.SetActive(false);
				}
				else
				{
					Color DialogAlpha = new Color(1, 1, 1, g_fDialogAlpha * g_fSystemAlpha);
					for(int i = 0;i < g_DialogBottom.Length;i++)
					{
						g_DialogBottom[i].color = DialogAlpha;
					}
					g_DialogSpeaker.color = g_DialogText.color = DialogAlpha;
					g_DialogNameTag.color = DialogAlpha * g_fDialogNameTagAlpha;
				}
				g_fDialogY = Mathf.Lerp(g_fDialogY, g_fDialogYTarget, fSpeed);
				g_Dialog.anchoredPosition = new Vector2(0, g_fDialogY);
			}
			if(g_DialogArrow.gameObject.activeSelf == true)
			{
				g_DialogArrow.anchoredPosition = new Vector2(0, g_fDialogArrowY);
				// The arrow moves down 32 units per second and jumps back to 0 past -20, a loop of
				// about 0.63 s.
				g_fDialogArrowY -= fSpeed * 4.0f;
				if(g_fDialogArrowY < -20.0f)
				{
					g_fDialogArrowY = 0;
				}

			}
		}
	}

	/// <summary>
	/// Showing the arrow restarts its bob from 0.
	/// </summary>
	public void SetDialogArrowEnable(bool bEnable)
	{
		g_DialogArrow.gameObject.SetActive(bEnable);
		if(bEnable == true)
		{
			g_DialogArrow.anchoredPosition = new Vector2(0, g_fDialogArrowY = 0);
		}
	}
#endregion
	



#region 黑幕
	/// <summary>
	/// 開啟黑幕
	/// </summary>
	/// <param name="bEnable">true 為開啟 false 為關閉</param>
	/// <param name="bGradient">有無漸變效果</param>
	public void SetBlack(bool bEnable, bool bGradient = true)
	{
		// With bGradient true, enabling activates the black and Black() fades it in, and disabling
		// only clears the flag so Black() fades it out and deactivates it; with bGradient false
		// both directions snap at once.
		if((g_bBlackEnable = bEnable) == true)
		{
			g_Black.gameObject.SetActive(true);
			if(bGradient == false)
			{
				g_Black.color = new Color(0, 0, 0, g_fBlackAlpha = 1);
			}
		}
		else
		{
			if(bGradient == false)
			{
				g_Black.color = new Color(0, 0, 0, g_fBlackAlpha = 0);
				g_Black.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// 黑幕事件
	/// </summary>
	private void Black()
	{
		// Fades the full-screen black at 2 per second toward the enabled state and deactivates it
		// once it reaches 0.
		if(g_Black.gameObject.activeSelf == true)
		{
			if(g_bBlackEnable == true)
			{
				if(g_fBlackAlpha < 1.0f)
				{
					g_fBlackAlpha += g_fDeltaTime * g_fBlackSpeed * 0.5f;
					if(g_fBlackAlpha > 1.0f)
					{
						g_fBlackAlpha = 1.0f;
					}
					g_Black.color = new Color(0,0,0,g_fBlackAlpha);
				}
			}
			else
			{
				if(g_fBlackAlpha > 0.0f)
				{
					g_fBlackAlpha -= g_fDeltaTime * g_fBlackSpeed * 0.5f;
					if(g_fBlackAlpha < 0.0f)
					{
						g_fBlackAlpha = 0.0f;
					}
					g_Black.color = new Color(0,0,0,g_fBlackAlpha);
				}
				else
				{
					g_Black.gameObject.SetActive(false);
				}
			}
		}
	}
#endregion

	/// <summary>
	/// Recomputes the screen lock radius for the current Screen.height with the same per-magic
	/// values SwitchMagic uses: 200 pixels at 1080 lines for Fire and 300 for every other magic.
	/// </summary>
	public void ResetResolution()
	{
		switch (g_Effect.GetMagicType())
		{
		case PlayerEffectPlay.Magic.Ice:
			g_fIceLockRange = 300.0f * (Screen.height / 1080.0f);
			break;
		case PlayerEffectPlay.Magic.Fire:
			g_fIceLockRange = 200.0f * (Screen.height / 1080.0f);
			break;
		default:
			g_fIceLockRange = 300.0f * (Screen.height / 1080.0f);
			break;
		}
	}
};
