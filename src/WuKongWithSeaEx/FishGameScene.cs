/*
 * Builds the sea background for the current scene kind and swaps in the next background when the
 * scene changes. The background music follows the kind. Awake polls Init until the static
 * sceneKind is set, or falls back to kind 0. NextScene loads the new background and plays its
 * BgAnim. When the animation ends, TweenFinish replaces the old background, clears the fish and
 * the fish array, and calls the stored callback.
 */
using DG.Tweening;
using Tools;
using UnityEngine;
using EventHandleModel;
using ShareData;

//场景
namespace WuKongWithSeaEx
{
    public class FishGameScene : MonoBehaviour
    {
        //进入后台后会销毁场景，悟空暂时没做掉线重连，所以先容错处理。
        public static int sceneKind = -1;
        public Transform fishList;
        public Transform bulletList;
        public Transform bg;
        public AudioClip[] sbg;
        public static FishGameScene instance;
        /// <summary>
        /// Counts Init polls.
        /// </summary>
        int t;

        private Transform currentScenebg;
        private Transform temScenebg;
        private SceneChangeFinish callBack;

        void Awake()
        {
            instance = this;
            // Init is retried every 0.1 s because sceneKind stays -1 until something outside this
            // class sets it.
            InvokeRepeating("Init", 0.1f, 0.1f);
        }

        void Init()
        {
            t++;
            // After 51 polls, about 5 s, kind 0 is used, and the same call goes on to build the
            // scene.
            if (t > 50)
            {
                t = 0;
                CancelInvoke("Init");
                HNLogger.LogError("网络无法发送场景");
                sceneKind = 0;
            }

            if (sceneKind == -1)
            {
                return;
            }
            CancelInvoke("Init");

            //中间布控制
            float rate = Screen.width;
            // The x scale follows the aspect ratio. For example, 1920x1080 gives 1920/1080*1.03 ≈
            // 1.83, while y stays 1.03.
            transform.FindChild("bg").localScale = new Vector3(rate / Screen.height * 1.03f, 1.03f, 1.1f);

            // Kinds are zero-based, so kind 0 loads prefab "bg1" and plays sbg[0].
            GameObject obj = ResourcesLoader.instance.Load("bg" + (sceneKind + 1), bg, true);
            obj.name = sceneKind + "";
            currentScenebg = obj.transform;
            HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(sbg[sceneKind]);
        }

        /// <summary>
        /// chang scene num of "sk"
        /// </summary>
        /// <param name="sk"></param>
        public void NextScene(int sk, SceneChangeFinish call = null)
        {
            // This needs currentScenebg from Init. The old background is offset to y -0.1 while
            // the new one, with its wave child shown, animates in.
            sceneKind = sk;

            GameObject obj = ResourcesLoader.instance.Load("bg" + (sceneKind + 1), bg, true);
            temScenebg = obj.transform;
            currentScenebg.localPosition = new Vector3(0, -0.1f, 0);
            temScenebg.FindChild("wave").gameObject.SetActive(true);

            BgAnim anim = obj.GetComponent<BgAnim>();
            anim.Play();
            // The callback is stored on the next line, and TweenFinish calls it only after the
            // swap.
            anim.sceneFinish = TweenFinish;
            anim.enabled = true;
            callBack = call;
        }

        private void OnApplicationPause(bool pause) {
        }

        public delegate void SceneChangeFinish();

        void TweenFinish()
        {

            // The new background takes the old one's position, and then the old one is destroyed.
            // This leaves one background under bg.
            temScenebg.localPosition = currentScenebg.localPosition;
            temScenebg.FindChild("wave").gameObject.SetActive(false);
            Destroy(currentScenebg.gameObject);
            currentScenebg = temScenebg;
            HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(sbg[sceneKind]);
            FishManager.instance.ClearFish();
            FishArray.instance.FinishArray(null);
            if (callBack != null)
            {
                callBack();
            }

        }

    }
}
