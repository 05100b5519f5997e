/*
 * Two countdown views share the same digit display. Awake finds the text, the fill image and the
 * tens and ones digit images. StartCountDown shows the object and restarts the DisPlayCount
 * coroutine by name, which redraws the digits and shrinks the fill each second and hides the view
 * at the end. Hiding reports completion: the seat variant sends "E_CountDownTimeOverEx" with its
 * seat index, and HNCountDownView sends the relation "E_CountDownTimeOver" with an abnormal flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LanbeLia;
using ShareData;
using Tools;
using UnityEngine;
using UnityEngine.UI;

namespace LanbeLia
{

/// <summary>
/// Per-seat countdown; its Name is null, and the seat index it reports is set by StartCountDown.
/// </summary>
public class HNCountDownExView : HNView
{
    private int countTime;

    private Text textCountTime;

    private bool isAbnormal;

	private int seatIndex;
	public int SeatIndex{ set{ seatIndex = value; } get{ return seatIndex; } }

    public int CountTime
    {
        get { return countTime; }
        set { countTime = value; }
    }

    private Image imgFill;

    private Image imgShi;
    private Image imgGe;

    public override string Name
    {
        get
        {
            return null;
        }
    }


    public override void RegisterEvents()
    {

    }

    public override void Execute(string eventName, object data)
    {

    }


    void Awake()
    {
        Transform tf = null;

        tf = transform.Find("CountDownText");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        textCountTime = tf.GetComponent<Text>();
        if (textCountTime == null)
        {
            Debug.LogError("No Such Component");
        }

        tf = transform.Find("CountDownBG/Image");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        imgFill = tf.GetComponent<Image>();
        if (imgFill == null)
        {
            Debug.LogError("No Such Component");
        }

        tf = transform.Find("CountDownText/ImgShi");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        imgShi = tf.GetComponent<Image>();
        if (imgShi == null)
        {
            Debug.LogError("No Such Component");
        }

        tf = transform.Find("CountDownText/ImgGe");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        imgGe = tf.GetComponent<Image>();
        if (imgGe == null)
        {
            Debug.LogError("No Such Component");
        }

    }

    void Show()
    {
        this.gameObject.SetActive(true);

    }

    /// <summary>
    /// Runs both on expiry and on StopCountDown, so the event fires in either case; deactivating
    /// the object also stops its running coroutines.
    /// </summary>
    void Hide()
    {
        SendEvent("E_CountDownTimeOverEx",SeatIndex);
        this.gameObject.SetActive(false);

    }

    public void StartCountDown(int countTime,int seIndex)
    {
        Show();
		SeatIndex = seIndex;
        // The coroutine is stopped and started by string name, so calling StartCountDown again
        // cancels the previous run before starting a fresh one.
        base.StopCoroutine("DisPlayCount");
        base.StartCoroutine("DisPlayCount", countTime);

    }

    public void StopCountDown()
    {
        Hide();
    }

    /// <summary>
    /// With 10 it shows 10 at fill 1.0, then 9 at 0.9, down to 1 at 0.1; after that second the
    /// count reaches 0 and Hide runs. With 0 or less the loop is skipped and Hide runs at once,
    /// with no division.
    /// </summary>
    IEnumerator DisPlayCount(int time_count)
    {

        int count = time_count;

        while (count > 0)
        {
            ShowCountNumber(count);
            imgFill.fillAmount = count / (time_count * 1.0f);
            count--;

            yield return new WaitForSeconds(1.0f);

            if (count <= 0)
            {
                break;
            }
        }

        Hide();
    }

    /// <summary>
    /// 23 gives tens sprite "2" and ones sprite "3"; 7 hides the tens image. Above 99 the tens part
    /// exceeds one digit, e.g. 123 asks for sprite "12".
    /// </summary>
    void ShowCountNumber(int count)
    {
        int shi = count / 10;

        if (shi > 0)
        {
            imgShi.gameObject.SetActive(true);
            Sprite spriteShi = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(shi + "",0);
            imgShi.sprite = spriteShi;
        }
        else
        {
            imgShi.gameObject.SetActive(false);
        }

        int ge = count % 10;
        Sprite sprite = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(ge + "",0);
        imgGe.sprite = sprite;
        imgGe.gameObject.SetActive(true);

    }
}

/// <summary>
/// Table countdown that reports through an HNGame relation instead of SendEvent, carrying whether
/// it was started as abnormal.
/// </summary>
public class HNCountDownView : HNView
{
	int CountTime;

    private Text textCountTime;

    private bool isAbnormal;

    private Image imgFill;

    private Image imgShi;
    private Image imgGe;
    public override string Name
    {
        get
        {
            return "V_CountDownView";
        }
    }

    /// <summary>
    /// Assigning a value starts a countdown at once; assigning 0 marks it abnormal, and since the
    /// loop is skipped Hide reports at once.
    /// </summary>
    public int GetCountTime
    {
        get
        {
            return CountTime;
        }
        set
        {
			CountTime = value;
			StartCountDown(CountTime,CountTime == 0); 

        }
    }

    public override void RegisterEvents()
    {

    }

    public override void Execute(string eventName, object data)
    {

    }

    void Awake()
    {
        Transform tf = null;

        tf = transform.Find("CountDownText");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        textCountTime = tf.GetComponent<Text>();
        if (textCountTime == null)
        {
            Debug.LogError("No Such Component");
        }

        tf = transform.Find("CountDownBG/Image");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        imgFill = tf.GetComponent<Image>();
        if (imgFill == null)
        {
            Debug.LogError("No Such Component");
        }

        tf = transform.Find("CountDownText/ImgShi");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        imgShi = tf.GetComponent<Image>();
        if (imgShi == null)
        {
            Debug.LogError("No Such Component");
        }

        tf = transform.Find("CountDownText/ImgGe");
        if (tf == null)
        {
            Debug.LogError("No Such Object");
        }

        imgGe = tf.GetComponent<Image>();
        if (imgGe == null)
        {
            Debug.LogError("No Such Component");
        }

    }

    void Show()
    {
        this.gameObject.SetActive(true);

    }

    void Hide()
    {
		// Receivers get the isAbnormal flag, which is true only when the countdown was started
		// with zero through GetCountTime or when a caller passed true.
		HNSingletonMono<HNGame>.GetInstance.SendRelation("E_CountDownTimeOver", isAbnormal);
        this.gameObject.SetActive(false);

    }

    /// <summary>
    /// is_Abnormal defaults to false, so ordinary callers report a normal timeout.
    /// </summary>
    public void StartCountDown(int countTime, bool is_Abnormal = false)
    {
        this.isAbnormal = is_Abnormal;

        Show();

        base.StopCoroutine("DisPlayCount");
        base.StartCoroutine("DisPlayCount", countTime);

    }

    IEnumerator DisPlayCount(int time_count)
    {

        int count = time_count;

        while (count > 0)
        {
            ShowCountNumber(count);
            imgFill.fillAmount = count / (time_count * 1.0f);
            count--;

            yield return new WaitForSeconds(1.0f);

            if (count <= 0)
            {
                break;
            }
        }

        Hide();
    }

    public void ShowCountNumber(int count)
    {
        int shi = count / 10;

        if (shi > 0)
        {
            imgShi.gameObject.SetActive(true);
            Sprite spriteShi = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(shi + "",0);
            imgShi.sprite = spriteShi;
        }
        else
        {
            imgShi.gameObject.SetActive(false);
        }

        int ge = count % 10;
        Sprite sprite = Tools.HNSingleton<ResourceCacheManager>.Instance.GetSprite(ge + "",0);
        imgGe.sprite = sprite;
        imgGe.gameObject.SetActive(true);

    }
}

}
