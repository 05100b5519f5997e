/*
 * Fetches the hall server address and the web addresses from the center server in one connect,
 * request and reply cycle. The constructor points the socket at PlatFormConfig and registers the
 * reply handler. A successful connect sends the request, and the reply fills WebConfig, closes the
 * socket and passes the hall address and port to every registered callback. A failed connect or a
 * reply of the wrong size reports failure with a null address and port 0.
 */
using Common;
using Sockets;
using Tools;

namespace ClientPlat
{
	/// <summary>
	/// Asks the center server (PlatFormConfig) for the hall address and the web addresses.
	/// </summary>
	public class LoginCenterSever : HNSocketTemplate
	{
		/// <summary>
		/// When state is false, address is null and port is 0.
		/// </summary>
		public delegate void FinishedMission(bool state, string address, int port);

		private FinishedMission finished;

		public LoginCenterSever() : base(HNSocketType.Center)
		{
			SetSeverAddress(PlatFormConfig.Instance.CenterAddress, PlatFormConfig.Instance.CenterPort);
			// The handler is registered for the same main id, with sub id 0, that
			// ConnectedSeverState sends.
			AddProcess(ProtocalID.MDM_GP_REQURE_GAME_PARA, 0u, CenterMessageListen);
		}

		public void AddFinishedMission(FinishedMission mission)
		{
			// Delegates are multicast: each added mission runs in the order it was added, and a
			// mission added twice runs twice.
			finished += mission;
		}

		public void ClearFinishedMission()
		{
			// Removes every registered callback; any later result then notifies no one.
			finished = null;
		}

		protected override void ConnectedSeverState(bool State)
		{
			base.ConnectedSeverState(State);
			if (State)
			{
				SendData(ProtocalID.MDM_GP_REQURE_GAME_PARA, 0u);
			}
			else
			{
				OnFinished(false, null, 0);
			}
		}

		private void CenterMessageListen(IProtocol package)
		{
			MSG_GP_CenterServerMsg msg = new MSG_GP_CenterServerMsg();
			if (!HNNetToolKit.Instance.AssertSize(package.GetDataSize(), msg.GetType()))
			{
				// A size mismatch closes the connection before reporting failure, so no half-read
				// data reaches WebConfig.
				Close();
				OnFinished(false, null, 0);
				return;
			}
			msg = (MSG_GP_CenterServerMsg)HNNetToolKit.Instance.BytesToStruct(package.GetData(), msg.GetType());
			WebConfig web = WebConfig.Instance;
			web.WebRootAddress = HNNetToolKit.Instance.SbyteArrayToString(msg.szWebRootAddr);
			web.HomeWebAddress = HNNetToolKit.Instance.SbyteArrayToString(msg.szHomeAddr);
			web.DownLoadUpdateAddress = HNNetToolKit.Instance.SbyteArrayToString(msg.szDownLoadUpdateAddr);
			// The socket is closed before the callbacks run, so the center connection is already
			// shut when listeners receive the hall address.
			Close();
			OnFinished(true, HNNetToolKit.Instance.SbyteArrayToString(msg.szMainserverIPAddr), msg.iMainserverPort);
		}

		private void OnFinished(bool state, string address, int port)
		{
			if (finished != null)
			{
				finished(state, address, port);
			}
		}
	}
}
