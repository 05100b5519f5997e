/*
 * Contract for fish formations: Draw builds one from scene data, and Finish removes it.
 */
using UnityEngine;

namespace Fisherman
{
	public abstract class FishArrayBase : MonoBehaviour{
		public abstract void Finish();
		public abstract void Draw(CMD_S_SwitchScene data);
	}
}
