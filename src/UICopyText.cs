/*
 * When clicked, passes the label's text, with every occurrence of the filter string removed, to
 * the Android "SetTextToClipboard" call, then invokes the finish callback and optionally shows a
 * message box.
 */
using HNPlugin;
using UnityEngine;
using UnityEngine.UI;
public class UICopyText : MonoBehaviour
{
    public Text text;
    public string filterStr = string.Empty;
    public EVENT_VOID copyFinish;
    public bool showSuccMessage;
    public void OnClickCopy()
    {
        // An empty or null filter skips Replace, because Replace throws when asked to search for
        // an empty or null string.
        string _str = string.IsNullOrEmpty(filterStr) ? text.text : text.text.Replace(filterStr, string.Empty);
        AndroidPlatformUtil.instance.Call("SetTextToClipboard", _str);
        if (copyFinish != null) copyFinish();
        if (showSuccMessage)
            UIShowBox.Instance.ShowBoxMsg("复制成功");
    }
}
