using System;
using UnityEngine;
using UnityEngine.UI;
using LanbeLia;

/// <summary>
/// What LanbeLia's prefabs hold (Unity's prefabs are not here; see Scenes.Prefabs): the views on the
/// 3D table and on the game UI, the objects hidden until the game shows them, the card sprite lists
/// set on HNStaticView, the vote rows of the dissolve panel and the settings' volume sliders.
/// </summary>
public static class LanbeLiaPrefabs
{
	/// <summary>The 3D table: the characters' view, the deal and the table-card slots hidden.</summary>
	public static void GameScene(GameObject scene)
	{
		scene.AddComponent<HNCharaterView>();
		Hide(scene, "fapai/pai");
		for (int i = 0; i < 20; i++)
			foreach (string side in new[] { "Left", "Right", "self" }) Hide(scene, "cards_ontable/cards_ontable_" + side + "/card_" + i);
	}

	/// <summary>A VIP desk's info: the dissolve button's label and the two vote rows.</summary>
	public static void VipDeskInfo(GameObject vip)
	{
		vip.AddComponent<HNVipDeskInfoView>();
		// The owner's button before the first round: the prefab's label, as the view sets it between rounds.
		vip.transform.Find("dissolveButton/Text").GetComponent<Text>().text = "解散桌子";
		vip.transform.Find("dissolvePanel/AgreePanel/item0");
		vip.transform.Find("dissolvePanel/AgreePanel/item1");
	}

	public static void MatchInfo(GameObject match)
	{
		match.AddComponent<HNMatchInfoView>();
		Hide(match, "LosePanel", "WinPanel");
	}

	public static void GameUI(GameObject ui)
	{
		HNStaticView sprites = ui.AddComponent<HNStaticView>();
		sprites.BigPais = Sprites("pai_", 80);
		sprites.SmallPais = Sprites("smallpai_", 80);
		sprites.qiangSprites = Sprites("qiang_", 4);
		sprites.jiaBeiSprites = Sprites("jiabei_", 2);

		View<HNStartUIView>(ui, "StartUI", "selfZhunbei", "leftZhunbei", "rightZhunbei", "MingPaiBtn");
		View<HNPlayersInfoView>(ui, "PlayersInfo", "UserLeftInfo", "UserRightInfo", "UserLeftInfo/Say", "UserRightInfo/Say", "UserSelfInfo/touxiangSG", "UserLeftInfo/touxiangSG", "UserRightInfo/touxiangSG");
		View<HNCallZhuangTurnView>(ui, "CallZhuangTurn", "UserSelfCallZhuang", "UserLeftCallZhuang", "UserRightCallZhuang");
		View<HNDoubleTurnView>(ui, "DoubleTurn").SetActive(false);
		View<HNPlayingTurnView>(ui, "PlayingTurn", "UserSelfPlaying", "UserLeftPlaying", "UserRightPlaying", "SelfDontOut", "LeftDontOut", "RightDontOut");
		View<HNPaiShowView>(ui, "PaiShow", "UserSelfShow/PaiSelfShow/PaiSelfPlane/Demo", "UserSelfShow/PaiSelfShow/saoguang", "UserSelfShow/PaiOutShow/paiPlane/Demo",
			"UserLeftShow/PaiOutShow/paiPlane/Demo", "UserRightShow/PaiOutShow/paiPlane/Demo", "UserLeftShow/PaiMingShow/paiPlane/Demo", "UserRightShow/PaiMingShow/paiPlane/Demo");
		View<HNLandLordPaiView>(ui, "LandLordPai", "paiPlane/Demo").SetActive(false);
		View<HNIsLandLordView>(ui, "IsLandLord").SetActive(false);
		View<HNPaiNumerInfoView>(ui, "PaiNumberInfo").SetActive(false);
		View<HNDownMenuView>(ui, "DownMenu");
		View<HNAutoView>(ui, "Auto", "tuGuan/tuoguanLeft", "tuGuan/tuoguanRight", "tuGuan/tuoguanSelf", "baoDeng/baopaishanguangLeft",
			"baoDeng/baopaishanguangRight", "baoDeng/baopaishanguangSelf", "CancleAutoBtn");
		View<HNResultPlaneView>(ui, "ResultPlane").SetActive(false);
		View<HNVipResultUIView>(ui, "VipResult", "VipResultFrame", "VipResultFrame/ContentList/Demo");
		View<HNChatUIView>(ui, "ChatUI", "Scroll View/Viewport/Content/Demo", "Dropdown/list");
		View<HNRightMenuView>(ui, "RightMenu");
		GameObject setting = View<HNSettingUIView>(ui, "SettingUI");
		setting.transform.Find("VoiceSlider").GetComponent<Slider>().onValueChanged.AddListener(setting.GetComponent<HNSettingUIView>().SetVoice);
		setting.transform.Find("SoundSlider").GetComponent<Slider>().onValueChanged.AddListener(setting.GetComponent<HNSettingUIView>().SetSound);
		setting.SetActive(false);
		View<HNBackGame>(ui, "BackGame").SetActive(false);
		View<HNYinFuView>(ui, "YinFu", "yinfu0", "yinfu1", "yinfu2");
		GameObject effects = View<HNShapeEffectView>(ui, "ShapeEffect");
		foreach (string fx in new[] { "FX", "FX (1)", "FX (2)" })
			foreach (string name in new[] { "shunzi", "feiji", "liandui", "xiaowang", "dawang", "zhadan", "wangzha", "feiji2", "sandai1", "sandai2",
				"tongyon", "tongyon (1)", "tongyon (2)", "x2", "chuchang_boy", "chuchang_girl", "zhuakuang_boy", "zhuakuang_girl" })
				Hide(effects, fx + "/" + name);
	}

	/// <summary>A child holding the view, with the given children hidden.</summary>
	static GameObject View<T>(GameObject ui, string name, params string[] hidden) where T : Component
	{
		GameObject go = ui.transform.Find(name).gameObject;
		go.AddComponent<T>();
		Hide(go, hidden);
		return go;
	}

	static void Hide(GameObject go, params string[] paths)
	{
		foreach (string path in paths) go.transform.Find(path).gameObject.SetActive(false);
	}

	static Sprite[] Sprites(string prefix, int count)
	{
		Sprite[] list = new Sprite[count];
		for (int i = 0; i < count; i++) list[i] = Sprite.Create(new Texture2D(1, 1) { name = prefix + i }, new Rect(), Vector2.zero);
		return list;
	}
}
