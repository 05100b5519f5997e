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
		// 六狮王朝 (森林舞会, GameList 41000100): the loading scene asks for the game info and waits for
		// it; MainGame is built by GameResourceSixLion from the game's prefabs (Prefabs below).
		{ "41000100", () => Player.Root("Loading", typeof(ForestPartyGame.LoadingManager), typeof(ForestPartyGame.GameStart)) },
		{ "MainGame", () => Player.Root("GameResource", typeof(ForestPartyGame.GameResourceSixLion)) },
	};

	/// <summary>The host's prefab list (Player.Prefabs): "scene/asset" to the scripts, lists and listeners the prefab holds.</summary>
	public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
	{
		{ "MainGame/GameSences", ForestPartyPrefabs.Sences },
		{ "MainGame/GameUI", ForestPartyPrefabs.UI },
		{ "MainGame/GameControl", go => go.AddComponent<ForestPartyGame.SystemControl>() },
	};

	/// <summary>Registers the scene list with the player loop.</summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, Action> scene in List) Player.Scenes[scene.Key] = scene.Value;
		foreach (KeyValuePair<string, Action<GameObject>> prefab in Prefabs) Player.Prefabs[prefab.Key] = prefab.Value;
	}
}
