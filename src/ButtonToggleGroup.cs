/*
 * Drives the child Toggles by GameObject name so that only the child named by a key is on. Start
 * applies the optional default key once.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一组以子对象名为键的开关：SelectItem(key) 选中同名的子开关，其余取消
/// </summary>
public class ButtonToggleGroup : MonoBehaviour
{
    public string DefaultSelectKeky;

    void Start()
    {
        if (!string.IsNullOrEmpty(DefaultSelectKeky))
        {
            SelectItem(DefaultSelectKeky);
        }
    }

    public void SelectItem(string key)
    {
        foreach (Transform child in transform)
        {
            Toggle toggle = child.GetComponent<Toggle>();
            if (toggle != null)
            {
                // Only direct children are visited. A key that matches no child turns every toggle
                // off, and children that share the key all end up on.
                toggle.isOn = child.name == key;
            }
        }
    }
}
