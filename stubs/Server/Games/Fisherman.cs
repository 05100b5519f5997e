// Stand-in for the Fisherman (渔夫码头) game server's part of a room (see FishGame): 32 kinds with
// one multiple each, the red kind 30, bombs 23, 30 and 31 (31 bursts a ring of fish), kind 18
// freezes the fish; the super user's lists come as whole tables (121, 122) and one message per
// online user (123) closed by 127.
using System;
using System.Linq;

namespace Server
{
    public class FishermanGame : FishGame
    {
        /// <summary>The catch's multiple of the bullet, by kind.</summary>
        public static readonly int[] Multiples = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35, 40, 120, 45, 50, 60, 70, 100, 80, 90, 150, 200, 250, 300, 10, 20 };

        public FishermanGame() : base("Fisherman") { }

        protected override int KindCount { get { return 32; } }
        protected override int[] SweepKinds { get { return new[] { 23, 30, 31 }; } }
        protected override int GroupKind { get { return 31; } }
        protected override int FreezeKind { get { return 18; } }

        protected override int Multiple(int kind)
        {
            return Multiples[kind];
        }

        protected override void SetMultiples(Msg config)
        {
            Set(config, "fish_multiple", Multiples);
        }

        protected override void SendSuperLists(RoomServer room, RoomServer.Session user)
        {
            Send(room, user, "S_C_UPDATE_CONTROL_INFO_SIG", New("S_C_UPDATE_CONTROL_INFO", ("control_infos_", Controls.Select(ControlInfo).ToArray())));
            int[] users = Specials.Select(s => s.UserID).Distinct().ToArray();
            Send(room, user, "S_C_UPDATE_SPECIAL_INFO_SIG", New("S_C_UPDATE_SPECIAL_INFO", ("special_infos_", users.Select(u => SpecialUser(u, "special_fish_")).ToArray())));
            foreach (RoomServer.Session s in Online(room))
                Send(room, user, "S_C_UPDATE_ONLINEUSER_INFO_SIG", New("S_C_ON_LINE_USER", ("bStart", 1), ("user_info_", OnLineUser(s))));
            Send(room, user, "S_C_END_UPDATE_ONLINEUSER_INFO_SIG", null);
        }
    }
}
