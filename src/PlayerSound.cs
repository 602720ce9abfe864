/*
 * Plays the player character's sound effects and voice lines through SoundEffect instances built
 * from Inspector prefabs. InitData creates one SoundEffect per prefab under the scene manager's
 * Sound child. It has to run before the first Update, which reads the scene manager and the
 * handles without checks. Gameplay code then calls the Play methods, which activate an object and
 * start it; Update, driven by the player delta time, deactivates one-shot objects once they stop
 * playing. The charge and item-in-use loops instead fade in and out from flags set by
 * PlayCharge/StopCharge and PlayItemUseing/StopItemUseing, and SetTimeScale forwards a speed
 * factor to the non-voice effects.
 */
using UnityEngine;

/// <summary>
/// Unity calls Update every frame once the component is enabled, but InitData is not a Unity
/// callback and must be called by the owner with the scene manager and character data.
/// </summary>
public class PlayerSound : MonoBehaviour
{


    //-------------
    // インスペクター
    //-------------
    // プレハブ
    public GameObject Footsteps;
    /// <summary>
    /// Each prefab becomes the matching g_ SoundEffect in InitData. Hit, ChargeHit, ChargeSwing,
    /// ChargeShot, Item, Dead, AimLock, PerspectiveLock, VoiceChargeShot and ShotNull are played
    /// with a first argument from 0 to 3, chosen per case; the others go through PlayRandom.
    /// </summary>
    public GameObject Swing;
    public GameObject Jump;
    public GameObject Dodge;
    public GameObject Brakes;
    public GameObject HitDown;
    public GameObject Hit;
    public GameObject ChargeHit;
    public GameObject ChargeSwing;
    public GameObject ShotNull;
    public GameObject ShotIce;
    public GameObject ShotFire;
    public GameObject ShotLightning;
    public GameObject ShotAir;
    public GameObject Charge;
    public GameObject ChargeComplete;
    public GameObject ChargeShot;
    public GameObject ItemUseing;
    public GameObject Item;
    public GameObject Dead;
    public GameObject PerfectDodge;
    public GameObject AimLock;
    public GameObject PerspectiveLock;
    public GameObject VoiceAttack01;
    public GameObject VoiceAttack02;
    public GameObject VoiceAttack03;
    public GameObject VoiceAttack04;
    public GameObject VoiceJump01;
    public GameObject VoiceJump02;
    public GameObject VoiceDamaged;
    public GameObject VoiceDamagedFly;
    public GameObject VoiceChargeShot;
    public GameObject VoiceItemUse;
    public GameObject VoiceSlip;

    //----------
    // インスタンス化したプレファブ
    private SoundEffect g_Footsteps;
    /// <summary>
    /// Assigned only in InitData. Most Play methods check for null before use, but Update,
    /// SetTimeScale and the perspective-lock methods call into these directly.
    /// </summary>
    private SoundEffect g_Swing;
    private SoundEffect g_Jump;
    private SoundEffect g_Dodge;
    private SoundEffect g_Brakes;
    private SoundEffect g_HitDown;
    private SoundEffect g_Hit;
    private SoundEffect g_ChargeHit;
    private SoundEffect g_ChargeSwing;
    private SoundEffect g_ShotNull;
    private SoundEffect g_ShotIce;
    private SoundEffect g_ShotFire;
    private SoundEffect g_ShotLightning;
    private SoundEffect g_ShotAir;
    private SoundEffect g_Charge;
    private SoundEffect g_ChargeComplete;
    private SoundEffect g_ChargeShot;
    private SoundEffect g_ItemUseing;
    private SoundEffect g_Item;
    private SoundEffect g_Dead;
    private SoundEffect g_PerfectDodge;
    private SoundEffect g_AimLock;
    private SoundEffect g_PerspectiveLock;
    private SoundEffect g_VoiceAttack01;
    private SoundEffect g_VoiceAttack02;
    private SoundEffect g_VoiceAttack03;
    private SoundEffect g_VoiceAttack04;
    private SoundEffect g_VoiceJump01;
    private SoundEffect g_VoiceJump02;
    private SoundEffect g_VoiceDamaged;
    private SoundEffect g_VoiceDamagedFly;
    private SoundEffect g_VoiceChargeShot;
    private SoundEffect g_VoiceItemUse;
    private SoundEffect g_VoiceSlip;

    //-------------
    // その他参照用
    private SceneManager g_SM;
    /// <summary>
    /// Supplies GetChargeScale, which sets the charge loop's third Play argument and second Set
    /// argument. InitData only logs when it is null.
    /// </summary>
    private CharacterBaseData g_CharData;

    //--------------
    // 停止用
    private bool g_bChargeing;
    /// <summary>
    /// Fade level of the charge loop. Update raises it by deltaTime*2 while g_bChargeing is set and
    /// lowers it the same way otherwise, stopping the loop at 0 or below. It starts at the field
    /// default 0 and is not reset after a stop.
    /// </summary>
    private float g_fChargeVolume;
    /// <summary>
    /// Multiplies the character's charge scale, e.g. a scale of 1.0 gives 1.3 and 2.0 gives 2.6.
    /// </summary>
    private const float g_fChargePitchScale = 1.3f;
    /// <summary>
    /// Set by PlayItemUseing and cleared by StopItemUseing; Update reads it to choose between
    /// fade-in and fade-out of the item-in-use loop.
    /// </summary>
    private bool g_bItemUseing;
    /// <summary>
    /// Fade level of the item-in-use loop, stepped by the same rules as g_fChargeVolume.
    /// </summary>
    private float g_fItemUseingVolume;
    /// <summary>
    /// Progress value from SetItemUseingScale. Update maps it to scale*0.5+1, so 0 gives 1.0 and 1
    /// gives 1.5. StopItemUseing and PlayItemUseComplete reset it to 0.
    /// </summary>
    private float g_bItemUseScale;

    //--------------
    // 初期化
    public void InitData( SceneManager SM, CharacterBaseData CBD ) {

        // Kept for Update, which asks it for the player delta time every frame.
        g_SM = SM;
        // All instances are parented under the child named Sound of the scene manager's object;
        // FindChild yields null when no such child exists.
        Transform par = g_SM.transform.FindChild( "Sound" );

        // インスタンス化
        g_Footsteps = Common.GetSoundEffectOfPrefabs( Footsteps, par );
        // Each call builds the SoundEffect for one prefab, and none depends on another, so their
        // order can change freely.
        g_Swing = Common.GetSoundEffectOfPrefabs( Swing, par );
        g_Jump = Common.GetSoundEffectOfPrefabs( Jump, par );
        g_Dodge = Common.GetSoundEffectOfPrefabs( Dodge, par );
        g_Brakes = Common.GetSoundEffectOfPrefabs( Brakes, par );
        g_HitDown = Common.GetSoundEffectOfPrefabs( HitDown, par );
        g_Hit = Common.GetSoundEffectOfPrefabs( Hit, par );
        g_ChargeHit = Common.GetSoundEffectOfPrefabs( ChargeHit, par );
        g_ChargeSwing = Common.GetSoundEffectOfPrefabs( ChargeSwing, par );
        g_ShotNull = Common.GetSoundEffectOfPrefabs( ShotNull, par );
        g_ShotIce = Common.GetSoundEffectOfPrefabs( ShotIce, par );
        g_ShotFire = Common.GetSoundEffectOfPrefabs( ShotFire, par );
        g_ShotLightning = Common.GetSoundEffectOfPrefabs( ShotLightning, par );
        g_ShotAir = Common.GetSoundEffectOfPrefabs( ShotAir, par );
        g_Charge = Common.GetSoundEffectOfPrefabs( Charge, par );
        g_ChargeComplete = Common.GetSoundEffectOfPrefabs( ChargeComplete, par );
        g_ChargeShot = Common.GetSoundEffectOfPrefabs( ChargeShot, par );
        g_ItemUseing = Common.GetSoundEffectOfPrefabs( ItemUseing, par );
        g_Item = Common.GetSoundEffectOfPrefabs( Item, par );
        g_Dead = Common.GetSoundEffectOfPrefabs( Dead, par );
        g_PerfectDodge = Common.GetSoundEffectOfPrefabs( PerfectDodge, par );
        g_AimLock = Common.GetSoundEffectOfPrefabs( AimLock, par );
        g_PerspectiveLock = Common.GetSoundEffectOfPrefabs( PerspectiveLock, par );
        g_VoiceAttack01 = Common.GetSoundEffectOfPrefabs( VoiceAttack01, par );
        g_VoiceAttack02 = Common.GetSoundEffectOfPrefabs( VoiceAttack02, par );
        g_VoiceAttack03 = Common.GetSoundEffectOfPrefabs( VoiceAttack03, par );
        g_VoiceAttack04 = Common.GetSoundEffectOfPrefabs( VoiceAttack04, par );
        g_VoiceJump01 = Common.GetSoundEffectOfPrefabs( VoiceJump01, par );
        g_VoiceJump02 = Common.GetSoundEffectOfPrefabs( VoiceJump02, par );
        g_VoiceDamaged = Common.GetSoundEffectOfPrefabs( VoiceDamaged, par );
        g_VoiceDamagedFly = Common.GetSoundEffectOfPrefabs( VoiceDamagedFly, par );
        g_VoiceChargeShot = Common.GetSoundEffectOfPrefabs( VoiceChargeShot, par );
        g_VoiceItemUse = Common.GetSoundEffectOfPrefabs( VoiceItemUse, par );
        g_VoiceSlip = Common.GetSoundEffectOfPrefabs( VoiceSlip, par );

        // The assignment happens inside the null test. A null CBD is logged but does not stop
        // InitData, while the charge code later reads g_CharData without a check.
        if( ( g_CharData = CBD ) == null ) {
            Debug.LogError( "錯誤" );
        }

        // 初期化
        g_bChargeing = false;
    }

    //-------------
    // 終了確認
    void Update() {

        // Fades advance by the value the scene manager reports for the player, not by
        // Time.deltaTime.
        float deltaTime = g_SM.GetPlayerDeltaTime();

		// ポーズチェック
		if( deltaTime <= 0.0f ) {
			// A delta time of zero or less counts as paused: nothing is deactivated and both fades
			// hold their current level.
			return;
		}

        // サウンドが終了したかチェック
        if( g_Swing.gameObject.activeSelf && !g_Swing.GetIsPlaying() ) { 
            g_Swing.gameObject.SetActive( false );
        }
        if( g_Jump.gameObject.activeSelf && !g_Jump.GetIsPlaying() ) { 
            g_Jump.gameObject.SetActive( false );
        }
        if( g_Dodge.gameObject.activeSelf && !g_Dodge.GetIsPlaying() ) { 
            g_Dodge.gameObject.SetActive( false );
        }
        if( g_Brakes.gameObject.activeSelf && !g_Brakes.GetIsPlaying() ) { 
            g_Brakes.gameObject.SetActive( false );
        }
        if( g_HitDown.gameObject.activeSelf && !g_HitDown.GetIsPlaying() ) { 
            g_HitDown.gameObject.SetActive( false );
        }
        if( g_Hit.gameObject.activeSelf && !g_Hit.GetIsPlaying() ) { 
            g_Hit.gameObject.SetActive( false );
        }
        if( g_ChargeHit.gameObject.activeSelf && !g_ChargeHit.GetIsPlaying() ) { 
            g_ChargeHit.gameObject.SetActive( false );
        }
        if( g_ChargeSwing.gameObject.activeSelf && !g_ChargeSwing.GetIsPlaying() ) { 
            g_ChargeSwing.gameObject.SetActive( false );
        }
        if( g_ShotNull.gameObject.activeSelf && !g_ShotNull.GetIsPlaying() ) { 
            g_ShotNull.gameObject.SetActive( false );
        }
        if( g_ShotIce.gameObject.activeSelf && !g_ShotIce.GetIsPlaying() ) { 
            g_ShotIce.gameObject.SetActive( false );
        }
        if( g_ShotFire.gameObject.activeSelf && !g_ShotFire.GetIsPlaying() ) { 
            g_ShotFire.gameObject.SetActive( false );
        }
        if( g_ShotLightning.gameObject.activeSelf && !g_ShotLightning.GetIsPlaying() ) { 
            g_ShotLightning.gameObject.SetActive( false );
        }
        if( g_ShotAir.gameObject.activeSelf && !g_ShotAir.GetIsPlaying() ) { 
            g_ShotAir.gameObject.SetActive( false );
        }
        if( g_ChargeComplete.gameObject.activeSelf && !g_ChargeComplete.GetIsPlaying() ) { 
            g_ChargeComplete.gameObject.SetActive( false );
        }
        if( g_ChargeShot.gameObject.activeSelf && !g_ChargeShot.GetIsPlaying() ) { 
            g_ChargeShot.gameObject.SetActive( false );
        }
        if( g_Item.gameObject.activeSelf && !g_Item.GetIsPlaying() ) { 
            g_Item.gameObject.SetActive( false );
        }
        if( g_Dead.gameObject.activeSelf && !g_Dead.GetIsPlaying() ) { 
            g_Dead.gameObject.SetActive( false );
        }
        if( g_PerfectDodge.gameObject.activeSelf && !g_PerfectDodge.GetIsPlaying() ) { 
            g_PerfectDodge.gameObject.SetActive( false );
        }
        if( g_AimLock.gameObject.activeSelf && !g_AimLock.GetIsPlaying() ) { 
            g_AimLock.gameObject.SetActive( false );
        }
        if( g_PerspectiveLock.gameObject.activeSelf && !g_PerspectiveLock.GetIsPlaying() ) { 
            g_PerspectiveLock.gameObject.SetActive( false );
        }

        // Voice objects follow the same rule, although SetTimeScale does not reach them.
        if( g_VoiceAttack01.gameObject.activeSelf && !g_VoiceAttack01.GetIsPlaying() ) {
            g_VoiceAttack01.gameObject.SetActive( false );
        }
        if( g_VoiceAttack02.gameObject.activeSelf && !g_VoiceAttack02.GetIsPlaying() ) {
            g_VoiceAttack02.gameObject.SetActive( false );
        }
        if( g_VoiceAttack03.gameObject.activeSelf && !g_VoiceAttack03.GetIsPlaying() ) {
            g_VoiceAttack03.gameObject.SetActive( false );
        }
        if( g_VoiceAttack04.gameObject.activeSelf && !g_VoiceAttack04.GetIsPlaying() ) {
            g_VoiceAttack04.gameObject.SetActive( false );
        }
        if( g_VoiceJump01.gameObject.activeSelf && !g_VoiceJump01.GetIsPlaying() ) {
            g_VoiceJump01.gameObject.SetActive( false );
        }
        if( g_VoiceJump02.gameObject.activeSelf && !g_VoiceJump02.GetIsPlaying() ) {
            g_VoiceJump02.gameObject.SetActive( false );
        }
        if( g_VoiceDamaged.gameObject.activeSelf && !g_VoiceDamaged.GetIsPlaying() ) {
            g_VoiceDamaged.gameObject.SetActive( false );
        }
        if( g_VoiceDamagedFly.gameObject.activeSelf && !g_VoiceDamagedFly.GetIsPlaying() ) {
            g_VoiceDamagedFly.gameObject.SetActive( false );
        }
        if( g_VoiceChargeShot.gameObject.activeSelf && !g_VoiceChargeShot.GetIsPlaying() ) {
            g_VoiceChargeShot.gameObject.SetActive( false );
        }
        if( g_VoiceItemUse.gameObject.activeSelf && !g_VoiceItemUse.GetIsPlaying() ) {
            g_VoiceItemUse.gameObject.SetActive( false );
        }
        if( g_VoiceSlip.gameObject.activeSelf && !g_VoiceSlip.GetIsPlaying() ) {
            g_VoiceSlip.gameObject.SetActive( false );
        }


        // The current level is applied before it is stepped, so each change takes effect one frame
        // later. At 2 per second it rises from 0 to 1 in about half a second; the rise is not
        // clamped, so 0.95 with deltaTime 0.1 becomes 1.15 and then stays there.
        if( g_ItemUseing.gameObject.activeSelf ) {
            // Second argument is g_bItemUseScale*0.5+1, e.g. a scale of 0.4 gives 1.2.
            g_ItemUseing.Set( g_fItemUseingVolume, g_bItemUseScale * 0.5f + 1.0f );
            if( g_bItemUseing ) {
                if( g_fItemUseingVolume < 1.0f ) {
                    g_fItemUseingVolume += deltaTime * 2.0f;
                }
            } else {
                // Fade-out example: 0.3 with deltaTime 0.1 becomes 0.1 and then -0.1, which stops
                // and deactivates the loop on that frame. The value is left as it is, so the next
                // PlayItemUseing starts from it.
                if( g_fItemUseingVolume > 0.0f ) {
                    g_fItemUseingVolume -= deltaTime * 2.0f;
                }
                if( g_fItemUseingVolume <= 0.0f ) {
                    g_ItemUseing.Stop();
                    g_ItemUseing.gameObject.SetActive( false );
                }
            }
        }

        // The charge loop follows the same fade rules. Its second Set argument is recomputed each
        // frame from GetChargeScale times 1.3, so a change in charge scale is picked up while it
        // plays.
        if( g_Charge.gameObject.activeSelf ) {
            g_Charge.Set( g_fChargeVolume, g_CharData.GetChargeScale() * g_fChargePitchScale );
            if( g_bChargeing ) {
                if( g_fChargeVolume < 1.0f ) {
                    g_fChargeVolume += deltaTime * 2.0f;
                }
            } else {
                if( g_fChargeVolume > 0.0f ) {
                    g_fChargeVolume -= deltaTime * 2.0f;
                }
                if( g_fChargeVolume <= 0.0f ) {
                    // Stop is called before deactivation. After this, PlayCharge is needed to hear
                    // the loop again.
                    g_Charge.Stop();
                    g_Charge.gameObject.SetActive( false );
                }
            }
        }
    }

    /// <summary>
    /// Unlike the other Play methods it never changes the object's active state, and Update never
    /// deactivates it. fVolume goes straight to PlayRandom, so PlayDodge's call uses 1.0.
    /// </summary>
    public void PlayFootsteps( float fVolume = 1.0f ) {
        if( g_Footsteps != null ) {
            g_Footsteps.PlayRandom( fVolume, 1.0f );
        }
    }

    public void PlaySwing() {
        if( g_Swing != null ) {
            // Activating first lets Update see the object as active, and Update deactivates it
            // again once GetIsPlaying turns false.
            g_Swing.gameObject.SetActive( true );
            g_Swing.PlayRandom( 1.0f, 1.0f );
        }
    }

    public void PlayJump() {
        if( g_Jump != null ) {
            g_Jump.gameObject.SetActive( true );
            g_Jump.PlayRandom( 1.0f, 1.0f );
        }
    }

    /// <summary>
    /// Also plays a full-volume footstep, whether or not the dodge object exists.
    /// </summary>
    public void PlayDodge() {
        if( g_Dodge != null ) {
            g_Dodge.gameObject.SetActive( true );
            g_Dodge.PlayRandom( 1.0f, 1.0f );
        }
        PlayFootsteps();
    }

    public void PlayBrakes() {
        if( g_Brakes != null ) {
            g_Brakes.gameObject.SetActive( true );
            g_Brakes.PlayRandom( 1.0f, 1.0f );
        }
    }

    public void PlayHitDown() {
        if( g_HitDown != null ) {
            g_HitDown.gameObject.SetActive( true );
            g_HitDown.PlayRandom( 1.0f, 1.0f );
        }
    }

    // 攻撃ヒットした敵にあてたもの
    public enum HitSoundType {
        /// <summary>
        /// Values run 0 to 3 and match the first argument PlayHit passes for each case.
        /// </summary>
        Soft = 0,
        Wall,
        Defense,
        Normal,
    }
    /// <summary>
    /// Each type chooses its own entry and volume: Soft 1.0, Wall 0.6, Defense and Normal 0.8. The
    /// third argument stays 1.0.
    /// </summary>
    public void PlayHit( HitSoundType Type ) {
        if( g_Hit != null ) {
            g_Hit.gameObject.SetActive( true );
            switch( Type ) {
                case HitSoundType.Soft:
                    g_Hit.Play( 0, 1.0f, 1.0f );
                    break;
                case HitSoundType.Wall:
                    g_Hit.Play( 1, 0.6f, 1.0f );
                    break;
                case HitSoundType.Defense:
                    g_Hit.Play( 2, 0.8f, 1.0f );
                    break;
                case HitSoundType.Normal:
                    g_Hit.Play( 3, 0.8f, 1.0f );
                    break;
            }
        }
    }
    /// <summary>
    /// Null, Ice, Fire and Lightning map to 0, 1, 2 and 3, all at full volume. A Magic value with
    /// no case here activates the object but starts nothing.
    /// </summary>
    public void PlayChargeHit( PlayerEffectPlay.Magic Type ) {
        if( g_ChargeHit != null ) {
            g_ChargeHit.gameObject.SetActive( true );
            switch( Type ) {
                case PlayerEffectPlay.Magic.Null:
                    g_ChargeHit.Play( 0, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Ice:
                    g_ChargeHit.Play( 1, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Fire:
                    g_ChargeHit.Play( 2, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Lightning:
                    g_ChargeHit.Play( 3, 1.0f, 1.0f );
                    break;
            }
        }
    }

    /// <summary>
    /// Same element-to-entry mapping as PlayChargeHit, on the charge-swing object.
    /// </summary>
    public void PlayChargeSwing( PlayerEffectPlay.Magic Type ) {
        if( g_ChargeSwing != null ) {
            g_ChargeSwing.gameObject.SetActive( true );
            switch( Type ) {
                case PlayerEffectPlay.Magic.Null:
                    g_ChargeSwing.Play( 0, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Ice:
                    g_ChargeSwing.Play( 1, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Fire:
                    g_ChargeSwing.Play( 2, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Lightning:
                    g_ChargeSwing.Play( 3, 1.0f, 1.0f );
                    break;
            }
        }
    }

    /// <summary>
    /// Each element has its own object. Null plays entry 0 while the other three pick at random.
    /// The null check is made per branch, so a missing object for one element does not affect the
    /// others.
    /// </summary>
    public void PlayShot( PlayerEffectPlay.Magic Type ) {
        switch( Type ) {
            case PlayerEffectPlay.Magic.Null:
                if( g_ShotNull != null ) {
                    g_ShotNull.gameObject.SetActive( true );
                    g_ShotNull.Play( 0, 1.0f, 1.0f );
                }
                break;
            case PlayerEffectPlay.Magic.Ice:
                if( g_ShotIce != null ) {
                    g_ShotIce.gameObject.SetActive( true );
                    g_ShotIce.PlayRandom( 1.0f, 1.0f );
                }
                break;
            case PlayerEffectPlay.Magic.Fire:
                if( g_ShotFire != null ) {
                    g_ShotFire.gameObject.SetActive( true );
                    g_ShotFire.PlayRandom( 1.0f, 1.0f );
                }
                break;
            case PlayerEffectPlay.Magic.Lightning:
                if( g_ShotLightning != null ) {
                    g_ShotLightning.gameObject.SetActive( true );
                    g_ShotLightning.PlayRandom( 1.0f, 1.0f );
                }
                break;
        }
    }

    /// <summary>
    /// Separate from PlayShot; always a random entry at full volume.
    /// </summary>
    public void PlayShotAir() {
        if( g_ShotAir != null ) {
            g_ShotAir.gameObject.SetActive( true );
            g_ShotAir.PlayRandom( 1.0f, 1.0f );
        }
    }

    /// <summary>
    /// Starts the loop at the current fade level, which is 0 on first use, and sets the flag even
    /// when g_Charge is null. Calling it while the loop runs calls Play again and turns a fade-out
    /// back into a fade-in.
    /// </summary>
    public void PlayCharge( PlayerEffectPlay.Magic Type ) {
        if( g_Charge != null ) {
            g_Charge.gameObject.SetActive( true );
            g_Charge.Play( 0, g_fChargeVolume, g_CharData.GetChargeScale() * g_fChargePitchScale );
        }
        g_bChargeing = true;
    }

    /// <summary>
    /// Only clears the flag. Update then fades the loop out, in about half a second from a level of
    /// 1, and stops and deactivates it.
    /// </summary>
    public void StopCharge() {
        g_bChargeing = false;
    }

    public void PlayChargeComplete() {
        if( g_ChargeComplete != null ) {
            g_ChargeComplete.gameObject.SetActive( true );
            g_ChargeComplete.Play( 0, 1.0f, 1.0f );
        }
    }

    /// <summary>
    /// Same element-to-entry mapping as PlayChargeHit, on the charge-shot object.
    /// </summary>
    public void PlayChargeShot( PlayerEffectPlay.Magic Type ) {
        if( g_ChargeShot != null ) {
            g_ChargeShot.gameObject.SetActive( true );
            switch( Type ) {
                case PlayerEffectPlay.Magic.Null:
                    g_ChargeShot.Play( 0, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Ice:
                    g_ChargeShot.Play( 1, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Fire:
                    g_ChargeShot.Play( 2, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Lightning:
                    g_ChargeShot.Play( 3, 1.0f, 1.0f );
                    break;
            }
        }
    }

    // アイテム使用中
    public void PlayItemUseing() {
        // Same pattern as PlayCharge: plays at the leftover fade level and sets g_bItemUseing so
        // Update fades in. The third argument starts at 1.0 and Update replaces it with the
        // scale-based value on the next unpaused frame.
        if( g_ItemUseing != null ) {
            g_ItemUseing.gameObject.SetActive( true );
            g_ItemUseing.Play( 0, g_fItemUseingVolume, 1.0f );
        }
        g_bItemUseing = true;
    }
    // アイテム使用中中止
    public void StopItemUseing() {
        // Clearing the flag starts the fade-out, and resetting the scale sets Set's second
        // argument back to 1.0 during that fade.
        g_bItemUseing = false;
        g_bItemUseScale = 0.0f;
    }
    /// <summary>
    /// Read on every unpaused frame while the loop is active. No range is enforced, e.g. 2 gives a
    /// second Set argument of 2.0.
    /// </summary>
    public void SetItemUseingScale( float fScale ) {
        g_bItemUseScale = fScale;
    }

    /// <summary>
    /// Uses entry 0 of the shared item object and resets the scale, but leaves g_bItemUseing set;
    /// only StopItemUseing starts the loop's fade-out.
    /// </summary>
    public void PlayItemUseComplete() {
        if( g_Item != null ) {
            g_Item.gameObject.SetActive( true );
            g_Item.Play( 0, 1.0f, 1.0f );
        }
        g_bItemUseScale = 0.0f;
    }

    /// <summary>
    /// g_Item is shared by four methods: entry 0 for completion, 1 for a pickup, 2 for an important
    /// pickup at 0.8 volume and 3 for a discard. All of them activate the same object.
    /// </summary>
    public void PlayItemGet() {
        if( g_Item != null ) {
            g_Item.gameObject.SetActive( true );
            g_Item.Play( 1, 1.0f, 1.0f );
        }
    }

    public void PlayItemDiscard() {
        if( g_Item != null ) {
            g_Item.gameObject.SetActive( true );
            g_Item.Play( 3, 1.0f, 1.0f );
        }
    }
    public void PlayItemGetImportant() {
        if( g_Item != null ) {
            g_Item.gameObject.SetActive( true );
            g_Item.Play( 2, 0.8f, 1.0f );
        }
    }

    /// <summary>
    /// Only 0 and 1 play. Any other i activates the object and starts nothing.
    /// </summary>
    public void PlayDead( int i ) {
        if( g_Dead != null ) {
            g_Dead.gameObject.SetActive( true );
            switch( i ) {
                case 0:
                    g_Dead.Play( 0, 1.0f, 1.0f );
                    break;
                case 1:
                    g_Dead.Play( 1, 1.0f, 1.0f );
                    break;
            }
        }
    }

    public void PlayPerfectDodge() {
        if( g_PerfectDodge != null ) {
            g_PerfectDodge.gameObject.SetActive( true );
            g_PerfectDodge.Play( 0, 1.0f, 1.0f );
        }
    }

    // ロックオン
    public void PlayAimLock() {
        if( g_AimLock != null ) {
            g_AimLock.gameObject.SetActive( true );
            g_AimLock.Play( 0, 1.0f, 1.0f );
        }
    }
    /// <summary>
    /// Shares the lock object with PlayAimLock and plays entry 1 instead of 0.
    /// </summary>
    public void PlayCancelAimLock() {
        if( g_AimLock != null ) {
            g_AimLock.gameObject.SetActive( true );
            g_AimLock.Play( 1, 1.0f, 1.0f );
        }
    }


    /// <summary>
    /// These two perspective-lock methods use g_PerspectiveLock without a null check, so InitData
    /// must have set it.
    /// </summary>
    public void PlayPerspectiveLock() {
        g_PerspectiveLock.gameObject.SetActive( true );
        g_PerspectiveLock.Play( 0, 1.0f, 1.0f );
    }

    public void PlayCancelPerspectiveLock() {
        g_PerspectiveLock.gameObject.SetActive( true );
        g_PerspectiveLock.Play( 1, 1.0f, 1.0f );
    }

    // ボイス
    public void PlayVoiceAttack01() {
        // Each voice line picks a random entry at full volume. The four attack and two jump
        // variants are separate objects, so the caller chooses which one plays.
        if( g_VoiceAttack01 != null ) {
            g_VoiceAttack01.gameObject.SetActive( true );
            g_VoiceAttack01.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceAttack02() {
        if( g_VoiceAttack02 != null ) {
            g_VoiceAttack02.gameObject.SetActive( true );
            g_VoiceAttack02.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceAttack03() {
        if( g_VoiceAttack03 != null ) {
            g_VoiceAttack03.gameObject.SetActive( true );
            g_VoiceAttack03.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceAttack04() {
        if( g_VoiceAttack04 != null ) {
            g_VoiceAttack04.gameObject.SetActive( true );
            g_VoiceAttack04.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceJump01() {
        if( g_VoiceJump01 != null ) {
            g_VoiceJump01.gameObject.SetActive( true );
            g_VoiceJump01.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceJump02() {
        if( g_VoiceJump02 != null ) {
            g_VoiceJump02.gameObject.SetActive( true );
            g_VoiceJump02.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceDamaged() {
        if( g_VoiceDamaged != null ) {
            g_VoiceDamaged.gameObject.SetActive( true );
            g_VoiceDamaged.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceDamagedFly() {
        if( g_VoiceDamagedFly != null ) {
            g_VoiceDamagedFly.gameObject.SetActive( true );
            g_VoiceDamagedFly.PlayRandom( 1.0f, 1.0f );
        }
    }
    /// <summary>
    /// Same element-to-entry mapping as PlayChargeShot, on the voice object.
    /// </summary>
    public void PlayVoiceChargeShot( PlayerEffectPlay.Magic Type ) {
        if( g_VoiceChargeShot != null ) {
            g_VoiceChargeShot.gameObject.SetActive( true );
            switch( Type ) {
                case PlayerEffectPlay.Magic.Null:
                    g_VoiceChargeShot.Play( 0, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Ice:
                    g_VoiceChargeShot.Play( 1, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Fire:
                    g_VoiceChargeShot.Play( 2, 1.0f, 1.0f );
                    break;
                case PlayerEffectPlay.Magic.Lightning:
                    g_VoiceChargeShot.Play( 3, 1.0f, 1.0f );
                    break;
            }
        }
    }
    public void PlayVoiceItemUse() {
        if( g_VoiceItemUse != null ) {
            g_VoiceItemUse.gameObject.SetActive( true );
            g_VoiceItemUse.PlayRandom( 1.0f, 1.0f );
        }
    }
    public void PlayVoiceSlip() {
        if( g_VoiceSlip != null ) {
            g_VoiceSlip.gameObject.SetActive( true );
            g_VoiceSlip.PlayRandom( 1.0f, 1.0f );
        }
    }

    //-------------
    // その他情報設定

    // オブジェクトのi倍でスピードへの影響
    public void SetTimeScale( float fTimeScale ) {

        // Forwards the factor to the 23 non-voice effects only, so the voice objects keep whatever
        // scale they had. Every handle is called without a null check, so this must come after
        // InitData.
        g_Footsteps.SetTimeScale( fTimeScale );
        g_Swing.SetTimeScale( fTimeScale );
        g_Jump.SetTimeScale( fTimeScale );
        g_Dodge.SetTimeScale( fTimeScale );
        g_Brakes.SetTimeScale( fTimeScale );
        g_HitDown.SetTimeScale( fTimeScale );
        g_Hit.SetTimeScale( fTimeScale );
        g_ChargeHit.SetTimeScale( fTimeScale );
        g_ChargeSwing.SetTimeScale( fTimeScale );
        g_ShotNull.SetTimeScale( fTimeScale );
        g_ShotIce.SetTimeScale( fTimeScale );
        g_ShotFire.SetTimeScale( fTimeScale );
        g_ShotLightning.SetTimeScale( fTimeScale );
        g_ShotAir.SetTimeScale( fTimeScale );
        g_Charge.SetTimeScale( fTimeScale );
        g_ChargeComplete.SetTimeScale( fTimeScale );
        g_ChargeShot.SetTimeScale( fTimeScale );
        g_ItemUseing.SetTimeScale( fTimeScale );
        g_Item.SetTimeScale( fTimeScale );
        g_Dead.SetTimeScale( fTimeScale );
        g_PerfectDodge.SetTimeScale( fTimeScale );
        g_AimLock.SetTimeScale( fTimeScale );
        g_PerspectiveLock.SetTimeScale( fTimeScale );
    }
};
