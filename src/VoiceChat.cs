/*
 * Records one microphone clip of fixed length into a lazily created AudioSource, replays it, and
 * converts its samples into 16-bit bytes. StartRecord must run before PlayRecord or GetClipData
 * have a clip to work with. While the take runs, the source plays muted, and PlayRecord unmutes
 * it. IsRecording asks the microphone directly, while Available uses the device count taken once
 * in Awake.
 */
using UnityEngine;
using System;
using Tools;
using ShareData;
using ClientPlat;
using DataCacheSys;
using MiniJSON;
public class VoiceChat : HNBehaviourSingleton<VoiceChat>
{
    /// <summary>
    /// Clip length in seconds passed to Microphone.Start; at sFrequency 44100 this gives 441000
    /// samples per clip.
    /// </summary>
    private const int Recode_Time = 10;
    AudioSource _audio;
    AudioSource Audio
    {
        get
        {
            // Created on first access, so any member that touches Audio adds the component to this
            // GameObject if it is missing.
            if (_audio == null)
            {
                _audio = gameObject.AddComponent<AudioSource>();
            }
            return _audio;
        }
    }
    int deviceCount;
    void Awake()
    {
        // Counted once, so a microphone plugged in later does not change Available.
        deviceCount = Microphone.devices.Length;
        if (deviceCount == 0)
        {
            HNLogger.Log("no microphone found");
        } 
    }
    /// <summary>
    /// 采样率
    /// </summary>
    int sFrequency = 44100;
    public bool Available
    {
        get
        {
            return deviceCount > 0;
        }
    }
    public void StartRecord()
    {
        Audio.Stop();
        Audio.loop = false;
        Audio.mute = true;
        // Null selects the default device; with loop false, the recording stops after Recode_Time
        // seconds.
        Audio.clip = Microphone.Start(null, false, Recode_Time, sFrequency);
        // Spins on the main thread until the microphone reports a position above zero or is no
        // longer recording; the frame freezes until it does.
        while (Microphone.IsRecording(null) && Microphone.GetPosition(null) <= 0)
        {
            //这里必须得等到开始录音
        }
        Audio.Play();
    }
    void StopRecord()
    {
        if (!Microphone.IsRecording(null))
        {
            return;
        }
        Microphone.End(null);
        Audio.Stop();
    }
    public bool IsRecording
    {
        get {
            bool isRecord = Microphone.IsRecording(null);
            return isRecord;
        }
    }
    /// <summary>
    /// Returns early while recording, so GetClipData only reads a finished clip.
    /// </summary>
    void PrintRecord()
    {
        if (IsRecording)
        {
            return;
        }
        byte[] buf =  GetClipData();
        string str = "total length:" + buf.Length + " time:" + Audio.time;
        HNLogger.Log(str);
    }
    public void PlayRecord()
    {
        if (IsRecording)
        {
            return;
        }
        if (Audio.clip == null)
        {
            return;
        }
        // Unmutes because StartRecord left the source muted.
        Audio.mute = false;
        Audio.loop = false;
        Audio.Play();
    }
    

    /// <summary>
    /// 提取音频片段数据
    /// </summary>
    public byte[] GetClipData()
    {
        if (Audio.clip == null)
        {
            Debug.Log("GetClipData audio.clip is null");
            return null;
        }
        // Reads the whole clip buffer, including any part after the point where recording stopped.
        float[] samples = new float[Audio.clip.samples];
        Audio.clip.GetData(samples, 0);
        byte[] outData = new byte[samples.Length * 2];
        // Example: a sample of 0.5 becomes (short)16383.5 = 16383, which is written as two bytes
        // in BitConverter's machine byte order.
        int rescaleFactor = 32767; //to convert float to Int16
        for (int i = 0; i < samples.Length; i++)
        {
            short tempShort = (short) (samples[i] * rescaleFactor);
            byte[] byteArr = new byte[2];
            byteArr = System.BitConverter.GetBytes(tempShort);
            outData [i * 2] = byteArr [0];
            outData [i * 2 + 1] = byteArr [1];
        }
        // A clip with no samples yields a zero-length buffer, which is reported as null.
        if (outData == null || outData.Length <= 0)
        {
            Debug.Log("GetClipData intData is null");
            return null;
        }
        return outData;
    }
}

/// <summary>
/// Shared values read by VoiceChatRecord and VoiceChatPlayer; the frequency and scale must match on
/// both sides so that a decoded clip plays at the recorded speed and level.
/// </summary>
public class VoiceChatSetting
{
    public static int frequency = 44100;
    public static int rescaleFactor = 32767;
    public static int recordTime = 20;  //单次录音最长时间
    public static int maxCacheRecordCount = 20;   //最大缓存数目
}
