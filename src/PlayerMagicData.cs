/*
 * Holds tuning values for the Null, Ice, Fire and Lightning kinds of magic: damage, charge,
 * cooldown speed and charge fade. The fields are public, so Unity shows them in the Inspector and
 * values set there replace these initializers. The three getters map a PlayerEffectPlay.Magic
 * value to its field.
 */
using UnityEngine;

public class PlayerMagicData : MonoBehaviour
{
    //傷害
    public float g_NullNorExp = 1;
    /// <summary>
    /// Each kind has four fields, named by kind plus NorExp, Charge, CD or ChargeFade. A new kind
    /// needs a new case in each getter below.
    /// </summary>
    public float g_NullCharge = 40;
    //冷卻速度
    public float g_NullCD = 50;
    //蓄力淡化速度
    public float g_NullChargeFade = 0.01f;

    public float g_IceNorExp = 10;
    public float g_IceCharge = 35;
    public float g_IceCD = 30;
    public float g_IceChargeFade = 0.01f;

    public float g_FireNorExp = 25;
    public float g_FireCharge = 60;
    public float g_FireCD = 20;
    public float g_FireChargeFade = 0.02f;

    public float g_LightningNorExp = 50;
    public float g_LightningCharge = 100;
    public float g_LightningCD = 10;
    public float g_LightningChargeFade = 0.03f;

    /// <summary>
    /// Start and Update are empty, so the component does no per-frame work; other code only reads
    /// values through the getters.
    /// </summary>
    void Start()
    {
    }

    void Update()
    {
    }

    //取得傷害
    //(魔法類 type)
    //傷害 =float g_???Exp
    public float GetNormalExp(PlayerEffectPlay.Magic Type)
    {
        // For example, Fire returns g_FireNorExp, which is 25 unless changed in the Inspector.
        switch (Type)
        {
            case PlayerEffectPlay.Magic.Null:
                return g_NullNorExp;
            case PlayerEffectPlay.Magic.Ice:
                return g_IceNorExp;
            case PlayerEffectPlay.Magic.Fire:
                return g_FireNorExp;
            case PlayerEffectPlay.Magic.Lightning:
                return g_LightningNorExp;
            // Any Magic value without a case returns 0.
            default:
                return 0;
        }
    }
    //取得冷卻速度
    //(魔法類 type)
    //冷卻速度 =float g_???CD
    public float GetCDSpeed(PlayerEffectPlay.Magic Type)
    {
        switch (Type)
        {
            case PlayerEffectPlay.Magic.Null:
                return g_NullCD;
            case PlayerEffectPlay.Magic.Ice:
                return g_IceCD;
            case PlayerEffectPlay.Magic.Fire:
                return g_FireCD;
            case PlayerEffectPlay.Magic.Lightning:
                return g_LightningCD;
            default:
                return 0;
        }
    }
    //取得蓄力淡出速度
    //(魔法類 type)
    //蓄力淡出速度 =float g_???ChargeFade
    public float GetChargeFade(PlayerEffectPlay.Magic Type)
    {
        switch (Type)
        {
            case PlayerEffectPlay.Magic.Null:
                return g_NullChargeFade;
            case PlayerEffectPlay.Magic.Ice:
                return g_IceChargeFade;
            case PlayerEffectPlay.Magic.Fire:
                return g_FireChargeFade;
            case PlayerEffectPlay.Magic.Lightning:
                return g_LightningChargeFade;
            default:
                return 0;
        }
    }
}
