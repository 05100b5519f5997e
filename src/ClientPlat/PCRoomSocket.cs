/*
 * Provides a single room connection that is created on first use and released through Free. Free
 * closes the room, destroys the object and clears the field, so the next Instance access builds a
 * fresh socket. The private constructor means Instance is the only way to obtain one.
 */
using Common;

namespace ClientPlat
{
    /// <summary>
    /// 房间网络（不带大厅，由PC大厅启动的游戏）
    /// </summary>
    public class PCRoomSocket : RoomSocketBase
    {
        private static PCRoomSocket instance = null;

        public static PCRoomSocket Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PCRoomSocket();
                }
                return instance;
            }
        }

        /// <summary>
        /// 释放房间网络
        /// </summary>
        public static void Free()
        {
            if (instance != null)
            {
                // The room is closed before DestroySelf runs, and the field is cleared last so
                // that Instance cannot return the destroyed object.
                instance.CloseRoom();
                instance.DestroySelf();
                instance = null;
            }
        }

        private PCRoomSocket() : base(HNSocketType.Room)
        {
        }

        public override void CloseRoom()
        {
            // Closing the room only closes this socket.
            Close();
        }
    }
}
