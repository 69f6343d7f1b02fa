// The parts the first commit never joined: the jet's helicopter prefab, the owner record's
// reload and CarAI_CKIT's weapon mounts.
using System.IO;
using System.Reflection;
using ngn;
using StandIn;
using UnityEngine;
using Xunit;

public class FixTests
{
	[Fact]
	public void JetCallsAHelicopterThatFollowsTheTrack()
	{
		WeaponTests.Track();
		GameObject heli = Host.NewPrefab("Heli_0");
		heli.AddComponent<Rigidbody>();
		heli.AddComponent<Heli>();
		Host.RegisterPrefab("PreFabWeap/Heli_0", heli);
		GameObject jet = new GameObject("jet_0");
		jet.transform.position = new Vector3(-50, 5, 0);
		jet.AddComponent<Rigidbody>();
		jet.AddComponent<AudioSource>();
		JetAI ja = jet.AddComponent<JetAI>();
		Host.Step();
		ja.enabled = false;
		ja.g_nRunStage = 1;

		ja.Car_Touch_Ctrl(100, 0, 0, 0);
		GameObject h = GameObject.Find("Heli_0(Clone)ID0_");
		Assert.Equal(20f, h.transform.position.y, 3);
		Host.Step(100);

		// Two seconds on it is some 90 units up the track, over its line x = -50.
		Assert.InRange(h.transform.position.z, 60f, 110f);
		Assert.InRange(h.transform.position.x, -53f, -47f);
	}

	static void StartGame(string strFolder)
	{
		Host.Reset();
		Host.SaveFolder = strFolder;
		typeof(XML_DB).GetField("g_b_InitXMLDone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		new GameObject("XML_DB").AddComponent<XML_DB>().g_obj_camera = new GameObject("Main Camera");
		Host.Step();
	}

	[Fact]
	public void OwnerItemsComeBackWhenTheGameStartsAgain()
	{
		string strFolder = Directory.CreateTempSubdirectory("owner").FullName;
		StartGame(strFolder);
		XML_DB.clsOwnerData o = XML_DB.g_lis_Owner[0];
		o.nRec_Item_Gun_G = 40;
		o.nRec_Item_Mine = 3;
		o.nRec_Item_Missile_SRAM_G = 5;
		o.nRec_Item_Speed = 7;
		o.nRec_Item_Gun_S = 11;
		o.nRec_Item_Missile_AIR = 13;
		o.nRec_Item_Missile_ZEUS = 2;
		o.nWD_L_Launcher = 1;
		XML_DB.Owner_Data_Save();

		StartGame(strFolder);
		o = XML_DB.g_lis_Owner[0];
		Assert.Equal(new[] { 40, 3, 5, 7, 11, 13, 2, 1 }, new[] { o.nRec_Item_Gun_G, o.nRec_Item_Mine,
			o.nRec_Item_Missile_SRAM_G, o.nRec_Item_Speed, o.nRec_Item_Gun_S, o.nRec_Item_Missile_AIR,
			o.nRec_Item_Missile_ZEUS, o.nWD_L_Launcher });
	}

	[Fact]
	public void CarAiGunActionsFireFromBothSides()
	{
		WeaponTests.Track();
		GameObject car = new GameObject("Car_caa_1");
		car.AddComponent<Rigidbody>();
		CarAI_CKIT ck = car.AddComponent<CarAI_CKIT>();
		WeaponTests.Guns(car);
		ck.g_nItem_Gun = 2;
		ck.Update_Inside_Property();
		ck.RunStart(GC.STAGE_RUN);

		ck.Car_Touch_Ctrl(GC.CST_SHOT_GUN);
		ck.Car_Touch_Ctrl(GC.CST_SHOT_GUN, 0, 0, 0);

		Object[] blts = Object.FindObjectsOfType(typeof(bullet));
		Assert.Equal(2, blts.Length);
		Assert.Equal(1.6f, System.Math.Abs(((bullet)blts[0]).transform.position.x - ((bullet)blts[1]).transform.position.x), 3);
	}
}
