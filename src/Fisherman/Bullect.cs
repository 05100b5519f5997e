/*
 * Moves cannon-fired bullets across the fish scene and bounces them off the screen edges.
 * GetInstance places a bullet at its cannon's shoot point, turns it for the shooter's seat and
 * copies the cannon's locked fish, and Update does nothing until shoot is set. Each frame runs the
 * edge check first, then asks FishManager to test hits, then moves the bullet toward its locked
 * fish or along its own up axis. Bullet ids are written back into the shared GameConfig.bulletID
 * counter, which Connon increments for local shots.
 */
using UnityEngine;
using System;

namespace Fisherman
{
    public class Bullect : MonoBehaviour
    {
        public int speed = 5;
        /// <summary>
        /// Cannon that fired this bullet; once it is null, CheckDestory destroys the bullet.
        /// </summary>
        public Connon myConnon;
        Vector3 dir;
        public int bid;
        /// <summary>
        /// Target to home on; once it is null or dead, the bullet flies straight.
        /// </summary>
        public Fish lockFish;
        public int bKind;
        /// <summary>
        /// 是否才击打出bullet
        /// </summary>
        public bool shoot;
        Vector3 startPos;

        /// <summary>
        /// Loads the bullet_&lt;id&gt; prefab under the scene's bullet list and places it at the
        /// shoot point's x and y with the fish list's z, so bullets sit at the fish depth. Seats
        /// below iViewSeatBase get the mirrored rotation when the view is transformed and the plain
        /// one when it is not. For example, with the view transformed and an angle of 30, such a
        /// seat gets (180, 0, -30); without the transform it gets (0, 0, 30).
        /// </summary>
        public static Bullect GetInstance(Connon connon, int id, float angle, int bullet_id,int realKind)
        {
            GameObject obj = ResourcesLoader.instance.Load("bullet_" + id, FishGameScene.instance.bulletList, true);
            obj.name = "bullet_" + id;
            Bullect b = obj.GetComponent<Bullect>();
            obj.transform.position = new Vector3(connon.shootPoint.position.x, connon.shootPoint.position.y, FishGameScene.instance.fishList.position.z);

            b.shoot = true;
            b.myConnon = connon;
            int rotType = GameLogicTable.Instance.LogicToViewSeatNoForFish(connon.platform.index);
            if(GameLogicTable.Instance.IsViewTran())
            {
                if (rotType < GameConfig.Instance.iViewSeatBase)
                {
                    b.transform.localEulerAngles = (new Vector3(180f, 0, -angle));
                }
                else
                {
                    b.transform.localEulerAngles = (new Vector3(0, 0, angle));
                }
            }
            else
            {
                if (rotType < GameConfig.Instance.iViewSeatBase)
                {
                    b.transform.localEulerAngles = (new Vector3(0, 0, angle));
                }
                else
                {
                    b.transform.localEulerAngles = (new Vector3(180f, 0, -angle));
                }
            }


            // The lock is copied only when the cannon has one; otherwise lockFish keeps the loaded
            // object's value.
            if (connon.lockFish)
            {
                b.lockFish = connon.lockFish;
            }
            b.bid = bullet_id;
            b.bKind = realKind;
            // Keeps the shared counter at the latest id, whether it came from a local shot or a
            // server event, so Connon's next local increment follows on from it.
            GameConfig.Instance.bulletID = bullet_id;
            return b;
        }

        void Start()
        {
            startPos = transform.position;
        }

        void Update()
        {
            if(shoot)
            {
                // Edge handling runs before hit testing and movement. Unity only carries out
                // Destroy at the end of the frame, so the rest of this frame still runs after a
                // destroy.
                CheckDestory();
                CheckFish();
                // The direction is recomputed every frame toward the fish's heart transform when
                // it has one, else its root, so the bullet follows a moving target.
                if (lockFish != null && lockFish.isDead == false)
                {
                    Vector3 point = lockFish.transform.position;
                    if (lockFish.heart != null)
                    {
                        point = lockFish.heart.position;
                    }
                    dir = (point - transform.position).normalized;
                }
                else
                {
                    dir = transform.up;
                }
                try
                {
                    // Speed comes from GameConfig.iShotSpeed, scaled by frame time and applied in
                    // world space.
                    transform.Translate(dir * Time.deltaTime * GameConfig.Instance.iShotSpeed, Space.World);
                }
                catch (Exception e)
                {
                    Debug.LogError("子弹移动出现问题");
                    Destroy(this.gameObject);
                }
            }
        }

        void CheckFish()
        {
            FishManager.instance.BullectHitReq(this);
        }

        /// <summary>
        /// Destroys bullets whose cannon is gone, reflects the bullet at each screen edge and
        /// destroys it once it is far outside the screen. At an edge, Acos turns the dot product of
        /// up with an axis into an angle, and the bullet turns by minus twice that angle about Z.
        /// Example at the left edge, with no view transform and a low seat: up (-0.6, 0.8) gives a
        /// dot of 0.8, about 36.9 degrees, and a turn of about -73.7 degrees gives up (0.6, 0.8),
        /// mirrored across the vertical.
        /// </summary>
        void CheckDestory()
        {
            if (myConnon == null)
            {
                Destroy(this.gameObject);
                return;
            }
            Vector3 screenPoint = FishGameUI.instance.sceneCamera.WorldToScreenPoint(transform.position);
            Bullect b =transform.GetComponent<Bullect>();
            int rotType = GameLogicTable.Instance.LogicToViewSeatNoForFish(b.myConnon.platform.index);
            float angle = 0f;
            // Each of the four edges is checked on its own, so a corner can apply two reflections
            // in one frame. Each edge also clears FishManager's lock when this is the player's own
            // cannon.
            if (screenPoint.x < 0)
            {
                if(lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                // The reference axis flips between the seat and view branches in the same pattern
                // as the rotations chosen in GetInstance.
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                }
                else
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                }
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                transform.Rotate(Vector3.forward, -angle*2);
            }
            if (screenPoint.x > Screen.width)
            {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                }
                else
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.up);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.up);
                    }
                }
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                transform.Rotate(Vector3.forward, -angle*2);
            }
            if (screenPoint.y < 0)
            {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                if(GameLogicTable.Instance.IsViewTran())
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                }
                else
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                }
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                transform.Rotate(Vector3.forward, -angle*2);
            }
            if (screenPoint.y > Screen.height)
            {
                if (lockFish && myConnon.selfPlayer)
                {
                    FishManager.instance.SetLockFish(null);
                }
                if (GameLogicTable.Instance.IsViewTran())
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                }
                else
                {
                    if (rotType < GameConfig.Instance.iViewSeatBase)
                    {
                        angle = Vector3.Dot(transform.up, Vector3.right);
                    }
                    else
                    {
                        angle = Vector3.Dot(transform.up, -Vector3.right);
                    }
                }
                angle = Mathf.Acos(angle) * Mathf.Rad2Deg;
                transform.Rotate(Vector3.forward, -angle*2);
            }
            // A bullet is only destroyed once it is more than 5000 pixels past an edge, so a
            // bullet slightly outside keeps being reflected rather than removed.
            if(screenPoint.x < -5000||screenPoint.x > Screen.width+5000||screenPoint.y < -5000||screenPoint.y > Screen.height+5000)
            {
                Destroy(this.gameObject);
            }
        }
    }
}
