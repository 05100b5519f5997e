// Stand-in for the WaterMargin (水浒传) game server's part of a room: the station (line count and
// the super-user flag) and a plain round on a timer: ASS_S_GAME_BEGIN, then the round ends.
// The slot's play (spin, double-up, Mary) has no client code, so no request is answered.
using System.Collections.Generic;
using System.Linq;
using WaterMargin;

namespace Server
{
    public class WaterMarginGame : IRoomGame
    {
        public int LineCount = 9;
        /// <summary>Users the station flags as super users.</summary>
        public readonly HashSet<int> SuperUsers = new HashSet<int> { HallServer.SuperUserID };
        /// <summary>Seconds from a join or a round's end to the next round, and a round's length.</summary>
        public float WaitSeconds = 1f;
        public float RoundSeconds = 5f;

        public byte Station(RoomServer room, RoomServer.Desk desk)
        {
            return (byte)GameState.GS_WAIT_ARGEE;
        }

        public byte[] StationData(RoomServer room, RoomServer.Desk desk, RoomServer.Session user)
        {
            GameStation_Base station = new GameStation_Base();
            station.iLineCount = LineCount;
            station.bSuperUser = (byte)(SuperUsers.Contains(user.UserID) ? 1 : 0);
            NextRound(room, desk);
            return Tools.HNNetToolKit.Instance.StructToBytes(station);
        }

        public void OnGameMessage(RoomServer room, RoomServer.Session user, uint assID, byte[] body)
        {
        }

        public void OnGameBegin(RoomServer room, RoomServer.Desk desk)
        {
            foreach (RoomServer.Session s in desk.Users.ToArray()) room.SendGame(s, ProtocolID.ASS_S_GAME_BEGIN, null);
            room.After(RoundSeconds, () =>
            {
                room.EndGame(desk, new Dictionary<int, long>());
                NextRound(room, desk);
            });
        }

        /// <summary>Begins a round at the desk after WaitSeconds while someone sits there.</summary>
        void NextRound(RoomServer room, RoomServer.Desk desk)
        {
            room.After(WaitSeconds, () =>
            {
                if (!desk.Playing && desk.Users.Any()) room.BeginGame(desk);
            });
        }
    }
}
