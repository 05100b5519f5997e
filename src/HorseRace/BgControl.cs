/*
 * Scrolls the race background. Begin moves it 7200 units left in local space with a 15 s linear
 * iTween, and the tween's completion calls Stop. Stop waits 4 s, snaps x back to 0 and ends the
 * game through GameControl.
 */
using UnityEngine;
using System.Collections;

namespace HorseRace
{
    public class BgControl : MonoBehaviour
    {
        public static BgControl instance;
        /// <summary>
        /// Holds the tween target in Begin and is reused in Stop to snap the position.
        /// </summary>
        public Vector3 tempVector3;//临时坐标
        public bool canmove;
        private float curtime;
        void Awake()
        {
            instance = this;
        }
        void Start()
        {
           
        }
        /// <summary>
        /// 移动
        /// </summary>
        public void Move()
        {
            Hashtable args = new Hashtable();
            //坐标
            args.Add("position", tempVector3);
            args.Add("easeType", iTween.EaseType.linear);
            //时间
            args.Add("time", 15);
            args.Add("islocal", true);
            // iTween calls the method named here on this GameObject when the move finishes.
            args.Add("oncomplete", "Stop");
            iTween.MoveTo(this.gameObject, args);
        }

        public IEnumerator Stop()
        {
            HorseRaceAudioManager.instance.PlayRunStopAudio();
            yield return new WaitForSeconds(4f);
            tempVector3 = this.transform.localPosition;
            tempVector3.x = 0;
            this.transform.localPosition = tempVector3;
            GameControl.instance.GameEnd();
        }
        /// <summary>
        /// 开始游戏
        /// </summary>

        public void Begin()
        {
            tempVector3 = this.transform.localPosition;
            // From x 0 the target becomes x -7200; y and z keep their current values.
            tempVector3.x -= 7200;
            Move();
        }

        void Update()
        {
        }
    }
}
