using UnityEngine;

/// <summary>
/// Plays one-shot clips on temporary GameObjects. The volume fields are not applied by these
/// methods.
/// </summary>
public class AudioManager : MonoBehaviour 
{
    //背景音乐
    public float BackMusicVolume = 1.0f;

    //音效音量
    public float EffectSoundVolume = 1.0f;

    /// <summary>
    /// 游戏内播放音效的公用接口
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="emitter"></param>
    /// <returns></returns>
    public AudioSource Play( AudioClip clip, Transform emitter )
    {
		return Play( clip, emitter, 1.0f, 1.0f );
    }

    /// <summary>
    /// 游戏内播放音效的公用接口
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="emitter"></param>
    /// <param name="volume">音量</param>
    /// <returns></returns>
    public AudioSource Play( AudioClip clip, Transform emitter, float volume )
    {
		return Play( clip, emitter, volume, 1.0f );
    }

    /// <summary>
    /// 游戏内播放音效的公用接口
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="emitter"></param>
    /// <param name="volume">音量</param>
    /// <param name="pitch">频率，适当改变声音</param>
    /// <returns></returns>
    public AudioSource Play( AudioClip clip, Transform emitter, float volume, float pitch )
    {
        // Parenting to the emitter makes the sound follow it, and destroying the emitter also ends
        // the sound.
        GameObject go = new GameObject( "Audio: " + clip.name );
        go.transform.position = emitter.position;
        go.transform.parent = emitter;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        // The object is destroyed after clip.length seconds. A pitch below 1 plays longer than
        // that, so the end is cut off.
        GameObject.Destroy( go, clip.length );
        return source;
    }


    /// <summary>
    /// 游戏内播放音效的公用接口
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="point"></param>
    /// <returns></returns>
    public AudioSource Play( AudioClip clip, Vector3 point )
    {
        return Play( clip, point, 1.0f, 1.0f );
    }

    /// <summary>
    /// 游戏内播放音效的公用接口
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="point"></param>
    /// <param name="volume">音量</param>
    /// <returns></returns>
    public AudioSource Play( AudioClip clip, Vector3 point, float volume )
    {
        return Play( clip, point, volume, 1.0f );
    }

    /// <summary>
    /// 游戏内播放音效的公用接口
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="point"></param>
    /// <param name="volume">音量</param>
    /// <param name="pitch">频率，适当改变声音</param>
    /// <returns></returns>
    public AudioSource Play( AudioClip clip, Vector3 point, float volume, float pitch )
    {
        // This object has no parent and stays at the given point until destroyed.
        GameObject go = new GameObject( "Audio: " + clip.name );
        go.transform.position = point;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        GameObject.Destroy( go, clip.length );
        return source;
    }

}
