using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class W7fScratch
{
	//------------------------------------------------------------------ world

	/// <summary>The game started to the title, the Map scene loaded from its prefab with TestTown, in its main turn.</summary>
	static MapScene StartMap(string _tag)
	{
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "menu-tests-" + _tag + "-" + Guid.NewGuid().ToString("N"));
		GameHost.Start(false);
		Assert.True(GameHost.RunUntilTitle(1000));
		SaveDataManager.Instance.Private_AllInitialize(false);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(eUserSceneKind.Map.GetPath());
		MapScene scene = null;
		for (int i = 0; i < 20 && scene == null; i++)
		{
			StandIn.Step();
			scene = UnityEngine.Object.FindObjectOfType<MapScene>();
		}
		Assert.NotNull(scene);
		StandIn.Step();
		SaveDataManager.Instance.Private_FirstPlaySetting();
		IEnumerator<float> load = scene.Load_MapData("TestTown", -1, false, false);
		for (int frames = 0; load.MoveNext(); frames++)
		{
			StandIn.Step();
			Assert.True(frames < 600, "the map load stalled");
		}
		for (int i = 0; i < 30; i++) StandIn.Step();
		return scene;
	}

	static object Get(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(o);
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}

	/// <summary>The map's menu button, then frames until the menu takes input on its top screen.</summary>
	static MenuScene OpenMenu(MapScene _scene)
	{
		_scene.transform.Find("MapUI/CanvasMapUI/Panel/menu_btn").GetComponent<ButtonController>().ButtonProc();
		MenuScene menu = _scene.GetComponent<MenuScene>();
		Assert.True(WaitMain(menu), "the menu did not reach its main turn");
		return menu;
	}

	static bool WaitMain(MenuScene _menu)
	{
		for (int i = 0; i < 200; i++)
		{
			StandIn.Step();
			if (Get(_menu, "exInt") != null && (int)Get(_menu, "m_turn_state") == 2)
			{
				StandIn.Step();   // what the screen sets one frame after it shows
				return true;
			}
		}
		return false;
	}

	/// <summary>The canvas of the screen the menu shows now.</summary>
	static Transform Screen(MenuScene _menu)
	{
		GameObject[] list = (GameObject[])Get(_menu, "m_canvas_list");
		int layer = (int)typeof(MenuScene).GetMethod("GetCanvasLayer", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_menu, new object[] { (int)Get(_menu, "m_menu_state") });
		return list[layer].transform;
	}

	/// <summary>A click on a button of the current screen (its Button calls ButtonProc), then frames for the menu to take it.</summary>
	static void Tap(MenuScene _menu, string _path, int _frames = 3)
	{
		Transform target = Screen(_menu).Find(_path);
		Assert.True(target != null, _path);
		UIManager.RequestBtnClick(target.gameObject);
		for (int i = 0; i < _frames; i++) StandIn.Step();
	}

	static string TagText(string _tag) { return GameObject.FindGameObjectWithTag(_tag).GetComponent<Text>().text; }

	/// <summary>Removes the files written so far, so a test sees what closing the menu writes.</summary>
	static void ClearSaves()
	{
		foreach (string f in Directory.GetFiles(Application.persistentDataPath, "*", SearchOption.AllDirectories)) File.Delete(f);
	}

	static bool MenuOpen(MapScene _scene) { return Get(_scene, "m_menu_ctrl") != null; }


	[Fact]
	public void Strength()
	{
		var log = new List<string>();
		StandIn.LogSink = log.Add;
		MapScene scene = StartMap("str");
		SaveDataManager save = SaveDataManager.Instance;
		LoadDataManager data = LoadDataManager.Instance;
		int slot = save.m_chara_sh[0, SaveDataManager.CHARA_KIND_SH_WEAPON];
		int idx = save.Item_GetDataListIndex(0, slot);
		int cost = data.Equip_GetNeedStrengthGold(0, idx, 0);
		Console.WriteLine("slot " + slot + " idx " + idx + " cost " + cost + " lvl " + save.Item_GetStrengthLevel(0, slot));
		save.User_SetGold(cost - 1);
		MenuScene menu = OpenMenu(scene);
		Tap(menu, "Panel_1/ButtonSpace/Button_0");
		Assert.True(WaitMain(menu));
		Tap(menu, "Panel_2/DefaultButtonSpace/StrengthButton");
		Assert.True(WaitMain(menu));
		Console.WriteLine("state " + Get(menu, "m_menu_state"));
		StandIn.Step(2f); StandIn.Step();
		Tap(menu, "tutorial/window/ok");
		Console.WriteLine("tuto " + Screen(menu).Find("tutorial").gameObject.activeSelf);
		Transform view = Screen(menu).Find("TopSpace/Panel_2/ViewSpace");
		Console.WriteLine("name " + view.Find("equip_icon/name").GetComponent<Text>().text + " cost " + view.Find("equip_space/cost_space/cost_gold").GetComponent<Text>().text + " have " + view.Find("equip_space/cost_space/have_gold").GetComponent<Text>().text);
		foreach (string l in log) Console.WriteLine(l);
	}
}
