using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>[F6] The global window's tip and box (GloblePropWindow: TextTip, UIShowBox).</summary>
	public class GlobalServicesTests : GameTest
	{
		public GlobalServicesTests()
		{
			GloblePropWindow.CheckLoad();
			Player.Frame();
		}

		[Fact]
		public void TipShowsItsTextThenHidesAfterItsTime()
		{
			TextTip.Instance.ShowTip("hello", 1f);
			Player.Frame();
			Assert.Contains("\"hello\"", Player.Dump());
			Player.RunFor(0.5f);
			Assert.True(TextTip.Instance.isShowing);
			RunUntil(() => !TextTip.Instance.isShowing, 3f);
			Assert.True(Time.time >= 1f);
			Assert.Equal(Vector3.zero, TextTip.Instance.transform.Find("Content").localScale);
		}

		[Fact]
		public void BoxCallsTheChosenCallbackAndCloses()
		{
			string chosen = null;
			UIShowBox.Instance.ShowBoxMsg("sure?", () => chosen = "ok", () => chosen = "cancel");
			Player.Frame();
			Player.Command("click GloblePropWindow/ShowBox/CloseButton");
			Assert.Equal("cancel", chosen);
			Assert.False(UIShowBox.Instance.gameObject.activeSelf);

			UIShowBox.Instance.ShowBoxMsg("only ok", () => chosen = "ok", null, true);
			Player.Frame();
			Assert.False(UIShowBox.Instance.transform.Find("CloseButton").gameObject.activeSelf);
			Player.Command("click GloblePropWindow/ShowBox/SureButton");
			Assert.Equal("ok", chosen);
		}
	}
}
