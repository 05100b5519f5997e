using System;
using System.Linq;
using ClientPlat;
using Fisherman;
using Server;
using Tools;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Fisherman (渔夫码头) at a desk of the stand-in room server.</summary>
	public class FishermanTests : FishTest
	{
		public FishermanTests() : base((uint)GameList.渔夫码头, new FishermanGame()) { }

		public override void Dispose()
		{
			if (FishGameManager.instance) FishGameManager.instance.ClearData();
			GameLogicTable.Instance.DestroySelf();
			base.Dispose();
		}

		/// <summary>Loads the scene and waits for the station and the own platform.</summary>
		ShootPlatform Join()
		{
			LoadScene();
			RunUntil(() => FishGameScene.sceneKind >= 0 && FishGameUI.instance != null && FishGameUI.instance.platforms[0].gameObject.activeSelf);
			RunFor(0.1f);
			return FishGameUI.instance.platforms[0];
		}

		[Fact]
		public void EnterSetsUpThePlatformsFromTheStationAndShowsOtherPlayersCannons()
		{
			game.MinMultiple = 20;
			game.MaxMultiple = 500;
			Sit(2);
			ShootPlatform mine = Join();
			Assert.Equal((20, 500), (ShootPlatform.minMul, ShootPlatform.maxMul));
			Assert.Equal("20", mine.multipleText.text);
			Assert.Equal("10000", mine.moneyLabel.text);
			Assert.True(FishManager.fishSpeedConfig.All(s => s == 3));
			Assert.True(mine.connon.selfPlayer);
			ShootPlatform other = FishGameUI.instance.platforms[2];
			Assert.True(other.gameObject.activeSelf);
			Assert.NotNull(other.connon);
			Assert.False(other.connon.selfPlayer);
			Assert.Empty(Player.Errors);
		}
	}
}
