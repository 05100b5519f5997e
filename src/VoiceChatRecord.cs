/*
 * Records one microphone take of up to VoiceChatSetting.recordTime seconds and pauses game and
 * background music while it runs. On stop, the take is trimmed to the captured samples, converted
 * to 16-bit bytes, zlib-compressed and uploaded as Base64. A copy of the samples, cacheClip, rides
 * along with the request and goes into VoiceChatPlayer's cache under the id the server returns;
 * RoomSocket then announces that id and the user. The recording flag, set by StartRecord and
 * cleared by StopRecord or CancelRecord, guards all three, and Update stops a take at the time
 * limit after calling the optional force callback.
 */
using UnityEngine;
using System;
using Tools;
using System.Collections.Generic;
using ShareData;
using ClientPlat;
using DataCacheSys;
using MiniJSON;

/// <summary>
/// 语音录制
/// </summary>
public class VoiceChatRecord :  HNBehaviourSingleton<VoiceChatRecord>
{
    int deviceCount;
    /// <summary>
    /// Kept apart from Microphone.IsRecording, so it stays true until StopRecord or CancelRecord
    /// even after the clip reaches its end.
    /// </summary>
    bool recording;
    AudioSource audioSource;
    //录音剪辑
    AudioClip clip;
    /// <summary>
    /// Copy of the trimmed take, made in ClipToByteArr and attached to the upload as extParam.
    /// </summary>
    AudioClip cacheClip;
    CallBack forceCallback;
    void Awake()
    {
        Application.RequestUserAuthorization(UserAuthorization.Microphone);
        deviceCount = Microphone.devices.Length;
        if (deviceCount == 0)
        {
            Debug.LogError("找不到麦克风设备！！");
        }
        audioSource = gameObject.AddComponent<AudioSource>();
    }
  
    /// <summary>
    /// 开始时间
    /// </summary>
    float time1;
    /// <summary>
    /// 结束时间
    /// </summary>
    float time2;
    //检查录音设备
    public bool Available
    {
        get 
        {
            return deviceCount > 0; 
        }
    }

    //检查是否正在录音
    public bool IsRecording
    {
        get { return recording; }
    }

    //enumerate volume 检查声音音量
    public float Volume
    {
        get
        {
            if (Microphone.IsRecording(null))
            {
                // time1 is refreshed each frame in Update, so this returns 0 during the first
                // second of a take; after that it reads the 128 samples just before the microphone
                // position.
                if (time1 - time2 > 1f)
                {
                    int windowLen = 128;
                    float[] waveData = new float[windowLen];
                    int micPosition = Microphone.GetPosition(null) - (windowLen + 1);
                    clip.GetData(waveData, micPosition);
                    float levelMax = 0f;
                    for (int i = 0; i < windowLen; i++)
                    {
                        float wavePeak = waveData[i];
                        // Only positive peaks raise levelMax, which starts at 0, so the result is
                        // never below 0.
                        if (levelMax < wavePeak)
                        {
                            levelMax = wavePeak;
                        }
                    }
                    return levelMax;
                }
            }
            return 0f;
        }
    }
    void Update()
    {
        if (IsRecording)
        {
            time1 = Time.realtimeSinceStartup;
            // With recordTime 20 the take ends here after 20 seconds; the callback runs before
            // StopRecord, so recording is still true inside it.
            if (time1 - time2 >= VoiceChatSetting.recordTime)
            {
                if(forceCallback != null)
                {
                    forceCallback();
                }
                StopRecord();
            }
            
        }
    }
    /// <summary>
    /// 开始录音
    /// </summary>
    /// <returns>true开始录音  false录音失败</returns>
    public bool StartRecord(CallBack forceFinishCallback = null)
    {
        if(!Available)
        {
            TextTip.Instance.ShowTip("找不到麦克风");
            return false;
        }
        if (recording)
        {
            Debug.LogError("Already recording");
            return false;
        }
        forceCallback = forceFinishCallback;
        Debug.LogError("开始录音。。。。。。");
        HNAudioManager.Instance.PauseMusic();
        HNAudioManager.Instance.Pausebgm();
        // Non-looping clip sized to recordTime seconds on the default device.
        clip = Microphone.Start(null, false, VoiceChatSetting.recordTime, VoiceChatSetting.frequency);
        recording = true;
        // Start time for Update's limit and for Volume's one-second delay.
        time2 = Time.realtimeSinceStartup;
        return recording;


    }
    /// <summary>
    /// 停止录音
    /// </summary>
    /// <returns></returns>
    public byte[] StopRecord()
    {
        if (!recording)
        {
            HNLogger.LogError("没有正在录音 StopRecord");
            return null;
        }

        Debug.LogError("停止录音。。。。");
        // Read before Microphone.End; ClipToByteArr keeps only this many samples.
        int pos = Microphone.GetPosition(null);

        Microphone.End(null);
        recording = false;
        // A null clip gives a null buffer, so nothing is compressed or uploaded.
        byte[] buf = ClipToByteArr(pos);
        if (buf == null)
        {
            HNAudioManager.Instance.ContinueMusic();
            HNAudioManager.Instance.Continuebgm();
            return null;
        }
        //压缩
        byte[] zipbuf = VoiceUtils.ZlibCompress(buf,buf.Length);
        HNAudioManager.Instance.ContinueMusic();
        HNAudioManager.Instance.Continuebgm();
        // 上传到服务器
        UpLoadVoice(zipbuf);
        // Returns the compressed bytes at once; the upload itself completes later in
        // UpLoadCallback.
        return zipbuf;
    }

    /// <summary>
    /// 取消录音
    /// </summary>
    public void CancelRecord()
    {
        if (!recording)
        {
            HNLogger.LogError("没有正在录音 CancelRecord");
            return;
        }
        Debug.LogError("取消录音。。。。");
        // Cancelling converts, compresses and uploads nothing; only the microphone and the music
        // state are reset.
        Microphone.End(null);
        recording = false;
        HNAudioManager.Instance.ContinueMusic();
        HNAudioManager.Instance.Continuebgm();
    }

    /// <summary>
    /// 提取音频片段数据
    /// </summary>
    public byte[] ClipToByteArr(int pos)
    {
        if (clip == null)
        {
            Debug.Log("GetClipData clip is null");
            return null;
        }
        // A position of 0 keeps the whole clip: 20 s × 44100 Hz = 882000 samples.
        if(pos == 0)
        {
            pos = clip.samples;
        }
        float[] samples = new float[pos];
        clip.GetData(samples, 0);
        // cacheClip holds exactly the kept samples, so the sender's cached clip matches what other
        // players decode.
        cacheClip = AudioClip.Create("cacheClip", samples.Length, 1, VoiceChatSetting.frequency, false);
        cacheClip.SetData(samples, 0);
        byte[] outData = new byte[samples.Length * 2];
        int rescaleFactor = VoiceChatSetting.rescaleFactor; //to convert float to Int16
        for (int i = 0; i < samples.Length; i++)
        {
            // Example: -0.25 × 32767 = -8191.75, which truncates to -8191 and is split into two
            // bytes in BitConverter's machine order.
            short tempShort = (short)(samples[i] * rescaleFactor);
            byte[] byteArr = new byte[2];
            byteArr = System.BitConverter.GetBytes(tempShort);
            outData[i * 2] = byteArr[0];
            outData[i * 2 + 1] = byteArr[1];
        }
        if (outData == null || outData.Length <= 0)
        {
            Debug.Log("GetClipData intData is null");
            return null;
        }
        return outData;
    }

    public void UpLoadCallback(HNHttpDwon down)
    {
        if(down.data == null)
        {
            HNLogger.Log("上传失败,返回数据为null");
            return;
        }
        string jsonStr = down.GetResponseText();
        try
        {
            // As in the player, any response text with "status" after its first character counts
            // as a failure.
            if(jsonStr.IndexOf("status") > 0)
            {
                HNLogger.Log("上传失败");
                TextTip.Instance.ShowTip("发送语音失败");
                return;
            }
            Dictionary<string, object> dic = MiniJSON.HNJson.Deserialize(jsonStr) as Dictionary<string, object>;
            List<object> info = dic["info"] as List<object>;
            Dictionary<string,object> voiceInfo = info[0] as Dictionary<string, object>;
            // The keys here are lowercase id and userid, unlike ID and UserID in the player's
            // download response.
            int voiceID = int.Parse(voiceInfo["id"].ToString());
            int userID = int.Parse(voiceInfo["userid"].ToString());
            //缓存上传语音
            VoiceChatPlayer.Instance.AddVoiceClip(voiceID, down.extParam as AudioClip);
            //发送语音数据到所有玩家
            RoomSocket.Instance.SendVoiceChatMessage(userID, voiceID);
            TextTip.Instance.ShowTip("发送语音成功");
        }
        catch (Exception ex)
        {
            // A missing key or a parse failure is only logged, and no tip is shown.
            HNLogger.Log(ex.Message + "/n/n" + ex.StackTrace);
        }        
    }
    public void UpLoadVoice(byte[] bs)
    {
        TextTip.Instance.ShowTip("正在发送语音", true);
        HNHttpDwon plost = HNHttpDwon.DoPost(WebConfig.Instance.GetUpLoadImageURL(), (down) =>
        {
            Loom.DispatchToMainThread(() =>
            {
                UpLoadCallback(down);
            });
        });
		// Plus signs become %2B before posting; no other Base64 character is changed.
		string audioString = System.Convert.ToBase64String(bs).Replace("+", "%2B");
        plost.AddPostParam("action", "SaveAudio");
        plost.AddPostParam("userid", PersonalData.Instance.UserInfo.UserID.ToString());
        plost.AddPostParam("audio", audioString);
        // cacheClip is read at this point, so ClipToByteArr must fill it before the upload starts,
        // as StopRecord does.
        plost.extParam = cacheClip;
        plost.StartDown();
    }

    /// <summary>
    /// Uploads the file voiceData1 under persistentDataPath; extParam then carries whatever
    /// cacheClip last held.
    /// </summary>
    public void UpLoadTest()
    {
        byte[] data = HNFileTools.ReadFile(Application.persistentDataPath + "/voiceData1");
        HNBehaviourSingleton<VoiceChatRecord>.Instance.UpLoadVoice(data);
    }
}
