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
		{ "Hall", () => Player.Root("Canvas", typeof(HallUI.HallUIControl)) },
		// 水浒传 (GameList 33000401): the game UI and its audio, which GameUIControl.Awake plays.
		{ "33000401", () => Player.Root("GameUI", typeof(WaterMargin.WaterMarginAudioManager), typeof(WaterMargin.GameUIControl)) },
		// HorseRace (NameID 11100600): GameStart instantiates the bundle's "GameUI" (see Prefabs).
		{ "11100600", () => Player.Root("GameStart", typeof(HorseRace.GameStart)) },
		// 百家乐: the table starts from GameManager, which loads the game's UI and 3D scene.
		{ "11100200", () => Player.Root("GameManager", typeof(Baccarat.GameManager)) },
		// Zalnevel (NameID 41000206): Roulette loads the table, camera and UI prefabs of the bundle.
		{ "41000206", () => new GameObject("Roulette", typeof(Zalnevel.Roulette), typeof(Zalnevel.RouletteSoundStore)) },
		// 六狮王朝 (森林舞会, GameList 41000100): the loading scene asks for the game info and waits for
		// it; MainGame is built by GameResourceSixLion from the game's prefabs (see Prefabs).
		{ "41000100", () => Player.Root("Loading", typeof(ForestPartyGame.LoadingManager), typeof(ForestPartyGame.GameStart)) },
		{ "MainGame", () => Player.Root("GameResource", typeof(ForestPartyGame.GameResourceSixLion)) },
	};

	/// <summary>
	/// What the game prefabs hold ("scene/asset"): their scripts, the lists set on them and their
	/// buttons' listeners. The rest of a prefab is a blank placeholder.
	/// </summary>
	public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
	{
		{ "11100600/GameUI", HorseRaceUI },
		{ "41000206/Desk", ZalnevelDesk },
		{ "41000206/Tablo", ZalnevelTablo },
		{ "41000206/GUICameraRoulette", camera => Holds<Zalnevel.GUICameraRoulette>(camera, "Camera") },
		{ "41000206/GUIPlayerInfo", ZalnevelPlayerInfo },
		{ "MainGame/GameSences", ForestPartySences },
		{ "MainGame/GameUI", ForestPartyUI },
		{ "MainGame/GameControl", control => control.AddComponent<ForestPartyGame.SystemControl>() },
	};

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

	/// <summary>森林舞会's scene: the wheel, lamps, pointer and stage, the effects, the big-three models and the camera rig.</summary>
	static void ForestPartySences(GameObject sences)
	{
		foreach (Type script in new[] { typeof(ForestPartyGame.AnimalItemControl), typeof(ForestPartyGame.ColorItemControl), typeof(ForestPartyGame.TurnTableControl),
			typeof(ForestPartyGame.HNT.MakerManager), typeof(ForestPartyGame.HNT.ChangeParticalColor), typeof(ForestPartyGame.SenceFireControl), typeof(ForestPartyGame.BigFourControl) })
			sences.AddComponent(script);
		Holds<ForestPartyGame.BigThreeAnimalManager>(sences, "BigThree");
		Holds<ForestPartyGame.MainCaremaControl>(sences, "CameraRig/Main Camera");
	}

	/// <summary>森林舞会's UI: the game UI and chips, and the operator panel (ChaoDuan) with its options and listeners.</summary>
	static void ForestPartyUI(GameObject ui)
	{
		foreach (Type script in new[] { typeof(ForestPartyGame.GameUIControl), typeof(ForestPartyGame.UIShowAndHideManager), typeof(ForestPartyGame.ShowAwardRecord), typeof(ForestPartyGame.ShowRotateNum) })
			ui.AddComponent(script);
		Holds<ForestPartyGame.ChipItemInit>(ui, "BetPanel/Chips");
		ForestPartyGame.ChaoDuan panel = Holds<ForestPartyGame.ChaoDuan>(ui, "ChaoDuan");
		panel.BankersToggles = new UnityEngine.UI.Toggle[3];
		for (int i = 0; i < 3; i++) panel.BankersToggles[i] = Holds<UnityEngine.UI.Toggle>(panel.gameObject, "Banker/Banker" + i);
		for (int i = 0; i < 4; i++)
		{
			int type = i;
			Holds<UnityEngine.UI.Toggle>(panel.gameObject, "SelectType/Type" + i).onValueChanged.AddListener(on => { if (on) panel.SelectGameType(type); });
		}
		ForestPartyGame.ColorType[] colors = { ForestPartyGame.ColorType.red, ForestPartyGame.ColorType.green, ForestPartyGame.ColorType.yellow };
		for (int i = 0; i < 12; i++)
		{
			ForestPartyOption(panel, "oneAnimalOneColor/Item" + i, (ForestPartyGame.Animal)(i / 3 + 1), colors[i % 3]);
			ForestPartyOption(panel, "MultAnimalMultColor/Item" + i, (ForestPartyGame.Animal)(i / 3 + 1), colors[i % 3]);
		}
		for (int i = 0; i < 4; i++) ForestPartyOption(panel, "oneAnimalMultColor/Item" + i, (ForestPartyGame.Animal)(i + 1), ForestPartyGame.ColorType.none);
		for (int i = 0; i < 3; i++) ForestPartyOption(panel, "MultAnimalOneColor/Item" + i, ForestPartyGame.Animal.none, colors[i]);
		Holds<UnityEngine.UI.InputField>(panel.gameObject, "TopPanel/StoreValue/InputField").onEndEdit.AddListener(panel.SaveStoreValue);
		Holds<UnityEngine.UI.InputField>(panel.gameObject, "TopPanel/DampingValue/InputField").onEndEdit.AddListener(panel.SaveDamplingValue);
		Holds<UnityEngine.UI.Button>(panel.gameObject, "TopPanel/SetStoreButton").onClick.AddListener(panel.UpdateStore);
		Holds<UnityEngine.UI.Button>(panel.gameObject, "TopPanel/RefreshButton").onClick.AddListener(panel.UpdateAllInfo);
		Holds<UnityEngine.UI.Dropdown>(panel.gameObject, "OtherBetPanel/title/SelectUser").onValueChanged.AddListener(panel.UpdateSelectModel);
		Holds<UnityEngine.UI.Button>(panel.gameObject, "ButtonPanel/CloseButton").onClick.AddListener(panel.Close);
	}

	/// <summary>An operator option: a toggle with the animal and colour it stands for.</summary>
	static void ForestPartyOption(ForestPartyGame.ChaoDuan panel, string path, ForestPartyGame.Animal animal, ForestPartyGame.ColorType color)
	{
		ForestPartyGame.SelectResultItem1 item = Holds<ForestPartyGame.SelectResultItem1>(panel.gameObject, "SelectType/Content/" + path);
		item.animal = animal;
		item.colortype = color;
		item.GetComponent<UnityEngine.UI.Toggle>();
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
