using System.Collections.Generic;
using Tools;

namespace ShareData
{
	/// <summary>
	/// The status of each desk of the open room, by desk number.
	/// </summary>
	public class DeskInfoModule : HNSingleton<DeskInfoModule>
	{
		private readonly List<E_DeskStation> desks = new List<E_DeskStation>();

		public void ClearDeskStatus()
		{
			desks.Clear();
		}

		public void AddDeskStatus(E_DeskStation status)
		{
			desks.Add(status);
		}

		public void SetDeskStatus(byte deskNo, E_DeskStation status)
		{
			if (deskNo < desks.Count)
			{
				desks[deskNo] = status;
			}
		}

		public int DeskCount
		{
			get { return desks.Count; }
		}
	}
}
