// Stand-in only: the center server. It answers 102/0 with the hall server's address and the web
// addresses, all on 127.0.0.1.
using ClientPlat;
using Sockets;
using Tools;

namespace Server
{
    public class CenterServer : TcpStandIn
    {
        readonly int hallPort;
        readonly int webPort;

        public CenterServer(int port, int hallPort, int webPort) : base(port)
        {
            this.hallPort = hallPort;
            this.webPort = webPort;
        }

        protected override void OnPackage(Connection c, HNPackage package)
        {
            if (package.MainID != ProtocalID.MDM_GP_REQURE_GAME_PARA) return;
            MSG_GP_CenterServerMsg msg = new MSG_GP_CenterServerMsg();
            msg.Init();
            msg.iMainserverPort = hallPort;
            Copy("127.0.0.1", msg.szMainserverIPAddr);
            string web = "http://127.0.0.1:" + webPort + "/";
            Copy(web, msg.szWebRootAddr);
            Copy(web, msg.szHomeAddr);
            Copy(web + "download/", msg.szDownLoadUpdateAddr);
            c.Send(package.MainID, package.AssID, 0, msg);
        }

        internal static void Copy(string text, sbyte[] field)
        {
            HNNetToolKit.Instance.memcpy(field, HNNetToolKit.Instance.StringToSbyteArray(text));
        }
    }
}
