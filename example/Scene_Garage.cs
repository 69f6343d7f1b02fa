// The garage scene (level 1, "World"), built as the Unity scene holds it: the kept GlobalParam,
// XML_DB with the menu camera, the garage screen and the ggs screen on their iGUI roots (the
// garage layout's containers in their start state), MainCoreUI, the orbiting camera, and one car
// model per row of xml/tlb_cars, tagged with base string 78 plus its index, its parts wearing carSkin.
using System;
using UnityEngine;
using iGUI;
using StandIn;

public static partial class Program
{
	/// <summary>
	/// Level 1 is "World"; the race scenes are registered next to it at levels 2 and 3.
	/// </summary>
	static partial void RegisterGarage()
	{
		Host.RegisterScene(1, "World", BuildGarage);
	}

	public static void BuildGarage()
	{
		new GameObject("GlobalParam").AddComponent<GlobalParam>();

		// The camera is made before XML_DB and the screen because both keep a reference to it:
		// XML_DB as g_obj_camera and the screen through its cam_world orbit as g_RTSCam.
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0f, 3f, -8f);
		cam_world orbit = camera.AddComponent<cam_world>();

		XML_DB db = new GameObject("XML_DB").AddComponent<XML_DB>();
		db.g_obj_camera = camera;

		GameObject world = new GameObject("iGUI_World");
		world.AddComponent<iGUIRoot>();
		iGUICode_World screen = world.AddComponent<iGUICode_World>();
		screen.bgmMusic = world.AddComponent<AudioSource>();
		screen.g_RTSCam = orbit;
		// Elements built with true start enabled and those with false start disabled. container11
		// holds the car menu that sel_car, Car_Action and Car_Sel_Arrows drive: the arrows, lock
		// image150, the slider, labels 101 to 108, buy button101 and race button103.
		Transform car_menu = Element<iGUIContainer>(world.transform, "container11", true);
		foreach (string name in new[] { "image142", "image143", "image287", "image288", "image150", "image177", "image178" })
			Element<iGUIImage>(car_menu, name, true);
		Element<iGUIIntHorizontalSlider>(car_menu, "intHorizontalSlider2", true);
		foreach (string name in new[] { "label101", "label102", "label103", "label104", "label105", "label106", "label107", "label108" })
			Element<iGUILabel>(car_menu, name, true);
		Element<iGUIButton>(car_menu, "button101", true);
		Element<iGUIButton>(car_menu, "button103", true);
		// container15 holds the scene lock image151, the price label109 and the buy button102 that
		// Scene_Action refreshes.
		Transform scenes = Element<iGUIContainer>(world.transform, "container15", false);
		Element<iGUIImage>(scenes, "image151", true);
		Element<iGUILabel>(scenes, "label109", true);
		Element<iGUIButton>(scenes, "button102", true);
		Transform rank = Element<iGUIContainer>(world.transform, "container19", false);
		Element<iGUILabel>(rank, "label117", true);
		Element<iGUIImage>(rank, "image188", true);
		Transform parts = Element<iGUIContainer>(world.transform, "container21", false);
		// label131 to label136 become the part labels for part types 1 to 6, in this order.
		for (int i = 131; i <= 136; i++)
			Element<iGUILabel>(parts, "label" + i, true);
		Transform message = Element<iGUIContainer>(world.transform, "container24", false);
		Element<iGUILabel>(message, "label115", true);
		Element<iGUILabel>(message, "label116", true);
		Element<iGUIButton>(message, "button60", true);
		Element<iGUIContainer>(world.transform, "container26", true);
		Transform coins = Element<iGUIContainer>(world.transform, "container29", false);
		Element<iGUIButton>(coins, "button83", true);
		Element<iGUIButton>(coins, "button71", true);
		Element<iGUILabel>(coins, "label126", true);
		Element<iGUILabel>(coins, "label128", true);
		Element<iGUILabel>(coins, "label226", true);
		Element<iGUIButton>(coins, "button143", true);
		// The six swatches sit in scrollView3 inside container33, which starts disabled; swatch
		// image160+n stands for colour level n in Car_Color_Action.
		Transform colours = Element<iGUIScrollView>(Element<iGUIContainer>(world.transform, "container33", false), "scrollView3", true);
		for (int i = 160; i <= 165; i++)
			Element<iGUIImage>(colours, "image" + i, true);

		GameObject ggs = new GameObject("iGUI_ggs");
		ggs.AddComponent<iGUIRoot>();
		ggs.AddComponent<iGUICode_ggs>();

		new GameObject("MainCoreUI").AddComponent<MainCoreUI>();

		// The base strings come as one '#'-separated text, and only entry 78 is read here.
		string[] texts = ES2.Load<string>("GameBase.bytes?tag=TBT&savelocation=resources").Split('#');
		int cars = 0;
		TextAsset table = (TextAsset)Resources.Load("xml/tlb_cars", typeof(TextAsset));
		// The row callback only counts, so one car object is made per RECORD row; for example,
		// three rows give Car_0 to Car_2.
		new XMLInStream(table.ToString()).List("RECORD", record => cars++);
		for (int i = 0; i < cars; i++)
		{
			GameObject car = new GameObject("Car_" + i);
			// The garage screen reaches each car by base string 78 plus a car index, through
			// Show_Car and FindWithTag, so car i must stay table row i.
			car.tag = texts[78] + i;
			for (int type = 0; type < 2; type++)
			{
				GameObject part = new GameObject(type == 0 ? "body" : "turret");
				part.transform.parent = car.transform;
				part.AddComponent<Renderer>();
				// Type 0 is the body and type 1 the turret; Car_Skin_Init reskins every carSkin
				// under a car, so both parts change alike.
				part.AddComponent<carSkin>().g_n_Type = type;
			}
		}
	}

	/// <summary>
	/// variableName is set to the object's name, which the language rows are matched against; the
	/// returned Transform lets callers hang further elements under this one.
	/// </summary>
	static Transform Element<T>(Transform parent, string name, bool enabled) where T : iGUIElement
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		T element = go.AddComponent<T>();
		element.variableName = name;
		element.enabled = enabled;
		return go.transform;
	}
}
