using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's scene list: each scene the client loads, with the root objects and start components
/// it holds (Unity's scene files are not here). Later issues add their scenes.
/// </summary>
public static class Scenes
{
	public static readonly Dictionary<string, Action> List = new Dictionary<string, Action>
	{
		// The first scene: version check, bundle download and loading, then NextLevelName.
		{ "Transitional", () => Player.Root("Canvas", typeof(HallUI.TransitionalSence)) },
		// The login screen: the form, its buttons and effects under the controller's object.
		{ "login", () => Player.Root("Canvas", typeof(HallUI.UILoginHallControl)) },
		// 水浒传 (GameList 33000401): the game UI and its audio, which GameUIControl.Awake plays.
		{ "33000401", () => Player.Root("GameUI", typeof(WaterMargin.WaterMarginAudioManager), typeof(WaterMargin.GameUIControl)) },
		// 斗地主 (LanbeLia): HNGameStart loads the 3D table and the game UI (see LanbeLiaPrefabs).
		{ "10100003", () => Player.Root("HNGame", typeof(LanbeLia.HNStaticData), typeof(LanbeLia.HNGame), typeof(LanbeLia.HNGameStart)) },
	};

	/// <summary>Registers the scene list with the player loop.</summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, Action> scene in List) Player.Scenes[scene.Key] = scene.Value;
		LanbeLiaPrefabs.Register();
	}
}
