/*
 * Feeds Program.Main the console commands wait 0.2, dump and quit while Player.Out is captured,
 * then checks the dumped scene, the advanced game time and the quit flag. Player.Out is restored
 * even if Main throws.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ExampleTests : GameTest
	{
		[Fact]
		public void ExampleRunsFramesAndTakesDumpWaitAndQuit()
		{
			StringWriter output = new StringWriter();
			TextWriter old = Player.Out;
			Player.Out = output;
			try
			{
				System.Console.SetIn(new StringReader("wait 0.2\ndump\nquit\n"));
				Program.Main(new string[0]);
			}
			finally { Player.Out = old; }
			Assert.Contains("scene 'Transitional'", output.ToString());
			Assert.True(Time.time >= 0.2f);
			Assert.True(Player.QuitRequested);
		}
	}
}
