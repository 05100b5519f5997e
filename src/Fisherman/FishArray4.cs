/*
 * Sends 64 fish in eight groups of eight along curved paths set by child points of five anchor
 * transforms. Each fish takes the next id and kind from the packet, is spawned under point0, and
 * gets start, middle and end positions chosen by a signed line number. Later fish in a group get
 * longer delays, so each group trails in a column.
 */
using UnityEngine;

namespace Fisherman
{
	public class FishArray4 : FishArrayBase
	{
		public Transform point0;
		public Transform point1;
		public Transform point2;
		public Transform point3;
		public Transform point4;
		/// <summary>
		/// Next packet entry; Draw reads entries 0-63 in order.
		/// </summary>
		int fishIndex = 0;
		CMD_S_SwitchScene sceneData;
		public static FishArray4 GetInstance()
		{
			GameObject prefab = ResourcesLoader.instance.Load("FishArray4",FishGameScene.instance.fishList,true) as GameObject;
			
			FishArray4 array = prefab.GetComponent<FishArray4>();
			return array;
		}
		
		void Start () {
		}
		void AddFish(int line,float delay,int fishType=0,float spweed = 15)
		{
			int fid = sceneData.fish_id[fishIndex];
			int tid = sceneData.fish_kind[fishIndex];
			fishIndex++;

			Fish fish = Fish.GetInstance(fid,tid,Vector3.zero,0,point0);
			if (fish == null){
				return;
			}
			if (tid == 30)
			{
				fish.transform.FindChild("obj").GetComponent<SpriteRenderer>().color =Color.red;
			}
			Vector3 p1 = Vector3.zero;
			Vector3 p0 = Vector3.zero;
			Vector3 p2 = Vector3.zero;
			switch (line)
			{
				case 1 :
				{
					p1 = point1.FindChild("1").position;
					p0 = point0.FindChild("1").position;
					p2 = point3.FindChild("1").position;
					break;
				}
				case -1:{
					p1 = point3.FindChild("1").position;
					p0 = point0.FindChild("1").position;
					p2 = point1.FindChild("1").position;
					break;
				}
				case 2:{
					p1 = point1.FindChild("2").position;
					p0 = point0.FindChild("2").position;
					p2 = point3.FindChild("2").position;
					break;
				}
				case -2:{
					p1 = point3.FindChild("2").position;
					p0 = point0.FindChild("2").position;
					p2 = point1.FindChild("2").position;
					break;
				}
				case 3:{
					p1 = point2.FindChild("3").position;
					p0 = point0.FindChild("3").position;
					p2 = point4.FindChild("3").position;
					break;
				}
				case -3:{
					p1 = point4.FindChild("3").position;
					p0 = point0.FindChild("3").position;
					p2 = point2.FindChild("3").position;
					break;
				}
				case 4:{
					p1 = point2.FindChild("4").position;
					p0 = point0.FindChild("4").position;
					p2 = point4.FindChild("4").position;
					break;
				}
				case -4:{
					p1 = point4.FindChild("4").position;
					p0 = point0.FindChild("4").position;
					p2 = point2.FindChild("4").position;
					break;
				}
				// Any other line leaves all three points at the origin.
				default:
				{
					break;
				}
			}
			fish.Swim(p1,p0,p2,delay,spweed);
			FishManager.instance.AddFish(fish);
		}
		public override void Draw(CMD_S_SwitchScene data)
		{
			// Flips the formation when the table view is flipped; this happens in Draw, not Start.
			if (GameLogicTable.Instance.IsViewTran())
			{
				transform.Rotate(0,0,180);
			}
			else
			{
				transform.Rotate(0,0,0);
			}
			sceneData = data;
			int count1 = 3;
			// The delay grows per fish within a group: here the third fish (i = 2) waits 2*3*2+3 =
			// 15. The later groups use steps of 3.6 or 3.75.
			for(int i=0;i<8;i++)
			{
				AddFish(3,i*count1*2+3.0f,0);
			}
			for(int i=8;i<16;i++)
			{
				AddFish(4,(i-8)*count1*2+3.0f,0);
			}
			for(int i=16;i<24;i++)
			{
				AddFish(-2,(i-16)*count1*1.2f+3.0f,0);
			}
			for(int i=24;i<32;i++)
			{
				AddFish(-1,(i-24)*count1*1.2f+3.0f,0);
			}
			for(int i=32;i<40;i++)
			{
				AddFish(-4,(i-32)*count1*1.25f+2.0f,15,15);
			}
			for(int i=40;i<48;i++)
			{
				AddFish(-3,(i-40)*count1*1.25f+2.0f,15,15);
			}
			for(int i=48;i<56;i++)
			{
				AddFish(1,(i-48)*count1*1.2f+3.0f,0);
			}
			for(int i=56;i<64;i++)
			{
				AddFish(2,(i-56)*count1*1.2f+3.0f,0);
			}
		}
		public override void Finish()
		{
			FishManager.instance.ClearFish();
			if (this.gameObject.activeSelf) {
				Destroy (this.gameObject);
			}
		}
	}
}
