// Stand-in for the BelveNia (摇钱树) game server's part of a room (see FishGame): the client shows
// kinds 0-26 and the red kind 30, whose catch pays a draw between the kind's least and most
// multiple (32 slots); bombs 17 and 30 (their extra kind) and 22 (its own kind) pay their own score
// when caught (108) and the swept fish after; 17 bursts a ring of fish; kind 18 freezes the fish.
// The super user's lists come as runs of records, as WuKongWithSeaEx sends them.
using System;
using System.Linq;

namespace Server
{
    public class BelveNiaGame : FishGame
    {
        /// <summary>The least and the most multiple of the bullet a catch pays, by kind.</summary>
        public static readonly int[] MinMultiples = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 35, 40, 100, 40, 50, 60, 80, 100, 120, 150, 200, 0, 0, 0, 10, 0 };
        public static readonly int[] MaxMultiples = { 2, 2, 3, 4, 5, 6, 7, 8, 9, 10, 12, 15, 18, 20, 25, 30, 40, 60, 120, 80, 100, 120, 150, 200, 240, 300, 300, 0, 0, 0, 10, 0 };
        readonly Random draw = new Random(7);

        public BelveNiaGame() : base("BelveNia") { }

        protected override int KindCount { get { return 32; } }
        protected override int[] SweepKinds { get { return new[] { 17, 22, 30 }; } }
        protected override int GroupKind { get { return 17; } }
        protected override int FreezeKind { get { return 18; } }
        protected override bool PaysBombAtNotice { get { return true; } }

        protected override int TraceKind(Random r)
        {
            int kind = r.Next(10) < 8 ? r.Next(16) : r.Next(28);
            return kind == 27 ? 30 : kind;
        }

        protected override int Multiple(int kind)
        {
            return draw.Next(MinMultiples[kind], MaxMultiples[kind] + 1);
        }

        protected override void SetMultiples(Msg config)
        {
            Set(config, "fish_multiple_min", MinMultiples);
            Set(config, "fish_multiple_max", MaxMultiples);
        }

        protected override Msg SweepNotice(RoomServer.Session user, Fish fish, long bombScore)
        {
            return New("CMD_S_CatchSweepFish", ("chair_id", user.Seat), ("fish_id", fish.Id), ("i64FishSocre", bombScore));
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
