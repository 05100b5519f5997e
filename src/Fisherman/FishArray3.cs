/*
 * Lays out two fish rings from one switch-scene packet: each ring transform gets circles of 50, 40
 * and 30 fish plus a centre fish, with ids and kinds read from the packet in order through
 * fishIndex. The order of calls in Draw therefore decides which packet entry each fish takes, and
 * Finish clears the fish and destroys the formation.
 */
using UnityEngine;

namespace Fisherman
{
	public class FishArray3 : FishArrayBase
	{
		public Transform cricle1;
		public Transform cricle2;
		/// <summary>
		/// Next packet entry to read; it is never reset, so each instance expects one Draw.
		/// </summary>
		int fishIndex=0;
		CMD_S_SwitchScene sceneData;
		public static FishArray3 GetInstance()
		{
			GameObject prefab = ResourcesLoader.instance.Load("FishArray3",FishGameScene.instance.fishList,true) as GameObject;

			FishArray3 array = prefab.GetComponent<FishArray3>();
			return array;
		}

		void Start () {
			
			if (GameLogicTable.Instance.IsViewTran())
			{
				transform.Rotate(0,0,180);
			}
			else
			{
				transform.Rotate(0,0,0);
			}
		}

		void AddCricle1(Transform parent,float angle,float rid,int ftype)
		{
            // Rotating the ring makes parent.right point along the wanted angle, so the fish is
            // placed rid units from the ring centre in that direction.
            parent.Rotate(Vector3.forward, angle);
            Vector3 point = parent.right * rid + parent.position;
			int fid = sceneData.fish_id[fishIndex];
			int tid = sceneData.fish_kind[fishIndex];
			fishIndex++;
			Fish fish = Fish.GetInstance(fid, tid, point, ftype, null);
			if (fish == null)
			{
				parent.localEulerAngles = Vector3.zero;
				return;
			}
			if (tid == 30)
			{
				fish.transform.FindChild("obj").GetComponent<SpriteRenderer>().color =Color.red;
			}
			// The ring is reset before parenting, so the fish keeps its world position and the
			// next call starts from zero rotation.
			parent.localEulerAngles = Vector3.zero;
			fish.transform.localEulerAngles = new Vector3(0, 270f, 0);
			fish.transform.parent = parent;
			if (fish!=null )
			{
				FishManager.instance.AddFish(fish);
			}
		}
		void AddCricle2(Transform parent,float angle,float rid,int ftype)
		{
            parent.Rotate(Vector3.forward, angle);
            Vector3 point = parent.right * rid + parent.position;
			int fid = sceneData.fish_id[fishIndex];
			int tid = sceneData.fish_kind[fishIndex];
			if (tid != ftype) {
				Debug.LogError("tType != ftype " + "tType= " + tid + " ftype=" + ftype);
			}
			fishIndex++;
			Fish fish = Fish.GetInstance(fid, tid, point, ftype, null);
			if (fish == null)
			{
				parent.localEulerAngles = Vector3.zero;
				return;
			}
			if (tid == 30)
			{
				fish.transform.FindChild("obj").GetComponent<SpriteRenderer>().color =Color.red;
			}
			parent.localEulerAngles = Vector3.zero;
			// Ring 2 fish get yaw 90 and ring 1 fish get yaw 270, so the two rings face opposite
			// ways.
			fish.transform.localEulerAngles = new Vector3(0, 90f, 0);
			fish.transform.parent = parent;
			if (fish!=null )
			{
				FishManager.instance.AddFish(fish);
			}
		}
		void Add1(float fishCount,Transform parent,float raido,int fishType)
		{
			for (int i = 0; i < fishCount; i++) {
				// fishCount is a float, so this is not integer division: with 50 fish, i = 1 gives
				// 7.2 degrees.
				float angle= 360*i/fishCount;
				AddCricle1(parent, -angle, raido,fishType);		
			}
		}
		void Add2(float fishCount,Transform parent,float raido,int fishType)
		{
			for (int i = 0; i < fishCount; i++) {
				float angle= 360*i/fishCount;
				AddCricle2(parent, -angle, raido,fishType);		
			}
		}
		public override void Draw(CMD_S_SwitchScene data)
		{
			sceneData = data;
			// The circles take entries 0-119 and the centre fish takes 120. fishIndex is then
			// bumped past it, so ring 2 reads 121-240, its centre reads 241, and the packet needs
			// at least 242 entries.
			Add1(50,cricle1,3.7f,GetFishType(0));
			Add1(40,cricle1,2.9f,GetFishType(50));
			Add1(30,cricle1,2.1f,GetFishType(90));
			Fish fish = Fish.GetInstance(data.fish_id[120], data.fish_kind[120], cricle1.position, 0, null);
			if (fish != null)
			{
				fish.transform.parent = cricle1;
				fish.transform.localEulerAngles = new Vector3(0,270f,0);
			}
			fishIndex++;
			Add2(50,cricle2,3.7f,GetFishType(121));
			Add2(40,cricle2,2.9f,GetFishType(171));
			Add2(30,cricle2,2.1f,GetFishType(211));
			Fish fish2 = Fish.GetInstance(data.fish_id[241], data.fish_kind[241], cricle2.position, 0, null);
			if (fish2 != null)
			{
				fish2.transform.parent = cricle2;
				fish2.transform.localEulerAngles = new Vector3(0,90f,0);
				FishManager.instance.AddFish(fish2);
			}
			if (fish != null)
				FishManager.instance.AddFish(fish);
		}
		int GetFishType(int i)
		{
			// A kind-30 entry is skipped: if kind[0] is 30, ring 1's outer circle uses kind[1].
			if (sceneData.fish_kind[i] == 30) {
				i++;
			}
			return sceneData.fish_kind[i];
		}
		public override void Finish()
		{
			FishManager.instance.ClearFish();
			if (this.gameObject.activeSelf)
			{
				Destroy(this.gameObject);
			}
		}
	}
}
