/*
 * Plays voice messages by server id. A cached AudioClip plays at once. Otherwise the clip is
 * fetched by HTTP post, its Base64 text is decoded and zlib-decompressed, and its 16-bit samples
 * are turned into a mono clip, which is cached and played if it is still the current id. While a
 * clip plays, game music and background music are paused; a timed Invoke resumes them after the
 * clip's length and calls the finish callback with currentID. A new request stops the running clip
 * and fires the old callback before replacing it, and the cache drops its oldest entries past
 * maxCacheRecordCount.
 */
using Tools;
using UnityEngine;
using System.Collections.Generic;
using System;
using ClientPlat;
using DataCacheSys;
using System.Linq;

public class VoiceChatPlayer : HNBehaviourSingleton<VoiceChatPlayer>
{
    /// <summary>
    /// Callback for the clip now playing; it gets currentID when playback ends or when a new
    /// request cuts it off.
    /// </summary>
    CallBackArg<int> onFinishCallback;
    AudioSource audio;
    public AudioSource Audio{get{return audio;}set{audio = value;}}

    /// <summary>
    /// 存放缓存的语音
    /// </summary>
    public Dictionary<int, AudioClip> voiceClipsCache = new Dictionary<int, AudioClip>();
    //最远播放时间
    List<int> keyList = new List<int>();

    //当前播放的语音ID
    public int currentID = 0;
	void Awake () 
    {
        // Every PlayVoice call uses this source; the Audio setter can replace it.
        audio = gameObject.AddComponent<AudioSource>();
	}
	
	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
    /// <summary>
    /// This public overload has an empty body; the private PlayVoice(AudioClip) does the playing.
    /// </summary>
    public void PlayVoice()
    {

    }

    void ContinueAllMusic()
    {
        HNAudioManager.Instance.ContinueMusic();
        HNAudioManager.Instance.Continuebgm();
        if (onFinishCallback != null)
        {
            onFinishCallback(currentID);
        }
    }
    void PlayVoice(AudioClip clip)
    {
        audio.clip = clip;
        audio.loop = false;
        audio.volume = 1f;
        // Music is paused before Play and resumed by ContinueAllMusic after clip.length seconds, a
        // delay Invoke counts in scaled game time.
        HNAudioManager.Instance.PauseMusic();
        HNAudioManager.Instance.Pausebgm();
        audio.Play();
        Invoke("ContinueAllMusic", clip.length);
    }
        
    /// <summary>
    /// base64转AudioClip
    /// </summary>
    AudioClip Base64ToClip(byte[] data, string name)
    {
        AudioClip audClip = null;
        // Null or empty input returns null without building a clip.
        if (data == null || data.Length == 0)
        {
            Debug.Log("语音数据为空");
            return null;
        }

        List<short> list = new List<short>();
        var bytelist = HNNetToolKit.Instance.BytesToStructArray(data, typeof(short));
        for (int i = 0; i < bytelist.Count; i++)
        {
            short temp = (short)bytelist[i];
            list.Add(temp);
        }
        short[] intArr = list.ToArray();
        float[] floatArr = new float[intArr.Length];
        int rescaleFactor = VoiceChatSetting.rescaleFactor;
        for (int i = 0; i < intArr.Length; i++)
        {
            // Example: 16383 / 32767 gives about 0.49997, which brings samples back into the -1..1
            // range the recorder scaled them from.
            floatArr[i] = intArr[i] / (float)rescaleFactor;
        }
        // One channel at VoiceChatSetting.frequency, not streamed; the sample count divided by
        // 44100 is the clip length that PlayVoice uses for the resume delay.
        audClip = AudioClip.Create(name, intArr.Length, 1, VoiceChatSetting.frequency, false);
        audClip.SetData(floatArr, 0);
        return audClip;
    }


    void DownLoadCallback(HNHttpDwon down)
    {
        string jsonStr = down.GetResponseText();
        try
        {
            // Any response text that contains "status" after its first character counts as a
            // failed download and only shows a tip.
            if (jsonStr.IndexOf("status") > 0)
            {
                TextTip.Instance.ShowTip("下载失败!");
                return;
            }
            Dictionary<string, object> dic = MiniJSON.HNJson.Deserialize(jsonStr) as Dictionary<string, object>;
            List<object> info = dic["info"] as List<object>;
            // Only the first entry of info is used; its ID becomes the cache key and decides
            // whether the clip plays.
            Dictionary<string, object> voiceInfo = info[0] as Dictionary<string, object>;
            int voiceID = int.Parse(voiceInfo["ID"].ToString());
            string uid = voiceInfo["UserID"].ToString();
			string value = (string)voiceInfo["Audio"];
			// The Audio field holds Base64 of zlib-compressed 16-bit samples, the same form
			// VoiceChatRecord uploads.
			byte[] nwe = System.Convert.FromBase64String(value);
			byte[] nwe1 = VoiceUtils.ZlibDecompress(nwe,nwe.Length);
			AudioClip clip = Base64ToClip(nwe1, "playRecordClip" + voiceID);
            AddVoiceClip(voiceID, clip);
            Debug.LogError("下载完成，开始播放语音");
            // currentID may have changed while this download ran; in that case the clip is cached
            // but not played.
            if (voiceID == currentID)
            {
                PlayVoice(clip);
            }
        }
        catch (Exception ex)
        {
            // Errors from JSON lookups, parsing or decoding end here and are only logged.
            HNLogger.Log(ex.Message + "/n/n" + ex.StackTrace);
        }
    }
    /// <summary>
    /// 播放语音信息
    /// </summary>
    ///<param name="id">服务器保存id</param>
    public void DownLoadVoiceAndPlay(int id, CallBackArg<int> finishCallback = null)
    {
        // Interrupting a clip cancels the pending resume and reports the old id to the old
        // callback before both are replaced.
        if(audio.isPlaying)
        {
            audio.Stop();
            CancelInvoke("ContinueAllMusic");
            if (onFinishCallback != null)
            {
                onFinishCallback(currentID);
            }
        }
        onFinishCallback = finishCallback;
        currentID = id;
        if(voiceClipsCache.ContainsKey(id))
        {
            PlayVoice(voiceClipsCache[id]);
            return;
        }
        // The callback is routed through Loom.DispatchToMainThread, so DownLoadCallback runs on
        // the main thread.
        HNHttpDwon plost = HNHttpDwon.DoPost(WebConfig.Instance.GetUpLoadImageURL(), (down) =>
        {
            Loom.DispatchToMainThread(() =>
            {
                DownLoadCallback(down);
            });
        });
        if (plost == null)
        {
            return;
        }

        // The server finds the clip by the action and id fields.
        plost.AddPostParam("action", "GetAudio");
        plost.AddPostParam("id", id.ToString());
        plost.StartDown();
    }
    /// <summary>
    /// 添加语音数据缓存
    /// </summary>
    /// <param name="clip"></param>
    public void AddVoiceClip(int id, AudioClip clip)
    {
        // A duplicate id is ignored, so the existing clip and its place in the eviction order stay
        // unchanged.
        if(!voiceClipsCache.ContainsKey(id))
        {
            voiceClipsCache.Add(id, clip);
            keyList.Add(id);
            // Eviction follows insertion order, not last use: with a limit of 20, adding the 21st
            // id removes keyList[0].
            if(voiceClipsCache.Count > VoiceChatSetting.maxCacheRecordCount)
            {
                if(keyList.Count > 0)
                {
                    int minKey = keyList[0];
                    if (voiceClipsCache.ContainsKey(minKey))
                    voiceClipsCache.Remove(minKey);
                    keyList.RemoveAt(0);
                }
            }
        }
    }
}
