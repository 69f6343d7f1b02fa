/*
 * Runs races in the Race1 and Race2 scenes through the Host. It checks touch controls, opponent
 * driving, camera views, network traps, pause, results and the order of scenes, sound, the shield,
 * the jet's helicopter and the waypoint writer. StartRace starts a new process on a temporary
 * folder, loads the scene, steps once and returns the screen that RaceScreen finds. Tests that
 * need a changed saved value first start a race, change XML_DB, and then load the scene again, so
 * that the scene reads the value when it starts. TouchOn turns an element's rect into a screen
 * touch, and RunLaps moves the player's car around the waypoints.
 */
using System.IO;
using System.Xml;
using UnityEngine;
using StandIn;
using Xunit;

public class RaceTests
{
	static iGUICode_Scence0 StartRace(string strScene)
	{
		DataTests.NewProcess(Directory.CreateTempSubdirectory("race").FullName);
		Program.RegisterScenes();
		Host.LoadScene(strScene);
		Host.Step(1);
		return RaceScreen();
	}

	/// <summary>
	/// The screen is looked up again after every scene load, because each loaded scene has its own.
	/// </summary>
	static iGUICode_Scence0 RaceScreen()
	{
		return (iGUICode_Scence0)UnityEngine.Object.FindObjectOfType(typeof(iGUICode_Scence0));
	}

	// Puts the player's car on each waypoint in turn, facing the next, until it has run the laps.
	static void RunLaps(RCar2 car)
	{
		int n = gDat_Battle.lis_WayPoint.Count;
		// k runs from 0 to TotalCircle * n inclusive, so the last placement is waypoint 0 again.
		// For example, 3 laps over 10 waypoints give 31 placements, ending on the start waypoint.
		for (int k = 0; k <= car.g_nRace_TotalCircle * n; k++)
		{
			car.transform.position = gDat_Battle.lis_WayPoint[k % n].v3Centre;
			// Facing the next waypoint points the car along the track.
			car.transform.LookAt(gDat_Battle.lis_WayPoint[(k + 1) % n].v3Centre);
			Host.Step(1);
		}
	}

	static Touch TouchOn(iGUI.iGUIElement e, float fx)
	{
		Rect r = e.getAbsoluteRect();
		// iGUI rects count y from the top and touches count it from the bottom, so y is flipped
		// against Screen.height. fx picks a point across the width: 0.5 is the middle and 0.9 is
		// near the right edge.
		return new Touch { position = new Vector2(r.x + r.width * fx, Screen.height - (r.y + r.height / 2)) };
	}

	[Fact]
	public void RaceStartsAndAnOpponentDrivesTheTrackThroughItsWaypoints()
	{
		iGUICode_Scence0 scr = StartRace("Race1");
		RCar2 opp = scr.gobjs_Car[1].GetComponent<RCar2>();
		Vector3 v3Start = opp.transform.position;

		Host.Step(500);

		// g_nRunStage is 1 while a car is racing and 2 once it has finished, as the laps test
		// shows.
		Assert.Equal(1, opp.g_nRunStage);
		Assert.True(opp.g_Race_nLastSetBlock >= 5, "reached block " + opp.g_Race_nLastSetBlock);
		Assert.True((opp.transform.position - v3Start).magnitude > 40f);
	}

	[Fact]
	public void PlayerCarSteersAndAcceleratesFromHudTouches()
	{
		iGUICode_Scence0 scr = StartRace("Race1");
		XML_DB.g_lis_GV_I[12].nValue = 0;
		RCar2 car = scr.gobjs_Car[0].GetComponent<RCar2>();
		Host.Touches.Add(TouchOn(scr.image24, 0.5f));
		// One touch on image24 followed by a step with no touch must turn off g_b_PlayerAutoRun
		// before the driving touches begin.
		Host.Step(1);
		Host.Touches.Clear();
		Host.Step(1);
		Assert.False(car.g_b_PlayerAutoRun);
		Vector3 v3Start = car.transform.position;

		Host.Touches.Add(TouchOn(scr.image6, 0.5f));
		// A touch at 0.9 of image96's width steers right: steerInput rises above 0.5 and the car's
		// forward vector gains a positive x.
		Host.Touches.Add(TouchOn(scr.image96, 0.9f));
		Host.Step(100);

		Assert.Equal(1f, car.g_CarCtrl.motorInput);
		Assert.True(car.g_CarCtrl.steerInput > 0.5f);
		Assert.True((car.transform.position - v3Start).magnitude > 5f);
		Assert.True(car.transform.forward.x > 0.1f, "turned right");

		Host.Touches.Clear();
		// With no touches, motorInput drops back to 0 after one step.
		Host.Step(1);
		Assert.Equal(0f, car.g_CarCtrl.motorInput);
	}

	[Fact]
	public void GunButtonFiresThroughThePlayerCar()
	{
		StartRace("Race1");
		XML_DB.g_lis_Owner[0].nRec_Item_Gun_G = 5;
		// The car takes the owner's gun count when the scene loads, so the scene is loaded again
		// after setting it.
		Host.LoadScene("Race1");
		Host.Step(1);
		iGUICode_Scence0 scr = RaceScreen();
		RCar2 car = scr.gobjs_Car[0].GetComponent<RCar2>();
		Assert.Equal(5, (int)car.g_nItem_Gun);

		Host.Touches.Add(TouchOn(scr.image56, 0.5f));
		Host.Step(1);

		// One touch on image56 fires once, so 5 becomes 4 both on the car and on the button's
		// label.
		Assert.Equal(4, (int)car.g_nItem_Gun);
		Assert.NotNull(GameObject.Find("Bullet"));
		Assert.Equal("4", scr.image56.label.text);
	}

	// View 3 eases in behind the car, facing its way; view 13 ahead of it, facing back at it.
	[Fact]
	public void ChaseCameraFollowsBehindInView3AndFacesBackInView13()
	{
		iGUICode_Scence0 scr = StartRace("Race1");
		Transform car = scr.gobjs_Car[0].transform;
		// With RCar2 off, the car stays still at its 45 degree heading while the camera eases in.
		car.GetComponent<RCar2>().enabled = false;
		car.rotation = Quaternion.Euler(0, 45, 0);
		Transform cam = Camera.main.transform;

		XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue = 3;
		Host.Step(40);
		Assert.True(Vector3.Dot(cam.forward, car.forward) > 0.99f);
		// The dot product with the car's forward measures distance along its heading. Below -4
		// means more than 4 units behind; in view 13, above 2 means more than 2 units ahead.
		Assert.True(Vector3.Dot(cam.position - car.position, car.forward) < -4f);

		XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue = 13;
		Host.Step(40);
		Assert.True(Vector3.Dot(cam.forward, car.forward) < -0.99f);
		Assert.True(Vector3.Dot(cam.position - car.position, car.forward) > 2f);
	}

	// In a network mode (GV_I[50] of 15) traps are sent, and CreateTraps builds one only when it arrives.
	[Fact]
	public void InANetworkModeATrapIsBuiltOnlyWhenOneArrives()
	{
		StartRace("Race1");
		// GV_I[50] is read when the scene loads, so Race1 is loaded again after it is set to 15.
		XML_DB.g_lis_GV_I[50].nValue = 15;
		Host.LoadScene("Race1");
		Host.Step(1);
		Assert.Null(GameObject.Find("traps000(Clone)"));

		// Filling the three static g_Net_ fields makes the next step build trap type 0 at waypoint
		// 3 with no rotation.
		CreateTraps.g_Net_v3_Pos = gDat_Battle.lis_WayPoint[3].v3Centre;
		CreateTraps.g_Net_qua_Rot = Quaternion.identity;
		CreateTraps.g_Net_nCreateType = 0;
		Host.Step(1);
		Assert.Equal(gDat_Battle.lis_WayPoint[3].v3Centre, GameObject.Find("traps000(Clone)").transform.position);
	}

	// Scraping a side wall for over 30 steps turns CarAI_CKIT to its next waypoint; the count then starts again.
	[Fact]
	public void ComputerCarScrapingTheSideWallTurnsToItsWaypointAndCountsAgain()
	{
		iGUICode_Scence0 scr = StartRace("Race2");
		Transform ck = scr.gobjs_Car[2].transform;
		GameObject wall = new GameObject("COLLIDER_SIDE_OUT");
		wall.transform.position = ck.position;
		// The 4 by 4 by 6 box is placed right on car 2, so the car touches it from the first step.
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 6);
		ck.rotation = Quaternion.Euler(0, 90, 0);
		// 40 steps go past the 30-step count, so the heading must have turned away from 90
		// degrees.
		Host.Step(40);
		Assert.NotEqual(90f, ck.eulerAngles.y, 1);

		ck.rotation = Quaternion.Euler(0, 90, 0);
		// Five steps after the turn are too few for a second one, because the count started again.
		Host.Step(5);
		Assert.Equal(90f, ck.eulerAngles.y, 1);
	}

	[Fact]
	public void PauseThenResumeRestoresTime()
	{
		iGUICode_Scence0 scr = StartRace("Race1");
		// Fifty steps get the opponent moving before the pause.
		Host.Step(50);
		Transform opp = scr.gobjs_Car[1].transform;

		// Escape is held for one step only. With timeScale at 0, the opponent must then stay put
		// over the next 20 steps.
		Host.Keys.Add(KeyCode.Escape);
		Host.Step(1);
		Host.Keys.Clear();
		Vector3 v3Paused = opp.position;
		Host.Step(20);

		Assert.Equal(0f, Time.timeScale);
		Assert.True(scr.container3.enabled);
		Assert.Equal(v3Paused, opp.position);

		Host.ClickUp(scr.button6);
		Host.Step(20);

		Assert.Equal(1f, Time.timeScale);
		Assert.False(scr.container3.enabled);
		Assert.NotEqual(v3Paused, opp.position);
	}

	[Fact]
	public void FinishingTheLapsShowsTheResultAndNextLoadsTheNextSceneThenMDone()
	{
		iGUICode_Scence0 scr = StartRace("Race1");
		RCar2 car = scr.gobjs_Car[0].GetComponent<RCar2>();
		// The starting money is recorded so the prize can be measured against it.
		int nMoney = XML_DB.g_lis_GV_I[0].nValue;
		RunLaps(car);

		Assert.Equal(2, car.g_nRunStage);
		Assert.True(scr.container1.enabled);
		// label3 begins with the finishing place and a line break: "1\n" here, "4\n" in the losing
		// test.
		Assert.StartsWith("1\n", scr.label3.label.text);
		// A win pays 500 and unlocks scene data 1, which nLock shows as 0.
		Assert.Equal(nMoney + 500, (int)XML_DB.g_lis_GV_I[0].nValue);
		Assert.Equal(0, XML_DB.lis_SceneData[1].nLock);

		// button5 leads from Race1 to Race2, and from Race2 to MDone.
		Host.ClickUp(scr.button5);
		Assert.Equal("Race2", Application.loadedLevelName);

		Host.Step(1);
		scr = RaceScreen();
		RunLaps(scr.gobjs_Car[0].GetComponent<RCar2>());
		Assert.True(scr.container1.enabled);

		Host.ClickUp(scr.button5);
		Assert.Equal("MDone", Application.loadedLevelName);
	}

	[Fact]
	public void FinishingBehindThreeCarsPaysNothingAndLeavesNextShut()
	{
		iGUICode_Scence0 scr = StartRace("Race2");
		RCar2 car = scr.gobjs_Car[0].GetComponent<RCar2>();
		// Setting each opponent's distance to 1e5 puts all three ahead of the player, so the
		// player finishes fourth. The fields differ by type: RCar2 and JetAI use
		// g_Race_fAccDistance, while CarAI_CKIT uses g_Race_fRunLength.
		scr.gobjs_Car[1].GetComponent<RCar2>().g_Race_fAccDistance = 1e5f;
		scr.gobjs_Car[2].GetComponent<CarAI_CKIT>().g_Race_fRunLength = 1e5f;
		scr.gobjs_Car[3].GetComponent<JetAI>().g_Race_fAccDistance = 1e5f;
		int nMoney = XML_DB.g_lis_GV_I[0].nValue;
		RunLaps(car);

		Assert.True(scr.container1.enabled);
		Assert.StartsWith("4\n", scr.label3.label.text);
		Assert.Equal(nMoney, (int)XML_DB.g_lis_GV_I[0].nValue);
		// Fourth place pays nothing and button5 stays off.
		Assert.False(scr.button5.enabled);
	}

	[Fact]
	public void WithTheSoundOptionOffNoRacerPlaysItsEngine()
	{
		StartRace("Race2");
		XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue = 0;
		// SoundOption is read at scene load. The 100 steps then give any engine time to start
		// playing.
		Host.LoadScene("Race2");
		Host.Step(100);

		foreach (GameObject car in RaceScreen().gobjs_Car)
			Assert.DoesNotContain(car.GetComponentsInChildren<AudioSource>(), a => a.isPlaying);
	}

	[Fact]
	public void ShieldButtonRaisesThePlayerCarsShield()
	{
		iGUICode_Scence0 scr = StartRace("Race1");
		RCar2 car = scr.gobjs_Car[0].GetComponent<RCar2>();

		Host.Touches.Add(TouchOn(scr.image43, 0.5f));
		Host.Step(1);

		Assert.True(car.GetComponentInChildren<ShieldUp>().renderer.enabled);
		// The label falling to 0 after a single touch shows that a new save starts with one
		// shield.
		Assert.Equal("0", scr.image43.label.text);
	}

	// The jet calls a helicopter over the grid; it flies up the track and shoots the player's car ahead.
	[Fact]
	public void CalledHelicopterShootsTheCarAhead()
	{
		iGUICode_Scence0 scr = StartRace("Race2");
		RCar2 car = scr.gobjs_Car[0].GetComponent<RCar2>();
		// The player's car is moved to waypoint 3, ahead of the grid, so that it is the car in
		// front of the helicopter.
		car.transform.position = gDat_Battle.lis_WayPoint[3].v3Centre;

		// Action code 100 makes the jet call its helicopter.
		scr.gobjs_Car[3].GetComponent<JetAI>().Car_Touch_Ctrl(100, 0, 0, 0);
		Host.Step(30);

		// A helicopter bullet's power.
		Assert.Equal(30, car.g_n_Hit_Brake_Count);
	}

	// button7 writes the track's waypoints, with the edges where rays across the road meet its walls
	// (10 units out, less half a wall), into a copy of Resources.
	[Fact]
	public void WaypointButtonWritesEdgesOnTheWalls()
	{
		string strData = Application.dataPath;
		string strCopy = Directory.CreateTempSubdirectory("data").FullName;
		foreach (string f in Directory.GetFiles(Path.Combine(strData, "Resources"), "*", SearchOption.AllDirectories))
		{
			string t = Path.Combine(strCopy, Path.GetRelativePath(strData, f));
			Directory.CreateDirectory(Path.GetDirectoryName(t));
			File.Copy(f, t);
		}
		// The test writes into a copy of Resources, with dataPath pointed at it, so the real
		// WP_Race1.XML is left untouched. The finally block points dataPath back.
		Application.dataPath = strCopy;
		try
		{
			StartRace("Race1");
			Host.ClickUp(GameObject.Find("button7").GetComponent<iGUI.iGUIButton>());

			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(strCopy, "Resources", "xml", "WP_Race1.XML"));
			XmlElement w = (XmlElement)doc.GetElementsByTagName("WAYPOINT")[0];
			float x0 = float.Parse(w.GetAttribute("x0"));
			// x1 lies 9.5 units beyond x0 and x2 lies 9.5 short of it, one edge on each side of
			// the road; 10 less half a wall of 0.5 gives 9.5.
			Assert.Equal(9.5f, float.Parse(w.GetAttribute("x1")) - x0, 3);
			Assert.Equal(9.5f, x0 - float.Parse(w.GetAttribute("x2")), 3);
		}
		finally
		{
			Application.dataPath = strData;
		}
	}
}
