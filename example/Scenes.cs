using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The host's scene list: each scene the client loads, with the root objects and start components
/// it holds (Unity's scene files are not here).
/// </summary>
public static class Scenes
{
	public static readonly Dictionary<string, Action> List = new Dictionary<string, Action>
	{
		// The first scene: version check, bundle download and loading, then NextLevelName.
		{ "Transitional", () => Player.Root("Canvas", typeof(HallUI.TransitionalSence)) },
		// The login screen: the form, its buttons and effects under the controller's object; the
		// client control, which asks for the service info when the scene ends.
		{ "login", () => { Player.Root("Canvas", typeof(HallUI.UILoginHallControl)); new GameObject("clientControl", typeof(GameAdapter.ClientControl)); } },
		// The hall: game list, rooms, desks and the window manager under the controller's object.
		{ "Hall", Hall },
		// 水浒传 (GameList 33000401): the game UI, its audio and its panels (see WaterMarginUI).
		{ "33000401", WaterMarginUI },
		// 渔夫码头 (GameList 33000606): FishGameManager loads the table UI and the sea; the scene's event system.
		{ "33000606", () => FishScene(typeof(Fisherman.FishGameManager)) },
		// 悟空闹海 (GameList 33003606): as 渔夫码头.
		{ "33003606", () => FishScene(typeof(WuKongWithSeaEx.FishGameManager)) },
		// 摇钱树 (GameList 33005106): as 渔夫码头.
		{ "33005106", () => FishScene(typeof(BelveNia.FishGameManager)) },
		// HorseRace (NameID 11100600): GameStart instantiates the bundle's "GameUI" (see Prefabs).
		{ "11100600", () => Player.Root("GameStart", typeof(HorseRace.GameStart)) },
		// 百人牛牛 (NameID 11100500): the table's UI and 3D areas under GameUI, which asks for the game once they listen.
		{ "11100500", () => { Player.Root("EventSystem", typeof(UnityEngine.EventSystems.EventSystem)); Player.Root("GameUI", typeof(HundredBeef.GameUI)); } },
		// 百家乐: the table starts from GameManager, which loads the game's UI and 3D scene.
		{ "11100200", () => Player.Root("GameManager", typeof(Baccarat.GameManager)) },
		// Zalnevel (NameID 41000206): Roulette loads the table, camera and UI prefabs of the bundle.
		{ "41000206", () => new GameObject("Roulette", typeof(Zalnevel.Roulette), typeof(Zalnevel.RouletteSoundStore)) },
		// 斗地主 (LanbeLia): HNGameStart loads the 3D table and the game UI (see LanbeLiaPrefabs).
		{ "10100003", () => Player.Root("HNGame", typeof(LanbeLia.HNStaticData), typeof(LanbeLia.HNGame), typeof(LanbeLia.HNGameStart)) },
		// 六狮王朝 (森林舞会, GameList 41000100): the loading scene asks for the game info and waits for
		// it, with the game's resources, which play its music; MainGame is built by GameResourceSixLion
		// from the game's prefabs (see Prefabs).
		{ "41000100", () => { Player.Root("GameResource", typeof(ForestPartyGame.GameResourceSixLion)); Player.Root("Loading", typeof(ForestPartyGame.LoadingManager), typeof(ForestPartyGame.GameStart)); } },
		{ "MainGame", () => Player.Root("GameResource", typeof(ForestPartyGame.GameResourceSixLion)) },
	};

	/// <summary>
	/// What the game prefabs hold ("scene/asset"): their scripts, the lists set on them and their
	/// buttons' listeners. The rest of a prefab is a blank placeholder.
	/// </summary>
	public static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
	{
		// The global window (tip, box, quit box; loaded by the first scene): the box and the tip start closed, scaled to nothing.
		{ "Transitional/GloblePropWindow", window => { window.transform.Find("ShowBox").localScale = Vector3.zero; window.transform.Find("TextTip/Content").localScale = Vector3.zero; } },
		{ "11100600/GameUI", HorseRaceUI },
		{ "41000206/Desk", ZalnevelDesk },
		{ "41000206/Tablo", ZalnevelTablo },
		{ "41000206/GUICameraRoulette", camera => Holds<Zalnevel.GUICameraRoulette>(camera, "Camera") },
		{ "41000206/GUIPlayerInfo", ZalnevelPlayerInfo },
		{ "10100003/GameScene", LanbeLiaPrefabs.GameScene },
		{ "10100003/GameUI", LanbeLiaPrefabs.GameUI },
		{ "10100003/VipDeskInfo", LanbeLiaPrefabs.VipDeskInfo },
		{ "10100003/MatchInfo", LanbeLiaPrefabs.MatchInfo },
		// The hall's sign-in wheel: its eight segment labels.
		{ "Hall/HallRotate", wheel => { for (int i = 0; i < 8; i++) wheel.transform.Find("Rotate/Odds/" + i); } },
		// The shop's pay-method items, each a PayItem of its type.
		{ "Hall/payWindow", PayWindow },
		// The bank: its store/draw/password and id/nickname toggles each in a group, the store and password panels hidden.
		{ "Hall/BankWindow", BankWindow },
		// The settings' background tunes, one toggle each in a group.
		{ "Hall/SoundSettingWindow", settings => Group(settings, "Content/Select", "BGM1", "BGM2", "BGM3") },
		{ "MainGame/GameSences", ForestPartySences },
		{ "MainGame/GameUI", ForestPartyUI },
		{ "MainGame/GameControl", control => control.AddComponent<ForestPartyGame.SystemControl>() },
	};

	/// <summary>The lobby: the carousel's five slots, the room, desk and match views hidden, then HallUIControl.</summary>
	static void Hall()
	{
		GameObject hall = Player.Root("Canvas");
		for (int i = 0; i < 5; i++) hall.transform.Find("Middle/Center/GameList/ItemPositions/pos_" + i);
		foreach (string view in new[] { "Room", "Desk", "Match" }) hall.transform.Find("Middle/Center/" + view).gameObject.SetActive(false);
		hall.AddComponent<HallUI.HallUIControl>();
	}

	/// <summary>A game's desk in the hall's desk list ("Desk_NameID" of its desk bundle): four seats, in place of the blank list.</summary>
	static void HallDesk(GameObject desk)
	{
		HallUI.UIDeskItem item = desk.AddComponent<HallUI.UIDeskItem>();
		foreach (HallUI.UIDeskSeat blank in item.UIDeskSeatArrays) UnityEngine.Object.DestroyImmediate(blank.gameObject);
		item.UIDeskSeatArrays = Many<HallUI.UIDeskSeat>(desk, "Seat{0}", 4);
	}

	/// <summary>
	/// 水浒传's table: the game UI and its audio (which GameUIControl.Awake plays); the back, set, bank
	/// and super panels and the super button hidden, and their buttons calling GameUIControl.
	/// </summary>
	static void WaterMarginUI()
	{
		GameObject root = Player.Root("GameUI", typeof(WaterMargin.WaterMarginAudioManager), typeof(WaterMargin.GameUIControl));
		WaterMargin.GameUIControl ui = root.GetComponent<WaterMargin.GameUIControl>();
		foreach (GameObject hidden in new[] { ui.backPanel, ui.setPanel, ui.bankPanel, ui.superPanel, ui.superBtn }) hidden.SetActive(false);
		Holds<UnityEngine.UI.Button>(root, "BackButton").onClick.AddListener(ui.BackBtnFun);
		Holds<UnityEngine.UI.Button>(ui.backPanel, "CloseButton").onClick.AddListener(ui.CloseBackFun);
		Holds<UnityEngine.UI.Button>(ui.backPanel, "SureButton").onClick.AddListener(ui.SureBackFun);
		Holds<UnityEngine.UI.Button>(root, "SetButton").onClick.AddListener(ui.SetBtnFun);
		Holds<UnityEngine.UI.Button>(ui.setPanel, "CloseButton").onClick.AddListener(ui.CloseSetPanelFun);
		Holds<UnityEngine.UI.Button>(root, "BankButton").onClick.AddListener(ui.OpenBankFun);
		Holds<UnityEngine.UI.Button>(ui.bankPanel, "CloseButton").onClick.AddListener(ui.CloseBankFun);
		Holds<UnityEngine.UI.Button>(root, "superBtn").onClick.AddListener(ui.SuperBtnFun);
		Holds<UnityEngine.UI.Button>(ui.superPanel, "CloseButton").onClick.AddListener(ui.CloseSuperBtnFun);
	}

	/// <summary>A button at the path whose click calls the script's method (by name: the fish games' scripts are given by type), as a prefab's listener does.</summary>
	static void Calls(GameObject root, string path, Component script, string method)
	{
		Holds<UnityEngine.UI.Button>(root, path).onClick.AddListener((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), script, method));
	}

	static Scenes()
	{
		FishPrefabs("33000606", typeof(Fisherman.FishGameUI), typeof(Fisherman.FishGameScene), typeof(Fisherman.Connon), typeof(Fisherman.Bullect),
			typeof(Fisherman.CalcPanel), ui => { Multiples<Fisherman.UIFishKindMultiple>(ui, 32); SuperPanel<Fisherman.SuperPanel>(ui); });
		FishPrefabs("33003606", typeof(WuKongWithSeaEx.FishGameUI), typeof(WuKongWithSeaEx.FishGameScene), typeof(WuKongWithSeaEx.Connon), typeof(WuKongWithSeaEx.Bullect),
			typeof(WuKongWithSeaEx.CalcPanel), ui => { MultipleTexts<WuKongWithSeaEx.FishMultiple>(ui, 25); SuperPanel<WuKongWithSeaEx.SuperPanel>(ui); });
		FishPrefabs("33005106", typeof(BelveNia.FishGameUI), typeof(BelveNia.FishGameScene), typeof(BelveNia.Connon), typeof(BelveNia.Bullect),
			typeof(BelveNia.CalcPanel), ui => SuperPanel<BelveNia.SuperPanel>(ui));
	}

	/// <summary>
	/// A fish game's prefabs (the three fish games are copies of one design): the table UI (with the
	/// game's own help and super panel), the sea, the cannon and the bullets, whose run-time fields
	/// are empty, and the settlement panel, whose button asks to leave for the hall.
	/// </summary>
	static void FishPrefabs(string scene, Type ui, Type sea, Type connon, Type bullet, Type calc, Action<GameObject> panels)
	{
		Prefabs[scene + "/FishGameUI"] = go => { FishGameUI(go, ui); panels(go); };
		Prefabs[scene + "/FishGameScene"] = go => FishGameScene(go, sea);
		// A catch's coin: its fly to the money label, played when the code enables it.
		Prefabs[scene + "/coin_1"] = go => { TweenPosition fly = go.AddComponent<TweenPosition>(); fly.playType = TweenPlayType.OnEnablePlay; fly.enabled = false; };
		Prefabs[scene + "/connon_3"] = go => Unset(go.AddComponent(connon), "platform", "lockFish");
		foreach (int kind in new[] { 1, 3, 5, 7 }) Prefabs[scene + "/bullet_" + kind] = go => Unset(go.AddComponent(bullet), "myConnon", "lockFish");
		Prefabs[scene + "/CalcPanel"] = go => Calls(go, "Button", go.AddComponent(calc), "QucikFishGame");
	}

	/// <summary>A fish game's scene: its start component (whose cannon is set at run time) and the event system.</summary>
	static void FishScene(Type manager)
	{
		Player.Root("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
		Unset(Player.Root("FishGame", manager).GetComponent(manager), "myConnon");
	}

	/// <summary>Fields of a prefab's script that the code sets at run time: empty in the prefab.</summary>
	static void Unset(Component script, params string[] fields)
	{
		foreach (string name in fields)
		{
			System.Reflection.FieldInfo field = script.GetType().GetField(name);
			if (field.GetValue(script) is Component placeholder && placeholder) UnityEngine.Object.DestroyImmediate(placeholder.gameObject);
			field.SetValue(script, null);
		}
	}

	/// <summary>
	/// A fish game's table UI: its script, the scene camera (orthographic, 10 units back, with its
	/// shaker), six hidden platforms without cannons (view seats 0-2 along the bottom, 3-5 along the
	/// top; their power mark, locked fish and multiple buttons hidden), the buttons and sliders and
	/// what they call, the hidden panels and marks, and the digit sprites 0-9 of the score.
	/// </summary>
	static void FishGameUI(GameObject ui, Type script)
	{
		Component c = ui.AddComponent(script);
		Camera camera = (Camera)script.GetField("sceneCamera").GetValue(c);
		camera.orthographic = true;
		camera.transform.localPosition = new Vector3(0f, 0f, -10f);
		camera.gameObject.AddComponent<CameraShake>();
		Array platforms = (Array)script.GetField("platforms").GetValue(c);
		for (int i = 0; i < platforms.Length; i++)
		{
			Transform platform = ui.transform.Find("platform" + i);
			platform.localPosition = i < 3 ? new Vector3(-5f + 5f * i, -4.5f, 0f) : new Vector3(5f - 5f * (i - 3), 4.5f, 0f);
			platform.gameObject.SetActive(false);
			foreach (string hidden in new[] { "superPower", "lockFish", "mulripleBut" }) platform.Find(hidden).gameObject.SetActive(false);
			Component seat = platform.GetComponent(platforms.GetType().GetElementType());
			Unset(seat, "connon");
			platforms.SetValue(seat, i);
			Calls(platform.gameObject, "mulripleBut/PlusButton", seat, "PlusBullet");
			Calls(platform.gameObject, "mulripleBut/MinusButton", seat, "MinusBullet");
		}
		// The table's buttons (lock, rapid and auto fire, back to the hall, help, settings), the
		// panels' close buttons and the settings' volume sliders.
		foreach (string method in new[] { "LockFish", "SpeedAttackFish", "AutoAttackFish", "ReturnHall", "OpenHelpPanel", "OpenSettingPanel" }) Calls(ui, method + "Button", c, method);
		Calls(ui, "helpObj/CloseButton", c, "CloseHelpPanel");
		Calls(ui, "settingPanel/CloseButton", c, "CloseSettingPanel");
		Transform settings = ui.transform.Find("settingPanel");
		foreach ((string slider, string method) in new[] { ("soundVolumeSlider", "SetVoice"), ("backgroundVolumeSlider", "SetSound") })
		{
			UnityEngine.UI.Slider volume = script.GetField(slider)?.GetValue(c) as UnityEngine.UI.Slider ?? Holds<UnityEngine.UI.Slider>(settings.gameObject, slider);
			volume.transform.SetParent(settings, false);
			volume.onValueChanged.AddListener((UnityEngine.Events.UnityAction<float>)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction<float>), c, method));
		}
		// Hidden until used: the panels, the super user's button, the banner and the toggles' marks.
		foreach (string name in new[] { "settingPanel", "superPanel", "helpObj", "superBtn", "global", "lockedBg", "lockEffect", "LockFishEff", "lockFishTip", "SpeedAttackedBg", "SpeedAttackEff", "AutoAttackedBg", "AutoAttackEff" })
		{
			System.Reflection.FieldInfo field = script.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			object value = field?.GetValue(c);
			(value as GameObject ?? (value as Component)?.gameObject)?.SetActive(false);
		}
		Sprite[] digits = new Sprite[10];
		for (int i = 0; i < digits.Length; i++) digits[i] = Sprite.Create(new Texture2D(1, 1) { name = "num" + i }, new Rect(), Vector2.zero);
		script.GetField("coins").SetValue(c, digits);
	}

	/// <summary>
	/// The super user's panel on its object: each list's row to copy, hidden in a list of its own, the
	/// win/lose choice (输, 赢) and the four special fish.
	/// </summary>
	static void SuperPanel<T>(GameObject ui) where T : Component
	{
		T panel = ui.transform.Find("superPanel").gameObject.AddComponent<T>();
		foreach (string demo in new[] { "userInfoDemo", "winControlDemo", "specialUserDemo", "fishDemo" })
		{
			Transform row = (Transform)typeof(T).GetField(demo).GetValue(panel);
			row.SetParent(panel.transform.Find(demo.Replace("Demo", "List")), false);
			row.gameObject.SetActive(false);
		}
		((UnityEngine.UI.Dropdown)typeof(T).GetField("win").GetValue(panel)).options = new List<UnityEngine.UI.Dropdown.OptionData> { new UnityEngine.UI.Dropdown.OptionData("输"), new UnityEngine.UI.Dropdown.OptionData("赢") };
		UnityEngine.UI.Dropdown fish = (UnityEngine.UI.Dropdown)typeof(T).GetField("fishDrop").GetValue(panel);
		for (int i = 1; i <= 4; i++) fish.options.Add(new UnityEngine.UI.Dropdown.OptionData("特殊鱼" + i));
	}

	/// <summary>The help page's multiples: a text for each kind.</summary>
	static void MultipleTexts<T>(GameObject ui, int kinds) where T : Component
	{
		T page = ui.transform.Find("helpObj").gameObject.AddComponent<T>();
		List<UnityEngine.UI.Text> list = (List<UnityEngine.UI.Text>)typeof(T).GetField("list").GetValue(page);
		for (int kind = 0; kind < kinds; kind++) list.Add(page.transform.Find("num(" + kind + ")").GetComponent<UnityEngine.UI.Text>());
	}

	/// <summary>The help page's fish: one multiple of each kind, named with the kind in brackets.</summary>
	static void Multiples<T>(GameObject ui, int kinds) where T : Component
	{
		for (int kind = 0; kind < kinds; kind++) ui.transform.Find("helpObj/item(" + kind + ")").gameObject.AddComponent<T>();
	}

	/// <summary>A fish game's sea: its script, the five background tunes and the backdrop's collider that taps hit.</summary>
	static void FishGameScene(GameObject sea, Type script)
	{
		Component c = sea.AddComponent(script);
		AudioClip[] music = new AudioClip[5];
		for (int i = 0; i < music.Length; i++) music[i] = AudioClip.Create("sbg" + i, 44100 * 60, 1, 44100, false);
		script.GetField("sbg").SetValue(c, music);
		sea.transform.Find("bg").gameObject.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 0.1f);
	}

	static void BankWindow(GameObject bank)
	{
		Group(bank, "BG/content/Tab/BankPanel/Operate/TogglePanel", "SelecStore", "SelectDraw", "SelecMotifyPsd");
		Group(bank, "BG/content/Tab/DonatePanel/SelectType", "SelectID", "SelectNickName");
		foreach (string panel in new[] { "StorePanel", "MotifyPsdPanel" }) bank.transform.Find("BG/content/Tab/BankPanel/" + panel).gameObject.SetActive(false);
	}

	static void Group(GameObject prefab, string path, params string[] toggles)
	{
		Transform panel = prefab.transform.Find(path);
		UnityEngine.UI.ToggleGroup group = panel.GetComponent<UnityEngine.UI.ToggleGroup>();
		foreach (string toggle in toggles) panel.Find(toggle).GetComponent<UnityEngine.UI.Toggle>().group = group;
	}

	static void PayWindow(GameObject window)
	{
		foreach (HallUI.PayType type in new[] { HallUI.PayType.weiXinPay, HallUI.PayType.aliPay, HallUI.PayType.cardPay })
		{
			// Its type is set before it wakes, as a prefab's field is.
			GameObject item = window.transform.Find("bg/payTypeSelect/" + type).gameObject;
			item.SetActive(false);
			item.AddComponent<HallUI.PayItem>().type = type;
			item.SetActive(true);
		}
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
		foreach (uint game in Enum.GetValues(typeof(ClientPlat.GameList))) Player.Prefabs["Hall/Desk_" + game] = HallDesk;
	}
}
