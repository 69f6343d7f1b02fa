// The race scenes named by LoadScene in xml/tlb_scenes, built as their Unity scenes hold them
// (Race1 = level 2, Race2 = level 3, in the table's order), and the prefab the racers load by path.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using UnityEngine;
using iGUI;
using StandIn;

public static partial class Program
{
	/// <summary>
	/// These are built once by RegisterRaces and shared by every race built afterwards. BuildRace
	/// and the racer builders read them, so RegisterRaces has to run before any race scene is
	/// built.
	/// </summary>
	static GameObject s_Hit, s_Spark, s_Smoke, s_Bullet, s_Missile, s_Mine, s_Heli;

	static partial void RegisterRaces()
	{
		// One hit object serves as the impact of bullets, missiles, mines and nukes, as the
		// helicopter's explosion and as a racer's final explosion.
		s_Hit = NewPrefab("Hit000");
		s_Hit.AddComponent<Hit000>();
		s_Hit.AddComponent<AudioSource>();
		s_Spark = NewPrefab("Spark");
		s_Smoke = NewPrefab("Smoke");
		s_Smoke.AddComponent<followObj>();

		s_Bullet = NewPrefab("Bullet");
		s_Bullet.AddComponent<Rigidbody>();
		s_Bullet.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
		s_Bullet.AddComponent<AudioSource>();
		s_Bullet.AddComponent<bullet>().gobj_Hit000 = s_Hit;

		// The nuke prefab is held only by the missile, as its area effect.
		GameObject nuke = NewPrefab("Nuke");
		nuke.AddComponent<Nuke_Area>();
		s_Missile = NewPrefab("Missile");
		s_Missile.tag = "Missile";
		s_Missile.AddComponent<Rigidbody>();
		s_Missile.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 1.5f);
		Missile mis = s_Missile.AddComponent<Missile>();
		mis.gobj_Hit000 = s_Hit;
		mis.gobj_NukeArea = nuke;
		mis.gobj_NukeHit = s_Hit;
		mis.g_nSpeed = 80;
		mis.g_nDistance = 600;

		s_Mine = NewPrefab("Mine");
		s_Mine.AddComponent<Rigidbody>();
		s_Mine.AddComponent<BoxCollider>();
		s_Mine.AddComponent<Mine>().gobj_Hit000 = s_Hit;

		s_Heli = NewPrefab("Heli_0");
		s_Heli.AddComponent<Rigidbody>();
		s_Heli.AddComponent<BoxCollider>().size = new Vector3(4, 2, 6);
		s_Heli.AddComponent<Heli>().gobj_Explo = s_Hit;
		// There are two helicopter guns: side 0 at x -1 and side 1 at x +1 (i * 2 - 1), 4 units
		// forward and 1 below the body, and both fire the shared bullet.
		for (int i = 0; i < 2; i++)
		{
			GameObject gun = Part(s_Heli, "Heli_Gun_" + i, i * 2 - 1, -1, 4);
			Heli_Shoot hs = gun.AddComponent<Heli_Shoot>();
			hs.g_nGunPosSide = i;
			hs.gobj_Bullet = s_Bullet;
		}
		// The same helicopter prefab is also reachable by this path, and BuildRace uses it as trap
		// 002.
		Host.RegisterPrefab("PreFabWeap/Heli_0", s_Heli);

		Host.RegisterScene(2, "Race1", BuildRace1);
		Host.RegisterScene(3, "Race2", BuildRace2);
	}

	// tlb_scenes row 0: the player and two RCar2 opponents.
	public static void BuildRace1()
	{
		BuildRace(0, "WP_Race1", "RR");
	}

	// tlb_scenes row 1: an RCar2 car, a CarAI_CKIT car and a JetAI jet race the player.
	public static void BuildRace2()
	{
		BuildRace(1, "WP_Race2", "RCJ");
	}

	/// <summary>
	/// A race scene: camera, XML_DB, gDat_Battle with the track's waypoint file, the track (SB
	/// triggers, WP0/WP1 splines, RoadSet_1), the traps, the cars on the grid between the last
	/// waypoint and waypoint 0 (player first; R RCar2, C CarAI_CKIT, J JetAI) and the race screen.
	/// </summary>
	public static iGUICode_Scence0 BuildRace(int nSceneID, string strWPFile, string strOpponents)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<camfollow>();

		new GameObject("XML_DB").AddComponent<XML_DB>().g_obj_camera = cam;

		// gDat_Battle carries this race's waypoint file name and its tlb_scenes row, under the tag
		// "gDatBattle".
		GameObject dat = new GameObject("gDat_Battle");
		dat.tag = "gDatBattle";
		gDat_Battle gd = dat.AddComponent<gDat_Battle>();
		gd.g_stWPFileName = strWPFile;
		gd.g_nSceneID = nSceneID;

		// The track is built before the grid because the grid is placed from the returned waypoint
		// centres.
		List<Vector3> lisWP = BuildTrack(strWPFile);

		CreateTraps ct = new GameObject("CreateTraps").AddComponent<CreateTraps>();
		ct.g_go_traps000 = NewTrap("traps000");
		ct.g_go_traps001 = NewTrap("traps001");
		// Trap 002 is the helicopter prefab, not a NewTrap box.
		ct.g_go_traps002 = s_Heli;
		ct.g_go_traps003 = NewTrap("traps003");

		// The grid: 5 units before waypoint 0, side by side across the road.
		Vector3 v3Fwd = (lisWP[0] - lisWP[lisWP.Count - 1]).normalized;
		// The side vector is up crossed with forward: for forward +z it is +x, so positive offsets
		// go to the right of the road.
		Vector3 v3Side = Vector3.Cross(Vector3.up, v3Fwd);
		Quaternion qRot = Quaternion.LookRotation(v3Fwd);
		List<GameObject> lisCar = new List<GameObject>();
		// There is one slot for the player plus one per letter. Slot i sits i * 4 - Length * 2
		// units to the side, which centres the row: "RR" gives -4, 0, 4 and "RCJ" gives -6, -2, 2,
		// 6.
		for (int i = 0; i <= strOpponents.Length; i++)
		{
			Vector3 v3Pos = lisWP[0] - v3Fwd * 5f + v3Side * (i * 4f - strOpponents.Length * 2f);
			// Slot 0 is always the player. 'C' and 'J' pick their own builders, and any other
			// letter gives a computer-driven RCar2; the jet starts 5 units above its slot.
			char cKind = i == 0 ? 'P' : strOpponents[i - 1];
			if (cKind == 'C')
				lisCar.Add(NewCarAI("Car_caa_" + i, v3Pos, qRot));
			else if (cKind == 'J')
				lisCar.Add(NewJet("jet_" + i, v3Pos + Vector3.up * 5f, qRot));
			else
				lisCar.Add(NewRCar2("Car_" + i, v3Pos, qRot, cKind == 'P'));
		}

		iGUICode_Scence0 scr = BuildRaceScreen();
		// The screen gets the cars in slot order, so the player is element 0.
		scr.gobjs_Car = lisCar.ToArray();
		return scr;
	}

	/// <summary>
	/// From the waypoint file: a trigger "T0SB_nnn" across the road at each waypoint (as the
	/// waypoint tool of the screen names them), a plain "Wall" box on each of its edge points, the
	/// WP0 and WP1 splines through the centres, and RoadSet_1 at waypoint 0. Returns the centres.
	/// </summary>
	public static List<Vector3> BuildTrack(string strWPFile)
	{
		XmlDocument doc = new XmlDocument();
		// XmlDocument reads the file from disk under Application.dataPath; for example, WP_Race1
		// gives Resources/xml/WP_Race1.xml there.
		doc.Load(Path.Combine(Application.dataPath, "Resources", "xml", strWPFile + ".xml"));
		List<Vector3> lisWP = new List<Vector3>();
		List<Vector3> lisEdge = new List<Vector3>();
		// Each WAYPOINT gives a centre (x0, y0, z0) and two edge points (x1.. and x2..). lisEdge
		// keeps two entries per waypoint, so waypoint i's edges sit at indices i * 2 and i * 2 +
		// 1.
		foreach (XmlElement e in doc.GetElementsByTagName("WAYPOINT"))
		{
			lisWP.Add(new Vector3(Num(e, "x0"), Num(e, "y0"), Num(e, "z0")));
			lisEdge.Add(new Vector3(Num(e, "x1"), Num(e, "y1"), Num(e, "z1")));
			lisEdge.Add(new Vector3(Num(e, "x2"), Num(e, "y2"), Num(e, "z2")));
		}

		GameObject wp0 = new GameObject("WP0");
		wp0.AddComponent<Spline>();
		GameObject wp1 = new GameObject("WP1");
		wp1.AddComponent<Spline>();
		int n = lisWP.Count;
		for (int i = 0; i < n; i++)
		{
			// Each gate faces from the previous waypoint towards the next, wrapping round the
			// loop. Adding n keeps the index non-negative, so with n = 4, waypoint 0 looks from
			// waypoint 3 towards waypoint 1.
			Quaternion q = Quaternion.LookRotation(lisWP[(i + 1) % n] - lisWP[(i + n - 1) % n]);
			// Numbering uses three digits, so waypoint 12 gives T0SB_012.
			GameObject sb = new GameObject("T0SB_" + i.ToString("000"));
			sb.transform.position = lisWP[i];
			sb.transform.rotation = q;
			BoxCollider bc = sb.AddComponent<BoxCollider>();
			bc.isTrigger = true;
			// The trigger is 30 across and 20 high but only 2 deep along the road, and it is
			// raised 5, so it stands over the road as a gate.
			bc.size = new Vector3(30, 20, 2);
			bc.center = new Vector3(0, 5, 0);
			for (int k = 0; k < 2; k++)
			{
				GameObject wall = new GameObject("Wall");
				wall.transform.position = lisEdge[i * 2 + k];
				wall.transform.rotation = q;
				BoxCollider wc = wall.AddComponent<BoxCollider>();
				// Each wall is 1 thick, 2 high and 10 long along the road, lifted 1 so that its
				// base sits on the edge point.
				wc.size = new Vector3(1, 2, 10);
				wc.center = new Vector3(0, 1, 0);
			}
			// WP0 and WP1 get identical nodes, one per waypoint, in waypoint order.
			foreach (GameObject spline in new GameObject[] { wp0, wp1 })
			{
				GameObject node = new GameObject("Node_" + i);
				node.transform.parent = spline.transform;
				node.transform.position = lisWP[i];
				node.transform.rotation = q;
			}
		}

		GameObject rs = new GameObject("RoadSet_1");
		// RoadSet_1 is only a tagged marker at waypoint 0; nothing is added to it.
		rs.tag = "RoadSet_1";
		rs.transform.position = lisWP[0];
		return lisWP;
	}

	static float Num(XmlElement e, string strAttr)
	{
		// The invariant culture makes "1.5" parse the same under any device locale. A value that
		// is not a number in that format makes float.Parse throw, and the track is not built.
		return float.Parse(e.GetAttribute(strAttr), CultureInfo.InvariantCulture);
	}

	public static GameObject NewRCar2(string strName, Vector3 v3Pos, Quaternion qRot, bool bPlayer)
	{
		GameObject car = NewRacer(strName, v3Pos, qRot);
		// NewRacer has already made the "Body" child that Find looks up here.
		car.transform.Find("Body").gameObject.AddComponent<BodyClr>();
		Part(car, "FrontCube", 0, 0.5f, 3).AddComponent<FrontCube>();

		CarControllerV2 cc = car.AddComponent<CarControllerV2>();
		// The wheels sit 0.9 to either side, 1.3 before and behind the centre, and 0.4 up.
		cc.FrontLeftWheelCollider = Part(car, "Wheel_FL", -0.9f, 0.4f, 1.3f).AddComponent<WheelCollider>();
		cc.FrontRightWheelCollider = Part(car, "Wheel_FR", 0.9f, 0.4f, 1.3f).AddComponent<WheelCollider>();
		cc.RearLeftWheelCollider = Part(car, "Wheel_RL", -0.9f, 0.4f, -1.3f).AddComponent<WheelCollider>();
		cc.RearRightWheelCollider = Part(car, "Wheel_RR", 0.9f, 0.4f, -1.3f).AddComponent<WheelCollider>();

		RCar2 rc = car.AddComponent<RCar2>();
		rc.g_bPlayerControl = bPlayer;
		rc.g_CarCtrl = cc;
		rc.Effect_Spark = s_Spark;
		rc.Effect_Smoke_Small = s_Smoke;
		rc.Effect_Smoke_Big = s_Smoke;
		rc.Effect_Final_Explo = s_Hit;
		// This runs after NewRacer, so it picks up that method's two Light_ children.
		rc.RedLightsSpeedUp = car.GetComponentsInChildren<Light>();
		// The player's car starts on auto run (image24 turns it off).
		rc.g_b_PlayerAutoRun = bPlayer;
		// Every RCar2 gets one shield; only computer cars also get g_nItem_Speed 2 and g_nItem_Gun
		// 30.
		rc.g_nItem_Shield = 1;
		if (!bPlayer)
		{
			rc.g_nItem_Speed = 2;
			rc.g_nItem_Gun = 30;
		}
		return car;
	}

	public static GameObject NewCarAI(string strName, Vector3 v3Pos, Quaternion qRot)
	{
		GameObject car = NewRacer(strName, v3Pos, qRot);
		// CarAI_CKIT cars get no wheel colliders, no controller and no shield count, only the
		// computer item counts.
		CarAI_CKIT ck = car.AddComponent<CarAI_CKIT>();
		ck.Effect_Spark = s_Spark;
		ck.Effect_Smoke_Small = s_Smoke;
		ck.Effect_Smoke_Big = s_Smoke;
		ck.g_nItem_Speed = 2;
		ck.g_nItem_Gun = 30;
		return car;
	}

	public static GameObject NewJet(string strName, Vector3 v3Pos, Quaternion qRot)
	{
		GameObject jet = NewRacer(strName, v3Pos, qRot);
		// The jet's body takes a carSkin as the garage cars do; its tail wings and exhaust are
		// added on top of NewRacer's parts.
		jet.transform.Find("Body").gameObject.AddComponent<carSkin>();
		jet.AddComponent<AudioSource>();
		Part(jet, "WingTail_L", -1, 1, -2).AddComponent<WingTail_L>();
		Part(jet, "WingTail_R", 1, 1, -2).AddComponent<WingTail_R>();
		Part(jet, "JetFire", 0, 0.8f, -2.2f).AddComponent<ParticleSystem>();
		jet.AddComponent<Jet_Fight_System>();
		JetAI ja = jet.AddComponent<JetAI>();
		ja.Effect_Spark = s_Spark;
		ja.Effect_Smoke_Small = s_Smoke;
		ja.Effect_Smoke_Big = s_Smoke;
		ja.Effect_Final_Explo = s_Hit;
		ja.g_nItem_Speed = 2;
		ja.g_nItem_Gun = 30;
		return jet;
	}

	// What every racer holds: body with collider, the blinking body and back lights, shield,
	// dust, shadow, two guns of model 0, launchers of models 0..2 and a mine dropper.
	static GameObject NewRacer(string strName, Vector3 v3Pos, Quaternion qRot)
	{
		GameObject car = new GameObject(strName);
		car.transform.position = v3Pos;
		car.transform.rotation = qRot;
		// Mass is 1200. The 2 x 1.5 x 4 box is raised 0.75, so its underside lies at the car's
		// origin.
		car.AddComponent<Rigidbody>().mass = 1200;
		BoxCollider bc = car.AddComponent<BoxCollider>();
		bc.size = new Vector3(2, 1.5f, 4);
		bc.center = new Vector3(0, 0.75f, 0);

		Part(car, "Body", 0, 0.75f, 0).AddComponent<blink>();
		for (int i = 0; i < 2; i++)
		{
			// The back lights sit at x -0.6 and 0.6 (i * 1.2 - 0.6), 2 behind the centre.
			GameObject light = Part(car, "Light_" + i, i * 1.2f - 0.6f, 0.8f, -2);
			light.AddComponent<Light>();
			light.AddComponent<blink>();
		}
		Part(car, "Shield", 0, 0.75f, 0).AddComponent<ShieldUp>();
		Part(car, "Dust", 0, 0, -2.5f).AddComponent<dust>();
		Part(car, "Shadow", 0, 0, 0).AddComponent<SwiftShadow>();

		for (int i = 0; i < 2; i++)
		{
			// The guns sit at x -0.8 and 0.8, with side index 0 and 1.
			Shoot_Gun sg = Part(car, "Gun_" + i, i * 1.6f - 0.8f, 1, 1.5f).AddComponent<Shoot_Gun>();
			sg.g_nGunPosSide = i;
			sg.gobj_Bullet = s_Bullet;
		}
		Part(car, "GunDisp", 0, 1.2f, 1).AddComponent<SGun_Disp>();
		for (int i = 0; i < 3; i++)
		{
			// The three launchers share one spot and differ only by model 0..2; each gets an
			// SMis_Disp with the same model id.
			Shoot_Missile sm = Part(car, "Launcher_" + i, 0, 1.4f, 1.5f).AddComponent<Shoot_Missile>();
			sm.g_nModel_ID = i;
			sm.gobj_Missile = s_Missile;
			Part(car, "LauncherDisp_" + i, 0, 1.4f, 0).AddComponent<SMis_Disp>().g_nModel_ID = i;
		}
		Part(car, "MineDrop", 0, 0.3f, -2).AddComponent<Shoot_Mine>().gobj_Mine = s_Mine;
		return car;
	}

	static GameObject NewTrap(string strName)
	{
		GameObject trap = NewPrefab(strName);
		// A trap is a prefab with a 2 x 2 x 2 collider and an ITM.
		trap.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		trap.AddComponent<ITM>();
		return trap;
	}

	static GameObject NewPrefab(string strName)
	{
		// Every prefab made here gets a Renderer on top of what Host.NewPrefab gives.
		GameObject go = Host.NewPrefab(strName);
		go.AddComponent<Renderer>();
		return go;
	}

	// A child with a mesh, at a place in its parent's space.
	static GameObject Part(GameObject parent, string strName, float x, float y, float z)
	{
		GameObject go = new GameObject(strName);
		go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		// An identity local rotation keeps the part turned with its parent.
		go.transform.localRotation = Quaternion.identity;
		go.AddComponent<Renderer>();
		return go;
	}

	/// <summary>
	/// The race screen on its iGUI root (1024x768 layout): the HUD pads and buttons, the result
	/// menu container1 and the pause menu container3.
	/// </summary>
	public static iGUICode_Scence0 BuildRaceScreen()
	{
		GameObject root = new GameObject("iGUI_Root");
		root.AddComponent<iGUIRoot>();
		iGUICode_Scence0 scr = root.AddComponent<iGUICode_Scence0>();
		scr.bgmMusic = root.AddComponent<AudioSource>();

		Element<iGUILabel>(root, "label1", 10, 10, 200, 40);
		Element<iGUILabel>(root, "label2", 10, 50, 200, 40);
		Element<iGUIImage>(root, "image23", 400, 10, 80, 60);
		Element<iGUIImage>(root, "image44", 490, 10, 80, 60);
		Element<iGUIImage>(root, "image24", 580, 10, 80, 60);
		Element<iGUIImage>(root, "image32", 670, 10, 80, 60);
		Element<iGUIButton>(root, "button16", 10, 100, 120, 40);
		Element<iGUIButton>(root, "button18", 10, 150, 120, 40);
		Element<iGUILabel>(root, "label23", 140, 100, 300, 80);
		Element<iGUIImage>(root, "image33", 312, 200, 400, 300);
		Element<iGUIImage>(root, "image34", 10, 200, 100, 100);
		Element<iGUIButton>(root, "button7", 10, 310, 120, 40);

		Element<iGUIImage>(root, "image43", 810, 120, 80, 80);
		Element<iGUIImage>(root, "image55", 900, 120, 80, 80);
		Element<iGUIImage>(root, "image22", 810, 210, 80, 80);
		Element<iGUIImage>(root, "image56", 900, 210, 80, 80);
		Element<iGUIImage>(root, "image10", 810, 300, 80, 80);
		Element<iGUIImage>(root, "image57", 900, 300, 80, 80);
		Element<iGUIImage>(root, "image58", 900, 390, 80, 80);

		Element<iGUIImage>(root, "image96", 20, 520, 200, 200);
		Element<iGUIImage>(root, "image97", 95, 595, 50, 50);
		Element<iGUIImage>(root, "image29", 240, 600, 100, 100);
		Element<iGUIButton>(root, "button10", 360, 700, 60, 50);
		Element<iGUIButton>(root, "button11", 430, 700, 60, 50);
		Element<iGUIButton>(root, "button12", 500, 700, 60, 50);
		Element<iGUIButton>(root, "button13", 570, 700, 60, 50);
		Element<iGUIImage>(root, "image8", 760, 520, 100, 100);
		Element<iGUIImage>(root, "image7", 760, 640, 100, 100);
		Element<iGUIImage>(root, "image6", 880, 600, 120, 120);

		// Rects use the 1024x768 layout. container1 is 500 x 400 at (262, 184), which is (1024 -
		// 500) / 2 and (768 - 400) / 2, so it is centred.
		GameObject result = Element<iGUIContainer>(root, "container1", 262, 184, 500, 400).gameObject;
		Element<iGUILabel>(result, "label3", 20, 20, 460, 200);
		Element<iGUIButton>(result, "button3", 20, 300, 140, 60);
		Element<iGUIButton>(result, "button4", 180, 300, 140, 60);
		Element<iGUIButton>(result, "button5", 340, 300, 140, 60);

		// container3 is centred the same way: (1024 - 300) / 2 = 362 and (768 - 300) / 2 = 234.
		GameObject pause = Element<iGUIContainer>(root, "container3", 362, 234, 300, 300).gameObject;
		Element<iGUIButton>(pause, "button6", 50, 20, 200, 60);
		Element<iGUIButton>(pause, "button14", 50, 110, 200, 60);
		Element<iGUIButton>(pause, "button15", 50, 200, 200, 60);
		return scr;
	}

	/// <summary>
	/// Unlike the garage's Element, this version takes a GameObject, sets the rect, leaves enabled
	/// as the component has it and returns the element itself.
	/// </summary>
	static T Element<T>(GameObject parent, string strName, float x, float y, float w, float h) where T : iGUIElement
	{
		GameObject go = new GameObject(strName);
		go.transform.parent = parent.transform;
		T e = go.AddComponent<T>();
		e.variableName = strName;
		e.rect = new Rect(x, y, w, h);
		return e;
	}
}
