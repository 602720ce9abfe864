/*
 * Turns keyboard and joystick input into a camera-relative move direction and a movement speed for
 * the player, and answers per-frame button queries for the rest of the player code. Start must run
 * first to find the camera and keep the data and controller references. MoveCal then runs once per
 * frame: GetMoveSpeedAndDriection builds smoothed axes, a 0..1 speed, the world direction and
 * double-tap detection, and CalDashOrWalk scales that speed in place by dash, aim, walk and status
 * rules. GetIsBraking reads the two latest directions and the dash timer left by MoveCal.
 * SetEnable(false) makes most queries return false and clears dash state, and SetTimeScale scales
 * every timed ramp.
 */
using UnityEngine;

public class InputController {

    // Data
    private GameObject g_Camera = null;
    private CharacterData g_PlayerData = null;
    private CharacterBaseData g_BaseData = null;
    private PlayerController g_PlayerCon = null;

    // Move
    private Vector3 g_v3Forward;
    private float g_fInputH;
    private float g_fInputV;
    private float g_fMoveSpeed;
    private Vector3 g_v3Direction;
    /// <summary>
    /// Direction from the previous frame, compared with g_v3Direction both for double-tap release
    /// detection and in GetIsBraking.
    /// </summary>
    private Vector3 g_v3PreDirection;
    private float g_fMoveH;
    private float g_fMoveV;
    // Dash
    private bool g_bKeyDownDath;
    /// <summary>
    /// Dash ramp kept in 0..1; it scales the dash or shot speed bonus added in CalDashOrWalk.
    /// </summary>
    private float g_fDash;
    /// <summary>
    /// Time spent above dash attack speed, kept in 0..g_fDashTimeMax; GetIsBraking only acts once
    /// it passes 0.4.
    /// </summary>
    private float g_fDashTime;
    private float g_fDashTimeMax = 0.5f;
    // Walk
    private float g_fWalkValue = 0f;
    // DoubleUnlash
    private Vector3 g_v3PreDoubleUnlashDirection;
    /// <summary>
    /// Remaining double-tap window in scaled seconds; it is opened on a release and counts down to
    /// 0.
    /// </summary>
    private float g_fDoubleUnlashTime;
    private const float g_fDoubleTime = 0.1f;
    // Other
    private float g_fDeltaTime;
    /// <summary>
    /// Multiplies Time.deltaTime into g_fDeltaTime, so every ramp, decay and the double-tap window
    /// follow it.
    /// </summary>
    private float g_fTimeScale = 1f;
    private bool g_bEnable = true;
    /// <summary>
    /// Set by a quick release and re-press in the same direction; it dashes without needing the
    /// dash key or the 0.40 speed threshold.
    /// </summary>
    private bool g_bDoubleDash = false;



    #region Func
    public void Start(GameObject This, CharacterData PlayerData, CharacterBaseData BaseData, PlayerController PlayerCon)
    {
        // The camera is the child named "Camera" under the object tagged PlayerCamera;
        // GetMoveSpeedAndDriection does nothing while it is null.
        g_Camera = GameObject.FindGameObjectWithTag("PlayerCamera").transform.FindChild("Camera").gameObject;
        if(g_Camera == null)
        {
            Debug.LogError("鏡頭取得失敗");
        }
        g_PlayerData = PlayerData;
        if (g_PlayerData == null)
        {
            Debug.LogError("玩家資料取得失敗");
        }
        g_BaseData = BaseData;
        if (g_BaseData == null)
        {
            Debug.LogError("玩家資料取得失敗");
        }
        g_PlayerCon = PlayerCon;
        if (g_PlayerCon == null)
        {
            Debug.LogError("玩家資料取得失敗");
        }
    }

    /// <summary>
    /// Order matters: CalDashOrWalk multiplies the 0..1 speed produced just before it, so it must
    /// follow GetMoveSpeedAndDriection in the same frame.
    /// </summary>
    public void MoveCal()
    {
        g_fDeltaTime = Time.deltaTime * g_fTimeScale;
        GetMoveSpeedAndDriection();
        CalDashOrWalk();
    }

    private void GetMoveSpeedAndDriection()
    {
        if (g_Camera == null)
            return;

        if (g_bEnable)
        {
            // Opposing joystick axes, each passed through Common.Exceed with 0.08, are subtracted
            // to give one signed value per axis; a non-zero stick value replaces the smoothed key
            // value directly.
            float fMoveFront = Common.Exceed(0.08f, GameInput.GetAxis(Config.GetJoystickMoveFront())) - Common.Exceed(0.08f, GameInput.GetAxis(Config.GetJoystickMoveBack()));
            float fMoveRight = -Common.Exceed(0.08f, GameInput.GetAxis(Config.GetJoystickMoveLeft())) + Common.Exceed(0.08f, GameInput.GetAxis(Config.GetJoystickMoveRight()));
            if (fMoveRight != 0){
                g_fInputH = fMoveRight;
            }
            else{
                // Keys ramp the axis at 10 per second, so holding one reaches full in 0.1 s; at 60
                // fps each frame adds about 0.167 and six frames reach 1.
                bool bAdd = GameInput.GetKey(Config.iKM_MoveRight);
                bool bSub = GameInput.GetKey(Config.iKM_MoveLeft);
                if (bAdd)
                {
                    g_fInputH += g_fDeltaTime * 10;
                    if (g_fInputH > 1.0f)
                    {
                        g_fInputH = 1.0f;
                    }
                }
                if (bSub)
                {
                    g_fInputH -= g_fDeltaTime * 10;
                    if (g_fInputH < -1.0f)
                    {
                        g_fInputH = -1.0f;
                    }
                }

                // With no key held the axis returns to 0 at 20 per second and is snapped to 0
                // instead of crossing over, so a release from 1 settles in 0.05 s.
                if (!bAdd && !bSub)
                {
                    if (g_fInputH > 0)
                    {
                        g_fInputH -= g_fDeltaTime * 20;
                        if (g_fInputH < 0)
                        {
                            g_fInputH = 0;
                        }
                    }
                    else if (g_fInputH < 0)
                    {
                        g_fInputH += g_fDeltaTime * 20;
                        if (g_fInputH > 0)
                        {
                            g_fInputH = 0;
                        }
                    }
                }                
            }
            if (fMoveFront != 0f){
                g_fInputV = fMoveFront;
            }
            else{
                // Same smoothing as the horizontal axis, for front and back.
                bool bAdd = GameInput.GetKey(Config.iKM_MoveFront);
                bool bSub = GameInput.GetKey(Config.iKM_MoveBack);
                if (bAdd)
                {
                    g_fInputV += g_fDeltaTime * 10;
                    if (g_fInputV > 1.0f)
                    {
                        g_fInputV = 1.0f;
                    }
                }
                if (bSub)
                {
                    g_fInputV -= g_fDeltaTime * 10;
                    if (g_fInputV < -1.0f)
                    {
                        g_fInputV = -1.0f;
                    }
                }

                if (!bAdd && !bSub)
                {
                    if (g_fInputV > 0)
                    {
                        g_fInputV -= g_fDeltaTime * 20;
                        if (g_fInputV < 0)
                        {
                            g_fInputV = 0;
                        }
                    }
                    else if (g_fInputV < 0)
                    {
                        g_fInputV += g_fDeltaTime * 20;
                        if (g_fInputV > 0)
                        {
                            g_fInputV = 0;
                        }
                    }
                }
            }
        }
        else
        {
            // Disabled input zeroes both axes, so speed and direction become zero this frame.
            g_fInputH = 0;
            g_fInputV = 0;
        }

        Vector3 vMoveKey = Vector3.zero;
        vMoveKey.x = g_fInputH;
        vMoveKey.z = g_fInputV;
        // Speed is the input length capped at 1; a diagonal with both axes at 1 has length about
        // 1.414 and is capped to 1.
        g_fMoveSpeed = vMoveKey.magnitude;
        if (g_fMoveSpeed > 1.0f)
            g_fMoveSpeed = 1.0f;

        // After Normalize the vector is either unit length or zero, so g_fMoveH and g_fMoveV hold
        // direction only, not how far the stick is pushed.
        vMoveKey.Normalize();
        g_fMoveH = vMoveKey.x;
        g_fMoveV = vMoveKey.z;
        // The camera forward is flattened to the horizontal plane so camera pitch does not tilt
        // movement.
        g_v3Forward = g_Camera.transform.forward;
        g_v3Forward.y = 0.0f;
        g_v3Forward.Normalize();

        g_v3PreDirection = g_v3Direction;
        // Rotates input (x right, z forward) into the world around the camera heading; with the
        // camera facing world +x, pushing forward gives direction (1, 0, 0).
        g_v3Direction = Quaternion.LookRotation(g_v3Forward) * vMoveKey;

        /// DoubleUnlash
        if (g_v3Direction.magnitude > 0.8f && g_fDoubleUnlashTime > 0f && Vector3.Dot(g_v3PreDoubleUnlashDirection, g_v3Direction) > 0.8f)
        {
            // A second tap counts when the direction is present again, the window is still open
            // and the new direction is close to the released one (dot above 0.8, within about 37
            // degrees); the window is then spent.
            g_bDoubleDash = true;
            g_fDoubleUnlashTime = 0f;
        }
        if(g_v3PreDirection.magnitude - g_v3Direction.magnitude > 0.8f && !g_bDoubleDash)
        {
            // A release shows as direction length dropping from 1 to 0 in one frame, since
            // keyboard axes stay normalized until they reach exactly 0; it opens the 0.1 s window
            // and remembers the released direction, while a release during a double dash ends it
            // instead.
            g_fDoubleUnlashTime = g_fDoubleTime;
            g_v3PreDoubleUnlashDirection = g_v3PreDirection;
        }
        else if(g_v3PreDirection.magnitude - g_v3Direction.magnitude > 0.8f)
        {
            g_bDoubleDash = false;
        }
        if(g_fDoubleUnlashTime > 0f)
        {
            // The window shrinks in the same frame it opens, so at 60 fps about 0.083 s is left
            // and the re-press must come within roughly five frames.
            g_fDoubleUnlashTime -= g_fDeltaTime;
            if(g_fDoubleUnlashTime < 0f)
            {
                g_fDoubleUnlashTime = 0f;
            }
        }
    }

    /// <summary>
    /// Expects g_fMoveSpeed to still hold the 0..1 value from GetMoveSpeedAndDriection and turns it
    /// into the final speed.
    /// </summary>
    public void CalDashOrWalk()
    {
        if (!g_bEnable)
            return;

        // The dash key toggles, and only in Normal status.
        if (GameInput.GetKeyDown(Config.iKM_Dash) || GameInput.GetKeyDown(Config.GetJoystickDash()))
        {
            if (g_PlayerCon.GetStatus() == PlayerController.Status.Normal)
            {
                // Pressing while either dash is active cancels both, so the key also stops a
                // double dash.
                if (g_bKeyDownDath || g_bDoubleDash){
                    g_bKeyDownDath = g_bDoubleDash = false;
                }
                else{
                    g_bKeyDownDath = true;
                }
            }
        }

        // The ramp rises and falls at one unit per scaled second; dropping below 0.40 input or
        // losing the double dash clears both flags, so the toggle has to be pressed again.
        if ((g_fMoveSpeed >= 0.40f && g_bKeyDownDath) || g_bDoubleDash)
        {
            g_fDash += g_fDeltaTime;
            if (g_fDash > 1f)
                g_fDash = 1f;
        }
        else
        {
            g_fDash -= g_fDeltaTime;
            if (g_fDash < 0f)
                g_fDash = 0f;
            g_bKeyDownDath = g_bDoubleDash = false;
        }

        // Aiming, charging, item use, or holding shot in Normal status use aim speed plus g_fDash
        // times shot speed; otherwise run speed plus g_fDash times dash speed. For example, run
        // speed 4, dash speed 3 and g_fDash 0.5 give 4 + 1.5 = 5.5 at full input.
        if (HoldAim())
        {
            g_fMoveSpeed *= g_PlayerData.GetAimSpeed();
            if (g_fMoveSpeed > 0)
                g_fMoveSpeed += g_fDash * g_PlayerData.GetShotSpeed();
        }
        else if (g_BaseData.IsChargeing())
        {
            g_fMoveSpeed *= g_PlayerData.GetAimSpeed();
            if (g_fMoveSpeed > 0)
                g_fMoveSpeed += g_fDash * g_PlayerData.GetShotSpeed();
        }
        else if (g_PlayerCon.GetStatus() == PlayerController.Status.UseItemStart || g_PlayerCon.GetStatus() == PlayerController.Status.UseItemLoop)
        {
            g_fMoveSpeed *= g_PlayerData.GetAimSpeed();
            if (g_fMoveSpeed > 0)
                g_fMoveSpeed += g_fDash * g_PlayerData.GetShotSpeed();
        }
        else if (g_PlayerCon.GetStatus() == PlayerController.Status.Normal && g_PlayerCon.GetHoldShot() > 0.9f)
        {
            g_fMoveSpeed *= g_PlayerData.GetAimSpeed();
            if (g_fMoveSpeed > 0)
                g_fMoveSpeed += g_fDash * g_PlayerData.GetShotSpeed();
        }
        else
        {
            g_fMoveSpeed *= g_PlayerData.GetRunSpeed();
            if (g_fMoveSpeed > 0)
                g_fMoveSpeed += g_fDash * g_PlayerData.GetDashSpeed();
        }



        if (GameInput.GetKey(Config.iKM_Walk))
        {
            // Walk weight ramps up at 2 per second (0.5 s to full) and drops at 5 per second (0.2
            // s to zero).
            g_fWalkValue += g_fDeltaTime * 2;
            if (g_fWalkValue > 1f)
                g_fWalkValue = 1f;
        }
        else
        {
            g_fWalkValue -= g_fDeltaTime * 5;
            if (g_fWalkValue < 0f)
                g_fWalkValue = 0f;
        }

        // Walking subtracts up to 1 from the recomputed speed and cancels dashing, but never below
        // walk speed; with speed 2.5, weight 1 and walk speed 2 the result 1.5 is raised to 2.
        if (g_fWalkValue != 0 && g_fMoveSpeed >= g_PlayerData.GetWalkSpeed())
        {
            g_fMoveSpeed -= g_fWalkValue;
            g_bKeyDownDath = g_bDoubleDash = false;

            if (g_fMoveSpeed < g_PlayerData.GetWalkSpeed())
                g_fMoveSpeed = g_PlayerData.GetWalkSpeed();
        }

        // The timer grows while the final speed is above dash attack speed and shrinks at the same
        // rate otherwise.
        if (g_fMoveSpeed > g_PlayerData.GetDashAttackSpeed())
        {
            g_fDashTime += g_fDeltaTime;
            if (g_fDashTime > g_fDashTimeMax)
                g_fDashTime = g_fDashTimeMax;
        }
        else
        {
            g_fDashTime -= g_fDeltaTime;
            if (g_fDashTime < 0f)
                g_fDashTime = 0f;
        }
    }

    /// <summary>
    /// Clears the ramp, the timer and both dash flags; SetEnable(false) relies on it.
    /// </summary>
    public void ResetDash()
    {
        g_fDash = 0f;
        g_fDashTime = 0f;
        g_bKeyDownDath = false;
        g_bDoubleDash = false;
    }

    /// <summary>
    /// Unlike ResetDash the dash flags stay set, so a toggled dash ramps up again from 0 on the
    /// next frame.
    /// </summary>
    public void DodgeResetDash()
    {
        g_fDash = 0f;
        g_fDashTime = 0f;
    }

    public float GetDash()
    {
        return g_fDash;
    }

    /// <summary>
    /// After more than 0.4 s above dash attack speed, a turn of more than about 45 degrees between
    /// the last two frames (dot below 0.7) or released input zeroes speed and dash timing and
    /// returns true; since it clears the timer, it reports true once per such event.
    /// </summary>
    public bool GetIsBraking()
    {
        float fDot = Vector3.Dot(g_v3PreDirection, g_v3Direction);
        if (g_fDashTime > 0.4f)
        {
            if (fDot < 0.7f || g_v3Direction == Vector3.zero)
            {
                g_fMoveSpeed = 0f;
                g_fDashTime = 0f;
                g_fDash = 0f;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The Get...KeyDown style queries are true only on the frame a mapped keyboard key or joystick
    /// button is pressed, and false while disabled.
    /// </summary>
    public bool GetAttack1KeyDown()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_Attack) || GameInput.GetKeyDown(Config.GetJoystickAttack());
    }

    public bool HoldAim()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKey(Config.iKM_Aim) || GameInput.GetKey(Config.GetJoystickAim());
    }

    public bool GetIsDodge()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_Dodge) || GameInput.GetKeyDown(Config.GetJoystickDodge());
    }

    public bool GetIsJump()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_Jump) || GameInput.GetKeyDown(Config.GetJoystickJump());
    }

    public bool GetIsCheck()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_Check) || GameInput.GetKeyDown(Config.GetJoystickCheck());
    }

    public bool GetIsResetCamera()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_ResetCamera) || GameInput.GetKeyDown(Config.GetJoystickResetCamera());
    }

    public bool GetIsUseItem()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_UseItem) || GameInput.GetKeyDown(Config.GetJoystickUseItem());
    }

    public bool GetIsDiscardItem()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_Discard) || GameInput.GetKeyDown(Config.GetJoystickDiscardItem());
    }

    public bool GetIsCharge()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_Charge) || GameInput.GetKeyDown(Config.GetJoystickCharge());
    }

    public bool HoldSelect()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKey(Config.iKM_Switch) || GameInput.GetKey(Config.GetJoystickSwitch());
    }

    /// <summary>
    /// Returns 1 while shot is held and 0 otherwise, as a float; GetFire below fires on release
    /// instead.
    /// </summary>
    public float HoldShot()
    {
        if (!g_bEnable)
            return 0f;
        if (GameInput.GetKey(Config.iKM_Shot) || GameInput.GetKey(Config.GetJoystickShot()))
        {
            return 1f;
        }
        else
        {
            return 0f;
        }
    }

    public bool GetFire()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyUp(Config.iKM_Shot) || GameInput.GetKeyUp(Config.GetJoystickShot());
    }

    /// <summary>
    /// After CalDashOrWalk this is the scaled speed, not the 0..1 input length.
    /// </summary>
    public float GetMoveSpeed()
    {
        return g_fMoveSpeed;
    }

    public Vector3 GetMoveDirection()
    {
        return g_v3Direction;
    }

    /// <summary>
    /// Components of the normalized input in camera space, not world space.
    /// </summary>
    public float GetMoveH()
    {
        return g_fMoveH;
    }

    public float GetMoveV()
    {
        return g_fMoveV;
    }

    public bool GetIsItemSelectL()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_ItemSelectL) || GameInput.GetKeyDown(Config.GetJoystickItemSelectLeft());
    }

    public bool GetIsItemSelectR()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_ItemSelectR) || GameInput.GetKeyDown(Config.GetJoystickItemSelectRight());
    }

    /// <summary>
    /// The quick element switches and the item slots below check keyboard keys only, with no
    /// joystick mapping.
    /// </summary>
    public bool GetSwitchNull()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastNull);
    }

    public bool GetSwitchIce()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastIce);
    }

    public bool GetSwitchFire()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastFire);
    }

    public bool GetSwitchLightning()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastLightning);
    }

    public bool GetFastItem00()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem00);
    }

    public bool GetFastItem01()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem01);
    }

    public bool GetFastItem02()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem02);
    }

    public bool GetFastItem03()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem03);
    }

    public bool GetFastItem04()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem04);
    }

    public bool GetFastItem05()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem05);
    }

    public bool GetFastItem06()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem06);
    }

    public bool GetFastItem07()
    {
        if (!g_bEnable)
            return false;
        return GameInput.GetKeyDown(Config.iKM_FastItem07);
    }

    /// <summary>
    /// Flattened, normalized camera forward from the most recent MoveCal.
    /// </summary>
    public Vector3 GetForward()
    {
        return g_v3Forward;
    }

    /// <summary>
    /// A scale of 0 freezes every ramp and the double-tap window, though stick input still sets the
    /// axes directly.
    /// </summary>
    public void SetTimeScale(float fTimeScale)
    {
        g_fTimeScale = fTimeScale;
    }

    public void SetEnable(bool bEnable)
    {
        // The assignment sits inside the condition; disabling also clears dash state, while
        // enabling leaves all state as it was.
        if (!(g_bEnable = bEnable))
        {
            ResetDash();
        }
    }

    public bool GetEnable()
    {
        return g_bEnable;
    }

    public bool GetKeyDownAny()
    {
        // Reads Unity's Input.anyKeyDown directly, so it ignores g_bEnable and the GameInput
        // mappings.
        return Input.anyKeyDown;
    }
    #endregion
}
