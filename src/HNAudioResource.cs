/*
 * Looks up audio clips by name in the hall/audioclip resource cache and hands them to the
 * HNAudioManager singleton, logging an error and playing nothing when a name is not found.
 */
using UnityEngine;
using Tools;
//手机游戏资源模块
public class HNAudioResource : HNSingleton<HNAudioResource>
{
    public AudioClip LoadSound(string name)
    {
        AudioClip cl = ResourceCacheManager.Instance.GetAudio(name, "hall/audioclip");
        return cl;
    }

    public void PlayBackground(string clipname)
    {
        AudioClip cl = LoadSound(clipname);
        if (cl == null)
        {
            HNLogger.ErrorInfo("on find AudioClip:" + clipname);
            return;
        }
        Tools.HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(cl);
    }

    public void Play(string clipname)
    {
        AudioClip cl = LoadSound(clipname);
        if (cl == null)
        {
            HNLogger.ErrorInfo("on find AudioClip:" + clipname);
            return;
        }
        // Uses the default effect settings: no loop, at SoundVolume.
        Tools.HNBehaviourSingleton<HNAudioManager>.Instance.Play(cl);
    }

    public void PlayUISelect()
    {
        Play("Button");
    }

    public void PlayUIFail()
    {
        Play("ui_btn_select_fail");
    }
}
