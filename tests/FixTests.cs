// The jet's helicopter prefab, the owner record's
// reload and CarAI_CKIT's weapon mounts.
using System.IO;
using ngn;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own scene through the WeaponTests and DataTests helpers and then checks the
/// result after Host steps or direct calls.
/// </summary>
public class FixTests
{
	[Fact]
	public void JetCallsAHelicopterThatFollowsTheTrack()
	{
		WeaponTests.Track();
		GameObject h = WeaponTests.CallHeli(new Vector3(-50, 5, 0));
		// The helicopter starts at height 20, not at the y of 5 given to CallHeli, checked to
		// three decimals.
		Assert.Equal(20f, h.transform.position.y, 3);
		Host.Step(100);

		// Two seconds on it is some 90 units up the track, over its line x = -50.
		Assert.InRange(h.transform.position.z, 60f, 110f);
		// Along x it may drift at most 3 units to either side of its line.
		Assert.InRange(h.transform.position.x, -53f, -47f);
	}

	[Fact]
	public void OwnerItemsComeBackWhenTheGameStartsAgain()
	{
		// A fresh temporary folder holds the save. Passing the same folder to the second StartGame
		// makes that start read back what Owner_Data_Save wrote.
		string strFolder = Directory.CreateTempSubdirectory("owner").FullName;
		DataTests.StartGame(strFolder);
		XML_DB.clsOwnerData o = XML_DB.g_lis_Owner[0];
		// Each field gets a different value, so if a load mixed up two fields the array comparison
		// below would fail.
		o.nRec_Item_Gun_G = 40;
		o.nRec_Item_Mine = 3;
		o.nRec_Item_Missile_SRAM_G = 5;
		o.nRec_Item_Speed = 7;
		o.nRec_Item_Gun_S = 11;
		o.nRec_Item_Missile_AIR = 13;
		o.nRec_Item_Missile_ZEUS = 2;
		o.nWD_L_Launcher = 1;
		XML_DB.Owner_Data_Save();

		DataTests.StartGame(strFolder);
		o = XML_DB.g_lis_Owner[0];
		Assert.Equal(new[] { 40, 3, 5, 7, 11, 13, 2, 1 }, new[] { o.nRec_Item_Gun_G, o.nRec_Item_Mine,
			o.nRec_Item_Missile_SRAM_G, o.nRec_Item_Speed, o.nRec_Item_Gun_S, o.nRec_Item_Missile_AIR,
			o.nRec_Item_Missile_ZEUS, o.nWD_L_Launcher });
	}

	[Fact]
	public void CarAiGunActionsFireFromBothSides()
	{
		WeaponTests.Track();
		CarAI_CKIT ck = Program.NewCarAI("Car_caa_1", Vector3.zero, Quaternion.identity).GetComponent<CarAI_CKIT>();
		// Two gun items, one for each of the two Car_Touch_Ctrl calls below, are set before
		// RunStart.
		ck.g_nItem_Gun = 2;
		ck.Update_Inside_Property();
		ck.RunStart(GC.STAGE_RUN);

		ck.Car_Touch_Ctrl(GC.CST_SHOT_GUN);
		// The shot goes through both overloads: the short one and the one with three extra zero
		// arguments.
		ck.Car_Touch_Ctrl(GC.CST_SHOT_GUN, 0, 0, 0);

		Object[] blts = Object.FindObjectsOfType(typeof(bullet));
		Assert.Equal(2, blts.Length);
		// At the origin with no rotation, the two bullets must lie 1.6 units apart along x, one
		// from each side of the car, checked to three decimals.
		Assert.Equal(1.6f, System.Math.Abs(((bullet)blts[0]).transform.position.x - ((bullet)blts[1]).transform.position.x), 3);
	}
}
