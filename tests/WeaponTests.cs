// The weapon mounts and the shield, run through the cars' own calls and the projectiles' own
// scripts on the stand-in engine, on the race scene's track and racers (example/Scene_Race.cs).
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class WeaponTests
{
	// What a race holds for weapons: the tables (XML_DB), the track's waypoints (gDat_Battle, whose
	// g_lis_gameobj is where scripts look for targets), the track and the racers' prefabs.
	// WP_Race1 runs north (+z) along x = -50 for 100 units from waypoint 0.
	internal static void Track()
	{
		DataTests.StartGame(Directory.CreateTempSubdirectory("weapon").FullName);
		Program.RegisterScenes();
		new GameObject("gDat_Battle").AddComponent<gDat_Battle>().g_stWPFileName = "WP_Race1";
		Host.Step();
		Program.BuildTrack("WP_Race1");
	}

	// A car-sized box named as the game names cars, listed where scripts look for targets.
	static GameObject Car(string strName, Vector3 v3Pos)
	{
		GameObject car = new GameObject(strName);
		car.transform.position = v3Pos;
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		gDat_Battle.g_lis_gameobj.Add(car);
		return car;
	}

	// The race scene's RCar2 racer, heading north; its script stays off unless the test runs it.
	static RCar2 Racer(Vector3 v3Pos, bool bRun)
	{
		RCar2 rc = Program.NewRCar2("Car_0", v3Pos, Quaternion.identity, false).GetComponent<RCar2>();
		rc.enabled = bRun;
		rc.g_CarCtrl.enabled = false;
		rc.Update_Inside_Property();
		return rc;
	}
	// A jet of the race scene, held still at v3Pos, calls a helicopter (its action 100).
	internal static GameObject CallHeli(Vector3 v3Pos)
	{
		JetAI ja = Program.NewJet("jet_0", v3Pos, Quaternion.identity).GetComponent<JetAI>();
		Host.Step();
		ja.enabled = false;
		ja.g_nRunStage = 1;
		ja.Car_Touch_Ctrl(100, 0, 0, 0);
		return GameObject.Find("Heli_0(Clone)ID0_");
	}

	[Fact]
	public void CarGunFiresABulletThatHitsAPillarAhead()
	{
		Track();
		RCar2 rc = Racer(new Vector3(-50, 0, 0), false);
		// On the left gun's line (x = -50.8), where the bullet is after its third step; the step after
		// finds the contact.
		GameObject pillar = new GameObject("Pillar");
		pillar.transform.position = new Vector3(-51, 1, 21.5f);
		pillar.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);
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
		Shoot_Missile sm = Racer(new Vector3(-50, 0, 0), false).GetComponentInChildren<Shoot_Missile>();
		// 12 degrees left of the car's heading, 38 units on, inside the track's left wall (x = -60).
		Car("Car_1", new Vector3(-58, 0, 40));

		sm.Fire_Start(0, 0);
		GameObject m = GameObject.Find("Missile");
		Assert.Equal(100, m.GetComponent<Missile>().g_nDestoryPower);
		Host.Step(60);

		Assert.False(m);
		Assert.InRange(GameObject.Find("Hit000(Clone)").transform.position.x, -59f, -57f);
	}

	// The air missile (pad image22) needs a level 1 launcher and looks only for helicopters; a jet
	// calls one 55 units up the track.
	[Fact]
	public void AirMissileHitsACalledHelicopter()
	{
		Track();
		RCar2 rc = Racer(new Vector3(-50, 0, 0), false);
		rc.g_nWD_L_Launcher = 1;
		rc.Update_Inside_Property();
		rc.g_nItem_Missile_AIR = 3;
		GameObject h = CallHeli(new Vector3(-50, 5, 55));

		rc.Car_Touch_Ctrl(3, 0, 1, 0);
		Assert.Equal(2, (int)rc.g_nItem_Missile_AIR);
		Host.Step(100);

		Assert.False(h);
	}

	[Fact]
	public void DroppedMineGoesOffUnderTheCarBehind()
	{
		Track();
		Racer(new Vector3(-50, 0, 20), false).GetComponentInChildren<Shoot_Mine>().Fire_Start();
		GameObject m = GameObject.Find("Mine");
		Assert.Contains(m, gDat_Battle.g_lis_gameobj);
		Host.Step(5);
		Assert.True(m);
		Car("Car_1", new Vector3(-50, 0, 0)).AddComponent<Rigidbody>().velocity = new Vector3(0, 0, 40);
		Host.Step(30);

		Assert.False(m);
		Assert.NotNull(GameObject.Find("Hit000(Clone)"));
	}

	// Missiles and mines throw a car up by their power less 10 per armour level; in game mode 2 a
	// missile also takes that out of the car's armour points.
	[Fact]
	public void MissileAndMineThrowTheCarUpAndTheMissileCostsArmourInMode2()
	{
		Track();
		RCar2 rc = Racer(new Vector3(-50, 0, 40), false);
		gDat_Battle.g_lis_gameobj.Add(rc.gameObject);
		rc.g_nGameMode = 2;
		rc.g_nArmor = 2;
		rc.g_nArmorDefend = 500;

		Racer(new Vector3(-50, 0, 0), false).GetComponentInChildren<Shoot_Missile>().Fire_Start(0, 0);
		Host.Step(60);
		Assert.Equal(420, rc.g_nArmorDefend);
		Assert.True(rc.rigidbody.velocity.y > 0f);

		Racer(new Vector3(-50, 0, 80), false).GetComponentInChildren<Shoot_Mine>().Fire_Start();
		Host.Step(5);
		rc.transform.position = new Vector3(-50, 0, 60);
		rc.rigidbody.velocity = new Vector3(0, 0, 40);
		Host.Step(30);
		Assert.True(rc.rigidbody.velocity.y > 0f);
	}

	// RCar2 hides the shield when it starts, shows it for three seconds on the shield action
	// (12) and blinks it out in the last half second.
	[Fact]
	public void ShieldShowsOnTheActionAndHidesAfterThreeSeconds()
	{
		Track();
		RCar2 rc = Racer(new Vector3(-50, 0, 0), true);
		Renderer shield = rc.GetComponentInChildren<ShieldUp>().renderer;
		Host.Step();
		Assert.False(shield.enabled);

		rc.Car_Touch_Ctrl(12, 0, 0, 0);
		Assert.True(shield.enabled);
		Host.Step(100);
		Assert.True(shield.enabled);
		Host.Step(51);

		Assert.False(shield.enabled);
	}
}
