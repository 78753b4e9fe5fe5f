/*
 * Plays the game's audio through three AudioSources that Awake adds to this object: background
 * music, overlapping one-shot effects, and one looping sound. Clips load by AudioType name from
 * Resources/Audio. Each frame, Update copies SaveData's mute flags onto the sources.
 */
using UnityEngine;

/// <summary>
/// 声音：背景音乐、音效和循环的匹配音，按SaveData.MuteBgm/MuteEffect静音
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    private AudioSource bgm;
    private AudioSource effect;
    private AudioSource loop;

    void Awake()
    {
        bgm = gameObject.AddComponent<AudioSource>();
        effect = gameObject.AddComponent<AudioSource>();
        loop = gameObject.AddComponent<AudioSource>();
        // Applies the saved mute state at once, so no sound plays unmuted before the first Update.
        Update();
    }

    void Update()
    {
        bgm.mute = SaveData.Instance.MuteBgm;
        effect.mute = loop.mute = SaveData.Instance.MuteEffect;
    }

    AudioClip Clip(AudioType type)
    {
        // ToString gives the member name, e.g. AudioType.Click loads Resources/Audio/Click.
        return Resources.Load<AudioClip>("Audio/" + type);
    }

    /// <summary>
    /// 换背景音乐
    /// </summary>
    public void ChangeBgm(AudioType type, bool isLoop)
    {
        bgm.clip = Clip(type);
        bgm.loop = isLoop;
        bgm.Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    public void PlaySound(AudioType type, AudioSource source = null)
    {
        effect.PlayOneShot(Clip(type));
    }

    /// <summary>
    /// 播放音效；isLoop时在循环音源上以volume循环播放，直到StopMusicPlay
    /// </summary>
    public void AudioPlay(AudioType type, bool isLoop = false, float volume = 1)
    {
        if (!isLoop)
        {
            PlaySound(type);
            return;
        }
        // Only one loop plays at a time, so a new looping call replaces the current clip.
        loop.clip = Clip(type);
        loop.loop = true;
        loop.volume = volume;
        loop.Play();
    }

    /// <summary>
    /// 停止循环音
    /// </summary>
    public void StopMusicPlay()
    {
        loop.Stop();
    }

    /// <summary>
    /// 得score分的声音
    /// </summary>
    public AudioType PlaySoundByNum(int score)
    {
        // Enum arithmetic: score 3 gives Score1 + 2 = Score3. Only scores 1 to 10 land on a named
        // member.
        return AudioType.Score1 + score - 1;
    }
}
