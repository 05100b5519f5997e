/*
 * Seeds the saved volume settings from values set on this component.
 */
using Tools;
using UnityEngine;

namespace ResourceLib
{
    /// <summary>
    /// 大厅基本配置（Resources/BaseConfig 预设上的组件）：首次运行时的默认音量
    /// </summary>
    public class BaseConfig : MonoBehaviour
    {
        /// <summary>
        /// Read only by Init, and only for keys not yet saved.
        /// </summary>
        public float BackgroundVolume = 1.0f;
        public float SoundVolume = 1.0f;

        public void Init()
        {
            // 没有保存过音量时写入默认值，首次运行不会静音
            if (!HNDataSave.Instance.HasKey("bgVolume"))
            {
                HNDataSave.Instance.SetFloat("bgVolume", BackgroundVolume);
            }
            if (!HNDataSave.Instance.HasKey("SoundVolume"))
            {
                HNDataSave.Instance.SetFloat("SoundVolume", SoundVolume);
            }
        }
    }
}
