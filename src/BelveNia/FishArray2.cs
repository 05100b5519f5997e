/*
 * Builds one formation scene from a CMD_S_SwitchScene. Two lines of 100 kind-0 fish take their ids
 * in order from fish_id and then swim out from their places. After 2.5 seconds, two groups of
 * seven fish enter from opposite sides along three-point paths. fishIndex is shared by both line
 * builders: Line1Fish, which runs first, takes ids 0-99 and Line2Fish takes ids 100-199, while the
 * side groups read the fixed slots 200-213. Finish calls FishManager.ClearFish and destroys the
 * formation if it is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BelveNia
{
	public class FishArray2 : FishArrayBase
	{
		public static FishArray2 GetInstance()
		{
			GameObject original = ResourcesLoader.instance.Load("FishArray2", FishGameScene.instance.fishList, true);
			return original.GetComponent<FishArray2>();
		}

		private void Start()
		{
			if (GameLogicTable.Instance.IsViewTran())
			{
				// When the view is turned, the whole formation is rotated 180° about z before its
				// fish start moving.
				base.transform.Rotate(0f, 0f, 180f);
			}
			else
			{
				base.transform.Rotate(0f, 0f, 0f);
			}
		}

		private void Line2Fish(Transform t, int dir)
		{
			for (int i = 0; i < 100; i++)
			{
				Fish instance = Fish.GetInstance(1000, 0, Vector3.zero, 0, t);
				// Local y is i * 0.13 * dir + 6.5; with dir = -1, fish 0 sits at 6.5 and fish 99
				// at 6.5 - 12.87 = -6.37.
				instance.transform.localPosition = new Vector3(0f, (float)i * 0.13f * (float)dir + 6.5f, 0f);
				instance.transform.localEulerAngles = Vector3.zero;
				// fishIndex continues from Line1Fish, so this line reads fish_id[100] to
				// fish_id[199].
				instance.fishId = this.sceneData.fish_id[this.fishIndex];
				FishManager.instance.AddFish(instance);
				this.linelist_2.Add(instance);
				this.fishIndex++;
			}
		}

		private void Line1Fish(Transform t, int dir)
		{
			for (int i = 0; i < 100; i++)
			{
				Fish instance = Fish.GetInstance(1000, 0, Vector3.zero, 0, t);
				instance.transform.localPosition = new Vector3(0f, (float)i * 0.13f * (float)dir + 6.5f, 0f);
				// These fish are turned 180° about y, unlike those of Line2Fish, so the two lines
				// face opposite ways.
				instance.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
				instance.fishId = this.sceneData.fish_id[this.fishIndex];
				FishManager.instance.AddFish(instance);
				this.fishIndex++;
				this.linelist_1.Add(instance);
			}
		}

		public override void Draw(CMD_S_SwitchScene data)
		{
			this.sceneData = data;
			// The order matters because the lines consume fish_id[0..199] through fishIndex and
			// the side fish read slots 200-213. sceneData must therefore hold at least 214 ids and
			// kinds.
			this.Line1Fish(this.line1, -1);
			this.Line2Fish(this.line2, -1);
			base.StartCoroutine(this.StartComingFish());
			base.StartCoroutine(this.SwimForward(this.linelist_2, base.transform.up));
			base.StartCoroutine(this.SwimForward(this.linelist_1, -base.transform.up));
		}

		private IEnumerator SwimForward(List<Fish> listfish, Vector3 po)
		{
			// Yielding here defers the moves until after Draw has returned, by at least one frame.
			yield return new WaitForSeconds(0f);
			foreach (Fish fish in listfish)
			{
				if (!(null == fish))
				{
					// Assigning parent keeps each fish's world position, so the fish stays in
					// place but no longer moves with the formation.
					fish.transform.parent = base.transform.parent;
					if (fish.gameObject.activeSelf)
					{
						// Fish that are inactive by now stay where they are. The others start from
						// their current world position along FaceDir, and the last argument is a
						// random int from 5 to 9, because the int Random.Range excludes its upper
						// bound.
						fish.SwimToMid(fish.transform.position, fish.FaceDir(), (float)UnityEngine.Random.Range(5, 10));
					}
				}
			}
			yield break;
		}

		private IEnumerator StartComingFish()
		{
			yield return new WaitForSeconds(2.5f);
			// Slots 200-206 enter from side 1 and slots 207-213 from side -1, with 5 s between
			// places, so the seventh fish of a group starts 30 s after the first.
			for (int i = 200; i < 207; i++)
			{
				this.AddFish(1, this.sceneData.fish_id[i], this.sceneData.fish_kind[i], (float)(i - 200) * 5f);
			}
			for (int j = 207; j < 214; j++)
			{
				this.AddFish(-1, this.sceneData.fish_id[j], this.sceneData.fish_kind[j], (float)(j - 207) * 5f);
			}
			yield break;
		}

		private void AddFish(int dir, int id, int type, float delay)
		{
			if (dir == 1)
			{
				Fish instance = Fish.GetInstance(id, type, Vector3.zero, 0, this.p11);
				if (null == instance)
				{
					// A null instance is skipped and never added to FishManager.
					return;
				}
				// Side-1 fish are turned 90° about y and swim p11 to p12 to p13; side -1 fish get
				// no turn and swim p23 to p22 to p21.
				instance.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
				instance.Swim(this.p11.position, this.p12.position, this.p13.position, delay, 8f);
				FishManager.instance.AddFish(instance);
			}
			else
			{
				Fish instance2 = Fish.GetInstance(id, type, Vector3.zero, 0, this.p21);
				if (null == instance2)
				{
					return;
				}
				instance2.Swim(this.p23.position, this.p22.position, this.p21.position, delay, 8f);
				FishManager.instance.AddFish(instance2);
			}
		}

		public override void Finish()
		{
			FishManager.instance.ClearFish();
			if (base.gameObject.activeSelf)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		public Transform line1;

		public Transform line2;

		private List<Fish> linelist_1 = new List<Fish>();

		private List<Fish> linelist_2 = new List<Fish>();

		private int fishIndex;

		private CMD_S_SwitchScene sceneData;

		public Transform p11;

		public Transform p12;

		public Transform p13;

		public Transform p21;

		public Transform p22;

		public Transform p23;
	}
}
