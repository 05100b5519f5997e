// Stand-in only: starts the center, hall and web servers on 127.0.0.1 at the ports of
// src/Resources/PlatFormConfig.json (center), the next one (hall) and center + 65 (web, with the
// update downloads under /download/), and a room server at each room's service port, until Enter.
using System;
using System.Collections.Generic;
using ClientPlat;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int center = PlatFormConfig.Instance.CenterPort;
            using HallServer hall = new HallServer(center + 1, center + 2, 5f);
            using WebServer web = new WebServer(center + 65) { Hall = hall };
            using DownloadServer download = new DownloadServer(center + 65).Start();
            using CenterServer centerServer = new CenterServer(center, hall.Port, center + 65);
            List<RoomServer> rooms = new List<RoomServer>();
            foreach (RoomEntry room in hall.Rooms)
            {
                DataModel.ComRoomInfo info = hall.RoomInfo(room);
                RoomServer server = new RoomServer(info, hall, (int)info.uServicePort);
                if (info.uNameID == (uint)GameList.百家乐) server.Game = new BaccaratGame();
                if (info.uNameID == (uint)GameList.水浒传) server.Game = new WaterMarginGame();
                if (info.uNameID == HorseRaceGame.NameID) server.Game = new HorseRaceGame();
                if (info.uNameID == ZalnevelGame.NameID) server.Game = new ZalnevelGame();
                if (info.uNameID == (uint)GameList.百人牛牛) server.Game = new HundredBeefGame();
                if (info.uNameID == (uint)GameList.渔夫码头) server.Game = new FishermanGame();
                if (info.uNameID == (uint)GameList.悟空闹海) server.Game = new WuKongWithSeaExGame();
                if (info.uNameID == (uint)GameList.摇钱树) server.Game = new BelveNiaGame();
                if (info.uNameID == (uint)GameList.斗地主) server.Game = new LanbeLiaGame();
                if (info.uNameID == (uint)GameList.六狮王朝) server.Game = new ForestPartyRoomGame();
                rooms.Add(server);
            }
            Console.WriteLine("center 127.0.0.1:" + centerServer.Port + ", hall 127.0.0.1:" + hall.Port + ", " + rooms.Count + " rooms; Enter stops");
            Console.ReadLine();
            foreach (RoomServer room in rooms) room.Dispose();
        }
    }
}
