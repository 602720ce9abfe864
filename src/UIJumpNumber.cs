/*
 * Shows a number of up to four digits as sprite images that follow a world position on screen. The
 * call order is InitData, SetParent, SetPos, then SetNumber. SetNumber splits the number into
 * digits, picks a sprite set and jump strength by element, and sets the reveal flags. Update runs
 * only while g_bShow is set and the world delta time is positive. Each frame it projects the world
 * position to the screen, drifts the number upward, reveals the digits one by one with a bounce,
 * and scales the number. After the set lifetime it fades the number out and deactivates the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIJumpNumber : MonoBehaviour {
    private SceneManager g_SM;
    private UINumberSprite g_NumSprite;
    private RectTransform g_Pos;
    /// <summary>
    /// Index 0 holds the ones digit and index 3 the thousands digit, in both arrays.
    /// </summary>
    private RectTransform[] g_Num;
    private Image[] g_Img;
    private int g_iNum, g_iN0, g_iN1, g_iN2, g_iN3;
    /// <summary>
    /// Set by SetNumber; each is cleared once its digit has been revealed and given its jump speed.
    /// </summary>
    private bool g_bShow0, g_bShow1, g_bShow2, g_bShow3;
    private PlayerEffectPlay.Magic g_iElement;
    private Vector3 g_v3WorldPos;
    private Vector2 g_v2ShowPos, g_v2ModifyPos;
    /// <summary>
    /// Per-digit upward speed (g_fJump*) and current height (g_fY*).
    /// </summary>
    private float g_fJump0, g_fJump1, g_fJump2, g_fJump3;
    private float g_fY0, g_fY1, g_fY2, g_fY3;
    private Vector3 g_v3RandomDir;
    private float g_v3RandomMoveSpeed;
    private const float g_fNullJump = 10f;
    private const float g_fElementJump = 15f;
    private float g_fJump = g_fNullJump;
    private float g_fScale, g_fSinScale;
    private const float g_fScaleMax = 0.5f;
    /// <summary>
    /// Delay between digit reveals; g_fLifeVal counts seconds since SetNumber.
    /// </summary>
    private float g_fShowInterval = 0.03f, g_fLifeVal;
    /// <summary>
    /// The fade starts after g_fLife seconds. Alpha drops by the delta time, so the fade from 1
    /// lasts about one second.
    /// </summary>
    private float g_fLife = 0.5f, g_fAlpha;
    private bool g_bShow;

    // Use this for initialization
	void Start () {
	}
    /// <summary>
    /// Lua端呼叫。
    /// 參數初始。
    /// </summary>
    public void InitData( SceneManager SM, UINumberSprite NumSprite )
    {
        g_SM = SM;

        g_NumSprite = NumSprite;

        g_Pos = GetComponent<RectTransform>();

        g_Num = new RectTransform[ 4 ];
        g_Img = new Image[ 4 ];
        // The first four children, in order, become the digit images, and each starts invisible.
        for ( int i = 0; i < 4; ++i )
        {
            g_Num[ i ] = transform.GetChild( i ).GetComponent<RectTransform>();
            g_Img[ i ] = g_Num[ i ].GetComponent<Image>();
            g_Img[ i ].color = new Color( 1f, 1f, 1f, 0.0f );
        }

        g_bShow0 = g_bShow1 = g_bShow2 = g_bShow3 = false;
        g_fY0 = g_fY1 = g_fY2 = g_fY3 = 0f;

        // 預設顯示位置為跟原物件一樣。
        g_v2ShowPos = g_Pos.anchoredPosition;
        g_v2ModifyPos = Vector2.zero;
    }
	
	// Update is called once per frame
	void Update () {
        if ( !g_bShow ) return;

        float DeltaTime = g_SM.GetWorldDeltaTime();
        if ( DeltaTime <= 0f ) return;

        // This alpha multiplies the digit alpha each time a digit colour is written.
        float SystemUIAlpha = g_SM.GetSystemUI().GetSystemAlpha();

        // The screen position is recomputed every frame, so the number follows the camera. The
        // world position drifts along the random direction at a speed that eases toward 0.
        g_Pos.position = g_SM.GetCameraComponent().WorldToScreenPoint( g_v3WorldPos );
        g_v3WorldPos += g_v3RandomDir * g_v3RandomMoveSpeed * DeltaTime;
        g_v3RandomMoveSpeed = Mathf.Lerp( g_v3RandomMoveSpeed, 0f, DeltaTime * 4f );

        // The offset is added after the screen placement and grows by 100 units per second, so
        // after 0.5 s the number sits 50 units higher.
        g_v2ShowPos = g_Pos.anchoredPosition;
        g_Pos.anchoredPosition = g_v2ShowPos + g_v2ModifyPos;
        g_v2ModifyPos += new Vector2( 0.0f, 100.0f * DeltaTime );

        // Height grows by jump*delta*80 while the jump speed falls by 40 per second, and height is
        // clamped at 0. With a jump of 10 the digit rises for 0.25 s to about 100 units and lands
        // at 0.5 s. With 15 it peaks near 225 units.
        if ( g_fY3 > 0f || g_fJump3 > 0f )
        {
            g_fY3 += g_fJump3 * DeltaTime *80.0f;
            if ( g_fY3 < 0f )
            {
                g_fY3 = 0f;
            }
            g_fJump3 -= DeltaTime * 40f;
            g_Num[ 3 ].anchoredPosition = new Vector2( 0.0f, g_fY3 );
        }
        if ( g_fY2 > 0f || g_fJump2 > 0f )
        {
            g_fY2 += g_fJump2 * DeltaTime * 80.0f;
            if ( g_fY2 < 0f )
            {
                g_fY2 = 0f;
            }
            g_fJump2 -= DeltaTime * 40f;
            g_Num[ 2 ].anchoredPosition = new Vector2( 0.0f, g_fY2 );
        }
        if ( g_fY1 > 0f || g_fJump1 > 0f )
        {
            g_fY1 += g_fJump1 * DeltaTime * 80.0f;
            if ( g_fY1 < 0f )
            {
                g_fY1 = 0f;
            }
            g_fJump1 -= DeltaTime * 40f;
            g_Num[ 1 ].anchoredPosition = new Vector2( 0.0f, g_fY1 );
        }
        if ( g_fY0 > 0f || g_fJump0 > 0f )
        {
            g_fY0 += g_fJump0 * DeltaTime * 80.0f;
            if ( g_fY0 < 0f )
            {
                g_fY0 = 0f;
            }
            g_fJump0 -= DeltaTime * 40f;
            g_Num[ 0 ].anchoredPosition = new Vector2( 0.0f, g_fY0 );
        }
        // The base scale eases toward 0.5, and the sine input eases toward PI. The sine term
        // therefore rises toward 1 and falls back, which makes the number grow past its final 0.5
        // size and then settle.
        g_fScale = Mathf.Lerp( g_fScale, g_fScaleMax, DeltaTime );
        g_fSinScale = Mathf.Lerp( g_fSinScale, Mathf.PI, DeltaTime * 4f );
        float Scale = g_fScale + Mathf.Sin( g_fSinScale ) * 1f;
        g_Pos.localScale = new Vector3( Scale, Scale, Scale );

        // Digits are revealed from thousands to ones, at 0, 0.03, 0.06 and 0.09 seconds. A leading
        // zero still jumps but stays transparent; the ones digit is always shown.
        if ( g_bShow3 )
        {
            if ( g_iN3 > 0 )
            {
                g_Img[ 3 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            }
            g_bShow3 = false;
            g_fJump3 = g_fJump;
        }
        if ( g_bShow2 && g_fLifeVal > g_fShowInterval )
        {
            if ( g_iNum >= 1000 || g_iN2 > 0 )
            {
                g_Img[ 2 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            }
            g_bShow2 = false;
            g_fJump2 = g_fJump;
        }
        if ( g_bShow1 && g_fLifeVal > g_fShowInterval * 2f )
        {
            if ( g_iNum >= 100 || g_iN1 > 0 )
            {
                g_Img[ 1 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            }
            g_bShow1 = false;
            g_fJump1 = g_fJump;
        }
        if ( g_bShow0 && g_fLifeVal > g_fShowInterval * 3f )
        {
            g_Img[ 0 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            g_bShow0 = false;
            g_fJump0 = g_fJump;
        }
        if ( g_fLifeVal < g_fLife )
        {
            g_fLifeVal += DeltaTime;
        }
        else
        {
            // After the lifetime, every visible digit is rewritten each frame with the falling
            // alpha. When alpha reaches 0, the object is deactivated.
            if ( g_iN3 > 0 )
            {
                g_Img[ 3 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            }
            if ( g_iNum >= 1000 || g_iN2 > 0 )
            {
                g_Img[ 2 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            }
            if ( g_iNum >= 100 || g_iN1 > 0 )
            {
                g_Img[ 1 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            }
            g_Img[ 0 ].color = new Color( 1f, 1f, 1f, g_fAlpha * SystemUIAlpha );
            if ( g_fAlpha > 0 )
            {
                g_fAlpha -= DeltaTime;
            }
            else
            {
                g_bShow = false;
				gameObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Lua端呼叫。
    /// 設定顯示的元素&數字。
    /// </summary>
    public void SetNumber( int Num, PlayerEffectPlay.Magic iElement = PlayerEffectPlay.Magic.Null )
    {
        if(g_Img==null){Debug.Log("aaaaaa");}
        g_iElement = iElement;
        // Element numbers drift sideways and jump higher; plain numbers stay in place.
        if ( g_iElement == PlayerEffectPlay.Magic.Null )
        {
            g_v3RandomDir = Vector3.zero;
            g_v3RandomMoveSpeed = 0;
            g_fJump = g_fNullJump;
        }
        else
        {
            // A random direction on the X-Z plane, normalized, starting at 2.5 units per second.
            g_v3RandomDir = new Vector3( Random.Range( -1f, 1f ), 0f, Random.Range( -1f, 1f ) );
            g_v3RandomDir.Normalize();
            g_v3RandomMoveSpeed = 2.5f;
            g_fJump = g_fElementJump;
        }

        for ( int i = 0; i < 4; ++i )
        {
            g_Img[ i ].color = new Color( 1f, 1f, 1f, 0.0f );
        }

        g_fLifeVal = 0f;
        g_iNum = Num;
        g_fAlpha = 1f;
        g_bShow = true;

        // Values above 9999 show as 9999. Values below 1 show only a single 0, because every
        // higher digit is 0 and below the thresholds.
        if ( g_iNum > 9999 )
        {
            g_iN0 = g_iN1 = g_iN2 = g_iN3 = 9;
        }
        else if ( g_iNum < 1 )
        {
            g_iN0 = g_iN1 = g_iN2 = g_iN3 = 0;
        }
        else
        {
            // Splits into digits, e.g. 507 gives thousands 0, hundreds 5, tens 0, ones 7.
            int iNum = g_iNum;
            g_iN3 = iNum / 1000;
            iNum -= ( g_iN3 * 1000 );
            g_iN2 = iNum / 100;
            iNum -= ( g_iN2 * 100 );
            g_iN1 = iNum / 10;
            iNum -= ( g_iN1 * 10 );
            g_iN0 = iNum;
        }
        // Fewer digits mean a larger left shift: 4 digits get 0, 3 get -10.6, 2 get -22.2, and 1
        // gets -33.6.
        if( g_iNum >= 1000 )
        {
            g_v2ModifyPos = Vector2.zero;
        }
        else if( g_iNum >= 100 )
        {
            g_v2ModifyPos = new Vector2( -10.6f, 0f );
        }
        else if ( g_iNum >= 10 )
        {
            g_v2ModifyPos = new Vector2( -22.2f, 0f );
        }
        else
        {
            g_v2ModifyPos = new Vector2( -33.6f, 0f );
        }
        g_bShow0 = g_bShow1 = g_bShow2 = g_bShow3 = true;
        g_fY0 = g_fY1 = g_fY2 = g_fY3 = 0f;

        g_fScale = 0.0f;
        g_fSinScale = 0f;

        // Values not listed here use the plain digit sprites.
        switch ( g_iElement )
        {
            case PlayerEffectPlay.Magic.Null:
            default:
                g_Img[ 0 ].sprite = g_NumSprite.GetSpriteNumber( g_iN0 );
                g_Img[ 1 ].sprite = g_NumSprite.GetSpriteNumber( g_iN1 );
                g_Img[ 2 ].sprite = g_NumSprite.GetSpriteNumber( g_iN2 );
                g_Img[ 3 ].sprite = g_NumSprite.GetSpriteNumber( g_iN3 );
                break;

            case PlayerEffectPlay.Magic.Ice:
                g_Img[ 0 ].sprite = g_NumSprite.GetIceSpriteNumber( g_iN0 );
                g_Img[ 1 ].sprite = g_NumSprite.GetIceSpriteNumber( g_iN1 );
                g_Img[ 2 ].sprite = g_NumSprite.GetIceSpriteNumber( g_iN2 );
                g_Img[ 3 ].sprite = g_NumSprite.GetIceSpriteNumber( g_iN3 );
                break;

            case PlayerEffectPlay.Magic.Fire:
                g_Img[ 0 ].sprite = g_NumSprite.GetFireSpriteNumber( g_iN0 );
                g_Img[ 1 ].sprite = g_NumSprite.GetFireSpriteNumber( g_iN1 );
                g_Img[ 2 ].sprite = g_NumSprite.GetFireSpriteNumber( g_iN2 );
                g_Img[ 3 ].sprite = g_NumSprite.GetFireSpriteNumber( g_iN3 );
                break;

            case PlayerEffectPlay.Magic.Lightning:
                g_Img[ 0 ].sprite = g_NumSprite.GetLightningSpriteNumber( g_iN0 );
                g_Img[ 1 ].sprite = g_NumSprite.GetLightningSpriteNumber( g_iN1 );
                g_Img[ 2 ].sprite = g_NumSprite.GetLightningSpriteNumber( g_iN2 );
                g_Img[ 3 ].sprite = g_NumSprite.GetLightningSpriteNumber( g_iN3 );
                break;
        }
    }
    /// <summary>
    /// Lua端呼叫。
    /// 設定顯示的世界座標。
    /// </summary>
    public void SetPos( Vector3 WorldPos )
    {
        g_v3WorldPos = WorldPos;

        g_Pos.position = g_SM.GetCameraComponent().WorldToScreenPoint( g_v3WorldPos );
        g_v2ShowPos = g_Pos.anchoredPosition;
    }
    /// <summary>
    /// Lua端呼叫。
    /// 設定父母物件。
    /// </summary>
    public void SetParent( RectTransform Parent )
    {
        // Moves this number under the given transform.
        g_Pos.SetParent( Parent );
    }
}
