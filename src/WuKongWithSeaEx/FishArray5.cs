/*
 * Builds a formation of concentric rings from one CMD_S_SwitchScene. Draw places 234 ring fish
 * from entries 0 to 233 around the cricle1 and cricle2 centres, then two centre fish from entries
 * 234 and 235, and registers all of them with FishManager. Each ring list is released by a
 * coroutine that waits a set time and sends its fish straight ahead: outer rings first, centre
 * fish last. Start turns the formation when the table view is flipped, and Finish clears
 * FishManager's fish and destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace WuKongWithSeaEx
{
	public class FishArray5 : FishArrayBase
	{
		public static FishArray5 GetInstance()
		{
			// Loads the FishArray5 resource under the scene's fish list and returns its component.
			GameObject original = ResourcesLoader.instance.Load("FishArray5", FishGameScene.instance.fishList, true);
			return original.GetComponent<FishArray5>();
		}

		private void Start()
		{
			// Flipped views turn the formation 180 degrees around z; the other branch rotates by
			// zero and leaves it as it is.
			if (GameLogicTable.Instance.IsViewTran())
			{
				base.transform.Rotate(0f, 0f, 180f);
			}
			else
			{
				base.transform.Rotate(0f, 0f, 0f);
			}
		}

		/// <summary>
		/// Places one fish on a circle of radius rid around parent. It turns parent by angle, takes
		/// the point rid along its up axis, and then puts parent back to zero rotation so the next
		/// call starts from an unturned parent.
		/// </summary>
		private void AddCricle1(List<Fish> from, Transform parent, float angle, float rid, int fishType)
		{
			int fId = this.sceneData.fish_id[this.fishIndex];
			int fKind = this.sceneData.fish_kind[this.fishIndex];
			// The index advances and the parent is reset before the null check, so a missing fish
			// leaves a gap but later fish keep their own entries.
			this.fishIndex++;
			parent.Rotate(Vector3.forward, angle);
			// For a parent at the origin turned so its up axis points along -x, a radius of 3.5
			// puts the fish at (-3.5, 0, 0).
			Vector3 position = parent.up * rid + parent.position;
			Fish instance = Fish.GetInstance(fId, fKind, position, fishType, null);
			parent.localEulerAngles = Vector3.zero;
			if (null == instance)
			{
				return;
			}
			if (fKind == 24)
			{
				// Kind 24 fish are tinted red.
				instance.transform.FindChild("obj").GetComponent<SpriteRenderer>().color = Color.red;
			}
			// The fish is parented to the ring centre only after the centre has been reset, so its
			// position on the circle is kept.
			instance.transform.parent = parent;
			// angle arrives negated, so x gets the angle Add computed, for example 180 for fish 10
			// of 40.
			instance.transform.localEulerAngles = new Vector3(-angle, 90f, 0f);
			from.Add(instance);
			FishManager.instance.AddFish(instance);
		}

		private void Add(List<Fish> from, float fishCount, Transform parent, float raido, int type)
		{
			// Spreads fishCount fish evenly from 90 degrees: for 40 fish, i = 10 gives 360 * 10 /
			// 40 + 90 = 180.
			for (int i = 0; i < fishCount; i++)
			{
				float angle = 360 * i / fishCount + 90f;
				this.AddCricle1(from, parent, -angle, raido, type);
			}
		}

		public override void Draw(CMD_S_SwitchScene data)
		{
			this.sceneData = data;
			// Rings take consecutive entries: 0–39 and 40–79 at radius 3.5, 80–159 at 3, 160–207
			// at 2.2, and 208–233 at 1.7. Each GetFishType index is the first entry of its ring.
			this.Add(this.c1, 40f, this.cricle2, 3.5f, this.GetFishType(0));
			this.Add(this.c1, 40f, this.cricle1, 3.5f, this.GetFishType(40));
			this.Add(this.c2, 40f, this.cricle1, 3f, this.GetFishType(80));
			this.Add(this.c2, 40f, this.cricle2, 3f, this.GetFishType(120));
			this.Add(this.c3, 24f, this.cricle2, 2.2f, this.GetFishType(160));
			this.Add(this.c3, 24f, this.cricle1, 2.2f, this.GetFishType(184));
			this.Add(this.c4, 13f, this.cricle1, 1.7f, this.GetFishType(208));
			this.Add(this.c4, 13f, this.cricle2, 1.7f, this.GetFishType(221));
			// The centre fish use the entries after the rings: 235 goes on cricle2 and 234 on
			// cricle1, each at local z -1 with x and y kept.
			Fish instance = Fish.GetInstance(data.fish_id[235], data.fish_kind[235], this.cricle2.position, 0, null);
			// A null here skips only that centre fish; the other centre fish and the rings are
			// still released.
			if (null != instance)
			{
				instance.transform.parent = this.cricle2;
				instance.transform.localPosition = new Vector3(instance.transform.localPosition.x, instance.transform.localPosition.y, -1f);
				instance.transform.localEulerAngles = new Vector3(270f, 90f, 0f);
				this.c5.Add(instance);
				FishManager.instance.AddFish(instance);
			}
			Fish instance2 = Fish.GetInstance(data.fish_id[234], data.fish_kind[234], this.cricle1.position, 0, null);
			if (null != instance2)
			{
				instance2.transform.parent = this.cricle1;
				instance2.transform.localPosition = new Vector3(instance2.transform.localPosition.x, instance2.transform.localPosition.y, -1f);
				instance2.transform.localEulerAngles = new Vector3(270f, 90f, 0f);
				FishManager.instance.AddFish(instance2);
				this.c5.Add(instance2);
			}
			// Releases run from the outer rings in to the centre, 2 s apart, from 18 s to 26 s
			// after Draw.
			base.StartCoroutine(this.SwimForward(this.c1, 18f));
			base.StartCoroutine(this.SwimForward(this.c2, 20f));
			base.StartCoroutine(this.SwimForward(this.c3, 22f));
			base.StartCoroutine(this.SwimForward(this.c4, 24f));
			base.StartCoroutine(this.SwimForward(this.c5, 26f));
		}

		private IEnumerator SwimForward(List<Fish> fishList, float delay)
		{
			// Fish destroyed during the wait compare equal to null under Unity's object equality
			// and are skipped below.
			yield return new WaitForSeconds(delay);
			foreach (Fish f in fishList)
			{
				if (!(null == f))
				{
					// Moving a fish out from under the formation means destroying the formation
					// object no longer destroys that fish.
					f.transform.parent = base.transform.parent;
					if (f.gameObject.activeSelf)
					{
						f.SwimForward(f.transform.position, f.FaceDir(), 10f);
					}
				}
			}
			// The list is emptied once its fish are released, so it no longer holds them.
			fishList.Clear();
			yield break;
		}

		private int GetFishType(int i)
		{
			// A kind 24 at the range start is replaced by the next entry's kind. Only one entry is
			// skipped.
			if (this.sceneData.fish_kind[i] == 24)
			{
				i++;
			}
			// The kind returned is passed to Fish.GetInstance as the type for every fish of the
			// ring, while each fish's own kind still comes from its own entry.
			return this.sceneData.fish_kind[i];
		}

		// The fish of this formation swim on their own paths; FishManager stops and starts them.
		public override void BeginMove()
		{
		}

		public override void StopMove()
		{
		}

		public override void Finish()
		{
			// FishManager's fish are cleared first; Destroy is skipped when this object is
			// inactive.
			FishManager.instance.ClearFish();
			if (base.gameObject.activeSelf)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}

		public Transform cricle1;

		public Transform cricle2;

		private List<Fish> c1 = new List<Fish>();

		private List<Fish> c2 = new List<Fish>();

		private List<Fish> c3 = new List<Fish>();

		private List<Fish> c4 = new List<Fish>();

		private List<Fish> c5 = new List<Fish>();

		/// <summary>
		/// The next fish_id and fish_kind entry for AddCricle1; the centre fish read their entries
		/// directly instead.
		/// </summary>
		private int fishIndex;

		private CMD_S_SwitchScene sceneData;
	}
}
