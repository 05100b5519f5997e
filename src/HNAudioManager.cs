/*
 * Plays game audio through two paths. Background music uses one persistent AudioSource on the
 * manager's own object. Sound effects use pooled emitters that live only while their clip plays.
 * Awake loads the saved volumes and builds a musicplay template carrying an AudioSource and an
 * HNMusicPlayLifeTime; every effect spawns a copy of that template from the HNGamePoolManager
 * pool, and the copy despawns itself once its clip ends. The stop, pause, resume and volume
 * methods reach live effects by walking the pool's spawned list for the template, so they only see
 * sounds started through Play. Awake must have run before any effect call, since spawning needs
 * musicplay.
 */
using UnityEngine;
using System.Collections.Generic;
using Tools;
using System.Collections;
public class HNAudioManager : HNBehaviourSingleton<HNAudioManager>
{
    /// <summary>
    /// Template object handed to the pool as the prefab, and also the key used to look up its
    /// prefab pool; created in Awake and kept across scene loads.
    /// </summary>
    public GameObject musicplay;
    AudioSource BackgroundAudio;      //背景音乐播放器 
    public float BackgroundVolume = 1.0f;     //背景音乐音量      
    public float SoundVolume = 1.0f;     //音效音量 
    public void Awake()
    {
        HNLogger.Log("音乐组件初始化", "AudioManager", "Start");
        // Reuses an AudioSource already on this object for background music, adding one only when
        // none exists.
        BackgroundAudio = GetComponent<AudioSource>();
        if (BackgroundAudio == null)
        {
            BackgroundAudio = gameObject.AddComponent<AudioSource>();
        }
        DontDestroyOnLoad(this);
        // The saved volumes replace the 1.0 field defaults before any sound plays.
        BackgroundVolume = HNDataSave.Instance.GetFloat("bgVolume");
        SoundVolume = HNDataSave.Instance.GetFloat("SoundVolume");
        CreatMusicPlay();
    }

    void CreatMusicPlay()
    {
        musicplay = new GameObject("musicplay");
        AudioSource aud = musicplay.AddComponent<AudioSource>();
        var hn = musicplay.AddComponent<HNMusicPlayLifeTime>();
        hn.Audio = aud;
        DontDestroyOnLoad(musicplay);
        // The AudioListener goes on the manager's own object, not on the template, so spawned
        // copies do not carry one.
        gameObject.AddComponent<AudioListener>();
    }     

    #region
    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="clip"></param>
    public void Play(AudioClip clip, bool loop = false, float vol = 0)
    {
        if (clip == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return;
        }
        // Effects get SoundVolume as the base volume and vol as an optional multiplier: with
        // SoundVolume 0.8 and vol 0.5 the source plays at 0.4, while vol 0 leaves it at 0.8.
        Play(clip, SoundVolume, 1.0f, vol, loop);
    }

    /// <summary>
    /// 延迟播放
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="waittingtime"></param>
    /// <returns></returns>
    public IEnumerator Play(AudioClip clip, float waittingtime)
    {
        // The iterator only runs when started as a coroutine, as PlayWait does; calling it
        // directly just builds the enumerator.
        yield return new WaitForSeconds(waittingtime);
        Play(clip, false, 0);
    }

    /// <summary>
    /// 延迟播放
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="waittingtime"></param>
    public void PlayWait(AudioClip clip, float waittingtime) 
    {
        StartCoroutine(Play(clip, waittingtime));
    }

    /// <summary>
    /// 序列播放
    /// </summary>
    /// <param name="Sequences"></param>
    public void PlaySequence(AudioClip[] Sequences)
    {
        if (Sequences == null)
        {
            return;
        }
        // The coroutine runs on this manager, so the sequence halts if this object is deactivated
        // or destroyed.
        StartCoroutine(PlayList(Sequences));
    }

    IEnumerator PlayList(AudioClip[] list)
    {
        for (int i = 0; i < list.Length; i++)
        {
            AudioClip clip = list[i];
            if (clip == null)
            {
                continue;
            }
            // Each clip holds the sequence for its own length plus 0.03 seconds, so a 2.0 second
            // clip delays the next by 2.03 seconds; null entries are skipped with no wait.
            float waitSecond = clip.length;
            Play(clip, false, 0);
            yield return new WaitForSeconds(waitSecond + 0.03f);
        }
    }

    public void Play(AudioClip clip, Transform emitter)
    {
        if (clip == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return;
        }
        // The positional overloads pass a fixed volume of 1.0 rather than SoundVolume.
        Play(clip, emitter, 1.0f, 1.0f);
    }

    public void Play(AudioClip clip, Vector3 point)
    {
        if (clip == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return;
        }
        Play(clip, point, 1.0f, 1.0f);
    }

    public void Play(AudioClip clip, Transform emitter, float volume)
    {
        if (clip == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return;
        }
        Play(clip, emitter, volume, 1.0f);
    }

    public void Play(AudioClip clip, Vector3 point, float volume)
    {
        if (clip == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return;
        }
        Play(clip, point, volume, 1.0f);
    }

    public void Play(AudioClip clip, Vector3 point, float volume, float pitch)
    {
        // Null only when clip is null, which is reported below.
        var hn = Play(clip, volume, pitch);
        if (hn == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return;
        }
        //播放  
        hn.transform.position = point;
        // Clearing the parent keeps the sound at the world point instead of following whatever the
        // pooled object was attached to.
        hn.transform.parent = null;
    }

    public void Play(AudioClip clip, Transform emitter, float volume, float pitch)
    {
        if (clip == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return;
        }
        //播放
        var hn = Play(clip, volume, pitch);
        hn.transform.position = emitter.position;
        // Parenting to the emitter makes the sound follow it as it moves.
        hn.transform.parent = emitter;
    }

    /// <summary>
    /// 添加声音
    /// </summary>
    /// <param name="clip"></param>
    /// <param name="volume"></param>
    /// <param name="pitch"></param>
    public HNMusicPlayLifeTime Play(AudioClip clip, float volume, float pitch, float vol = 0, bool loop = false)
    {
        if (clip == null)
        {
            HNLogger.Log("AudioClip is null", "AudioManager", null);
            return null;
        }
        // Spawns a copy of the musicplay template; the copy's Play starts a coroutine that
        // despawns it when the clip finishes, so a looping clip stays spawned until stopped.
        var emitter = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Spawn(musicplay.transform);
        var hn = emitter.gameObject.GetComponent<HNMusicPlayLifeTime>();
        hn.Play(clip, volume, pitch, vol, loop);
        //播放  
        return hn;
    }

    /// <summary>
    /// 全部停止
    /// </summary>
    public void StopAllMusic()
    {
        var MP = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().GetPrefabPool(musicplay);
        if (MP == null)
        {
            return;
        }
        // StopMusic despawns each item through RecoveryAhead. Indexing backward keeps entries
        // from being skipped if the pool removes them from spawned.
        for (int i = MP.spawned.Count - 1; i >= 0; i--)
        {
            Transform obj = MP.spawned[i];
            var hn = obj.gameObject.GetComponent<HNMusicPlayLifeTime>();
            hn.StopMusic();
        }
    }

    /// <summary>
    /// 根据音乐名称停止
    /// </summary>
    /// <param name="musicname"></param>
    public void StopMusic(string musicname)
    {
        var MP = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().GetPrefabPool(musicplay);
        if (MP == null)
        {
            return;
        }
        // Matches the AudioName field (the clip's name) set by HNMusicPlayLifeTime.Play.
        List<Transform> findresult = MP.spawned.FindAll((obj) =>
            {
                HNMusicPlayLifeTime Hm = obj.gameObject.GetComponent<HNMusicPlayLifeTime>();
                if (musicname == Hm.AudioName)
                {
                    return true;
                }
                return false;
            }
        );
        // Walks the FindAll result, a separate list, so despawning inside StopMusic does not shift
        // this loop.
        for (int i = 0; i < findresult.Count; i++)
        {
            Transform obj = findresult[i];
            var hn = obj.gameObject.GetComponent<HNMusicPlayLifeTime>();
            hn.StopMusic();
        }
    }

    public void ChangeSoundAll(float soundv)
    {
        var MP = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().GetPrefabPool(musicplay);
        if (MP == null)
        {
            return;
        }
        for (int i = 0; i < MP.spawned.Count; i++)
        {
            Transform obj = MP.spawned[i];
            var hn = obj.gameObject.GetComponent<HNMusicPlayLifeTime>();
            // Sets the volume to soundv exactly, so a vol multiplier given at Play time is not
            // kept, and positional sounds started at 1.0 also change to soundv.
            hn.Audio.volume = soundv;
        }
    }

    /// <summary>
    /// 全部暂停
    /// </summary>
    public void PauseMusic()
    {
        var MP = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().GetPrefabPool(musicplay);
        if (MP == null)
        {
            return;
        }
        for (int i = 0; i < MP.spawned.Count; i++)
        {
            Transform obj = MP.spawned[i];
            var hn = obj.gameObject.GetComponent<HNMusicPlayLifeTime>();
            // Marks each emitter paused so its recovery coroutine keeps waiting instead of
            // despawning the paused source.
            hn.PauseMusic();
        }
    }

    /// <summary>
    /// 接着播放
    /// </summary>
    public void ContinueMusic()
    {
        var MP = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().GetPrefabPool(musicplay);
        if (MP == null)
        {
            return;
        }
        for (int i = 0; i < MP.spawned.Count; i++)
        {
            Transform obj = MP.spawned[i];
            var hn = obj.gameObject.GetComponent<HNMusicPlayLifeTime>();
            // Only emitters that were paused resume; the others are left as they are.
            hn.ContinueMusic();
        }
    }
    #endregion
    #region 背景音乐播放
    public void PlayBackground(AudioClip ac)
    {
        // Stopping first means the new clip always starts from its beginning.
        BackgroundAudio.Stop();
        if (ac == null)
        {
            // A null clip is only logged; the method goes on and assigns it anyway.
            HNLogger.Log("AudioClip is null", "AudioManager", "PlayBackground");
        }
        BackgroundAudio.clip = ac;
        //播放  
        BackgroundAudio.volume = BackgroundVolume;
        BackgroundAudio.pitch = 1.0f;
        BackgroundAudio.loop = true;
        BackgroundAudio.Play();
    }

    public void Pausebgm()
    {
        BackgroundAudio.Pause();
    }
    public void Continuebgm()
    {
        BackgroundAudio.Play();
    }

    //背景 
    public void SetBackgroundVolume(float volume)
    {
        BackgroundVolume = volume;
        // Persisted under bgVolume, the key Awake reads back.
        HNDataSave.Instance.SetFloat("bgVolume", volume);
        BackgroundAudio.volume = BackgroundVolume;
    }
    #endregion

    #region 音效
    //音效 
    public void SetSoundVolume(float volume)
    {
        SoundVolume = volume;
        // Also pushes the new value onto every live effect through ChangeSoundAll.
        HNDataSave.Instance.SetFloat("SoundVolume", volume);
        ChangeSoundAll(SoundVolume);
    }

	#endregion
}
