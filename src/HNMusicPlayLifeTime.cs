/*
 * Runs one pooled sound emitter. Play configures and starts its AudioSource, then a coroutine
 * polls each frame until the clip has ended and is not paused. It then returns the object to the
 * HNGamePoolManager pool, or destroys it when no pool is available. StopMusic ends it at once
 * through RecoveryAhead.
 */
using UnityEngine;
using System.Collections;
using Tools;
public class HNMusicPlayLifeTime : MonoBehaviour
{
    public AudioSource Audio;
    public string AudioName;
    public bool IsPlaying;
    public bool IsPause;

    IEnumerator ListForAudioStop()
    {
        // Gives the source one frame after Play before isPlaying is first read.
        yield return null;
        while (Audio.isPlaying)
        {
            yield return null;
        }
        // A paused source reports isPlaying false, so this loop keeps the emitter alive until
        // ContinueMusic clears IsPause.
        while (IsPause)
        {
            yield return null;
            if (!IsPause)
            {
                // Resumed: skip a frame after Play, then wait for the clip to end or pause again.
                yield return null;
                while (Audio.isPlaying)
                {
                    yield return null;
                }
            }
        }
        IsPlaying = false;
        if (Tools.HNBehaviourSingleton<HNGamePoolManager>.Instance == null || Tools.HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool() == null)
        {
            Destroy(gameObject);
        }
        else
        {
            Tools.HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Despawn(transform);
        }
    }



    //开始监听声音的状态 回收到工厂去
    public void StartRecoveryListen()
    {
        // Started by name so that RecoveryAhead can stop it with StopCoroutine using the same
        // name.
        StartCoroutine("ListForAudioStop");
    }
    //提前回收
    public void RecoveryAhead()
    {
        StopCoroutine("ListForAudioStop");
        IsPlaying = false;
        IsPause = false;
        Tools.HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Despawn(transform);
    }

    //播放
    public void Play(AudioClip clip, float volume, float pitch,float vol = 0,bool loop = false)
    {
        Audio.clip = clip;
        if (vol != 0)
        {
            // vol scales volume: vol 0.5 with volume 0.8 gives 0.4, and zero means no scaling.
            Audio.volume = vol * volume;
        }
        else
        {
            Audio.volume = volume;
        }
        Audio.pitch = pitch;
        AudioName = clip.name;
        // A looping source keeps playing, so it is recovered only through StopMusic.
        Audio.loop = loop;
        Audio.Play();
        IsPlaying = true;
        IsPause = false;
        StartRecoveryListen();
    }
    //暂停
    public void PauseMusic()
    {
        IsPause = true;
        Audio.Pause();
    }
    //停止
    public void StopMusic()
    { 
        Audio.Stop();
        RecoveryAhead();
    }
    //接着播放
    public void ContinueMusic()
    {
        if (IsPause == true)
        {
            Audio.Play();
            IsPause = false;
        }
    }
}
