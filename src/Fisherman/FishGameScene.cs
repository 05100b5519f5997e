/*
 * Owns the background and its music. Awake polls Init every 0.1 s until the static sceneKind is
 * set, then loads background prefab bg(kind+1) and plays sbg[kind]. NextScene loads the next
 * background and plays its BgAnim, and TweenFinish swaps the backgrounds, clears all fish and
 * calls the caller's callback.
 */
using UnityEngine;

namespace Fisherman
{
	public class FishGameScene : MonoBehaviour {

		public delegate void SceneChangeFinish();

		public Transform fishList;
		public Transform bulletList;
		public Transform bg;//背景列表
		public AudioClip[] sbg;//背景音乐列表
		public static FishGameScene instance;

		/// <summary>
		/// -1 means not yet received, and Init keeps waiting while it holds.
		/// </summary>
		public static int sceneKind = -1;//当前第几个场景
		private int t = 0;
		private Transform currentScenebg;//当前背景
		private Transform temScenebg;//动画过度的临时of背景
		private SceneChangeFinish callBack;

        void Awake () {
			instance = this;
			InvokeRepeating("Init",0.1f,0.1f);
		}
		
		private void Init()
		{
			t ++;
			// After 50 polls, about 5 s, Init gives up and falls back to scene 0, which lets the
			// load below run.
			if (t > 50) {
				t = 0;
				CancelInvoke("Init");
				HNLogger.LogError("网络无法发送场景");
				sceneKind = 0;
			}
			if (sceneKind == -1)
				return ;
			CancelInvoke("Init");
			float f = UnityEngine.Screen.width;
			// Width scales with the aspect ratio: 1920x1080 gives 1.78*1.03, about 1.83.
			transform.FindChild("bg").localScale = new Vector3(f/UnityEngine.Screen.height*1.03f,1.03f,1.1f);
			GameObject sg = ResourcesLoader.instance.Load("bg"+(sceneKind+1),bg,true) as GameObject;
			sg.name = sceneKind+string.Empty;
			currentScenebg = sg.transform;
            Tools.HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(sbg[sceneKind]);
		}

		public void NextScene(int sk,SceneChangeFinish call=null)
		{
			sceneKind = sk;
			GameObject sg = ResourcesLoader.instance.Load("bg"+(sceneKind+1),bg,true) as GameObject;
			temScenebg = sg.transform;
			// Needs Init to have set currentScenebg first.
			currentScenebg.localPosition = new Vector3(0,-0.1f,0);
			temScenebg.FindChild("wave").gameObject.SetActive(true);
			BgAnim b = sg.GetComponent<BgAnim>();
			b.Play();
            b.sceneFinish = TweenFinish;
			b.enabled = true;
			callBack = call;
		}

        void OnApplicationPause(bool pause)
        {
        }

        private void TweenFinish()
		{
            Tools.HNBehaviourSingleton<HNAudioManager>.Instance.PlayBackground(sbg[sceneKind]);
            temScenebg.localPosition = currentScenebg.localPosition;
			temScenebg.FindChild("wave").gameObject.SetActive(false);
			Destroy(currentScenebg.gameObject);
			currentScenebg = temScenebg;
			
			FishManager.instance.ClearFish();
			if( callBack != null)
			{
				callBack();
			}
		}
	}
}
