/*
 * Checks tween components on bare GameObjects by advancing the player's clock with RunFor and
 * reading transform values partway through and at the end.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class TweenTests : GameTest
	{
		[Fact]
		public void TweenPositionPlaysOnEnableAndCallsItsCompletion()
		{
			GameObject go = new GameObject("mover");
			go.SetActive(false);
			TweenPosition tween = go.AddComponent<TweenPosition>();
			// OnEnablePlay starts the tween only when the object becomes active, so it is created
			// inactive.
			tween.playType = TweenPlayType.OnEnablePlay;
			tween.To = new Vector3(10f, 0f, 0f);
			tween.DuraTime = 1f;
			int finished = 0;
			tween.AddOnFinished(() => finished++);
			go.SetActive(true);
			Player.RunFor(0.5f);
			// Halfway through a 1 s tween, a wide 3 to 7 range tolerates easing.
			Assert.InRange(go.transform.localPosition.x, 3f, 7f);
			// 0.5 s plus 0.6 s gives 1.1 s, past the 1 s duration, so the target is reached and
			// completion has fired exactly once.
			Player.RunFor(0.6f);
			Assert.Equal(10f, go.transform.localPosition.x, 3);
			Assert.Equal(1, finished);
		}

		[Fact]
		public void TweenScaleAndRotationReachTheirTargets()
		{
			GameObject go = new GameObject("spinner");
			TweenScale scale = go.AddComponent<TweenScale>();
			scale.To = new Vector3(2f, 2f, 2f);
			TweenRotation rotation = go.AddComponent<TweenRotation>();
			rotation.To = new Vector3(0f, 0f, 90f);
			scale.PlayForward();
			rotation.PlayForward();
			// Neither tween sets DuraTime, so this relies on their default duration ending within
			// 1.1 s.
			Player.RunFor(1.1f);
			Assert.Equal(2f, go.transform.localScale.x, 3);
			Assert.Equal(90f, go.transform.localEulerAngles.z, 1);
		}

		[Fact]
		public void OnEnableTweenGrowsFromZeroAndDisableTweenHides()
		{
			GameObject go = new GameObject("window");
			UIOnEnableTween grow = go.AddComponent<UIOnEnableTween>();
			go.SetActive(false);
			// Adding UIOnEnableTween and deactivating the object leaves its scale at zero, the
			// start of the grow.
			Assert.Equal(Vector3.zero, go.transform.localScale);
			go.SetActive(true);
			Player.RunFor(0.6f);
			Assert.Equal(1f, go.transform.localScale.x, 3);
			go.AddComponent<UIOnDisableTween>().PlayDisableTween();
			Player.RunFor(0.3f);
			Assert.False(go.activeSelf);
		}
	}
}
