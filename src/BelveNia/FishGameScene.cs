/*
 * Holds the background scene. Awake polls Init every 0.1 seconds until the static sceneKind is
 * set, then loads the matching bg prefab and background music. NextScene loads the next background
 * and plays its BgAnim with the wave shown. When the animation ends, TweenFinish swaps the new
 * background in for the old one, changes the music, clears the fish and calls the caller's
 * callback.
 */
using UnityEngine;
namespace BelveNia
{
    public class FishGameScene : MonoBehaviour
    {
        public Transform fishList;
        public Transform bulletList;
        public Transform bg;
        public AudioClip[] sbg;
        /// <summary>
        /// -1 means no scene kind has arrived yet, and Init keeps waiting while it holds.
        /// </summary>
        public static int sceneKind = -1;
        public static FishGameScene instance;
        int t;
        void Awake()
        {
            instance = this;
            InvokeRepeating("Init", 0.1f, 0.1f);
        }
        void Init()
        {
            // After more than 50 ticks, about 5 seconds, it stops waiting and falls back to kind
            // 0.
            t++;
            if (t > 50)
            {
                t = 0;
                CancelInvoke("Init");
                HNLogger.LogError("网络无法发送场景");
                sceneKind = 0;
            }
            if (sceneKind == -1)
                return;
            CancelInvoke("Init");
            // A float width makes the aspect ratio fractional, so 1920×1080 gives an x scale of
            // 1.778 × 1.03 ≈ 1.83.
            float h = Screen.width;
            transform.FindChild("bg").localScale = new Vector3(h / Screen.height * 1.03f, 1.03f,1.1f);

            // Prefab names are 1-based, so kind 0 loads bg1, and sbg needs one clip per kind.
            GameObject obj = ResourcesLoader.instance.Load("bg" + (sceneKind + 1), bg);
            obj.name = sceneKind + string.Empty;
            currentScenebg = obj.transform;
            Tools.HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(sbg[sceneKind]);
        }
        public delegate void SceneChangeFinish();
        Transform currentScenebg;
        Transform temScenebg;
        SceneChangeFinish callBack;
        /// <summary>
        /// Relies on Init having already set currentScenebg.
        /// </summary>
        public void NextScene(int sk, SceneChangeFinish call = null)
        {
            sceneKind = sk;
            GameObject obj = ResourcesLoader.instance.Load("bg" + (sceneKind + 1), bg);
            // The old background sits at local (0,-0.1,0), a spot the new one takes over in
            // TweenFinish.
            currentScenebg.localPosition = new Vector3(0, -0.1f, 0);
            
            BgAnim bgAamin = obj.GetComponent<BgAnim>();
            bgAamin.Play();
            bgAamin.sceneFinish = TweenFinish;
            temScenebg = obj.transform;
            temScenebg.FindChild("wave").gameObject.SetActive(true);
            bgAamin.enabled = true;
            callBack = call;
        }
        void OnApplicationPause(bool pause)
        {
        }
        void TweenFinish()
        {
            // The new background takes the old one's position before the old one is destroyed and
            // the references swap.
            temScenebg.localPosition = currentScenebg.localPosition;
            temScenebg.FindChild("wave").gameObject.SetActive(false);
            Destroy(currentScenebg.gameObject);
            currentScenebg = temScenebg;
            Tools.HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(sbg[sceneKind]);
            FishManager.instance.ClearFish();
            if (callBack != null)
                callBack();
        }
    }
}
