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
		// Zalnevel (NameID 41000206): Roulette loads the table, camera and UI prefabs of the bundle.
		{ "41000206", () => new GameObject("Roulette", typeof(Zalnevel.Roulette), typeof(Zalnevel.RouletteSoundStore)) },
	};

	/// <summary>
	/// What the game prefabs hold ("scene/asset"): their scripts, the lists set on them and their
	/// buttons' listeners. The rest of a prefab is a blank placeholder.
	/// </summary>
	public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
	{
		{ "41000206/Desk", ZalnevelDesk },
		{ "41000206/Tablo", ZalnevelTablo },
		{ "41000206/GUICameraRoulette", camera => Holds<Zalnevel.GUICameraRoulette>(camera, "Camera") },
		{ "41000206/GUIPlayerInfo", ZalnevelPlayerInfo },
	};

	/// <summary>The roulette desk: the wheel, the ball and the six seats (0 is the player's).</summary>
	static void ZalnevelDesk(GameObject desk)
	{
		Holds<Zalnevel.Wheel>(desk, "Wheel");
		Holds<Zalnevel.Ball>(desk, "Ball");
		for (int seat = 0; seat < Zalnevel.GameConst.PlayerCount; seat++) desk.transform.Find("Players/" + seat);
	}

	/// <summary>The bet table: a cell per area, named after it, with its collision area (the cells get their script at run time).</summary>
	static void ZalnevelTablo(GameObject tablo)
	{
		Transform cells = tablo.transform.Find("Cells");
		for (Zalnevel.CellType type = Zalnevel.CellType.Number0; type < Zalnevel.CellType.CellCount; type++)
		{
			GameObject cell = new GameObject(type.ToString());
			cell.transform.SetParent(cells, false);
			new GameObject("CollisionArea", typeof(MeshRenderer)).transform.SetParent(cell.transform, false);
		}
	}

	/// <summary>The other players' seats, view seats 1 to 5.</summary>
	static void ZalnevelPlayerInfo(GameObject info)
	{
		for (int seat = 1; seat < Zalnevel.GameConst.PlayerCount; seat++) Holds<Zalnevel.GUIPlayerItem>(info, "Player" + seat).viewSeat = seat;
	}

	static T Holds<T>(GameObject root, string path) where T : Component
	{
		return root.transform.Find(path).GetComponent<T>();
	}

	/// <summary>Registers the scene list with the player loop.</summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, Action> scene in List) Player.Scenes[scene.Key] = scene.Value;
		foreach (KeyValuePair<string, Action<GameObject>> prefab in Prefabs) Player.Prefabs[prefab.Key] = prefab.Value;
	}
}
