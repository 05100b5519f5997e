/*
 * Checks that a new Baccarat.test component keeps antialiasing at 0 for 1.9 seconds, then switches
 * to the Simple level.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class QualityTests : GameTest
	{
		[Fact]
		public void BaccaratTestPicksSimpleQualityTwoSecondsAfterStart()
		{
			QualitySettings.SetQualityLevel(0, true);
			QualitySettings.antiAliasing = 0;
			new GameObject("quality").AddComponent<Baccarat.test>();
			Player.RunFor(1.9f);
			Assert.Equal(0, QualitySettings.antiAliasing);
			// The added 0.2 seconds brings the total to 2.1, past the two-second mark, where the
			// quality level and 8x antialiasing are expected.
			Player.RunFor(0.2f);
			Assert.Equal(System.Array.IndexOf(QualitySettings.names, "Simple"), QualitySettings.GetQualityLevel());
			Assert.Equal(8, QualitySettings.antiAliasing);
		}
	}
}
