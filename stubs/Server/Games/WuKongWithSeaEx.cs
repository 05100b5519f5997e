// Stand-in for the WuKongWithSeaEx (悟空闹海) game server's part of a room (see FishGame): 25 kinds
// whose catch pays a draw between the kind's least and most multiple, the red kind 24; bombs 22
// (every fish on the screen), 23 (a burst of fish after it) and 24; kind 18 freezes the fish. The
// super user's lists come as runs of records: controls (121), special users (123), online users
// (125) closed by 126.
using System;
using System.Linq;

namespace Server
{
    public class WuKongWithSeaExGame : FishGame
    {
        /// <summary>The least and the most multiple of the bullet a catch pays, by kind.</summary>
        public static readonly int[] MinMultiples = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35, 40, 100, 40, 50, 60, 80, 100, 10 };
        public static readonly int[] MaxMultiples = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 40, 60, 120, 80, 100, 120, 150, 200, 10 };
        readonly Random draw = new Random(7);

        public WuKongWithSeaExGame() : base("WuKongWithSeaEx") { }

        protected override int KindCount { get { return 25; } }
        protected override int[] SweepKinds { get { return new[] { 22, 23, 24 }; } }
        protected override int GroupKind { get { return 23; } }
        protected override int FreezeKind { get { return 18; } }

        protected override int Multiple(int kind)
        {
            return draw.Next(MinMultiples[kind], MaxMultiples[kind] + 1);
        }

        protected override void SetMultiples(Msg config)
        {
            Set(config, "fish_multiple_min", MinMultiples);
            Set(config, "fish_multiple_max", MaxMultiples);
        }

        protected override void SendSuperLists(RoomServer room, RoomServer.Session user)
        {
            room.SendGame(user, Id("S_C_UPDATE_CONTROL_INFO_SIG"), Controls.SelectMany(c => ControlInfo(c).Bytes).ToArray());
            int[] users = Specials.Select(s => s.UserID).Distinct().ToArray();
            room.SendGame(user, Id("S_C_UPDATE_SPECIAL_INFO_SIG"), users.SelectMany(u => SpecialUser(u, "special_infos_").Bytes).ToArray());
            room.SendGame(user, Id("S_C_UPDATE_ONLINEUSER_INFO_SIG"), Online(room).SelectMany(s => OnLineUser(s).Bytes).ToArray());
            Send(room, user, "S_C_END_UPDATE_ONLINEUSER_INFO_SIG", null);
        }
    }
}
