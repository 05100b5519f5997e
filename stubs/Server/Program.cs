// Stand-in only: starts the center and hall servers on 127.0.0.1 at the ports of
// src/Resources/PlatFormConfig.json (center) and the next one (hall), until Enter.
using System;
using ClientPlat;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int center = PlatFormConfig.Instance.CenterPort;
            using HallServer hall = new HallServer(center + 1, center + 2, 5f);
            using CenterServer centerServer = new CenterServer(center, hall.Port, center + 65);
            Console.WriteLine("center 127.0.0.1:" + centerServer.Port + ", hall 127.0.0.1:" + hall.Port + "; Enter stops");
            Console.ReadLine();
        }
    }
}
