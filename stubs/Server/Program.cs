// Stand-in only: starts the center, hall and web servers on 127.0.0.1 at the ports of
// src/Resources/PlatFormConfig.json (center), the next one (hall) and center + 65 (web, with the
// update downloads under /download/), and a room server at each room's service port, until an empty
// line; the console's other lines are the operator's (see Operate).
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
                server.Game = GameOf(info.uNameID) ?? server.Game;
                rooms.Add(server);
            }
            Console.WriteLine("center 127.0.0.1:" + centerServer.Port + ", hall 127.0.0.1:" + hall.Port + ", " + rooms.Count + " rooms; a line is a system notice, kick ID, bump BUNDLE, bump app; Enter stops");
            for (string line = Console.ReadLine(); !string.IsNullOrEmpty(line); line = Console.ReadLine()) Operate(line, hall, rooms, download);
            foreach (RoomServer room in rooms) room.Dispose();
        }

        /// <summary>An operator's line: "kick ID" raises that user out of its room, "bump BUNDLE" raises a bundle's
        /// version and "bump app" the app's (a forced update, its package under /download/package/); any other line is a system notice.</summary>
        public static void Operate(string line, HallServer hall, IEnumerable<RoomServer> rooms, DownloadServer download)
        {
            string[] words = line.Split(' ', 2);
            if (words[0] == "kick" && words.Length == 2 && int.TryParse(words[1], out int userID))
            {
                foreach (RoomServer room in rooms) room.Kick(userID);
            }
            else if (words[0] == "bump" && words.Length == 2)
            {
                lock (download.Versions)
                {
                    if (words[1] == "app")
                    {
                        download.Versions.AppVersion.CurrentVersion = Math.Round(download.Versions.AppVersion.CurrentVersion + 0.01, 2);
                        download.Versions.UpdateUrl.CurrentUrl = download.Root + "package/client.apk";
                    }
                    else download.Versions.SetBundleVersion(words[1], download.Versions.GetBundleVersion(words[1]) + 1, false);
                }
                Console.WriteLine(words[1] + " now " + (words[1] == "app" ? download.Versions.AppVersion.CurrentVersion : download.Versions.GetBundleVersion(words[1])));
            }
            else hall.SendNotice(line);
        }

        /// <summary>The room game of a game's rooms; null for a game without one (a plain round).</summary>
        public static IRoomGame GameOf(uint nameID)
        {
            if (nameID == (uint)GameList.百家乐) return new BaccaratGame();
            if (nameID == (uint)GameList.水浒传) return new WaterMarginGame();
            if (nameID == HorseRaceGame.NameID) return new HorseRaceGame();
            if (nameID == ZalnevelGame.NameID) return new ZalnevelGame();
            if (nameID == (uint)GameList.百人牛牛) return new HundredBeefGame();
            if (nameID == (uint)GameList.渔夫码头) return new FishermanGame();
            if (nameID == (uint)GameList.悟空闹海) return new WuKongWithSeaExGame();
            if (nameID == (uint)GameList.摇钱树) return new BelveNiaGame();
            if (nameID == (uint)GameList.斗地主) return new LanbeLiaGame();
            if (nameID == (uint)GameList.六狮王朝) return new ForestPartyRoomGame();
            return null;
        }
    }
}
