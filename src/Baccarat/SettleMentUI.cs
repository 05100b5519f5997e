/*
 * Fills the settlement panel from a game result. It plays a sound, writes the per-area scores and
 * the total, and shows both points of the last filled record.
 */
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace Baccarat
{
public class SettleMentUI : MonoBehaviour
{
    public Text[] jiesuanTexts;
    public Text TotalText;
    public Text Xpoint;
    public Text Zpoint;

    void Awake()
    {
        AddListener();
    }
    void AddListener()
    {

    }
    void RemoveListener()
    {
    }
    void OnDestroy()
    {
        RemoveListener();
    }

    /// <summary>
    /// Scans TLuziData from index 49 down and returns the first index whose byXpoint is not 255.
    /// With entries 0 to 12 filled, it returns 12. If all fifty are 255, it returns 0.
    /// </summary>
    private int GetDataLength(S_C_GameResult data)
    {
        int num = 0;
        for (int i = 49; i >= 0; i--)
        {
            num = i;
            if (data.TLuziData[i].byXpoint != 255)
            {
                break;
            }
        }
        return num;
    }

    public void GameResultFun(S_C_GameResult data)
    {
        AudioClip ac = ResourcesLoader.instance.LoadAudio("music/JieSuan");
        HNBehaviourSingleton<HNAudioManager>.Instance.Play(ac, false, 0.8f);
        int index = GetDataLength(data);
        // jiesuanTexts needs at least as many elements as i64UserAreaScore.
        for (int i = 0; i < data.i64UserAreaScore.Length; i++)
        {
            jiesuanTexts[i].text = data.i64UserAreaScore[i]+"";
        }
        TotalText.text = data.i64UserScoreSum + "";
        Xpoint.text = data.TLuziData[index].byXpoint + "";
        Zpoint.text = data.TLuziData[index].byZPoint + "";
    }
}
}
