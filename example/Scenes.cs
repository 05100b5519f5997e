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
		// The first scene: version check, bundle download and loading, then NextLevelName. It comes
		// back when HallUI.TransitionalSence is in the build (it waits for UIQuitGameControl):
		// { "Transitional", () => Player.Root("Canvas", typeof(HallUI.TransitionalSence)) },
		{ "login", () => Player.Root("Canvas") },
		// 百家乐: the table starts from GameManager, which loads the game's UI and 3D scene.
		{ "11100200", () => Player.Root("GameManager", typeof(Baccarat.GameManager)) },
	};

	/// <summary>Registers the scene list with the player loop.</summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, Action> scene in List) Player.Scenes[scene.Key] = scene.Value;
	}
}
