/*
 * Loads the "MainGame" scene in the background while this object shows a waiting animation.
 * Loading starts in Start at low background priority, and activation of the scene is held back.
 * Update switches activation on once the load reaches 0.9 and Datacinfig reports InitFinished,
 * then disables itself. Until then the WaitingInfo text cycles through one to three dots, changing
 * about once per second. DontDestroyOnLoad keeps the object alive across the scene change, so it
 * stays until End destroys it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace ForestPartyGame
{
    public class LoadingManager : MonoBehaviour
    {
        public static LoadingManager Instance;
        public AsyncOperation async = null;
        public GameObject Tween;
        public GameObject SenceObject;
        public Text WaitingInfo;
        /// <summary>
        /// Seconds gathered toward the next dot change; checkTimeOut resets it.
        /// </summary>
        public float t = 0;
        /// <summary>
        /// Counter that sets how many dots are shown; it is read modulo 3.
        /// </summary>
        public int i = 1;
        void Awake()
        {
        }
        void Start()
        {
            DontDestroyOnLoad(gameObject);
            async = null;
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            async = Application.LoadLevelAsync("MainGame");
            // While activation is off, Unity holds an async load at 0.9 progress, which is why
            // Update checks for 0.9 rather than 1.
            async.allowSceneActivation = false;
            Instance = this;
            System.GC.Collect();
            GameResourceSixLion.Instance.PlayBackground("Loading");
        }

        void Update()
        {
            if (async.progress >= 0.9f && Datacinfig.Instance.InitFinished)
            {
                async.allowSceneActivation = true;
                // Disabling the component stops Update, so activation is set only once. The dot
                // animation stops at the same time.
                this.enabled = false;
            }
            ShowInfo();
        }

        /// <summary>
        /// Once a second has built up, t goes back to 0 and any time past 1 s is dropped.
        /// </summary>
        bool checkTimeOut()
        {
            t += Time.deltaTime;
            if (t >= 1)
            {
                t = 0;
                i++;
                return true;
            }
            return false;
        }

        void ShowInfo()
        {
            if (checkTimeOut())
            {
                // Each tick adds 2 to i: one here and one in checkTimeOut. Starting from 1, i
                // becomes 3, 5, 7, 9, which gives ii of 1, 3, 2, 1. The text therefore runs "...",
                // ".", "..", "...".
                i++;
                int ii = i % 3 + 1;
                switch (ii)
                {
                    case 3:
                        WaitingInfo.text = ".";
                        break;
                    case 2:
                        WaitingInfo.text = "..";
                        break;
                    case 1:
                        WaitingInfo.text = "...";
                        break;
                }

            }
        }
        private void OnLevelWasLoaded(int level)
        {
        }
        public void End()
        {
            Destroy(this.gameObject);
        }

    }
}
