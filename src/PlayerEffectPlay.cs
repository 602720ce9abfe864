/*
 * Plays and keeps track of the player's visual effects: charge glows, per-element shots, item-use
 * auras, movement smoke and the four weapon trails. It also applies the damage of the uncharged
 * lightning shot by raycast. Start must run first: it resolves the player's child points, builds
 * two detached follow points under the scene's Effect node, loads the effect pools and the
 * lightning objects, and then selects the Null element. The owner calls Update each frame; Update
 * moves the follow points, steers the lightning floor aim, releases queued ice charge bullets, and
 * ticks the pools and the trail timer. The element stored by SetMagicType decides which pools
 * Cohesion, CohesionSuccess and Shot use, and what GetRecoil and GetShotShake return; whether a
 * shot is charged is read from the character data when Shot runs.
 */
using System;
using XftWeapon;
using UnityEngine;

/// <summary>
/// A plain class, not a component, so nothing here runs by itself. The owner must call Start once
/// with the player's transform and collaborators, and then call Update every frame. The Play,
/// Cohesion and Shot methods read pools and points that only Start fills.
/// </summary>
public class PlayerEffectPlay
{
    /// <summary>
    /// The element SetMagicType stores in g_Magic. Cohesion, CohesionSuccess, Shot, GetRecoil and
    /// GetShotShake branch on it, and Start selects Null.
    /// </summary>
    public enum Magic
    {
        Null,
        Ice,
        Fire,
        Lightning
    };
    
    //索取來源
    private SceneManager                    g_SM;                       //場景管理者

    private Transform                       g_This;                     //玩家本體
    private Transform                       g_FirePointBone;            //發射骨骼點
    /// <summary>
    /// This point is not a child of the player. Start creates it under the scene's Effect node, and
    /// Update copies the FirePoint bone position into it every frame, so pools parented here follow
    /// the hand.
    /// </summary>
    private Transform                       g_FirePoint;                //蓄力環特效發射點
    /// <summary>
    /// Also detached under Effect. Update sets its position from MoveController.GetFloorPoint each
    /// frame, so floor glows, body auras and switch effects parented here stay under the player.
    /// </summary>
    private Transform                       g_CohesionFloorPoint;       //蓄力地板特效發射點
    private Transform                       g_AimTarget;                //瞄準點
    private Transform                       g_ItemHandPoint;            //手上物品特效發射點
    private Transform                       g_LFootPoint;               //左腳
    private Transform                       g_RFootPoint;               //右腳

    private CharacterBaseData               g_BaseData;                 //角色資料

    private PlayerMagicData                 g_PlayerMagicData;          //玩家魔法資料

    private MoveController                  g_Move;                     //移動控制

    private Camera                          g_Camera;                   //3D攝影機

    private PlayerSound                     g_Sound;                    //玩家音效

    //各魔法所需參數
    private XftWeapon.XWeaponTrail          g_WTrail;
    private XftWeapon.XWeaponTrail          g_WTrail02;
    private XftWeapon.XWeaponTrail          g_WTrail03;
    private XftWeapon.XWeaponTrail          g_WTrail04;
    /// <summary>
    /// Seconds left before Update fades the four trails. SetWTrailActive(true) loads it (0.5 by
    /// default), and Update subtracts the frame time until it reaches zero or below.
    /// </summary>
    private float                           g_fWLActiveTime             = 0f;

    /// <summary>
    /// Pacing of the ice charge barrage. Update releases one bullet when the accumulator
    /// g_fICEBulletFrequencyCom exceeds 0.075, then subtracts 0.075. At most one bullet leaves per
    /// frame, so 20 bullets take at least 1.5 seconds.
    /// </summary>
    private float                           g_fICEBulletFrequency       = 0.075f;    
    /// <summary>
    /// The accumulator for the barrage. IceShot sets it to -1.5, so the first bullet waits for
    /// about 1.575 seconds of Update time.
    /// </summary>
    private float                           g_fICEBulletFrequencyCom    = -1f;
    /// <summary>
    /// The number of bullets IceShot copies into g_iICEBulletTotal for one charged shot.
    /// </summary>
    private int                             g_iICEBulletNum             = 20;

    /// <summary>
    /// Pellets per uncharged fire shot. FireShot scatters their targets around the screen centre.
    /// </summary>
    private int                             g_iFireBulletNum = 14;
    /// <summary>
    /// Used as the z of the screen point passed to ScreenToWorldPoint, so every pellet target lies
    /// 20 units in front of the camera.
    /// </summary>
    private float                           g_fFireBulletDisRange = 20.0f;
    /// <summary>
    /// The largest offset, in screen pixels, of a pellet target from the screen centre.
    /// </summary>
    private float                           g_fFireBulletRange = 125.0f;

    /// <summary>
    /// Length of the camera ray that Update casts while it steers the lightning floor aim.
    /// </summary>
    private float                           g_fLightningFloorAimDistance = 20.0f;
    /// <summary>
    /// True while Update steers g_LightningFloorAim. SetLightningFloorAimEnable sets and clears it,
    /// and Setg_bLightningAimOff clears it.
    /// </summary>
    private bool                            g_bLightningAimStatus = false;

    /// <summary>
    /// Per-element recoil returned by GetRecoil. All four are negative, ranging from -0.2 for ice
    /// to -1.2 for lightning.
    /// </summary>
    private float                           g_fNullRecoil               = -0.6f;
    private float                           g_fIceRecoil                = -0.2f;
    private float                           g_fFireRecoil               = -1.0f;
    private float                           g_fLightningRecoil          = -1.2f;

    /// <summary>
    /// Per-element shake returned by GetShotShake, ranging from 0.05 for ice to 1.0 for lightning.
    /// </summary>
    private float                           g_fNullShake                = 0.3f;
    private float                           g_fIceShake                 = 0.05f;
    private float                           g_fFireShake                = 0.3f;
    private float                           g_fLightningShake           = 1.0f;

    //檔案路徑
    private EffectPool                      g_SkyJump;

    private EffectPool                      g_HighLand;                 //落地特效

    private EffectPool                      g_NullCohesion;             //無魔法蓄力
    private EffectPool                      g_NullCohesionSuccess;      //無魔法蓄力成功
    private EffectPool                      g_NullCohesionFloor;        //無魔法蓄力地板
    private EffectPool                      g_NullShot;                 //無魔法發射
    private EffectPool                      g_NullBullet;               //無魔法子彈
    private EffectPool                      g_NullBulletCollision;      //無魔法子彈命中時的特效
    private EffectPool                      g_NullBulletCollisionEnemy; //無魔法子彈關中敵人
    private EffectPool                      g_NullChargeShot;           //無魔法蓄力發射
    private EffectPool                      g_NullChargeBullet;         //無魔法蓄力子彈
    private EffectPool                      g_NullChargeCollision;      //無魔法蓄力子彈命中時的特效
    private EffectPool                      g_NullChargeCollisionWall;  //無魔法蓄力子彈打中牆面
    /// <summary>
    /// SetNullChargeTaeger fills it. NullShot reads it only when the shot is charged.
    /// </summary>
    private Vector3                         g_v3NullChargeTarget;       //無魔法蓄力子彈的目標

    private EffectPool                      g_ICECohesion;              //冰蓄力
    private EffectPool                      g_ICECohesionSuccess;       //冰蓄力成功
    private EffectPool                      g_ICECohesionFloor;         //冰蓄力地板
    private EffectPool                      g_ICEShot01;                //冰發射子彈
    private EffectPool                      g_ICEShot02;                //冰發射
    private EffectPool                      g_ICECollision;             //冰子彈命中時的特效
    private EffectPool                      g_ICECollisionEnemy;        //冰子彈關中敵人
    private EffectPool                      g_ICEChargeShot01;          //蓄力發射
    private EffectPool                      g_ICEChargeBullet;          //蓄力子彈
    private EffectPool                      g_ICEChargeBulletCollision; //蓄力冰子彈命中時的特效
    /// <summary>
    /// Ice charge bullets still waiting to spawn. IceShot sets it to 20, and Update lowers it by
    /// one per release.
    /// </summary>
    private int                             g_iICEBulletTotal           = 0;
    /// <summary>
    /// Round-robin index into g_ICELockTarget for the next queued bullet. IceShot resets it to 0.
    /// </summary>
    private int                             g_iICeLockIndex             = 0;
    /// <summary>
    /// Lock targets copied from the UI controller when a charged ice shot fires. When it is null,
    /// Update rains the bullets around the player instead.
    /// </summary>
    private Transform[]                     g_ICELockTarget             = null;

    private EffectPool                      g_FireCohesion;             //火蓄力
    private EffectPool                      g_FireCohesionSuccess;      //火蓄力成功
    private EffectPool                      g_FireCohesionFloor;        //火蓄力地板
    private EffectPool                      g_FireShot;                 //火發射
    private EffectPool                      g_FireBullet;               //火子彈
    private EffectPool                      g_FireBulletCollision;      //火子彈命中時的特效
    private EffectPool                      g_FireBulletCollisionEnemy; //火子彈關中敵人
    private EffectPool                      g_FireChargeShot;           //火蓄力發射
    private EffectPool                      g_FireChargeBullet;         //火蓄力子彈
    /// <summary>
    /// When this is set, the charged fireball gets the transform itself as its target. Otherwise
    /// FireShot passes g_FireChargeBulletDirection, which SetFireChargeTarget(null) fills with the
    /// aim point's position and which stays Vector3.zero until then.
    /// </summary>
    private Transform                       g_FireChargeBulletTarget    = null;
    private Vector3                         g_FireChargeBulletDirection = Vector3.zero;
    private EffectPool                      g_FireChargeCollision;      //火子彈命中時的特效

    private LightningBullet                 g_LightningBullet;          //雷射子彈
    private LightningBullet                 g_LightningBullet02;        //雷射子彈02
    private LightningBullet                 g_LightningBullet03;        //雷射子彈03
    /// <summary>
    /// Read from the first lightning bullet object. The uncharged lightning shot hands it to any
    /// enemy or attackable object the ray hits.
    /// </summary>
    private AttackData                      g_LightningAData;           //雷射子彈攻擊資料
    private EffectPool                      g_LightningBulletCollision; //雷射子彈命中時的特效
    private EffectPool                      g_LightningShot;            //雷發射
    private EffectPool                      g_LightningCohesion;        //雷蓄力
    private EffectPool                      g_LightningCohesionSuccess; //雷蓄力成功
    private EffectPool                      g_LightningCohesionFloor;   //雷蓄力地板
    private Transform                       g_LightningFloorAim;        //雷地板瞄準
    private LightningFloorAim               g_LFAController;            //雷地板瞄準控制器
    private EffectPool                      g_LightningChargeShot;      //雷蓄力發射
    private EffectPool                      g_LightningChargeBullet;    //雷蓄力子彈

    private EffectPool                      g_Absorb;                   //吸收
    private EffectPool                      g_AbsorbCollision;          //吸收打中時的特效

    private EffectPool                      g_NotShot;                  //無法使用魔法
    private EffectPool                      g_Cure;                     //補血
    private EffectPool                      g_ItemSelect;               //物品選擇

    private EffectPool                      g_HPAddUsing;               //HP增加使用中
    private EffectPool                      g_HPAddUsingSuccess;        //HP增加使用成功
    private EffectPool                      g_HPAddUsingSuccessBody;    //HP增加使用成功-身體
    private EffectPool                      g_MPAddUsing;               //MP增加使用中
    private EffectPool                      g_MPAddUsingSuccess;        //MP增加使用成功
    private EffectPool                      g_MPAddUsingSuccessBody;    //MP增加使用成功-身體
    private EffectPool                      g_SPAddUsing;               //SP增加使用中
    private EffectPool                      g_SPAddUsingSuccess;        //SP增加使用成功
    private EffectPool                      g_SPAddUsingSuccessBody;    //SP增加使用成功-身體
                                                         
    private EffectPool                      g_BagMaxAdd;                //背包格數增加           
                                                         
    private EffectPool                      g_SwitchNull;               //需魔法卡片-無魔法卡片
    private EffectPool                      g_SwitchIce;                //需魔法卡片-冰魔法卡片
    private EffectPool                      g_SwitchFire;               //需魔法卡片-火魔法卡片
    private EffectPool                      g_SwitchLightning;          //需魔法卡片-雷魔法卡片

    private EffectPool                      g_DashSomke;                //衝刺煙
    private EffectPool                      g_BrakeSomke;               //煞車煙

    /// <summary>
    /// Makes Cohesion start the charge glows only once per charge. StopCohesion clears it, so the
    /// next Cohesion call starts the glows again.
    /// </summary>
    private bool                            g_bCharge                   = false;

    private Magic                           g_Magic;

    public PlayerEffectPlay()
    {
        
    }

    /// <summary>
    /// Collaborators that are null, and child points that cannot be found, are only logged with
    /// Debug.LogError, and Start keeps going. It ends by selecting Null, so g_Magic and the charge
    /// maximum are set before any shot.
    /// </summary>
    public void Start(Transform This, CharacterBaseData BaseData, PlayerMagicData MagicData, MoveController Move, SceneManager SM, PlayerSound Sound)
    {
        if ((g_This = This) == null)
        {
            Debug.LogError("錯誤");
        }

        if((g_SM = SM) == null)
        {
            Debug.LogError("錯誤");
        }

        // The parent for the two follow points, the lightning objects, and each pool that is not
        // attached to the player or to a follow point.
        Transform Effect = g_SM.transform.FindChild("Effect");

        if ((g_Move = Move) == null)
        {
            Debug.LogError("錯誤");
        }

        if ((g_FirePointBone = Common.FindChild(g_This, "FirePoint")) == null)
        {
            Debug.LogError("錯誤");
        }

        if((g_Sound = Sound) == null)
        {
            Debug.LogError("錯誤");
        }

        // The fire point and floor point are new empty objects under Effect rather than children
        // of the player. Because of that, Update must copy positions into them each frame; pools
        // parented to them then move along.
        GameObject GOFirePoint = new GameObject();
        GOFirePoint.name = "MagicFirePoint";
        g_FirePoint = GOFirePoint.transform;
        g_FirePoint.parent = Effect;
        GameObject GOCFP = new GameObject();
        GOCFP.name = "MagicCohesionFloorPoint";
        g_CohesionFloorPoint = GOCFP.transform;
        g_CohesionFloorPoint.parent = Effect;

        if ((g_ItemHandPoint = Common.FindChild(g_This, "ItemEffectPoint")) == null)
        {
            Debug.LogError("錯誤");
        }

        // The foot points are not checked here. PlayDashSmoke, PlayBrakeSmoke and
        // PlayDashAttackSmoke read their positions.
        g_LFootPoint = Common.FindChild(g_This, "LFootEffectPoint");
        g_RFootPoint = Common.FindChild(g_This, "RFootEffectPoint");

        if ((g_AimTarget = g_This.FindChild("AimTarget")) == null)
        {
            Debug.LogError("錯誤");
        }

        if ((g_BaseData = BaseData) == null)
        {
            Debug.LogError("錯誤");
        }

        g_PlayerMagicData = MagicData;
        if(g_PlayerMagicData == null)
        {
            Debug.LogError("找不到玩家魔法資料");
        }

        // The camera is found as the child named Camera of the object tagged PlayerCamera. Update
        // uses it for the lightning aim ray, and FireShot uses ScreenToWorldPoint on it.
        Transform Cam = GameObject.FindGameObjectWithTag("PlayerCamera").transform.FindChild("Camera");
        g_Camera = Cam.GetComponent<Camera>();    //使用Unity的物件時 兩次取資料最好拆開執行
        if(g_Camera == null)
        {
            Debug.LogError("錯誤");
        }

        if ((g_WTrail = Common.FindChild(g_This, "X-WeaponTrail").GetComponent<XftWeapon.XWeaponTrail>()) == null)
        {
            Debug.LogError("錯誤");
        }
        if ((g_WTrail02 = Common.FindChild(g_This, "X-WeaponTrail02").GetComponent<XftWeapon.XWeaponTrail>()) == null)
        {
            Debug.LogError("錯誤");
        }
        if ((g_WTrail03 = Common.FindChild(g_This, "X-WeaponTrail03").GetComponent<XftWeapon.XWeaponTrail>()) == null)
        {
            Debug.LogError("錯誤");
        }
        if ((g_WTrail04 = Common.FindChild(g_This, "X-WeaponTrail04").GetComponent<XftWeapon.XWeaponTrail>()) == null)
        {
            Debug.LogError("錯誤");
        }

        // Each trail is initialised and activated, then told to StopSmoothly over 0.14 seconds.
        // The trails start out fading, and SetWTrailActive(true) restarts them.
        g_WTrail.Init();
        g_WTrail02.Init();
        g_WTrail03.Init();
        g_WTrail04.Init();
        g_WTrail.Activate();
        g_WTrail02.Activate();
        g_WTrail03.Activate();
        g_WTrail04.Activate();

        g_WTrail.StopSmoothly(0.14f);
        g_WTrail02.StopSmoothly(0.14f);
        g_WTrail03.StopSmoothly(0.14f);
        g_WTrail04.StopSmoothly(0.14f);

        // Each pool gets a resource path, a parent and two numbers. Every pool whose last number
        // is -1.0f here is ended by an explicit Stop call in this class: StopCohesion,
        // StopCohesionSuccess, StopItemEffect or CloseItemSelect. Cohesion pools hang from
        // g_FirePoint or g_CohesionFloorPoint, so they ride on the points Update moves.
        g_NullCohesion = new EffectPool();
        g_NullCohesion.Initail("Effect/Null/Null_Cohesion", g_FirePoint, 2, -1.0f);
        g_NullCohesionSuccess = new EffectPool();
        g_NullCohesionSuccess.Initail("Effect/Null/Null_Cohesion_Success", g_FirePoint, 2, -1.0f);
        g_NullCohesionFloor = new EffectPool();
        g_NullCohesionFloor.Initail("Effect/Null/Null_Cohesion_Floor", g_CohesionFloorPoint, 2, -1.0f);
        g_NullShot = new EffectPool();
        g_NullShot.Initail("Effect/Null/Null_ShotFire", Effect, 5, 2.0f);
        g_NullBullet = new EffectPool();
        g_NullBullet.Initail("Effect/Null/Null_ShotBullet", Effect, 5, 2.0f);
        g_NullBulletCollision = new EffectPool();
        g_NullBulletCollision.Initail("Effect/Null/Null_BulletCollision", Effect, 3, 1.0f);
        g_NullBulletCollisionEnemy = new EffectPool();
        g_NullBulletCollisionEnemy.Initail("Effect/Null/Null_BulletCollisionEnemy", Effect, 3, 1.0f);
        g_NullChargeShot = new EffectPool();
        g_NullChargeShot.Initail("Effect/Null/Null_ChargeShot", Effect, 2, 3.0f);
        g_NullChargeBullet = new EffectPool();
        g_NullChargeBullet.Initail("Effect/Null/Null_ChargeBullet", Effect, 2, 4.0f);
        g_NullChargeCollision = new EffectPool();
        g_NullChargeCollision.Initail("Effect/Null/Null_ChargeCollision", Effect, 8, 4.0f);
        // This pool is also registered with the scene manager through AddEffect. Only some of the
        // pools below get this call.
        g_SM.AddEffect(g_NullChargeCollision);
        g_NullChargeCollisionWall = new EffectPool();
        g_NullChargeCollisionWall.Initail("Effect/Null/Null_ChargeCollisionWall", Effect, 8, 4.0f);
        g_SM.AddEffect(g_NullChargeCollisionWall);

        g_ICECohesion = new EffectPool();
        g_ICECohesion.Initail("Effect/ICE/ICE_Cohesion", g_FirePoint, 2, -1.0f);
        g_ICECohesionSuccess = new EffectPool();
        g_ICECohesionSuccess.Initail("Effect/ICE/ICE_Cohesion_Success", g_FirePoint, 2, -1.0f);
        g_ICECohesionFloor = new EffectPool();
        g_ICECohesionFloor.Initail("Effect/ICE/ICE_Cohesion_Floor", g_CohesionFloorPoint, 2, -1.0f);
        g_ICEShot01 = new EffectPool();
        g_ICEShot01.Initail("Effect/ICE/ICE_ShotBullet", Effect, 10, 5.0f);
        g_ICEShot02 = new EffectPool();
        g_ICEShot02.Initail("Effect/ICE/ICE_ShotFire", Effect, 5, 5.0f);
        g_ICECollision = new EffectPool();
        g_ICECollision.Initail("Effect/ICE/ICE_ShotCollision", Effect, 6, 2.0f);
        g_SM.AddEffect(g_ICECollision);
        g_ICECollisionEnemy = new EffectPool();
        g_ICECollisionEnemy.Initail("Effect/ICE/ICE_ShotCollisionEnemy", Effect, 6, 2.0f);
        g_SM.AddEffect(g_ICECollisionEnemy);
        g_ICEChargeShot01 = new EffectPool();
        // The ice charge muzzle pool is parented to the player's own transform, not to Effect or a
        // follow point.
        g_ICEChargeShot01.Initail("Effect/ICE/ICE_ChargeShot", g_This, 2, 3.0f);
        g_ICEChargeBullet = new EffectPool();
        g_ICEChargeBullet.Initail("Effect/ICE/ICE_ChargeBullet", Effect, 25, 2.0f);
        g_ICEChargeBulletCollision = new EffectPool();
        g_ICEChargeBulletCollision.Initail("Effect/ICE/ICE_ShotCollision", Effect, 25, 2.0f);
        g_SM.AddEffect(g_ICEChargeBulletCollision);
        g_FireShot = new EffectPool();
        g_FireShot.Initail("Effect/Fire/Fire_ShotFire", Effect, 2, 2.0f);
        g_FireBullet = new EffectPool();
        g_FireBullet.Initail("Effect/Fire/Fire_ShotBullet", Effect, 20, 1.0f);
        g_FireBulletCollision = new EffectPool();
        g_FireBulletCollision.Initail("Effect/Fire/Fire_BulletCollision", Effect, 20, 2.0f);   
        g_SM.AddEffect(g_FireBulletCollision);
        g_FireBulletCollisionEnemy = new EffectPool();
        g_FireBulletCollisionEnemy.Initail("Effect/Fire/Fire_BulletCollisionEnemy", Effect, 20, 2.0f);
        g_SM.AddEffect(g_FireBulletCollisionEnemy);
        g_FireCohesion = new EffectPool();
        g_FireCohesion.Initail("Effect/Fire/Fire_Cohesion", g_FirePoint, 2, -1.0f);
        g_FireCohesionSuccess = new EffectPool();
        g_FireCohesionSuccess.Initail("Effect/Fire/Fire_Cohesion_Success", g_FirePoint, 2, -1.0f);
        g_FireCohesionFloor = new EffectPool();
        g_FireCohesionFloor.Initail("Effect/Fire/Fire_Cohesion_Floor", g_CohesionFloorPoint, 2, -1.0f);
        g_FireChargeShot = new EffectPool();
        g_FireChargeShot.Initail("Effect/Fire/Fire_ChargeShot", Effect, 2, 3.0f);
        g_FireChargeBullet = new EffectPool();
        g_FireChargeBullet.Initail("Effect/Fire/Fire_ChargeBullet", Effect, 2, 3.0f);
        g_FireChargeCollision = new EffectPool();
        g_FireChargeCollision.Initail("Effect/Fire/Fire_ChargeCollision", Effect, 2, 7.0f);
        
        // The three lightning bullets are single instantiated objects, not pools. Every uncharged
        // lightning shot redraws all three from the bone to the end point, and only the first one
        // supplies g_LightningAData.
        GameObject GOLB = (GameObject)GameObject.Instantiate(Resources.Load("Effect/Lightning/Lightning_Bullet"));
        GOLB.transform.parent = Effect;
        GameObject GOLB02 = (GameObject)GameObject.Instantiate(Resources.Load("Effect/Lightning/Lightning_Bullet02"));
        GOLB02.transform.parent = Effect;
        GameObject GOLB03 = (GameObject)GameObject.Instantiate(Resources.Load("Effect/Lightning/Lightning_Bullet03"));
        GOLB03.transform.parent = Effect;
        g_LightningBullet = GOLB.GetComponent<LightningBullet>();
        if(g_LightningBullet == null)
        {
            Debug.LogError("雷子彈錯誤");
        }
        g_LightningBullet02 = GOLB02.GetComponent<LightningBullet>();
        if (g_LightningBullet02 == null)
        {
            Debug.LogError("雷子彈錯誤");
        }
        g_LightningBullet03 = GOLB03.GetComponent<LightningBullet>();
        if (g_LightningBullet03 == null)
        {
            Debug.LogError("雷子彈錯誤");
        }
        g_LightningAData = GOLB.GetComponent<AttackData>();
        if (g_LightningAData == null)
        {
            Debug.LogError("雷子彈攻擊資料錯誤");
        }
        g_LightningBulletCollision = new EffectPool();
        g_LightningBulletCollision.Initail("Effect/Lightning/Lightning_BulletCollision", Effect, 2, 2.0f);
        g_SM.AddEffect(g_LightningBulletCollision);
        g_LightningShot = new EffectPool();
        g_LightningShot.Initail("Effect/Lightning/Lightning_ShotFire", Effect, 2, 2.0f);
        g_LightningCohesion = new EffectPool();
        g_LightningCohesion.Initail("Effect/Lightning/Lightning_Cohesion", g_FirePoint, 2, -1.0f);
        g_LightningCohesionSuccess = new EffectPool();
        g_LightningCohesionSuccess.Initail("Effect/Lightning/Lightning_Cohesion_Success", g_FirePoint, 2, -1.0f);
        g_LightningCohesionFloor = new EffectPool();
        g_LightningCohesionFloor.Initail("Effect/Lightning/Lightning_Cohesion_Floor", g_CohesionFloorPoint, 2, -1.0f);
        // The floor aim marker is instantiated once under Effect. Update and GetLightningFloorAim
        // move it, and its LightningFloorAim component is opened and closed through
        // g_LFAController.
        g_LightningFloorAim = GameObject.Instantiate((GameObject)Resources.Load("Effect/Lightning/Lightning_FloorAim"), Effect).GetComponent<Transform>();
        if (g_LightningFloorAim == null)
        {
            Debug.LogError("雷地板瞄準錯誤");
        }
        g_LFAController = g_LightningFloorAim.GetComponent<LightningFloorAim>();
        g_LightningChargeShot = new EffectPool();
        g_LightningChargeShot.Initail("Effect/Lightning/Lightning_ChargeShot", Effect, 2, 3.0f);
        g_LightningChargeBullet = new EffectPool();
        g_LightningChargeBullet.Initail("Effect/Lightning/Lightning_ChargeBullet", Effect, 2, 4.0f);

        g_Absorb = new EffectPool();
        g_Absorb.Initail("Effect/Special/Absorb", Effect, 1, 4.0f);
        g_SM.AddEffect(g_Absorb);
        g_AbsorbCollision = new EffectPool();
        g_AbsorbCollision.Initail("Effect/Special/AbsorbCollision", Effect, 10, 3.0f);
        g_SM.AddEffect(g_AbsorbCollision);

        g_NotShot = new EffectPool();
        g_NotShot.Initail("Effect/Other/Not_ShotFire", Effect, 2, 2.0f);

        g_Cure = new EffectPool();
        g_Cure.Initail("Effect/Special/Cure", Effect, 2, 4.0f);

        g_SkyJump = new EffectPool();
        g_SkyJump.Initail("Effect/Other/SkyMagicArray", Effect, 2, 2.0f);
        g_HighLand = new EffectPool();
        g_HighLand.Initail("Effect/Other/HighLand", Effect, 1, 2.0f);
        g_SM.AddEffect(g_HighLand);
        g_ItemSelect = new EffectPool();
        g_ItemSelect.Initail("Effect/Other/ItemSelect", Effect, 3, -1.0f);
        g_SM.AddEffect(g_ItemSelect);

        g_HPAddUsing = new EffectPool();
        g_HPAddUsing.Initail("Effect/Other/HPAddUsing", g_ItemHandPoint, 1, -1.0f);
        g_HPAddUsingSuccess = new EffectPool();
        g_HPAddUsingSuccess.Initail("Effect/Other/HPAddUsingSuccess", Effect, 1, 2.0f);
        g_HPAddUsingSuccessBody = new EffectPool();
        g_HPAddUsingSuccessBody.Initail("Effect/Other/HPAddUsingSuccess_Body", g_CohesionFloorPoint, 1, 3.0f);
        g_MPAddUsing = new EffectPool();
        g_MPAddUsing.Initail("Effect/Other/MPAddUsing", g_ItemHandPoint, 1, -1.0f);
        g_MPAddUsingSuccess = new EffectPool();
        g_MPAddUsingSuccess.Initail("Effect/Other/MPAddUsingSuccess", Effect, 1, 2.0f);
        g_MPAddUsingSuccessBody = new EffectPool();
        g_MPAddUsingSuccessBody.Initail("Effect/Other/MPAddUsingSuccess_Body", g_CohesionFloorPoint, 1, 3.0f);
        g_SPAddUsingSuccess = new EffectPool();
        g_SPAddUsingSuccess.Initail("Effect/Other/SPAddUsingSuccess", Effect, 1, 2.0f);
        g_SPAddUsingSuccessBody = new EffectPool();
        g_SPAddUsingSuccessBody.Initail("Effect/Other/SPAddUsingSuccess_Body", g_CohesionFloorPoint, 1, 3.0f);
        g_SPAddUsing = new EffectPool();
        g_SPAddUsing.Initail("Effect/Other/SPAddUsing", g_ItemHandPoint, 1, -1.0f);

        g_BagMaxAdd = new EffectPool();
        g_BagMaxAdd.Initail("Effect/Other/BagMaxAdd_Body", g_CohesionFloorPoint, 1, 3.0f);

        g_SwitchNull = new EffectPool();
        g_SwitchNull.Initail("Effect/Other/SwitchNullMagic", g_CohesionFloorPoint, 1, 3.0f);
        g_SwitchIce = new EffectPool();
        g_SwitchIce.Initail("Effect/Other/SwitchIceMagic", g_CohesionFloorPoint, 1, 3.0f);
        g_SwitchFire = new EffectPool();
        g_SwitchFire.Initail("Effect/Other/SwitchFireMagic", g_CohesionFloorPoint, 1, 3.0f);
        g_SwitchLightning = new EffectPool();
        g_SwitchLightning.Initail("Effect/Other/SwitchLightningMagic", g_CohesionFloorPoint, 1, 3.0f);

        g_DashSomke = new EffectPool();
        g_DashSomke.Initail("Effect/Other/DashSmoke", Effect, 10, 1.0f);
        g_SM.AddEffect(g_DashSomke);
        g_BrakeSomke = new EffectPool();
        g_BrakeSomke.Initail("Effect/Other/BrakeSmoke", Effect, 10, 1.0f);
        g_SM.AddEffect(g_BrakeSomke);

        SetMagicType(Magic.Null, true);
    }

    /// <summary>
    /// A frame with zero or negative delta returns before anything moves. The follow points, the
    /// ice queue, the pools and the trail timer therefore all freeze together.
    /// </summary>
    public void Update(float fDeltaTime)
    {
        if (fDeltaTime <= 0)
        {
            return;
        }

        // The bone and floor positions are copied into the detached follow points before the pools
        // tick, so charge glows and body auras are drawn at this frame's position.
        g_FirePoint.position = g_FirePointBone.position;
        g_CohesionFloorPoint.position = g_Move.GetFloorPoint();
        // First ray: it starts at the camera, runs along the camera's forward for up to 20 units,
        // and tests layers 0 and 8. A first hit on layer 8 puts the marker exactly at the hit
        // point.
        if (g_bLightningAimStatus == true)
        {
            Ray iRay = new Ray();
            RaycastHit HitInfo = new RaycastHit();
            LayerMask Left = (1 << 0) | (1 << 8);
            iRay = new Ray(g_Camera.transform.position, g_Camera.transform.forward);
            bool bHit1 = Physics.Raycast(iRay, out HitInfo, g_fLightningFloorAimDistance, Left.value);
            if (bHit1 == true && HitInfo.collider.gameObject.layer == 8)
            {
                g_LightningFloorAim.position = HitInfo.point;
            }
            else
            {
                // Otherwise a second ray drops straight down, either from the layer 0 hit point or
                // from the 20-unit end of the camera ray, for up to 50 units against layer 8 only.
                // If that ray also misses, the marker keeps its last position.
                Ray iRay2;
                if (bHit1 == true)
                {
                    iRay2 = new Ray(HitInfo.point, Vector3.down);
                }
                else
                {
                    Vector3 IP = g_Camera.transform.position + iRay.direction * g_fLightningFloorAimDistance;
                    iRay2 = new Ray(IP, Vector3.down);
                }
                RaycastHit HitInfo2 = new RaycastHit();
                LayerMask Right = (1 << 8);
                bool bHit2 = Physics.Raycast(iRay2, out HitInfo2, 50f, Right.value);
                if (bHit2 == true)
                {
                    g_LightningFloorAim.position = HitInfo2.point;
                }
            }
        }
        // Example at 60 fps, with a delta of about 0.0167. IceShot sets the accumulator to -1.5,
        // and it passes 0.075 after about 95 frames. Each release then subtracts 0.075, so a
        // bullet leaves roughly every four to five frames until the total reaches 0. The check
        // runs before the delta is added.
        if (g_iICEBulletTotal > 0)
        {
            if(g_fICEBulletFrequencyCom > g_fICEBulletFrequency)
            {
                g_fICEBulletFrequencyCom -= g_fICEBulletFrequency;

                --g_iICEBulletTotal;
                //判斷有無鎖定目標
                if (g_ICELockTarget != null && g_ICELockTarget[g_iICeLockIndex] != null)                                                                                         //有鎖定目標
                {
                    Vector3 SpawnPos = g_ICELockTarget[g_iICeLockIndex].position + new Vector3(UnityEngine.Random.Range(-5f, 5f), 15, UnityEngine.Random.Range(-5f, 5f));
                    g_ICEChargeBullet.NewUse(SpawnPos, g_ICELockTarget[g_iICeLockIndex].rotation);
                    IceChargeTrack Track = g_ICEChargeBullet.GetGO().GetComponent<IceChargeTrack>();
                    if(Track == null)
                    {
                        Debug.Log("冰蓄力子彈錯誤");
                    }
                    Track.SetTarget(g_ICELockTarget[g_iICeLockIndex].position);
                    Track.SetCollisionPool(g_ICEChargeBulletCollision);
                    Track.ResetIsCollision();
                    Track.SetLife(g_ICEChargeBullet.GetLife() + 1.0f);

                    // Round-robin over the lock targets. For example, 20 bullets over 3 targets
                    // hit index 0, 1, 2, 0 and so on, giving 7, 7 and 6 bullets.
                    g_iICeLockIndex++;
                    if(g_iICeLockIndex >= g_ICELockTarget.Length)
                    {
                        g_iICeLockIndex = 0;
                    }
                }
                else                                                                                                                                                            //沒有鎖定目標
                {
                    // Without lock targets, the bullet spawns 15 units above the player with the
                    // same random spread. It aims at a random point at the player's height, within
                    // 5 units in x and z.
                    Vector3 SpawnPos = g_This.position + new Vector3(UnityEngine.Random.Range(-5f, 5f), 15, UnityEngine.Random.Range(-5f, 5f));
                    g_ICEChargeBullet.NewUse(SpawnPos, g_This.rotation);
                    IceChargeTrack Track = g_ICEChargeBullet.GetGO().GetComponent<IceChargeTrack>();
                    if (Track == null)
                    {
                        Debug.Log("冰蓄力子彈錯誤");
                    }
                    Track.SetTarget(g_This.position + new Vector3(UnityEngine.Random.Range(-5f, 5f), 0, UnityEngine.Random.Range(-5f, 5f)));
                    Track.SetCollisionPool(g_ICEChargeBulletCollision);
                    Track.ResetIsCollision();
                    Track.SetLife(g_ICEChargeBullet.GetLife() + 1.0f);
                }
            }
            g_fICEBulletFrequencyCom += fDeltaTime;
        }

        // Each pool is ticked once per frame here. Stop and the pool lifetimes take effect through
        // these calls.
        g_SkyJump.Update();
        g_HighLand.Update();
        g_NullCohesion.Update();
        g_NullCohesionSuccess.Update();
        g_NullCohesionFloor.Update();
        g_NullShot.Update();
        g_NullBullet.Update();
        g_NullBulletCollision.Update();
        g_NullBulletCollisionEnemy.Update();
        g_NullChargeShot.Update();
        g_NullChargeBullet.Update();
        g_NullChargeCollision.Update();
        g_NullChargeCollisionWall.Update();
        g_ICECohesion.Update();
        g_ICECohesionSuccess.Update();
        g_ICECohesionFloor.Update();
        g_ICEShot01.Update();
        g_ICEShot02.Update();
        g_ICECollision.Update();
        g_ICECollisionEnemy.Update();
        g_ICEChargeShot01.Update();
        g_ICEChargeBulletCollision.Update();
        g_ICEChargeBullet.Update();
        g_FireCohesion.Update();
        g_FireCohesionSuccess.Update();
        g_FireCohesionFloor.Update();
        g_FireShot.Update();
        g_FireBullet.Update();
        g_FireBulletCollision.Update();
        g_FireBulletCollisionEnemy.Update();
        g_FireChargeShot.Update();
        g_FireChargeBullet.Update();
        g_FireChargeCollision.Update();
        g_LightningCohesion.Update();
        g_LightningCohesionSuccess.Update();
        g_LightningCohesionFloor.Update();
        g_LightningBulletCollision.Update();
        g_LightningShot.Update();
        g_LightningChargeShot.Update();
        g_LightningChargeBullet.Update();

        g_Absorb.Update();
        g_AbsorbCollision.Update();

        g_NotShot.Update();
        g_Cure.Update();

        g_ItemSelect.Update();

        g_HPAddUsing.Update();
        g_HPAddUsingSuccess.Update();
        g_HPAddUsingSuccessBody.Update();
        g_MPAddUsing.Update();
        g_MPAddUsingSuccess.Update();
        g_MPAddUsingSuccessBody.Update();
        g_SPAddUsing.Update();
        g_SPAddUsingSuccess.Update();
        g_SPAddUsingSuccessBody.Update();

        g_BagMaxAdd.Update();

        g_DashSomke.Update();
        g_BrakeSomke.Update();

        g_SwitchNull.Update();
        g_SwitchIce.Update();
        g_SwitchFire.Update();
        g_SwitchLightning.Update();

        // Once the timer is spent, this calls SetWTrailActive(false) on every later frame, asking
        // the trails each time to StopSmoothly over 0.2 seconds. It keeps doing so until
        // SetWTrailActive(true) reloads the timer.
        if(g_fWLActiveTime <= 0f)
        {
            SetWTrailActive(false);
        }
        else
        {
            g_fWLActiveTime -= fDeltaTime;
        }
    }

    /// <summary>
    /// true restarts all four trails with Deactivate followed by Activate, and loads the countdown.
    /// For example, the default 0.5 keeps them drawing for about 30 frames at 60 fps before Update
    /// fades them. false only fades the trails and leaves the timer as it is.
    /// </summary>
    public void SetWTrailActive(bool bActive, float fActiveTime = 0.5f)
    {
        if(bActive == true)
        {
            g_fWLActiveTime = fActiveTime;
            g_WTrail.Deactivate();
            g_WTrail.Activate();
            g_WTrail02.Deactivate();
            g_WTrail02.Activate();
            g_WTrail03.Deactivate();
            g_WTrail03.Activate();
            g_WTrail04.Deactivate();
            g_WTrail04.Activate();
        }
        else
        {
            g_WTrail.StopSmoothly(0.2f);
            g_WTrail02.StopSmoothly(0.2f);
            g_WTrail03.StopSmoothly(0.2f);
            g_WTrail04.StopSmoothly(0.2f);
        }
    }

    //顯示物品使用中
    public void PlayItem(ItemManager.ItemType Type)
    {
        // Shows only the in-hand aura at the item point. Cure and MaxAdd share one pool per stat,
        // and BagMaxAdd and Null show nothing here.
        switch (Type)
        {
            case ItemManager.ItemType.Null:
                break;
            case ItemManager.ItemType.HPCure:
            case ItemManager.ItemType.HPMaxAdd:
                g_HPAddUsing.NewUse();
                break;
            case ItemManager.ItemType.MPCure:
            case ItemManager.ItemType.MPMaxAdd:
                g_MPAddUsing.NewUse();
                break;
            case ItemManager.ItemType.SPMaxAdd:
                g_SPAddUsing.NewUse();
                break;
        }
    }

    //停止使用道具特效
    public void StopItemEffect()
    {        
        // Stops all three in-hand auras, whichever one PlayItem started.
        g_HPAddUsing.Stop(3.0f);
        g_MPAddUsing.Stop(3.0f);
        g_SPAddUsing.Stop(3.0f);
    }

    //物品成功使用
    public void PlayItemSuccess(ItemManager.ItemType Type)
    {
        // Plays a burst at the hand point plus a body aura on the floor point. BagMaxAdd gets only
        // its body aura.
        switch (Type)
        {
            case ItemManager.ItemType.Null:
                break;
            case ItemManager.ItemType.HPCure:
            case ItemManager.ItemType.HPMaxAdd:
                g_HPAddUsingSuccess.NewUse(g_ItemHandPoint.position, g_ItemHandPoint.rotation);
                g_HPAddUsingSuccessBody.NewUse();
                break;
            case ItemManager.ItemType.MPCure:
            case ItemManager.ItemType.MPMaxAdd:
                g_MPAddUsingSuccess.NewUse(g_ItemHandPoint.position, g_ItemHandPoint.rotation);
                g_MPAddUsingSuccessBody.NewUse();
                break;
            case ItemManager.ItemType.SPMaxAdd:
                g_SPAddUsingSuccess.NewUse(g_ItemHandPoint.position, g_ItemHandPoint.rotation);
                g_SPAddUsingSuccessBody.NewUse();
                break;
            case ItemManager.ItemType.BagMaxAdd:
                g_BagMaxAdd.NewUse();
                break;
        }

        // The in-hand aura is ended for every type, Null included, once the success effect has
        // started.
        StopItemEffect();
    }

    //蓄力之後
    public void Cohesion()
    {
        // Starts the current element's hand glow and floor glow, together with the charge sound.
        // The g_bCharge guard makes repeated calls do nothing until StopCohesion runs.
        if (g_bCharge == true)
        {
            return;
        }
        g_bCharge = true;
        g_Sound.PlayCharge(g_Magic);
        switch (g_Magic)
        {
            case Magic.Null:
                g_NullCohesion.NewUse();
                g_NullCohesionFloor.NewUse();
                break;

            case Magic.Ice:
                g_ICECohesion.NewUse();
                g_ICECohesionFloor.NewUse();
                break;

            case Magic.Fire:
                g_FireCohesion.NewUse();
                g_FireCohesionFloor.NewUse();
                break;

            case Magic.Lightning:
                g_LightningCohesion.NewUse();
                g_LightningCohesionFloor.NewUse();
                break;
        }
    }

    //蓄力成功
    public void CohesionSuccess()
    {
        // Ends the charge glows and the charge sound first, then shows the success glow on the
        // fire point. That glow stays until StopCohesionSuccess, which Shot and NotShot call.
        StopCohesion();
        g_Sound.PlayChargeComplete();
        switch (g_Magic)
        {
            case Magic.Null:
                g_NullCohesionSuccess.NewUse();
                break;

            case Magic.Ice:
                g_ICECohesionSuccess.NewUse();
                break;

            case Magic.Fire:
                g_FireCohesionSuccess.NewUse();
                break;

            case Magic.Lightning:
                g_LightningCohesionSuccess.NewUse();
                break;
        }
    }

    //停止蓄力
    public void StopCohesion()
    {
        // Stops the charge glows of all four elements rather than just g_Magic, so no glow is left
        // behind whichever element started it.
        g_bCharge = false;
        g_Sound.StopCharge();
        g_NullCohesion.Stop(3.0f);
        g_NullCohesionFloor.Stop(3.0f);

        g_ICECohesion.Stop(3.0f);
        g_ICECohesionFloor.Stop(3.0f);

        g_FireCohesion.Stop(3.0f);
        g_FireCohesionFloor.Stop(3.0f);   

        g_LightningCohesion.Stop(3.0f);
        g_LightningCohesionFloor.Stop(3.0f);
    }

    //停止蓄力成功特效
    public void StopCohesionSuccess()
    {
        g_NullCohesionSuccess.Stop(3.0f);

        g_ICECohesionSuccess.Stop(3.0f);

        g_FireCohesionSuccess.Stop(3.0f);

        g_LightningCohesionSuccess.Stop(3.0f);
    }

    //發射
    public void Shot()
    {
        // Both stop calls run before the element branch, so no charge or success glow outlives the
        // shot. The default branch sends any value outside the four elements to NullShot.
        StopCohesion();
        StopCohesionSuccess();

        switch (g_Magic)
        {
            case Magic.Null:
                NullShot();
                break;

            case Magic.Ice:
                IceShot();
                break;

            case Magic.Fire:
                FireShot();
                break;

            case Magic.Lightning:
                LightningShot();
                break;

            default:
                NullShot();
                break;
        }
    }

    //無法發射魔法特效
    public void NotShot()
    {
        StopCohesion();
        StopCohesionSuccess();

        // Plays the failed-shot flash at the bone and then an air-shot sound. Like Shot, it first
        // clears the charge and success glows.
        g_NotShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

        // IceChargeShotLightSet is looked up on several elements' muzzle flashes. Where it is
        // present, its intensity is 1.5 for the charged ice and fire flashes and every lightning
        // flash, and 1.0 elsewhere.
        IceChargeShotLightSet GOShotLight = g_NotShot.GetGO().GetComponent<IceChargeShotLightSet>();
        if (GOShotLight != null)
        {
            GOShotLight.SetIntensity(1.0f);
        }

        g_Sound.PlayShotAir();
    }

    //沒魔法 發射
    private void NullShot()
    {
        // IsChargeMax on the character data picks the charged branch. SetMagicType earlier set
        // that data's charge maximum for the element.
        if (g_BaseData.IsChargeMax() == true)
        {
            // The charged bullet flies to whatever point SetNullChargeTaeger last stored, not to
            // the live aim target. Its hits are split between an enemy collision pool and a wall
            // collision pool.
            g_NullChargeBullet.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);
            GameObject GO = g_NullChargeBullet.GetGO();
            NullChargeTrack Track = GO.GetComponent<NullChargeTrack>();
            if (Track != null)
            {
                Track.SetCollisionEffect(g_NullChargeCollision);
                Track.SetCollisionWallEffect(g_NullChargeCollisionWall);
                Track.SetTarget(g_v3NullChargeTarget);
                Track.SetLife(g_NullChargeBullet.GetLife() + 1.0f);
            }
            else
            {
                Debug.Log(g_Magic + "飛行特效資料無法讀取");
            }

            g_NullChargeShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_NullChargeShot.GetGO().GetComponent<IceChargeShotLightSet>();
            if (GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.0f);
            }

            g_Sound.PlayChargeShot(g_Magic);
        }
        else
        {
            // Uncharged: a TargetLine bullet heads for the aim target's position at the time of
            // the shot. Separate pools handle plain hits and enemy hits.
            g_NullBullet.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);
            GameObject GO = g_NullBullet.GetGO();
            TargetLine Track = GO.GetComponent<TargetLine>();
            if (Track != null)
            {
                Track.SetCollisionEffect(g_NullBulletCollision);
                Track.SetCollisionEnemyEffect(g_NullBulletCollisionEnemy);
                Track.SetTarget(g_AimTarget.position);
                Track.SetLife(g_NullBullet.GetLife() + 1.0f);
            }
            else
            {
                Debug.Log(g_Magic + "飛行特效資料無法讀取");
            }

            g_NullShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_NullShot.GetGO().GetComponent<IceChargeShotLightSet>();
            if (GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.0f);
            }
        }
    }

    //雷蓄力發射
    public void LightningChargeShot()
    {
        // A public muzzle flash at intensity 1.5 plus the charge-shot sound. LightningShot's
        // charged branch plays g_LightningShot and the charge bullet but no sound.
        g_LightningChargeShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

        IceChargeShotLightSet GOShotLight = g_LightningChargeShot.GetGO().GetComponent<IceChargeShotLightSet>();
        if (GOShotLight != null)
        {
            GOShotLight.SetIntensity(1.5f);
        }

        g_Sound.PlayChargeShot(g_Magic);
    }

    //雷發射
    private void LightningShot()
    {
        // Charged: the charge bullet spawns at the floor aim marker's position and rotation. The
        // marker therefore has to be placed first, either by Update while aiming or by
        // GetLightningFloorAim.
        if (g_BaseData.IsChargeMax() == true)
        {
            g_LightningShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_LightningShot.GetGO().GetComponent<IceChargeShotLightSet>();
            if (GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.5f);
            }

            g_LightningChargeBullet.NewUse(g_LightningFloorAim.position, g_LightningFloorAim.rotation);

            // The pooled instance is reused, so its collision data is reset on every spawn.
            LightningChargeBulletCollision Collision = g_LightningChargeBullet.GetGO().GetComponent<LightningChargeBulletCollision>();
            if (Collision != null)
            {
                Collision.ResetData();
            }
        }
        else
        {
            //攻擊行為
            Ray iRay = new Ray();
            RaycastHit HitInfo = new RaycastHit();
            // The ray only sees the Default, Floor, Character and SpecialObject layers, looked up
            // by name at each shot.
            LayerMask TotalLayer = (1 << LayerMask.NameToLayer("Default"))
                                 | (1 << LayerMask.NameToLayer("Floor"))
                                 | (1 << LayerMask.NameToLayer("Character"))
                                 | (1 << LayerMask.NameToLayer("SpecialObject"));
            bool bHit;
            Vector3 EndPoint;
            // The ray runs from the hand bone toward the aim target rather than from the camera,
            // so the beam starts exactly where it is drawn.
            Vector3 Forward = g_AimTarget.position - g_FirePointBone.position;
            Forward.Normalize();
            iRay = new Ray(g_FirePointBone.position, Forward);
            bHit = Physics.Raycast(iRay, out HitInfo, 100f, TotalLayer.value);

            // A miss, or a first hit on a Player-tagged collider, ends the beam 50 units along the
            // ray. The ray itself reaches 100 units, so hits between 50 and 100 units still count.
            if (bHit == false || (bHit == true && HitInfo.collider.tag == "Player"))                                  //未打中
            {
                EndPoint = iRay.GetPoint(50);
            }
            else                                                                                            //有打中
            {
                EndPoint = iRay.GetPoint(HitInfo.distance);
                // Damage branches on the tag of the hit transform. An Enemy needs NPCManage: it
                // gets the hit point, the source, a direction from the enemy toward the player,
                // then Hit and a pause. An AttackableObject gets HitMagic. Other tags only end the
                // beam.
                switch (HitInfo.transform.tag)
                {
                    case "Enemy":
                        NPCManage NPCManage = HitInfo.transform.GetComponent<NPCManage>();
                        if (NPCManage != null)
                        {
                            g_LightningAData.SetHit(HitInfo.collider, EndPoint);
                            g_LightningAData.SetSource(g_This.transform);
                            g_LightningAData.SetHitDirection(g_This.position - NPCManage.transform.position);
                            NPCManage.Hit(g_LightningAData);
                            NPCManage.SetPauseTime(g_LightningAData.g_fPauseTime, g_LightningAData.g_fPauseScaleTime);
                        }
                        break;
                    case "AttackableObject":
                        AttackableObject Obj = HitInfo.transform.GetComponent<AttackableObject>();
                        if (Obj != null)
                        {
                            Obj.HitMagic(g_LightningAData);
                        }
                        break;
                }
            }

            g_LightningShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_LightningShot.GetGO().GetComponent<IceChargeShotLightSet>();
            if (GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.5f);
            }

            // The three bullet objects are purely visual lines from the bone to EndPoint, since
            // the damage was already applied above.
            g_LightningBullet.NewUse(g_FirePointBone.position, EndPoint, false, 5.0f);
            g_LightningBullet02.NewUse(g_FirePointBone.position, EndPoint, false, 5.0f);
            g_LightningBullet03.NewUse(g_FirePointBone.position, EndPoint, false, 5.0f);
            g_LightningBulletCollision.NewUse(EndPoint, g_AimTarget.rotation);

            // Emits a Battle sound wave at the end point, whether or not anything was hit.
            g_SM.CreateSoundWave(EndPoint, 10.0f, SceneManager.SoundWaveType.Battle);
        }
    }

    //火發射
    private void FireShot()
    {
        if (g_BaseData.IsChargeMax() == true)
        {
            // Charged fire is a single fireball. A Transform set through SetFireChargeTarget takes
            // priority; otherwise the stored g_FireChargeBulletDirection point is used.
            g_FireChargeShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_FireChargeShot.GetGO().GetComponent<IceChargeShotLightSet>();
            if (GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.5f);
            }

            g_FireChargeBullet.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);
            FireBallTrack Track = g_FireChargeBullet.GetGO().GetComponent<FireBallTrack>();
            if(Track == null)
            {
                Debug.Log("火蓄力子彈錯誤");
            }
            Track.ResetIsCollision();
            Track.SetCollisionPool(g_FireChargeCollision);
            // This fireball's track life is 0.75 seconds past the pool's life, the same extra time
            // the fire pellets get.
            Track.SetLife(g_FireChargeBullet.GetLife() + 0.75f);

            if (g_FireChargeBulletTarget != null)
            {
                Track.SetTarget(g_FireChargeBulletTarget);
            }
            else
            {
                Track.SetTarget(g_FireChargeBulletDirection);
            }

            g_Sound.PlayChargeShot(g_Magic);
        }
        else
        {
            g_FireShot.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_FireShot.GetGO().GetComponent<IceChargeShotLightSet>();
            if (GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.0f);
            }

            // Each of the 14 pellets picks a random direction in screen space by normalizing a
            // random xy, scales it by 0 to 125 pixels, and unprojects it at depth 20. Example on a
            // 1920x1080 screen: the centre is (960, 540, 20), and direction (0.6, 0.8) times 100
            // gives (1020, 620, 20).
            for (int i = 0; i < g_iFireBulletNum; ++i)
            {
                g_FireBullet.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);
                TargetLine Track = g_FireBullet.GetGO().GetComponent<TargetLine>();
                if(Track == null)
                {
                    Debug.Log("火子彈錯誤");
                }
                Vector3 ScreenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, g_fFireBulletDisRange);
                Vector3 RandPos = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f), 0);
                RandPos.Normalize();
                RandPos *= UnityEngine.Random.Range(0f, g_fFireBulletRange);
                Vector3 Target = g_Camera.ScreenToWorldPoint(ScreenCenter + RandPos);
                Track.SetTarget(Target);
                Track.SetCollisionEffect(g_FireBulletCollision);
                Track.SetCollisionEnemyEffect(g_FireBulletCollisionEnemy);
                // Each pellet gets randomized speed and a separate pool for enemy hits, so the 14
                // pellets arrive spread out in time.
                Track.SetRandomSpeed(20);
                Track.SetLife(g_FireBullet.GetLife() + 0.75f);
            }
        }
    }

    private void IceShot()
    {
        // Charged ice spawns no bullet here. It copies the UI lock targets and arms the Update
        // queue with 20 bullets, an accumulator of -1.5 and index 0. A second charged shot before
        // the queue empties restarts the queue.
        if (g_BaseData.IsChargeMax() == true)
        {
            g_ICEChargeShot01.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_ICEChargeShot01.GetGO().GetComponent<IceChargeShotLightSet>();
            if(GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.5f);
            }

            g_ICELockTarget = g_SM.GetUIController().GetLockTarget();
            g_iICEBulletTotal = g_iICEBulletNum;
            g_fICEBulletFrequencyCom = -1.5f;
            g_iICeLockIndex = 0;

            g_Sound.PlayChargeShot(g_Magic);
        }
        else
        {
            // Uncharged: one TargetLine bullet aimed at the aim target's current position,
            // followed by a separate muzzle flash pool.
            g_ICEShot01.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);
            //顯示飛行特效
            {
                GameObject GO = g_ICEShot01.GetGO();
                TargetLine Track = GO.GetComponent<TargetLine>();
                if (Track != null)
                {
                    Track.SetCollisionEffect(g_ICECollision);
                    Track.SetCollisionEnemyEffect(g_ICECollisionEnemy);
                    Track.SetTarget(g_AimTarget.position);
                    Track.SetLife(g_ICEShot01.GetLife() + 1f);
                }
                else
                {
                    Debug.Log(g_Magic + "飛行特效資料無法讀取");
                }
            }

            g_ICEShot02.NewUse(g_FirePointBone.position, g_FirePointBone.rotation);

            IceChargeShotLightSet GOShotLight = g_ICEShot02.GetGO().GetComponent<IceChargeShotLightSet>();
            if (GOShotLight != null)
            {
                GOShotLight.SetIntensity(1.0f);
            }
        }
    }

    //吸收
    public void PlayAbsorb()
    {
        // Spawns at the player, resets the Absorb component of the reused instance, and hands it
        // g_AbsorbCollision for its hits.
        g_Absorb.NewUse(g_This.position, g_This.rotation);
        Absorb Track = g_Absorb.GetGO().GetComponent<Absorb>();
        Track.ResetData();
        Track.SetCollisionEffect(g_AbsorbCollision);
    }

    //跳躍 落地
    public void PlaySkyJumpEffect()
    {
        // Plays at the player's position and takes its rotation from the floor follow point.
        g_SkyJump.NewUse(g_This.position, g_CohesionFloorPoint.rotation);
    }

    public void PlayHighLandEffect()
    {
        // Plays at the player's position and takes its rotation from the floor follow point.
        g_HighLand.NewUse(g_This.position, g_CohesionFloorPoint.rotation);
    }

    //物品觀看
    public void PlayItemSelect(Transform Item)
    {
        // Plays the select effect at the item's own position and rotation. It stays until
        // CloseItemSelect stops it.
        g_ItemSelect.NewUse(Item.position, Item.rotation);
    }

    public void CloseItemSelect()
    {
        g_ItemSelect.Stop(1.5f);
    }

    //衝刺 煞車
    public void PlayDashSmoke(bool bRFoot)
    {
        // Plays the dash smoke under whichever foot the caller names.
        if (bRFoot == true)
        {
            g_DashSomke.NewUse(g_RFootPoint.position, g_RFootPoint.rotation);
        }
        else
        {
            g_DashSomke.NewUse(g_LFootPoint.position, g_LFootPoint.rotation);
        }
    }

    public void PlayBrakeSmoke()
    {
        // A brake plays two smoke instances, one under each foot.
        g_BrakeSomke.NewUse(g_RFootPoint.position, g_RFootPoint.rotation);
        g_BrakeSomke.NewUse(g_LFootPoint.position, g_LFootPoint.rotation);
    }

    public void PlayCure()
    {

        // Plays 0.7 units above the player's origin.
        g_Cure.NewUse(g_This.transform.position + new Vector3(0f, 0.7f, 0f), g_This.transform.rotation);

    }

    //衝刺攻擊煙霧
    public void PlayDashAttackSmoke()
    {
        // Reuses the brake smoke pool, here under the left foot only.
        g_BrakeSomke.NewUse(g_LFootPoint.position, g_LFootPoint.rotation);
    }

    //攻擊1-3爆炸
    public void PlayAttack01_03Collision()
    {
        // Reuses the brake smoke pool at the fire point, which Update keeps on the hand bone.
        g_BrakeSomke.NewUse(g_FirePoint.position, g_FirePoint.rotation);
    }

    /// <summary>
    /// Switching magic recolours all four trails and sets the charge maximum for that element. It
    /// also tints the player material and plays the switch effect unless this is the startup call.
    /// </summary>
    public void SetMagicType(Magic Type, bool bInit = false)
    {
        // The element is stored before the branch, so later Cohesion, Shot, GetRecoil and
        // GetShotShake calls see it. A value outside the four elements is stored but changes
        // nothing else here.
        g_Magic = Type;
        switch (g_Magic)
        {
            case Magic.Null:
                //XW
                g_WTrail.MyColor = new Color(0.265625f, 0.2265625f, 0.359375f);
                g_WTrail02.MyColor = new Color(0.6484375f, 0.640625f, 0.87109375f);
                g_WTrail03.MyColor = new Color(0.85546875f, 0.96875f, 1.0f);
                g_WTrail04.MyColor = new Color(1.0f, 1.0f, 1.0f);
                //蓄力
                g_BaseData.SetChargeMaxVal(g_PlayerMagicData.g_NullCharge);
                // The element's charge value from PlayerMagicData is what IsChargeMax later checks
                // in the shot methods.
                if (bInit == false)
                {
                    g_SM.GetPlayerManage().GetPlayerMaterial().SetItemSuccess(new Color(0.1f, 0.15f, 0.2f));
                    g_SwitchNull.NewUse();
                }
                break;
            case Magic.Ice:
                //XW
                g_WTrail.MyColor = new Color(0f, 0.25f, 1.0f);
                g_WTrail02.MyColor = new Color(0f, 0.957f, 1.0f);
                g_WTrail03.MyColor = new Color(0f, 1.0f, 0.463f);
                g_WTrail04.MyColor = new Color(0.98f, 1.0f, 0.655f);
                //蓄力
                g_BaseData.SetChargeMaxVal(g_PlayerMagicData.g_IceCharge);
                if (bInit == false)
                {
                    g_SM.GetPlayerManage().GetPlayerMaterial().SetItemSuccess(new Color(0f, 0.1f, 0.6f));
                    g_SwitchIce.NewUse();
                }
                break;
            case Magic.Fire:
                //XW
                g_WTrail.MyColor = new Color(1f, 0.196f, 0.059f);
                g_WTrail02.MyColor = new Color(1f, 0.765f, 0f);
                g_WTrail03.MyColor = new Color(1f, 0.976f, 0.655f);
                g_WTrail04.MyColor = new Color(1.0f, 1.0f, 1.0f);
                //蓄力
                g_BaseData.SetChargeMaxVal(g_PlayerMagicData.g_FireCharge);
                if (bInit == false)
                {
                    g_SM.GetPlayerManage().GetPlayerMaterial().SetItemSuccess(new Color(0.6f, 0.1f, 0f));
                    g_SwitchFire.NewUse();
                }
                break;
            case Magic.Lightning:
                //XW
                g_WTrail.MyColor = new Color(0.576f, 0.58f, 0.231f);
                g_WTrail02.MyColor = new Color(0.945f, 1f, 0f);
                g_WTrail03.MyColor = new Color(1.0f, 0.976f, 0.655f);
                g_WTrail04.MyColor = new Color(1.0f, 1.0f, 1.0f);
                //蓄力
                g_BaseData.SetChargeMaxVal(g_PlayerMagicData.g_LightningCharge);
                if (bInit == false)
                {
                    g_SM.GetPlayerManage().GetPlayerMaterial().SetItemSuccess(new Color(0.15f, 0.2f, 0f));
                    g_SwitchLightning.NewUse();
                }
                break;
        }
    }

    public Magic GetMagicType()
    {
        return g_Magic;
    }

    /// <summary>
    /// Forwards the scale to the pools listed here and to the floor aim controller. Pools that are
    /// not listed are not touched by this call.
    /// </summary>
    public void SetTimeScale(float fTimeScale)
    {
        g_SkyJump.SetTimeScale(fTimeScale);
        g_NullCohesion.SetTimeScale(fTimeScale);
        g_NullCohesionSuccess.SetTimeScale(fTimeScale);
        g_NullCohesionFloor.SetTimeScale(fTimeScale);
        g_NullShot.SetTimeScale(fTimeScale);
        g_NullBullet.SetTimeScale(fTimeScale);
        g_NullBulletCollision.SetTimeScale(fTimeScale);
        g_NullBulletCollisionEnemy.SetTimeScale(fTimeScale);
        g_NullChargeShot.SetTimeScale(fTimeScale);
        g_NullChargeBullet.SetTimeScale(fTimeScale);

        g_ICECohesion.SetTimeScale(fTimeScale);
        g_ICECohesionSuccess.SetTimeScale(fTimeScale);
        g_ICECohesionFloor.SetTimeScale(fTimeScale);
        g_ICEShot01.SetTimeScale(fTimeScale);
        g_ICEShot02.SetTimeScale(fTimeScale);
        g_ICEChargeShot01.SetTimeScale(fTimeScale);
        g_ICEChargeBullet.SetTimeScale(fTimeScale);

        g_FireShot.SetTimeScale(fTimeScale);
        g_FireBullet.SetTimeScale(fTimeScale);
        g_FireCohesion.SetTimeScale(fTimeScale);
        g_FireCohesionSuccess.SetTimeScale(fTimeScale);
        g_FireCohesionFloor.SetTimeScale(fTimeScale);
        g_FireChargeShot.SetTimeScale(fTimeScale);
        g_FireChargeBullet.SetTimeScale(fTimeScale);
        g_FireChargeCollision.SetTimeScale(fTimeScale);

        g_LightningShot.SetTimeScale(fTimeScale);
        g_LightningCohesion.SetTimeScale(fTimeScale);
        g_LightningCohesionSuccess.SetTimeScale(fTimeScale);
        g_LightningCohesionFloor.SetTimeScale(fTimeScale);
        g_LFAController.SetTimeScale(fTimeScale);
        g_LightningChargeShot.SetTimeScale(fTimeScale);
        g_LightningChargeBullet.SetTimeScale(fTimeScale);

        g_NotShot.SetTimeScale(fTimeScale);
        g_Cure.SetTimeScale(fTimeScale);

        g_HPAddUsing.SetTimeScale(fTimeScale);
        g_HPAddUsingSuccess.SetTimeScale(fTimeScale);
        g_HPAddUsingSuccessBody.SetTimeScale(fTimeScale);
        g_MPAddUsing.SetTimeScale(fTimeScale);
        g_MPAddUsingSuccess.SetTimeScale(fTimeScale);
        g_MPAddUsingSuccessBody.SetTimeScale(fTimeScale);
        g_SPAddUsing.SetTimeScale(fTimeScale);
        g_SPAddUsingSuccess.SetTimeScale(fTimeScale);
        g_SPAddUsingSuccessBody.SetTimeScale(fTimeScale);

        g_BagMaxAdd.SetTimeScale(fTimeScale);

        g_SwitchNull.SetTimeScale(fTimeScale);
        g_SwitchIce.SetTimeScale(fTimeScale);
        g_SwitchFire.SetTimeScale(fTimeScale);
        g_SwitchLightning.SetTimeScale(fTimeScale);
    }

    public void SetFireChargeTarget(Transform Target)
    {
        // Passing null both clears the tracked target and freezes the current aim point as the
        // fallback.
        g_FireChargeBulletTarget = Target;
        if(g_FireChargeBulletTarget == null)
        {
            // Captured once, so a fireball fired later flies to where the aim point was at this
            // call.
            g_FireChargeBulletDirection = g_AimTarget.position;
        }
    }

    //設定無魔法蓄力子彈目標
    public void SetNullChargeTaeger()
    {
        // Stores a point 50 units along the scene camera's forward, as it is at the moment of the
        // call.
        Transform Cam = g_SM.GetCameraComponent().transform;
        g_v3NullChargeTarget = Cam.position + Cam.forward * 50;
    }

    //雷地板瞄準設定
    public void SetLightningFloorAimEnable(bool bEnable)
    {
        // Without the controller, this call only logs and leaves the aim state unchanged.
        if(g_LFAController == null)
        {
            Debug.LogError("錯誤");
            return;
        }

        if (bEnable == true)
        {
            g_bLightningAimStatus = true;
            g_LFAController.Open();
        }
        else
        {
            g_bLightningAimStatus = false;
            g_LFAController.Close();
        }
    }

    /// <summary>
    /// Stops Update from steering the marker but leaves the controller open, unlike
    /// SetLightningFloorAimEnable(false).
    /// </summary>
    public void Setg_bLightningAimOff()
    {
        g_bLightningAimStatus = false;
    }

    public Transform GetLightningFloorAim()
    {
        // When the controller is closed, the marker is placed by a downward ray that starts 7
        // units ahead of and 2 units above the player and reaches 15 units against layer 8. On a
        // miss, the marker goes to the player's own position, and the controller is opened. An
        // open controller returns the marker where Update last put it.
        if(g_LFAController.GetEnable() == false)
        {
            Ray Dir = new Ray((g_This.position + (g_This.forward * 7 + Vector3.up * 2)), Vector3.down);
            LayerMask Left = (1 << 8);
            RaycastHit HitInfo;
            bool bHit = Physics.Raycast(Dir, out HitInfo, 15f, Left.value);
            if (bHit == true)
            {
                g_LightningFloorAim.position = HitInfo.point;
            }
            else
            {
                g_LightningFloorAim.position = g_This.position;
            }
            g_LFAController.Open();
        }
        return g_LightningFloorAim;
    }

    public float GetRecoil()
    {
        // Example: lightning returns -1.2 and ice returns -0.2. The default 0 is only reached for
        // a value outside the four named elements.
        switch (g_Magic)
        {
            case Magic.Null:
                return g_fNullRecoil;

            case Magic.Ice:
                return g_fIceRecoil;

            case Magic.Fire:
                return g_fFireRecoil;

            case Magic.Lightning:
                return g_fLightningRecoil;
            default:
                return 0;
        }
    }

    public float GetShotShake()
    {
        // Example: lightning returns 1.0 and ice returns 0.05. The default 0 is only reached for a
        // value outside the four named elements.
        switch (g_Magic)
        {
            case Magic.Null:
                return g_fNullShake;

            case Magic.Ice:
                return g_fIceShake;

            case Magic.Fire:
                return g_fFireShake;

            case Magic.Lightning:
                return g_fLightningShake;
            default:
                return 0;
        }
    }
}
