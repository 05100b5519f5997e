/*
 * Draws four buttons. Two stop and start recording through VoiceChatRecord, one calls
 * VoiceChatPlayer's parameterless PlayVoice, and one uploads a stored file through
 * VoiceChatRecord.UpLoadTest. Start logs the persistent data path, where UpLoadTest reads that
 * file.
 */
using UnityEngine;
using Tools;
using ShareData;
using ClientPlat;
using DataCacheSys;


public class VoiceTest : MonoBehaviour
{
   
	void Start () 
    {
        Debug.LogError(Application.persistentDataPath);
        AddListener();
	}

    public void AddListener()
    {
    }
    /// <summary>
    /// Casts the event to HNRoomVoiceChatEvent and logs its voice and user ids.
    /// </summary>
    public static void VoiceChatMessage(EventHandleModel.IEvent evt)
    {
        HallEvent.HNRoomVoiceChatEvent evEvent = evt as HallEvent.HNRoomVoiceChatEvent;

        Debug.LogError("aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa" + evEvent.voiceID + " ,,," + evEvent.userID);
        
    }

	// Update is called once per frame
	void Update () 
    {
        
	}
    void ForceFinishCallback()
    {
        
    }

    public void UploadVoice()
    {
        // Replaces the player's AudioSource with the one on this object.
        VoiceChatPlayer.Instance.Audio = GetComponent<AudioSource>();
        VoiceChatPlayer.Instance.PlayVoice();
    }

    void OnGUI()
    {
        //停止录音
        if (GUI.Button(new Rect(50, 50, 200, 100), "Stop Recording"))
        {
            // The returned compressed bytes go unused here, because StopRecord already starts the
            // upload.
            byte[] clipBytes = VoiceChatRecord.Instance.StopRecord();
        }
        //开始录音
        if (GUI.Button(new Rect(50, 300, 200, 100), "Start Recording"))
        {
            // ForceFinishCallback has an empty body, so an automatic stop at the time limit only
            // ends the take.
            VoiceChatRecord.Instance.StartRecord(ForceFinishCallback);
        }

        //播放录音
        if (GUI.Button(new Rect(50, 500, 200, 100), "Play Voice"))
        {
            VoiceChatPlayer.Instance.PlayVoice();
        }
        //上传录音
        if (GUI.Button(new Rect(350, 50, 200, 100), "UpLoad Voice"))
        {
            VoiceChatRecord.Instance.UpLoadTest();
        }
    }
}
