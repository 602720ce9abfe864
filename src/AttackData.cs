/*
 * Holds the settings of one attack as a component: who launched it, what it hit and where, its
 * direction, type and element, and an optional second element with its own strength. It also
 * carries tuning for the hit pause, camera shake and knock-back. Inspector fields give the
 * defaults. Other code fills in the hit data through the setters and reads it back through the
 * getters.
 */
using UnityEngine;

//攻擊數值類 load時掛起

//攻擊量定義
//Fire=火Fatal=超劇毒Thunder=雷Ice=冰Curse=咒傀儡Magic=純魔法Void=虛無 
//現在大多未開放

//1.輸入震幅跟震動值可使mainCamera震動
//2.時停
public class AttackData : MonoBehaviour 
{
    public enum AttackDirection{Front,Left,Right,Up,Down,};//攻擊方向
    public enum AttackType { Normal, Fly }; //攻擊類型

    private Transform g_Source;//發動者
    private Collider g_Hit;//對象
    private Vector3 g_HitPos;

    public bool g_bPauseTime = true;//inspector打勾讓時停,執行動作
    public float g_fPauseTime = 0.2f;
    public float g_fPauseScaleTime = 0.05f;
    
    private Vector3 g_HitDirection = new Vector3(0f, 0f, 0f);
    public AttackData.AttackDirection g_AD; //方向
    public AttackData.AttackType g_AT;  //類型
    public PlayerEffectPlay.Magic g_AttackElement;//攻擊屬性
    public bool g_bCertainlyRepulse = false;//是否有攻擊硬直(在CharacterAttackOnHit call用) 

    public bool g_bCameraShake = true; // 攻擊到時是否會震動
    public Vector3 g_v3CameraDriection = new Vector3(1f,0f,0f); // 主相機震動方向
    public float g_fCameraMagnitude = 0.5f; // 震動量
    public float g_fCameraRoughness = 1.5f;  // 震動頻率
    public float g_fCameraFadeOutTime = 1f; // 震動時間

    public float g_fStrength = 1f;//強度

    private bool g_bSecond = false;
    private float g_fSecondStrength;
    public PlayerEffectPlay.Magic g_SecondAttackElement;//第二攻擊屬性

    // data 硬直量 殺死系統不支援
    public float g_fRepulse = 5f;   //receiver 攻擊頓挫(無敵狀態無效)
    public float g_fStiff = 1f;     //casuer 攻擊停滯自己(收回攻擊動作)
    public float g_fRepulseMoveSpeed = 3.5f;

    /// <summary>
    /// Start replaces the source with this object's transform and clears the hit position, so a
    /// SetSource or SetHit call made before Start runs is overwritten.
    /// </summary>
    void Start()
    {
        g_Source = this.transform;
        // The shake direction is kept as a unit vector; the default (1,0,0) is already unit
        // length.
        g_v3CameraDriection.Normalize();

        g_HitPos = Vector3.zero;
        
    }

    public void SetSource(Transform Source)//設置發動者
    {
        g_Source = Source;
    }

    public Transform GetSource()//獲取發動者
    {
        return g_Source;
    }

    public void SetHit(Collider Hit, Vector3 HitPos)//設置對象
    {
        g_Hit = Hit;
        g_HitPos = HitPos;
    }
    public Collider GetHit()//獲取對象
    {
        return g_Hit;
    }

    /// <summary>
    /// The direction is stored normalized, so only its heading counts: (3,0,4) is kept as
    /// (0.6,0,0.8), and a zero vector stays zero.
    /// </summary>
    public void SetHitDirection(Vector3 Direction)//設置擊中時方向
    {
        g_HitDirection = Direction;
        g_HitDirection.Normalize();
    }
    public Vector3 GetHitDirection()//獲取擊中時方向
    {
        return g_HitDirection;
    }
    public Vector3 GetHitPos()
    {
        return g_HitPos;
    }
    public void SetAttackDirection(AttackData.AttackDirection AD)//設置攻擊方向
    {
      g_AD = AD;
    }
    public AttackData.AttackDirection GetAttackDirection()//獲取攻擊方向
    {
       return g_AD;
    }
    public void SetAttackType(AttackData.AttackType AT)//設置攻擊類型
    { 
        g_AT = AT;
    } 
    public AttackData.AttackType GetAttackType()//獲取攻擊類型
    { 
        return g_AT;
    }

    public void SetAttackElement(PlayerEffectPlay.Magic Type)//設置攻擊屬性
    {
        g_AttackElement = Type;
    } 
    public PlayerEffectPlay.Magic GetAttackElement()//獲取攻擊屬性
    {
        return g_AttackElement;
    }

    /// <summary>
    /// Turns the second element on; the parameter shadows the field of the same name and is written
    /// into g_SecondAttackElement.
    /// </summary>
    public void SetSecond(float fStrength, PlayerEffectPlay.Magic g_AttackElement)
    {
        g_bSecond = true;
        g_fSecondStrength = fStrength;
        g_SecondAttackElement = g_AttackElement;
    }
    /// <summary>
    /// Only clears the flag; the last strength and element stay stored and their getters still
    /// return them.
    /// </summary>
    public void CloseSecond()
    {
        g_bSecond = false;
    }
    public bool GetIsSecond()
    {
        return g_bSecond;
    }
    public float GetSecondStrength()
    {
        return g_fSecondStrength;
    }
    public PlayerEffectPlay.Magic GetSecondElement()
    {
        return g_SecondAttackElement;
    }
}
