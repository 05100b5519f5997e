/*
 * Builds a formation of two fish circles from a switch-scene message, each with three concentric
 * rings and a center fish, and controls its pausing and teardown. Draw stores the message, then
 * Add1 and Add2 loop around cricle1 and cricle2. Each step calls AddCricle1 or AddCricle2, which
 * reads the next fish id and kind at the shared fishIndex cursor, so entries are used strictly in
 * order: 0–119 for cricle1's rings, 120 for its center, 121–240 for cricle2's rings and 241 for
 * its center. StopMove pauses both circles' position tweens for ten seconds, and BeginMove resumes
 * them early. Finish clears the managed fish and destroys the object two seconds later.
 */
namespace WuKongWithSeaEx
{
	using DG.Tweening;
	using System;
	using System.Collections;
	using UnityEngine;

	public class FishArray3 : FishArrayBase
	{
		/// <summary>
		/// Both tweener fields are assigned only inside DoStopMove, so BeginMove relies on StopMove
		/// having run first.
		/// </summary>
		private TweenPosition tweener1;
		private TweenPosition tweener2;
		public Transform cricle1;
		public Transform cricle2;
		private int fishIndex;
		private CMD_S_SwitchScene sceneData;

		public FishArray3()
		{
		}

		public static FishArray3 GetInstance()
		{
			FishArray3 component = ResourcesLoader.instance.Load("FishArray3", FishGameScene.instance.fishList, true).GetComponent<FishArray3>();
			return component;
		}

		private void Start()
		{
			// When IsViewTran is true, the whole formation is turned 180 degrees about z; the
			// other branch is a zero rotation.
			if (GameLogicTable.Instance.IsViewTran())
			{
				base.transform.Rotate(0f, 0f, 180f);
			}
			else
			{
				base.transform.Rotate(0f, 0f, 0f);
			}
		}

		private void AddCricle1(Transform parent, float angle, float rid, int ftype)
		{
			// Rotating the parent by angle and offsetting parent.right * rid from its position
			// gives a point rid units from the circle center at that angle; for example, angle
			// -7.2 and rid 3.7 put the fish 3.7 units out at -7.2 degrees.
			parent.Rotate(Vector3.forward, angle);
			Vector3 position = parent.right * rid + parent.position;
			int item = this.sceneData.fish_id[this.fishIndex];
			int num2 = this.sceneData.fish_kind[this.fishIndex];
			// The cursor advances even when the fish is not created, so later calls still read
			// their own entries.
			this.fishIndex++;
			Fish instance = Fish.GetInstance(item, num2, position, ftype, null);
			if (instance == null)
			{
				// Resetting the parent's rotation keeps each angle absolute; without it, the next
				// call's Rotate would stack on this one.
				parent.localEulerAngles = Vector3.zero;
				return;
			}
			// Fish of kind 0x18 get a red sprite tint.
			if (num2 == 0x18)
			{
				instance.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
			}
			parent.localEulerAngles = Vector3.zero;
			// Circle-1 fish get 270 degrees about y, while AddCricle2 gives circle-2 fish 90, so
			// the two circles' fish have opposite y rotations.
			instance.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
			instance.transform.parent = parent;
			if (instance != null)
			{
				FishManager.instance.AddFish(instance);
			}
		}

		private void AddCricle2(Transform parent, float angle, float rid, int ftype)
		{
			// Placement is the same as in AddCricle1; only the y rotation given to the fish
			// differs.
			parent.Rotate(Vector3.forward, angle);
			Vector3 position = parent.right * rid + parent.position;
			int item = this.sceneData.fish_id[this.fishIndex];
			int num2 = this.sceneData.fish_kind[this.fishIndex];
			this.fishIndex++;
			Fish instance = Fish.GetInstance(item, num2, position, ftype, null);
			if (instance == null)
			{
				parent.localEulerAngles = Vector3.zero;
				return;
			}
			if (num2 == 0x18)
			{
				instance.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
			}
			parent.localEulerAngles = Vector3.zero;
			instance.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
			instance.transform.parent = parent;
			if (instance != null)
			{
				FishManager.instance.AddFish(instance);
			}
		}

		private void Add1(float fishCount, Transform parent, float raido, int fishType)
		{
			for (int i = 0; (float) i < fishCount; i++)
			{
				// 360 * i is an int, but dividing it by the float count gives a float step: 50
				// fish are spaced 7.2 degrees apart, 40 fish 9 degrees and 30 fish 12 degrees.
				float angle = (360 * i) / fishCount;
				this.AddCricle1(parent, -angle, raido, fishType);
			}
		}

		private void Add2(float fishCount, Transform parent, float raido, int fishType)
		{
			for (int i = 0; (float) i < fishCount; i++)
			{
				float angle = (360 * i) / fishCount;
				this.AddCricle2(parent, -angle, raido, fishType);
			}
		}

		public override void Draw(CMD_S_SwitchScene data)
		{
			// This must be set first because every later call reads fish_id and fish_kind from it.
			this.sceneData = data;
			// Each ring's type comes from the ring's first entry: 0, 50 and 90 here, and 121, 171
			// and 211 for cricle2, matching where the cursor starts each ring.
			this.Add1(50f, this.cricle1, 3.7f, this.GetFishType(0));
			this.Add1(40f, this.cricle1, 2.9f, this.GetFishType(50));
			this.Add1(30f, this.cricle1, 2.1f, this.GetFishType(90));
			// The center fish is read directly at index 120, so fishIndex is bumped by hand
			// afterwards to keep cricle2 starting at 121.
			Fish instance = Fish.GetInstance(data.fish_id[120], data.fish_kind[120], this.cricle1.position, 0, null);
			if (instance != null)
			{
				instance.transform.parent = this.cricle1;
				instance.transform.localEulerAngles = new Vector3(0f, 270f, 0f);
			}
			this.fishIndex++;
			this.Add2(50f, this.cricle2, 3.7f, this.GetFishType(0x79));
			this.Add2(40f, this.cricle2, 2.9f, this.GetFishType(0xab));
			this.Add2(30f, this.cricle2, 2.1f, this.GetFishType(0xd3));
			Fish fish = Fish.GetInstance(data.fish_id[0xf1], data.fish_kind[0xf1], this.cricle2.position, 0, null);
			if (fish != null)
			{
				fish.transform.parent = this.cricle2;
				fish.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
				FishManager.instance.AddFish(fish);
			}
			// The cricle1 center fish is registered with FishManager only here, after everything
			// on cricle2.
			if (instance != null)
				FishManager.instance.AddFish(instance);
		}

		private int GetFishType(int i)
		{
			// If the entry at i has kind 0x18, the kind of entry i+1 is used instead; for example,
			// kinds 0x18 and 7 at 0 and 1 give 7.
			if (this.sceneData.fish_kind[i] == 0x18)
			{
				i++;
			}
			return this.sceneData.fish_kind[i];
		}

		private IEnumerator DestoryFishArray()
		{
			yield return new WaitForSeconds(2f);
			UnityEngine.Object.Destroy(base.gameObject);
		}

		public override void Finish()
		{
			FishManager.instance.ClearFish();
			base.StartCoroutine("DestoryFishArray");
		}

		public override void BeginMove()
		{
			this.tweener1.SetTimeScale(1);
			this.tweener2.SetTimeScale(1);
			// This works because StopMove starts the coroutine by its string name; stopping it
			// keeps the ten-second wait from ending in a later resume.
			base.StopCoroutine("DoStopMove");
		}

		public override void StopMove()
		{
			base.StartCoroutine("DoStopMove");
		}

		private IEnumerator DoStopMove()
		{
			this.tweener1 = this.cricle1.GetComponent<TweenPosition>();
			this.tweener2 = this.cricle2.GetComponent<TweenPosition>();
			// A time scale of 0 freezes both tweens; after ten seconds they return to 1, unless
			// BeginMove has stopped this coroutine first.
			this.tweener1.SetTimeScale(0);
			this.tweener2.SetTimeScale(0);
			yield return new WaitForSeconds(10f);
			this.tweener1.SetTimeScale(1);
			this.tweener2.SetTimeScale(1);
		}
	}
}
