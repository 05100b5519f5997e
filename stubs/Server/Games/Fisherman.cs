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

        protected override void SetMultiples(object config)
        {
            Set(config, "fish_multiple", Multiples);
        }

        protected override void SendSuperLists(RoomServer room, RoomServer.Session user)
        {
            object controlInfo = New("S_C_UPDATE_CONTROL_INFO");
            Array controls = (Array)Get(controlInfo, "control_infos_");
            for (int i = 0; i < Controls.Count && i < controls.Length; i++) controls.SetValue(ControlInfo(Controls[i]), i);
            room.SendGame(user, Id("S_C_UPDATE_CONTROL_INFO_SIG"), controlInfo);

            object specialInfo = New("S_C_UPDATE_SPECIAL_INFO");
            Array specials = (Array)Get(specialInfo, "special_infos_");
            int[] users = Specials.Select(s => s.UserID).Distinct().ToArray();
            for (int i = 0; i < users.Length && i < specials.Length; i++) specials.SetValue(SpecialUser(users[i], "special_fish_"), i);
            room.SendGame(user, Id("S_C_UPDATE_SPECIAL_INFO_SIG"), specialInfo);

            foreach (RoomServer.Session s in Online(room))
                room.SendGame(user, Id("S_C_UPDATE_ONLINEUSER_INFO_SIG"), New("S_C_ON_LINE_USER", ("bStart", 1), ("user_info_", OnLineUser(s))));
            room.SendGame(user, Id("S_C_END_UPDATE_ONLINEUSER_INFO_SIG"), null);
        }
    }
}
