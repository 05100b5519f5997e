/*
 * Runs the in-game HUD: the six seat platforms, the setting and help panels, the lock, speed and
 * auto-attack toggles, the coin and pillar effects on catches, and a scrolling system message. The
 * toggles only flip local flags and write shared values. InputManager.shootSpeed sets the
 * auto-fire interval used by FishGameManager.Update. GameConfig.IsAutoAttack switches that timer
 * on, and FishManager.lockedFish records the lock state. Sweep-fish results arrive as events and
 * are queued. The banner shows them one at a time, in arrival order.
 */
using DG.Tweening;
using Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ShareData;
using EventHandleModel;

namespace WuKongWithSeaEx
{
    public class FishGameUI : MonoBehaviour
    {
        private const float tipsShowTime = 4.0f;
        public static FishGameUI instance;
        public Camera sceneCamera;
        /// <summary>
        /// These are indexed by view seat, not logic seat.
        /// </summary>
        public ShootPlatform[] platforms = new ShootPlatform[6];

        public Transform ScoreList;
        public Sprite[] coins;//1 2 3 4

        public GameObject settingPanel;
        public GameObject superPanel;

        public int bullet_mulriple = 10;
        /// <summary>
        /// The pillar heights for tiers 0 to 3 come from pillarLive.
        /// </summary>
        private int[] posY = new int[] { 20, 40, 70, 120 };

        private bool SpeedAttacked = false;
        public GameObject SpeedAttackedBg;
        public GameObject SpeedAttackEff;
        private bool AutoAttacked = false;
        public GameObject AutoAttackedBg;
        public GameObject AutoAttackEff;

        public GameObject lockedBg;
        public GameObject lockEffect;
        public Text lockedText;
        bool locked = false;


        public GameObject lockFishTip;

        [SerializeField]
        private Transform superBtn;

        public Slider soundVolumeSlider;
        public Slider backgroundVolumeSlider;
        public Transform global;

        public GameObject helpObj;
        bool iSShowPillar = false;
        /// <summary>
        /// Counts "not enough bullets" calls during auto attack. It starts at 10, so the first tip
        /// appears on the fifth call.
        /// </summary>
        int count = 10;

        /// <summary>
        /// Messages waiting for the scrolling banner. The first entry is shown next.
        /// </summary>
        private List<CMD_S_CatchSweepFishResultEx> globalList = new List<CMD_S_CatchSweepFishResultEx>();

        public Text Text_zidan;
        float time;

        private void Awake()
        {
            float rate = Screen.width;
            instance = this;
            // Lock and auto attack are cleared on load, so the HUD toggles and the shared flags
            // start out the same.
            locked = false;
            AutoAttacked = false;
            FishManager.instance.lockedFish = false;
            HNSingleton<GameConfig>.Instance.IsAutoAttack = false;
        }

        private void OnEnable()
        {
            AddListener();
        }

        private void OnDisable()
        {
            RemoveListener();
        }

        private void AddListener()
        {
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SuperConfig, SuperBtnShow);
            HNBehaviourSingleton<EventCenter>.Instance.AddEventListener(DataEventID.SweepFishEx, SweepFishEx);
        }

        private void RemoveListener()
        {
            // During teardown the event center may already be gone, so removal is skipped then.
            if (HNBehaviourSingleton<EventCenter>.Instance == null)
            {
                return;
            }
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SuperConfig, SuperBtnShow);
            HNBehaviourSingleton<EventCenter>.Instance.RemoveEventListener(DataEventID.SweepFishEx, SweepFishEx);
        }


        private void SuperBtnShow(IEvent e)
        {
            S_C_Super_ConfigEvent evt = e as S_C_Super_ConfigEvent;
            // Only bSuperUser == 1 shows the super button; any other value hides it.
            if (evt.data.bSuperUser == 1)
            {
                superBtn.gameObject.SetActive(true);
            }
            else
            {
                superBtn.gameObject.SetActive(false);
            }
        }

        public void ReturnHall()
        {
            CalcPanel.instance.CalcFish();
        }

        public void OpenSettingPanel()
        {
            settingPanel.gameObject.SetActive(true);
            if (soundVolumeSlider != null)
            {
                soundVolumeSlider.value = HNBehaviourSingleton<HNAudioManager>.Instance.SoundVolume;
            }
            if (backgroundVolumeSlider != null)
            {
                backgroundVolumeSlider.value = HNBehaviourSingleton<HNAudioManager>.Instance.BackgroundVolume;
            }
        }
        public void CloseSettingPanel()
        {
            settingPanel.gameObject.SetActive(false);
        }

        public void SetVoice(float f)
        {
            HNBehaviourSingleton<HNAudioManager>.Instance.SetSoundVolume(f);
        }
        public void SetSound(float s)
        {
            HNBehaviourSingleton<HNAudioManager>.Instance.SetBackgroundVolume(s);
        }

        public void OpenHelpPanel()
        {
            helpObj.SetActive(true);
        }

        public void CloseHelpPanel()
        {
            helpObj.SetActive(false);
        }

        public void LockFish()
        {
            // The flag is flipped and copied into FishManager. Turning the lock off also drops the
            // cannon's locked target.
            locked = !locked;
            FishManager.instance.lockedFish = locked;
            if (locked)
            {
                lockedBg.SetActive(true);
                lockEffect.SetActive(true);
            }
            else
            {
                CloseLockTips();
                lockedBg.SetActive(false);
                lockEffect.SetActive(false);
                FishGameManager.instance.myConnon.lockFish = null;
            }
        }

        public void CloseLockTips()
        {
            lockFishTip.SetActive(false);
        }

        public void SuperAccount()
        {
            // The super panel opens only when admin is 1.
            if (FishGameManager.instance.admin == 1)
                superPanel.SetActive(true);
        }

        public void SpeedAttackFish()
        {
            SpeedAttacked = !SpeedAttacked;
            if (SpeedAttacked)
            {
                StartSpeedAttackFish();
            }
            else
            {
                StopSpeedAttackFish();
            }
        }

        private void StartSpeedAttackFish()
        {
            if (!SpeedAttackedBg.activeSelf)
            {
                SpeedAttackedBg.SetActive(true);
            }
            if (!SpeedAttackEff.activeSelf)
            {
                SpeedAttackEff.SetActive(true);
            }
            // This halves the auto-fire interval from 0.3 s to 0.15 s. It also shortens the
            // bullet-tip throttle in ZiDan_Buzu_show.
            InputManager.instance.shootSpeed = 0.15f;
        }

        private void StopSpeedAttackFish()
        {
            if (SpeedAttackedBg.activeSelf)
            {
                SpeedAttackedBg.SetActive(false);
            }
            if ( SpeedAttackEff.activeSelf)
            {
                SpeedAttackEff.SetActive(false);
            }
            InputManager.instance.shootSpeed = 0.3f;
        }

        //自动发炮
        public void AutoAttackFish()
        {
            AutoAttacked = !AutoAttacked;
            if (AutoAttacked)
            {
                StartAutoAttackFish();
            }
            else
            {
                StopAutoAttackFish();
            }
        }

        private void StartAutoAttackFish()
        {
            if (!AutoAttackedBg.activeSelf)
            {
                AutoAttackedBg.SetActive(true);
            }
            if (!AutoAttackEff.activeSelf)
            {
                AutoAttackEff.SetActive(true);
            }
            // FishGameManager.Update fires while this is true, and ShootRequest skips lock
            // checking.
            HNSingleton<GameConfig>.Instance.IsAutoAttack = true;

        }

        public void StopAutoAttackFish()
        {
            if (AutoAttackedBg.activeSelf)
            {
                AutoAttackedBg.SetActive(false);
            }
            if (AutoAttackEff.activeSelf)
            {
                AutoAttackEff.SetActive(false);
            }
            HNSingleton<GameConfig>.Instance.IsAutoAttack = false;
        }

        //金币发射
        public void initCoins(int id, ShootPlatform plat, Vector3 pos, long score,long getscore,int seat,long lastScore)
        {
            // The coins, score and balance are shown after delays, so the balance changes 3 s
            // after this call.
            StartCoroutine(Dead(id, plat, pos, score, getscore, seat, lastScore));
        }


        int pillarLive(long score)
        {
            // Returns a tier from the score divided by the bullet multiple: up to 10 gives -1 (no
            // pillar), over 10 to 20 gives 0, over 20 to 40 gives 1, over 40 to 60 gives 2, and
            // over 60 gives 3. For example, a score of 250 with a multiple of 10 gives 25, which
            // is tier 1 and a height of 40.
            int multiple = (int)score / HNSingleton<GameConfig>.Instance.iBulletMulriple;
            int scoreLive = -1;
            if (multiple > 10 && multiple <= 20)
            {
                scoreLive = 0;
            }
            else if (multiple > 20 && multiple <= 40)
            {
                scoreLive = 1;
            }
            else if (multiple > 40 && multiple <= 60)
            {
                scoreLive = 2;
            }
            else if (multiple > 60)
            {
                scoreLive = 3;
            }
            return scoreLive;
        }

        IEnumerator Dead(int id, ShootPlatform plat, Vector3 pos, long score,long getScore,int seat,long lastScore)
        {
            yield return new WaitForSeconds(2f);
            if (score > 0)
            {
                CoinManager.instance.InitCoins(1, plat, pos, score);
                Score.GetInstance(pos, getScore);
            }
            // At most one pillar is shown per 3 s window, because iSShowPillar is used up here and
            // only Update sets it again. No pillar is shown while pillarNumber is 3 or more.
            if(pillarLive(score) != -1 && HNSingleton< GameConfig>.Instance.pillarNumber< 3 && iSShowPillar)
            {
                iSShowPillar = false;
                CoinPillar.GetInstance(1, plat, posY[pillarLive(score)], score, seat);
            }

            // The final balance lastScore is written 1 s later, after the coins start.
            StartCoroutine(AddMoney(plat, lastScore));
        }

        IEnumerator AddMoney(ShootPlatform plat, long lastScore)
        {
            yield return new WaitForSeconds(1f);
            plat.SetMoney(lastScore);
        }

        public void ZiDan_Buzu_show()
        {
            if (AutoAttacked)
            {
                // The tip is limited to about once every 4 s of auto fire. For example, shootSpeed
                // 0.3 gives ceil(4/0.3) = 14, so the tip shows when count wraps to 0, which is
                // once in 14 calls; at 0.15 it is once in 27. Outside auto attack, every call
                // shows it.
                count = count % (int)System.Math.Ceiling(tipsShowTime / InputManager.instance.shootSpeed);
                if (count == 0)
                {
                    count++;
                }
                else
                {
                    count++;
                    return;
                }
            }
            TextTip.Instance.ShowTip("子弹不足!", false, true, 3f, true);
        }

        void Update()
        {
            time += Time.deltaTime;
            // The pillar flag is set again once more than 3 s have gone by. The timer keeps
            // counting while the flag is set, so a later flag can come on the very next frame.
            if(!iSShowPillar && time > 3f)
            {
                iSShowPillar = true;
                time = 0;
            }
            
        }

        bool isGlobalPaly = false;
        void OnGlobalFinsh()
        {
            // When a message ends, the banner is hidden, and the next queued message, if there is
            // one, starts.
            global.gameObject.SetActive(false);
            isGlobalPaly = false;
            if (globalList.Count > 0)
            {
                ShowGlobal();
            } 
            else 
            {
                return;
            }
        }


        void ShowGlobal()
        {
           
            // While a message is scrolling, new ones wait in globalList.
            if (isGlobalPaly) {
                return;
            }

            CMD_S_CatchSweepFishResultEx info = globalList[0];
            isGlobalPaly = true;
            global.gameObject.SetActive(true);
            // deskNO is shown plus one, so desk 0 reads as table 1.
            string message = string.Format("系统消息：悟空闹海{0}号桌的{1}被{2}捕获，获得了{3}鱼币", info.deskNO + 1, HNNetToolKit.Instance.SbyteArrayToString(info.fishName), HNNetToolKit.Instance.SbyteArrayToString(info.nickName), info.fishScore);
            Text t = global.GetComponentInChildren<Text>();
            t.text = message;

            TweenPosition tp = global.GetComponentInChildren<TweenPosition>();
            float sx = tp.Form.x;
            float mx = 450;
            // The text scrolls left until its right end is 450 units past the start. The speed is
            // 50 units per second. For example, with a start of 400 and a text width of 600, the
            // end is -650 and the duration is 13 s.
            float tx = sx - mx - t.preferredWidth;
            tp.To = new Vector3(tx, 0, 0);
            tp.ClearOnFinished();
            tp.AddOnFinished(OnGlobalFinsh);
            tp.DuraTime = Mathf.Abs(tx) / 50f;              
            tp.ResetToBeginning();
            tp.PlayForward();

            // The shown entry is removed only after its tween is set up, so the queue front is
            // always the message waiting next.
            globalList.RemoveAt(0);

            
        }


        void SweepFishEx(IEvent e)
        {
            
            CMD_S_CatchSweepFishResultExEvent resultEvt = e as CMD_S_CatchSweepFishResultExEvent;
            CMD_S_CatchSweepFishResultEx info = resultEvt.data;
            // The result is queued first. ShowGlobal then starts it at once, unless another
            // message is already scrolling.
            globalList.Add(info);
            ShowGlobal();

        }
    }
}
