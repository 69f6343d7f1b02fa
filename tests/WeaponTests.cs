// The weapon mounts and the shield, run through the cars' own calls and the projectiles' own
// scripts on the stand-in engine.
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	// What a race holds for weapons: the tables (XML_DB), the track's waypoints (gDat_Battle, whose
	// g_lis_gameobj is where scripts look for targets) and the WP0 spline through them.
	// WP_Race1 runs north (+z) along x = -50 for 100 units from waypoint 0.
	internal static void Track()
	{
		Host.Reset();
		Host.SaveFolder = Directory.CreateTempSubdirectory("weapon").FullName;
		GameObject cam = new GameObject("Main Camera");
		new GameObject("XML_DB").AddComponent<XML_DB>().g_obj_camera = cam;
		new GameObject("gDat_Battle").AddComponent<gDat_Battle>().g_stWPFileName = "WP_Race1";
		Host.Step();
		GameObject wp0 = new GameObject("WP0");
		wp0.AddComponent<Spline>();
		foreach (gDat_Battle.clsWayPoint wp in gDat_Battle.lis_WayPoint)
		{
			Part(wp0, "Node", wp.v3Centre);
		}
	}

	internal static GameObject Prefab(string strName, Vector3 v3Size)
	{
		GameObject go = Host.NewPrefab(strName);
		go.AddComponent<Rigidbody>();
		go.AddComponent<BoxCollider>().size = v3Size;
		return go;
	}

	// A car-sized box named as the game names cars, listed where scripts look for targets.
	internal static GameObject Car(string strName, Vector3 v3Pos)
	{
		GameObject car = new GameObject(strName);
		car.transform.position = v3Pos;
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		gDat_Battle.g_lis_gameobj.Add(car);
		return car;
	}

	internal static GameObject Part(GameObject parent, string strName, Vector3 v3Local)
	{
		GameObject go = new GameObject(strName);
		go.transform.parent = parent.transform;
		go.transform.localPosition = v3Local;
		go.AddComponent<Renderer>();
		return go;
	}

	// The left and right mounts of gun model 0 on the car's nose, loaded with bullets.
	internal static void Guns(GameObject car)
	{
		GameObject blt = Prefab("Bullet", new Vector3(0.2f, 0.2f, 0.2f));
		blt.AddComponent<bullet>().gobj_Hit000 = Host.NewPrefab("Hit000");
		for (int i = 0; i < 2; i++)
		{
			Shoot_Gun sg = Part(car, "Gun_" + i, new Vector3(i * 1.6f - 0.8f, 1, 1.5f)).AddComponent<Shoot_Gun>();
			sg.g_nGunPosSide = i;
			sg.gobj_Bullet = blt;
		}
	}

	[Fact]
	public void CarGunFiresABulletThatHitsAPillarAhead()
	{
		Track();
		GameObject car = Car("Car_0", new Vector3(-50, 0, 0));
		car.AddComponent<Rigidbody>();
		car.AddComponent<CarControllerV2>().enabled = false;
		RCar2 rc = car.AddComponent<RCar2>();
		rc.enabled = false;
		Guns(car);
		// On the left gun's line (x = -50.8), where the bullet is after its third step; the step after
		// finds the contact.
		GameObject pillar = new GameObject("Pillar");
		pillar.transform.position = new Vector3(-51, 1, 21.5f);
		pillar.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);
		rc.Update_Inside_Property();
		rc.g_nItem_Gun = 1;

		rc.Car_Touch_Ctrl(2, 0, 0, 0);
		GameObject blt = GameObject.Find("Bullet");
		Assert.Equal(3.5f, blt.transform.position.z, 3);
		Host.Step();
		Assert.Equal(9.5f, blt.transform.position.z, 3);
		Host.Step(3);

		Assert.False(blt);
		Assert.Equal(21.5f, GameObject.Find("Hit000(Clone)").transform.position.z, 1);
		Assert.Equal(0, (int)rc.g_nItem_Gun);
	}

	[Fact]
	public void LaunchedMissileHomesOnACarOffItsLine()
	{
		Track();
		GameObject mis = Prefab("Missile", new Vector3(0.4f, 0.4f, 1.5f));
		Missile scp = mis.AddComponent<Missile>();
		scp.gobj_Hit000 = Host.NewPrefab("Hit000");
		scp.g_nSpeed = 80;
		scp.g_nDistance = 600;
		GameObject car = Car("Car_0", new Vector3(-50, 0, 0));
		Shoot_Missile sm = Part(car, "Launcher_0", new Vector3(0, 1.4f, 1)).AddComponent<Shoot_Missile>();
		sm.gobj_Missile = mis;
		// 18 degrees left of the car's heading, 38 units on.
		Car("Car_1", new Vector3(-62, 0, 40));

		sm.Fire_Start(0, 0);
		GameObject m = GameObject.Find("Missile");
		Assert.Equal(100, m.GetComponent<Missile>().g_nDestoryPower);
		Host.Step(60);

		Assert.False(m);
		Assert.InRange(GameObject.Find("Hit000(Clone)").transform.position.x, -63f, -60f);
	}

	[Fact]
	public void DroppedMineGoesOffUnderTheCarBehind()
	{
		Track();
		GameObject mine = Prefab("Mine", Vector3.one);
		mine.AddComponent<Mine>().gobj_Hit000 = Host.NewPrefab("Hit000");
		GameObject car = Car("Car_0", new Vector3(-50, 0, 20));
		Part(car, "MineDrop", new Vector3(0, 0.3f, -2)).AddComponent<Shoot_Mine>().gobj_Mine = mine;

		car.GetComponentInChildren<Shoot_Mine>().Fire_Start();
		GameObject m = GameObject.Find("Mine");
		Assert.Contains(m, gDat_Battle.g_lis_gameobj);
		Host.Step(5);
		Assert.True(m);
		Car("Car_1", new Vector3(-50, 0, 0)).AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 40);
		Host.Step(30);

		Assert.False(m);
		Assert.NotNull(GameObject.Find("Hit000(Clone)"));
	}

	// RCar2 hides the shield when it starts, shows it for three seconds on the shield action
	// (12) and blinks it out in the last half second.
	[Fact]
	public void ShieldShowsOnTheActionAndHidesAfterThreeSeconds()
	{
		Track();
		GameObject car = Car("Car_0", new Vector3(-50, 0, 0));
		car.AddComponent<Rigidbody>();
		car.AddComponent<CarControllerV2>().enabled = false;
		Part(car, "Shadow", Vector3.zero).AddComponent<SwiftShadow>();
		Part(car, "FrontCube", new Vector3(0, 0.5f, 3)).AddComponent<FrontCube>();
		Renderer shield = Part(car, "Shield", new Vector3(0, 0.75f, 0)).renderer;
		shield.gameObject.AddComponent<ShieldUp>();
		RCar2 rc = car.AddComponent<RCar2>();
		rc.RedLightsSpeedUp = new Light[0];
		Host.Step();
		Assert.False(shield.enabled);
		rc.g_nItem_Shield = 1;

		rc.Car_Touch_Ctrl(12, 0, 0, 0);
		Assert.True(shield.enabled);
		Host.Step(100);
		Assert.True(shield.enabled);
		Host.Step(51);

		Assert.False(shield.enabled);
		Assert.Empty(Host.Printed);
	}
}
