using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>A fresh player loop for each test, with the host's scene list registered.</summary>
	public abstract class GameTest
	{
		protected GameTest()
		{
			Player.Reset();
			Scenes.Register();
		}

		/// <summary>Runs frames until the condition holds and fails the test if it never does.</summary>
		protected static void RunUntil(System.Func<bool> condition, float seconds = 30f)
		{
			Assert.True(Player.RunUntil(condition, seconds), "timed out");
		}
	}
}
