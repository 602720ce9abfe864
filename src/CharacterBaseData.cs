/*
 * Holds one character's HP, MP, SP, magic charge, cooldown and charge-fade values, with add and
 * subtract methods that clamp to each maximum. InitData must run first to fill the current values
 * from the public maxima. Update picks a delta time by tag: player time for "Player", world time
 * for "Enemy", or the frame time otherwise. It returns early when that delta is zero or less;
 * otherwise it advances the charge wait, the stamina recovery delay and the HP-bar timer.
 */
using UnityEngine;

public class CharacterBaseData : MonoBehaviour
{
    SceneManager g_SM;

    //生命值
    public float g_fHealthPoints = 100;
    public float g_fManaPoints = 100;    
    public float g_fStaminaPoints = 100;
    /// <summary>
    /// Current values, kept within zero and their public maxima.
    /// </summary>
    float g_fHP;
    float g_fMP;
    float g_fSP;

    public float g_fHPRecovery;//生命值每秒恢復多少%
    public float g_fMPRecovery;//魔力值每秒恢復多少%
    public float g_fSPRecovery;//體力值每秒恢復多少%
    /// <summary>
    /// Delay after stamina loss during which GetIsSPRecoveryStayTime reports true.
    /// </summary>
    float g_fSPRecoveryStayTime = 1f;//記錄體力延遲恢復
    float g_fSPRecoveryStayTimeVal;

    //滯力
    bool g_bIsTired;//角色是否疲勞

    //魔力充能
    public float g_fChargeMax = 100;
    float g_fCharge;
    public float g_fChargeSpeed = 5;
    /// <summary>
    /// Set by SetChargeing and drained by Update at 100 per second; the charge wait counts down
    /// only while this is positive.
    /// </summary>
    float g_fChargeAddVal;
    float g_fChargeWait = 0.6f;
    //記錄充能等待時間
    float g_fChargeWaitVal;
    
    bool g_bChargeing;

    //冷卻條
    const float g_fCDMax = 100;
    float g_fCD;

    //充能滲透
    bool g_bChargeFadeStop;
    float g_fChargeFade;

    //顯示生命條時間
    float g_fHPShowReciprocal = 10;
    float g_fHPShow;

    float g_fDeltaTime;

    // Use this for initialization
    void Start () {
		
	}

    public void InitData(SceneManager SM)
    {
        if ((g_SM = SM) == null)
            Debug.LogError("找不到SceneManager");
        g_fHP = g_fHealthPoints;
        g_fMP = g_fManaPoints;
        g_fSP = g_fStaminaPoints;
        g_fChargeWaitVal = g_fChargeWait;
        g_fCD = g_fCDMax;
    }


    // Update is called once per frame
    void Update () {
        {
            g_fDeltaTime = Time.deltaTime;
            if (tag == "Player")
                g_fDeltaTime = g_SM.GetPlayerDeltaTime();
            else if (tag == "Enemy")
                g_fDeltaTime = g_SM.GetWorldDeltaTime();
            if (g_fDeltaTime <= 0)
                return;
        }

        //充能延遲
        if (g_fChargeAddVal > 0)
        {
            // With charge speed 5, one SetChargeing call keeps this block running for about 0.05
            // s. Charging must therefore be requested every frame: a gap resets the wait to 0.6,
            // and charge only builds after 0.6 s of steady requests.
            if (g_fChargeWaitVal > 0)            
                g_fChargeWaitVal -= g_fDeltaTime;
            g_fChargeAddVal -= g_fDeltaTime * g_fCDMax;
            if (g_fChargeAddVal <= 0f)
            {
                g_fChargeAddVal = 0;
                g_fChargeWaitVal = g_fChargeWait;
            }
        }
        //SP恢復延遲
        if (g_fSPRecoveryStayTimeVal > 0)
        {
            g_fSPRecoveryStayTimeVal -= g_fDeltaTime;
        }
        //生命條顯示
        if(g_fHPShow >0)
            g_fHPShow -= Time.deltaTime;
    }

    public void ResetData()
    {
        g_fHP = g_fHealthPoints;
        g_fMP = g_fManaPoints;
        g_fSP = g_fStaminaPoints;
    }

    //生命值增加以及減少
    public void HPLoss(float fVal)
    {
        // Positive values lower HP, with a floor of zero. A negative value leaves HP unchanged,
        // but the HP bar is still shown for 10 seconds.
        if (fVal < 0f)
        {
            fVal = 0f;
        }            
        else
            g_fHP = Common.Clamp(g_fHP - fVal, 0, g_fHealthPoints);
        g_fHPShow = g_fHPShowReciprocal;
    }
    public void HPRecovery(float fVal)
    {
        // fVal is a percentage of max HP: 5 with a max of 100 adds 5.
        g_fHP = Common.Clamp(g_fHP + ((fVal * g_fHealthPoints) * 0.01f), 0, g_fHealthPoints);
        g_fHPShow = g_fHPShowReciprocal;
    }
    public void HPRecoveryVal(float fVal)
    {
        g_fHP = Common.Clamp(g_fHP + fVal, 0, g_fHealthPoints);
        g_fHPShow = g_fHPShowReciprocal;
    }

    public void HPMaxAdd(float fVal)
    {
        // Raises the maximum only; current HP is unchanged.
        g_fHealthPoints += fVal;
    }

    //魔力值增加及減少
    public void MPLoss(float fVal)
    {
        g_fMP = Common.Clamp(g_fMP - fVal, 0, g_fManaPoints);
    }
    public void MPRecovery(float fVal)
    {
        g_fMP = Common.Clamp(g_fMP + ((fVal * g_fManaPoints) * 0.01f), 0, g_fManaPoints);
    }
    public void MPRecoveryVal(float fVal)
    {
        g_fMP = Common.Clamp(g_fMP + fVal, 0, g_fManaPoints);
    }
    public void MPMaxAdd(float fVal)
    {
        g_fManaPoints += fVal;
    }

    //體力值增加及減少
    public void SPLoss(float fVal)
    {
        // Every loss restarts the recovery delay. Reaching zero marks the character tired until
        // SPRecovery lifts SP above half the maximum, which is above 50 for a max of 100.
        g_fSP = Common.Clamp(g_fSP - fVal, 0, g_fStaminaPoints);
        g_fSPRecoveryStayTimeVal = g_fSPRecoveryStayTime;
        if (g_fSP <= 0)
            g_bIsTired = true;
    }
    public void SPRecovery(float fVal)
    {
        g_fSP = Common.Clamp(g_fSP + ((fVal * g_fStaminaPoints) * 0.01f), 0, g_fStaminaPoints);
        if (g_bIsTired && g_fSP > g_fStaminaPoints * 0.5f)
            g_bIsTired = false;
    }
    public void SPMaxAdd(float fVal)
    {
        g_fStaminaPoints += fVal;
    }
    public bool GetIsSPRecoveryStayTime()
    {
        if (g_fSPRecoveryStayTimeVal > 0)
            return true;
        return false;
    }

    public void ReSetSPRecoveryStayTime()
    {
        g_fSPRecoveryStayTimeVal = 0;
    }

    //判斷是否疲勞
    public bool GetIsTired()
    {
            return g_bIsTired;    
    }

    //魔力充能
    public void ChargeZero()
    {
        g_fCharge = 0;
        g_fChargeWaitVal = g_fChargeWait;
        g_bChargeing = false;
    }
    /// <summary>
    /// After the wait ends, charge grows by speed times the delta saved in the last Update, and the
    /// same amount is taken from MP.
    /// </summary>
    public void SetChargeing()
    {
        g_fChargeAddVal = g_fChargeSpeed;
        g_bChargeing = true;
        if (g_fChargeWaitVal <= 0)
        {
            g_fCharge = Common.Clamp(g_fCharge + g_fChargeAddVal * g_fDeltaTime, 0, g_fChargeMax);
            MPLoss(g_fChargeAddVal * g_fDeltaTime);
        }            
    }
    public void SetChargeAdd(float fAdd)
    {
        g_fCharge = Common.Clamp(g_fCharge + fAdd, 0, g_fChargeMax);
    }

    public float GetHP()
    {
        return g_fHP;
    }
    public float GetMP()
    {
        return g_fMP;
    }
    public float GetSP()
    {
        return g_fSP;
    }

    public void SetChargeMaxVal(float fChargeMax)
    {
        g_fChargeMax = fChargeMax;
    }
    public float GetChargeMax()
    {
        return g_fChargeMax;
    }
    public float GetCharge()
    {
        return g_fCharge;
    }


    //顯示生命條時間
    public bool GetHPShow()
    {
        if (g_fHPShow > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears the charging flag as a side effect when charge is full.
    /// </summary>
    public bool IsChargeMax()
    {
        if (g_fCharge >= g_fChargeMax)
        {
            g_bChargeing = false;
            return true;
        }   
        return false;
    }

    //是否正在充能
    public bool IsChargeing()
    {
        return g_bChargeing;
    }

    //充能值/充能最大值
    public float GetChargeScale()
    {
        return g_fCharge / g_fChargeMax;
    }

    //CD/CDMax
    public float GetCDScale()
    {
        return g_fCD / g_fCDMax;
    }

    //CD值增加
    public void SetCDAdd(float fAdd)
    {
        // Raises the cooldown only while it is below 100, clamping at 100.
        if(g_fCD < g_fCDMax)
            g_fCD = Common.Clamp(g_fCD + fAdd ,0, g_fCDMax);
    }
    //CD值使用時歸0
    public void SetCDZero()
    {
        g_fCD = 0;
    }
    //CD100
    public void ResctCD()
    {
        g_fCD = g_fCDMax;
    }

    //充填值增加
    public void ChargeFadeAdd(float fAdd)
    {
        // Stops growing once the value reaches 1 or fading is stopped; the last add can take it
        // past 1.
        if (g_fChargeFade < 1f && g_bChargeFadeStop == false)
            g_fChargeFade += fAdd;
    }
    public float GetChargeFade()
    {
        return g_fChargeFade;
    }
    //充填值歸0
    public void SetChargeFadeZero()
    {
        g_fChargeFade = 0;
        g_bChargeFadeStop = false;
    }
    
    public void SetChargeFadeStop(bool bStop)
    {
        g_bChargeFadeStop = bStop;
    }

    public void SetSPRecoveryStayTime(float StayTime)
    {
        g_fSPRecoveryStayTime = StayTime;
    }
}
