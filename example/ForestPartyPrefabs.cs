using UnityEngine;
using UnityEngine.UI;
using ForestPartyGame;
using ForestPartyGame.HNT;

/// <summary>
/// What the 森林舞会 prefabs hold (Unity's prefab files are not here): the scripts on the scene and UI
/// prefabs, and the operator panel's options and the listeners set on its controls.
/// </summary>
public static class ForestPartyPrefabs
{
	static readonly ColorType[] Colors = { ColorType.red, ColorType.green, ColorType.yellow };

	/// <summary>The wheel, lamps, pointer and stage, the effects, the big-three models and the camera rig.</summary>
	public static void Sences(GameObject go)
	{
		go.AddComponent<AnimalItemControl>();
		go.AddComponent<ColorItemControl>();
		go.AddComponent<TurnTableControl>();
		go.AddComponent<MakerManager>();
		go.AddComponent<ChangeParticalColor>();
		go.AddComponent<SenceFireControl>();
		go.AddComponent<BigFourControl>();
		go.transform.Find("BigThree").gameObject.AddComponent<BigThreeAnimalManager>();
		go.transform.Find("CameraRig/Main Camera").gameObject.AddComponent<MainCaremaControl>();
	}

	/// <summary>The game UI, the chips, and the operator panel (ChaoDuan) with its options.</summary>
	public static void UI(GameObject go)
	{
		go.AddComponent<GameUIControl>();
		go.AddComponent<UIShowAndHideManager>();
		go.AddComponent<ShowAwardRecord>();
		go.AddComponent<ShowRotateNum>();
		go.transform.Find("BetPanel/Chips").gameObject.AddComponent<ChipItemInit>();
		Transform panel = go.transform.Find("ChaoDuan");
		ChaoDuan chaoDuan = panel.gameObject.AddComponent<ChaoDuan>();
		chaoDuan.BankersToggles = new Toggle[3];
		for (int i = 0; i < 3; i++) chaoDuan.BankersToggles[i] = panel.Find("Banker/Banker" + i).GetComponent<Toggle>();
		for (int i = 0; i < 4; i++)
		{
			int type = i;
			panel.Find("SelectType/Type" + i).GetComponent<Toggle>().onValueChanged.AddListener(on => { if (on) chaoDuan.SelectGameType(type); });
		}
		for (int i = 0; i < 12; i++)
		{
			Option(panel, "oneAnimalOneColor/Item" + i, (Animal)(i / 3 + 1), Colors[i % 3]);
			Option(panel, "MultAnimalMultColor/Item" + i, (Animal)(i / 3 + 1), Colors[i % 3]);
		}
		for (int i = 0; i < 4; i++) Option(panel, "oneAnimalMultColor/Item" + i, (Animal)(i + 1), ColorType.none);
		for (int i = 0; i < 3; i++) Option(panel, "MultAnimalOneColor/Item" + i, Animal.none, Colors[i]);
		panel.Find("TopPanel/StoreValue/InputField").GetComponent<InputField>().onEndEdit.AddListener(chaoDuan.SaveStoreValue);
		panel.Find("TopPanel/DampingValue/InputField").GetComponent<InputField>().onEndEdit.AddListener(chaoDuan.SaveDamplingValue);
		panel.Find("TopPanel/SetStoreButton").GetComponent<Button>().onClick.AddListener(chaoDuan.UpdateStore);
		panel.Find("TopPanel/RefreshButton").GetComponent<Button>().onClick.AddListener(chaoDuan.UpdateAllInfo);
		panel.Find("OtherBetPanel/title/SelectUser").GetComponent<Dropdown>().onValueChanged.AddListener(chaoDuan.UpdateSelectModel);
		panel.Find("ButtonPanel/CloseButton").GetComponent<Button>().onClick.AddListener(chaoDuan.Close);
	}

	static void Option(Transform panel, string path, Animal animal, ColorType color)
	{
		SelectResultItem1 item = panel.Find("SelectType/Content/" + path).gameObject.AddComponent<SelectResultItem1>();
		item.animal = animal;
		item.colortype = color;
		item.GetComponent<Toggle>();
	}
}
