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
		// The hall: game list, rooms, desks and the window manager under the controller's object.
		{ "Hall", Hall },
		// 水浒传 (GameList 33000401): the game UI and its audio, which GameUIControl.Awake plays.
		{ "33000401", () => Player.Root("GameUI", typeof(WaterMargin.WaterMarginAudioManager), typeof(WaterMargin.GameUIControl)) },
		// HorseRace (NameID 11100600): GameStart instantiates the bundle's "GameUI" (see Prefabs).
		{ "11100600", () => Player.Root("GameStart", typeof(HorseRace.GameStart)) },
		// 百家乐: the table starts from GameManager, which loads the game's UI and 3D scene.
		{ "11100200", () => Player.Root("GameManager", typeof(Baccarat.GameManager)) },
	};

	/// <summary>
	/// What the game prefabs hold ("scene/asset"): their scripts, the lists set on them and their
	/// buttons' listeners. The rest of a prefab is a blank placeholder.
	/// </summary>
	public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
	{
		{ "11100600/GameUI", HorseRaceUI },
		// The hall's sign-in wheel: its eight segment labels.
		{ "Hall/HallRotate", wheel => { for (int i = 0; i < 8; i++) wheel.transform.Find("Rotate/Odds/" + i); } },
	};

	/// <summary>The lobby: the carousel's five slots, the room, desk and match views hidden, then HallUIControl.</summary>
	static void Hall()
	{
		GameObject hall = Player.Root("Canvas");
		for (int i = 0; i < 5; i++) hall.transform.Find("Middle/Center/GameList/ItemPositions/pos_" + i);
		foreach (string view in new[] { "Room", "Desk", "Match" }) hall.transform.Find("Middle/Center/" + view).gameObject.SetActive(false);
		hall.AddComponent<HallUI.HallUIControl>();
	}

	static void HorseRaceUI(GameObject ui)
	{
		ui.AddComponent<HorseRace.HorseRaceAudioManager>();
		HorseRace.GameUIControl main = ui.AddComponent<HorseRace.GameUIControl>();
		HorseRace.GameControl game = Holds<HorseRace.GameControl>(ui, "GameControl");
		HorseRace.BetPanelUIControl bet = Holds<HorseRace.BetPanelUIControl>(ui, "UI/BetPanel");
		bet.betBaseBtns = Many<UnityEngine.UI.Button>(bet.gameObject, "Bg/BaseButtons/Button{0}", 5);
		bet.totalBetNums = Many<UnityEngine.UI.Text>(bet.gameObject, "Bg/BetButtons/Button{0}/total", 15);
		bet.myBetNums = Many<UnityEngine.UI.Text>(bet.gameObject, "Bg/BetButtons/Button{0}/mine", 15);
		Holds<HorseRace.BetPanelControl>(ui, "UI/BetPanel");
		Holds<HorseRace.BottomUIControl>(ui, "UI/BottomPanel").transform.Find("BetDetail").gameObject.SetActive(false);
		HorseRace.SetPanelControl set = Holds<HorseRace.SetPanelControl>(ui, "UI/SetPanel");
		main.setPanel = set.gameObject;
		Holds<HorseRace.ResultManager>(ui, "UI/ResultPanel").resultPanel.SetActive(false);
		Holds<HorseRace.BgControl>(ui, "Bg");
		Holds<HorseRace.HorseUIControl>(ui, "Horses");
		Holds<HorseRace.MajiuControl>(ui, "Bg/Majiu");
		Holds<UnityEngine.UI.Button>(ui, "UI/SetButton").onClick.AddListener(game.OpenSetBtnFun);
		Holds<UnityEngine.UI.Button>(ui, "UI/BackButton").onClick.AddListener(game.BackToHallBtnFun);
		Holds<UnityEngine.UI.Button>(ui, "UI/BackPanel/SureButton").onClick.AddListener(game.BackPanelSureFun);
		set.openMusicBtn.onClick.AddListener(game.OpenMusicBtnFun);
		set.closeMusicBtn.onClick.AddListener(game.CloseMusicBtnFun);
		set.openSoundBtn.onClick.AddListener(game.OpenSoundBtnFun);
		set.closeSoundBtn.onClick.AddListener(game.CloseSoundBtnFun);
		foreach (GameObject hidden in new[] { set.gameObject, main.superUser, ui.transform.Find("UI/BackPanel").gameObject }) hidden.SetActive(false);
	}

	static T Holds<T>(GameObject root, string path) where T : Component
	{
		return root.transform.Find(path).GetComponent<T>();
	}

	static T[] Many<T>(GameObject root, string path, int count) where T : Component
	{
		T[] items = new T[count];
		for (int i = 0; i < count; i++) items[i] = Holds<T>(root, string.Format(path, i + 1));
		return items;
	}

	/// <summary>Registers the scene list with the player loop.</summary>
	public static void Register()
	{
		foreach (KeyValuePair<string, Action> scene in List) Player.Scenes[scene.Key] = scene.Value;
		foreach (KeyValuePair<string, Action<GameObject>> prefab in Prefabs) Player.Prefabs[prefab.Key] = prefab.Value;
	}
}
