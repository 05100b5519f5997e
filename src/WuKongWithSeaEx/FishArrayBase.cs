/*
 * Common base for fish formation components that lay out fish from scene data, pause or resume
 * movement, and finish.
 */
namespace WuKongWithSeaEx
{
	using UnityEngine;

	public abstract class FishArrayBase : MonoBehaviour
	{
		protected FishArrayBase()
		{
		}

		public abstract void BeginMove();
		public abstract void Draw(CMD_S_SwitchScene data);
		public abstract void Finish();
		public abstract void StopMove();
	}
}
