// The data the game loads from Resources, read through the game's own loaders on the stand-in engine.
using System.IO;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

public class DataTests
{
	// A new game process on a save folder: XML_DB builds its tables once per process, so it builds them again.
	internal static void NewProcess(string saveFolder)
	{
		Host.Reset();
		Host.SaveFolder = saveFolder;
		typeof(XML_DB).GetField("g_b_InitXMLDone", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		XML_DB.g_bPost_GameInit = false;
		XML_DB.g_strUDID = string.Empty;
	}

	// The game starting: XML_DB loads its tables and the saves in the folder.
	internal static void StartGame(string saveFolder)
	{
		NewProcess(saveFolder);
		GameObject cam = new GameObject("Main Camera");
		new GameObject("XML_DB").AddComponent<XML_DB>().g_obj_camera = cam;
		Host.Step();
	}

	static void FreshStart()
	{
		StartGame(Directory.CreateTempSubdirectory("data").FullName);
	}

	[Fact]
	public void XmlDbStartLoadsEveryTable()
	{
		FreshStart();

		Assert.True(XML_DB.g_bLoad_Done);
		Assert.Equal(2, XML_DB.g_lis_Car.Count);
		Assert.Equal("Warden", XML_DB.g_lis_Car[1].nam_eng);
		Assert.Equal(3000, (int)XML_DB.g_lis_Car[1].Price);
		Assert.Equal(4, XML_DB.g_lis_Item.Count);
		Assert.Equal(new[] { "Race1", "Race2" }, XML_DB.g_lis_Scene.ConvertAll(s => s.strLoadScene).ToArray());
		Assert.Equal(2, XML_DB.g_lis_Scene[0].Laps);
		Assert.Equal(6, XML_DB.Get_Max_CarDetail_Parts(0));
		Assert.Equal(3, XML_DB.Get_Max_CarDetail_Parts(1));
		Assert.Equal("1_1_0_0", XML_DB.Get_WeaponDetail_Content(0, 0, 1));
		// Base values: TBV seeds the money, TBT holds the save keys up to 263 and the car tag prefix.
		Assert.Equal(2000, (int)XML_DB.g_lis_GV_I[0].nValue);
		Assert.True(XML_DB.g_lis_BaseValue_S.Count >= 264);
		Assert.Equal("Car", (string)XML_DB.g_lis_BaseValue_S[78].sValue);
		Assert.StartsWith("http://127.0.0.1:", (string)XML_DB.g_lis_BaseValue_S[82].sValue);
		Assert.Equal(5, XML_DB.g_audio.Count);
		Assert.All(XML_DB.g_audio, a => Assert.NotNull(a.clip));
		Assert.Equal(1, XML_DB.lis_CarData[1].nL_Engine);
		Assert.Equal(0, XML_DB.lis_SceneData[0].nLock);
	}

	[Fact]
	public void ProgressSavedComesBackOnTheNextStart()
	{
		FreshStart();
		string folder = Host.SaveFolder;
		XML_DB.g_lis_GV_I[0].nValue = 1234;
		XML_DB.lis_CarData[1].nLock = 0;
		XML_DB.lis_CarData[1].nL_Wheels = 2;
		XML_DB.lis_SceneData[1].nLock = 0;
		XML_DB.lis_SceneData[0].nRank = 1;
		XML_DB.GV_Save();

		StartGame(folder);

		Assert.Equal(1234, (int)XML_DB.g_lis_GV_I[0].nValue);
		Assert.Equal(0, XML_DB.lis_CarData[1].nLock);
		Assert.Equal(2, XML_DB.lis_CarData[1].nSel_Wheels);
		Assert.Equal(0, XML_DB.lis_SceneData[1].nLock);
		Assert.Equal(1, XML_DB.lis_SceneData[0].nRank);
	}

	[Fact]
	public void BattleStartLoadsEachTrackWithItsEdges()
	{
		FreshStart();
		foreach (XML_DB.clsScene scene in XML_DB.g_lis_Scene)
		{
			gDat_Battle.g_bLoad_Done = false;
			GameObject go = new GameObject("gDat_Battle");
			go.AddComponent<gDat_Battle>().g_stWPFileName = "WP_" + scene.strLoadScene;
			Host.Step();

			Assert.True(gDat_Battle.g_bLoad_Done);
			int n = gDat_Battle.lis_WayPoint.Count;
			Assert.True(n > 68);
			for (int i = 0; i < n; i++)
			{
				gDat_Battle.clsWayPoint w = gDat_Battle.lis_WayPoint[i];
				Vector3 ahead = gDat_Battle.lis_WayPoint[(i + 1) % n].v3Centre - w.v3Centre;
				// Closed track of ~10-unit steps; each edge 10 units out, so a fifth is 2, on the right and left of travel.
				Assert.InRange(ahead.magnitude, 5f, 15f);
				Assert.InRange(w.v3Right_Dir.magnitude, 1.99f, 2.01f);
				Assert.InRange(w.fLen_Right, 1.99f, 2.01f);
				Assert.True(Vector3.Cross(ahead, w.v3Right_Dir).y > 0f);
				Assert.True((w.v3Left_Dir + w.v3Right_Dir).magnitude < 0.01f);
				Assert.True(w.P0 > 0f);
			}
			Object.Destroy(go);
		}
	}

	[Fact]
	public void AnotherDeviceResetsProgressOnce()
	{
		FreshStart();
		XML_DB.g_lis_GV_I[0].nValue = 500;
		XML_DB.lis_CarData[1].nLock = 0;
		XML_DB.lis_CarData[0].nL_Engine = 2;
		XML_DB.lis_SceneData[1].nLock = 0;
		XML_DB.GV_Save();
		string device = Host.DeviceModel;
		try
		{
			Host.DeviceModel = device + "2";
			XML_DB.g_b_Req_Money_Label_Update = false;
			XML_DB.GV_Load();
			Assert.True(XML_DB.g_b_Req_Money_Label_Update);
			Assert.Equal(0, (int)XML_DB.g_lis_GV_I[0].nValue);
			Assert.Equal(1, XML_DB.lis_CarData[1].nLock);
			Assert.Equal(0, XML_DB.lis_CarData[0].nLock);
			Assert.Equal(0, XML_DB.lis_CarData[0].nSel_Engine);
			Assert.Equal(1, XML_DB.lis_SceneData[1].nLock);

			// The new device is recorded, so the next load keeps the saved progress.
			XML_DB.GV_Load();
			Assert.Equal(500, (int)XML_DB.g_lis_GV_I[0].nValue);
			Assert.Equal(0, XML_DB.lis_CarData[1].nLock);
		}
		finally
		{
			Host.DeviceModel = device;
		}
	}
}
