/*
 * Plays a music track as an intro clip followed by a looping clip, fading in on start and fading
 * out on stop. InitData must run first to fetch the AudioSource. PlayBGM and StopBGM only set
 * flags and the clip, while Update switches clips and applies the fades each frame.
 */
using UnityEngine;

public class BGM : MonoBehaviour {
    public AudioClip Begin;
    public AudioClip Loop;

    private AudioSource g_AS;

    private bool g_bPlay; // 播放否
    private float g_fOriginalVolume; // 原本音量
    private float g_fVolume; // 設定音量

    private bool g_bStop; // 停止否

    public float g_fPlayFadeIn; // 播放淡入時間
    private const float g_fStopFadeOut = 5f; // 停止淡出時間
    // Use this for initialization
    void Start () {
	}

    public void InitData()
    {
        g_AS = GetComponent<AudioSource>();
        g_AS.clip = Begin;
        g_AS.loop = false;
        g_fOriginalVolume = g_AS.volume;
        g_fVolume = 0f;
        g_bPlay = false;
        g_AS.Stop();
    }

    // Update is called once per frame
    void Update () {
        float fDeltaTime = Time.deltaTime;
        // When the non-looping intro ends, the source switches to Loop and repeats it; with no
        // Loop clip, Begin itself repeats.
        if (g_bPlay && !g_AS.loop && !g_AS.isPlaying)
        {
            g_AS.loop = true;
            if (Loop != null)
            {
                g_AS.clip = Loop;
            }
            g_AS.Play();
        }

        if (g_bPlay && !g_bStop && g_AS.isPlaying)
        {
            if (g_fVolume < 1f)
            {
                if (g_fPlayFadeIn > 0f)
                {
                    // Each frame adds deltaTime divided by the fade time: with g_fPlayFadeIn at 2,
                    // the factor reaches 1 after 2 seconds, after which volume is no longer
                    // rewritten.
                    g_fVolume += fDeltaTime / g_fPlayFadeIn;
                }
                else
                {
                    g_fVolume = 1f;
                }

                g_AS.volume = g_fVolume * g_fOriginalVolume * Config.GetAudioBGM() * Config.GetAudioAll();
            }
        }
        else if (g_bStop && g_AS.isPlaying)
        {
            // The check comes before the decrement, so the factor dips just below zero for one
            // frame before the source stops, about 5 seconds after full volume.
            if (g_fVolume <= 0f)
            {
                g_AS.Stop();
                g_bPlay = false;
            }
            g_fVolume -= fDeltaTime / g_fStopFadeOut;
            g_AS.volume = g_fVolume * g_fOriginalVolume * Config.GetAudioBGM() * Config.GetAudioAll();
        }
    }

    // 播放音樂
    public void PlayBGM()
    {
        // Calling play during a fade-out cancels the stop, and the fade-in raises the volume from
        // its current level without restarting the clip.
        if (g_bStop && g_bPlay)
        {
            g_bStop = false;
        }
        if (g_bPlay)
        {
            return;
        }

        g_AS.clip = Begin;
        g_AS.loop = false;
        g_AS.volume = (g_fVolume = 0f) * g_fOriginalVolume * Config.GetAudioBGM() * Config.GetAudioAll();
        g_AS.Play();

        g_bPlay = true;
        g_bStop = false;
    }

    // 停止音樂
    public void StopBGM()
    {
        if (g_bStop)
        {
            return;
        }

        g_bStop = true;
    }

    /// <summary>
    /// Reapplies the current fade factor against the BGM and overall config volumes, because Update
    /// stops writing the volume once the fade-in is complete.
    /// </summary>
    public void ReSetVolume()//主角重生時重置聲音
    {
        g_AS.volume = g_fVolume * g_fOriginalVolume * Config.GetAudioBGM() * Config.GetAudioAll();
    }
}
