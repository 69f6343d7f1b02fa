/*
 * Loads the game's data tables from XML text assets under Resources into static lists the first
 * time Start runs. It also reads base ints and strings from the ES2 resource GameBase.bytes; those
 * strings are then used as the ES2 keys for every player save. Start then builds per-scene and
 * per-car progress lists, a 70-slot int array and a 4-slot long array, and lays the saved values
 * over them through GV_Load. The save and load pairs turn this state into strings joined with '#',
 * '_' and '@' and store them with ES2. Static lookups answer weapon and car-detail queries, and
 * sound table entries become AudioSource components that SndEffect_Play plays by index. Order
 * matters: key strings must be loaded before any keyed save or load, and the progress lists must
 * exist before GV_Load writes into them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using CodeStage.AntiCheat.ObscuredTypes;

#pragma warning disable 0219			// variable assigned but not used.
#pragma warning disable 0414			// private field assigned but not used.

/// <summary>
/// Everything other code reads is static, so the lists outlive any one instance of this component;
/// only g_obj_camera and g_snd_table_name are instance fields, and Create_List_snd reads both.
/// </summary>
public class XML_DB : MonoBehaviour
{
	/// <summary>
	/// These wrapper classes let a list element change in place: g_lis_GV_I[3].nValue = 7 updates
	/// the stored entry because the list holds references. The anti-cheat library's obscured types
	/// keep the value masked in memory and convert to and from the plain type implicitly.
	/// </summary>
	public class clsBaseLongValue
	{
		public ObscuredLong lValue;
	}

	public class clsBaseIntValue
	{
		public ObscuredInt nValue;
	}
	
	public class clsBaseStringValue
	{
		public ObscuredString sValue;
	}
	
	/// <summary>
	/// Holds progress for one entry of g_lis_Scene and is built in Start with nID equal to its list
	/// index. nRank, nLock, nTrial, nScore2 and nScore3 round-trip through Data_Int_set_Get and
	/// Data_Int_set_To under tag 2; nRaceType and nSceneID are never saved and are recomputed on
	/// the first Start.
	/// </summary>
	public class clsSceneData
	{
		public int nID;

		/// <summary>
		/// Start derives nRaceType as index % 3 + 1, which is 1 to 3, and nSceneID as index % 4,
		/// which is 0 to 3; index 5 gives race type 3 and scene 1.
		/// </summary>
		public int nRaceType;
		public int nSceneID;

		public int nRank;
		/// <summary>
		/// Start and DataReset set every entry to 1 and then set only index 0 to 0.
		/// </summary>
		public int nLock;
		public int nTrial;

		public int nScore2;
		public int nScore3;
	}

	/// <summary>
	/// The single record kept at g_lis_Owner[0]; Owner_Data_Save writes 26 of these fields by
	/// position under the ES2 key in g_lis_BaseValue_S[253], and Owner_Data_Load reads them back in
	/// the same order.
	/// </summary>
	public class clsOwnerData
	{
		public int nCarSel;		
		public int nTrackSel;		// 選擇的場景 由1起編號
		public int nColor;

		public int nL_Engine;
		public int nL_Turbo;
		public int nL_Gears;
		public int nL_Wheels;
		public int nL_Brake;
		public int nL_Susp;

		public int nWD_L_Launcher;

		public int nWD_L_Rocket_SRKM_Ground;
		public int nWD_L_Rocket_SRKM_Sky;
		public int nWD_L_Rocket_LRKM_Ground;
		public int nWD_L_Rocket_LRKM_Sky;
		public int nWD_L_Rocket_AntiM_Ground;
		public int nWD_L_Rocket_AntiM_Sky;

		public int nWD_L_Gun;
		public int nWD_L_Mine;

		public int nRec_Item_Gun_G;
		public int nRec_Item_Speed;
		public int nRec_Item_Missile_SRAM_G;
		public int nRec_Item_Mine;

		public int nRec_Item_Gun_S;
		public int nRec_Item_Missile_AIR;
		public int nRec_Item_Missile_ZEUS;

		public int nScene2Play;
	}

	/// <summary>
	/// One row of xml/tlb_cars, filled either by onCarRecord or by CAR_ES2_LOAD.
	/// </summary>
	public class clsCars
	{
		public int CarID;
		public ObscuredInt Price;
		public int nColor;
		public string strColor_P;
		public ObscuredInt Speed;
		public int Acc;
		/// <summary>
		/// EnB can change during play, while EnB_origin keeps the value read from XML so Reset_EnB
		/// can restore it on every Start.
		/// </summary>
		public int EnB;
		public int EnB_origin;
		public int MADC;		// Make A Decision of Color
		public int Control;
		public float fHeadPoint;
		public string PreFabName;
		public string nam_eng;
		public string nam_big5;
		public string nam_gb;
		/// <summary>
		/// The string price fields are stored exactly as read; nothing in this class parses them.
		/// </summary>
		public ObscuredString PriceT0;
		public ObscuredString PriceT1;
		public ObscuredString Price_IOS;
		public ObscuredString Price_PLAY;
		public int nArmor;
	}

	/// <summary>
	/// One row of xml/tlb_items or of the GBase_1 ES2 string, four fields each.
	/// </summary>
	public class clsItem
	{
		public int ItemID;
		public string Name;
		public ObscuredInt Price;
		public int Quantity;
	}
	
	/// <summary>
	/// One row of xml/tlb_scenes. SCENE_XML_2_ES2 writes only fourteen of these fields;
	/// PosMapSizeW, PosMapSizeH, strMapView, strLoadScene, Laps, nClockWise and EnB are filled only
	/// by onSceneRecord.
	/// </summary>
	public class clsScene // 場景表
	{
		public int SceneID;
		public ObscuredInt Price;
		public string NPC_Car;
		public string Car_LineID;
		public string PrizeType0;
		public string PrizeType1;
		public string PrizeType2;
		public string PosMapName;
		public float PosMapSize;
		public int AntiSODir;
		public ObscuredString PriceT0;
		public ObscuredString PriceT1;
		public ObscuredString Price_IOS;
		public ObscuredString Price_PLAY;
		public float PosMapSizeW;
		public float PosMapSizeH;
		public string strMapView;
		public string strLoadScene;
		public int Laps;
		public int nClockWise;

		/// <summary>
		/// These play the same roles as clsCars.EnB and EnB_origin, and Reset_EnB restores the
		/// first from the second.
		/// </summary>
		public int EnB;
		public int EnB_origin;
	}
	
	/// <summary>
	/// Progression for one car, built in Start with nID equal to its index in g_lis_Car. The nL_,
	/// nB_ and nWD_L_ fields are saved by Data_Int_set_Get under tag 1. The nSel_ fields are not
	/// saved; GV_Load copies them from the nL_ fields. The nWD_Sel_ fields are not saved either and
	/// are set here only by DataReset.
	/// </summary>
	public class clsCarData
	{
		public int nID;

		public int nSpeed;
		public int nAcc;
		public int nControl;

		public int nPrice;

		public int nLock;
		public int nTrial;

		public int nColor;			// -1: NULL, 0~5: MilBrown, Khaki, HunterGreen, SoftBlue, MonaBlue, Vivid Red

		public int nL_Engine;
		public int nL_Turbo;
		public int nL_Gears;
		public int nL_Wheels;
		public int nL_Brake;
		public int nL_Susp;

		public int nB_Engine;
		public int nB_Turbo;
		public int nB_Gears;
		public int nB_Wheels;
		public int nB_Brake;
		public int nB_Susp;

		public int nSel_Engine;
		public int nSel_Turbo;
		public int nSel_Gears;
		public int nSel_Wheels;
		public int nSel_Brake;
		public int nSel_Susp;


		public int nWD_L_Launcher;

		public int nWD_L_Rocket_SRKM_Ground;
		public int nWD_L_Rocket_SRKM_Sky;
		public int nWD_L_Rocket_LRKM_Ground;
		public int nWD_L_Rocket_LRKM_Sky;
		public int nWD_L_Rocket_AntiM_Ground;
		public int nWD_L_Rocket_AntiM_Sky;

		public int nWD_L_Gun;
		public int nWD_L_Mine;

		public int nWD_Sel_Launcher;
		
		public int nWD_Sel_Rocket_SRKM_Ground;
		public int nWD_Sel_Rocket_SRKM_Sky;
		public int nWD_Sel_Rocket_LRKM_Ground;
		public int nWD_Sel_Rocket_LRKM_Sky;
		public int nWD_Sel_Rocket_AntiM_Ground;
		public int nWD_Sel_Rocket_AntiM_Sky;

		public int nWD_Sel_Gun;
		public int nWD_Sel_Mine;
	}

	/// <summary>
	/// One entry read from xml/car_detail; nT groups the entries, and Get_Max_CarDetail_Parts
	/// counts the members of each group.
	/// </summary>
	public class clsCarDetail
	{
		public ObscuredString strType;
		public ObscuredInt nLv;
		public ObscuredInt nP;
		public ObscuredInt nT;
		public ObscuredString strContent;
		public int EnB;
		public int EnB_origin;
	}
	
	/// <summary>
	/// One entry from xml/weapon_detail. The triple (nT0, nT1, nT2) is the lookup key, and every
	/// lookup returns the first entry that matches it.
	/// </summary>
	public class clsWeaponDetail
	{
		public ObscuredInt nT0;
		public ObscuredInt nT1;
		public ObscuredInt nT2;
		
		public ObscuredInt nP;
		
		public ObscuredString strModel;
		public ObscuredString strContent;
	}
	
	/// <summary>
	/// One purchase: a car id plus the (nT0, nT1, nT2) weapon key. WeaponDetail_Buy_Save stores
	/// each purchase as "car_t0_t1_t2#".
	/// </summary>
	public class clsWeaponDetail_Buy
	{
		public ObscuredInt nCarID;
		public ObscuredInt nT0;
		public ObscuredInt nT1;
		public ObscuredInt nT2;
	}
	
	/// <summary>
	/// Start creates 4 longs here and 70 ints in g_lis_GV_I. Data_Int_set_Get serializes them under
	/// tags 3 and 0.
	/// </summary>
	public static List<clsBaseLongValue> g_lis_GV_LG;
	/// <summary>
	/// These lists mirror the ES2 resource GameBase.bytes, ints under tag TBV and strings under
	/// TBT. The strings are used as ES2 keys for player saves at indices up to 263, so the string
	/// list needs at least 264 entries.
	/// </summary>
	public static List<clsBaseIntValue> g_lis_BaseValue_I;
	public static List<clsBaseIntValue> g_lis_GV_I;
	public static List<clsBaseStringValue> g_lis_BaseValue_S;
	
	/// <summary>
	/// Each index matches the order of SND entries in the sound table, and SndEffect_Play takes
	/// that index.
	/// </summary>
	public static List<AudioSource> g_audio;
	
	/// <summary>
	/// Start sets this false on entry and true once loading and sound setup are finished, so other
	/// code can poll it.
	/// </summary>
	public static bool g_bLoad_Done = false;

	/// <summary>
	/// This stays the language until GV_Load finds a saved one; finding one also sets
	/// g_b_req_lang_sel to false.
	/// </summary>
	public static string g_str_Lang = "ENG";
	public static bool g_b_req_lang_sel = true;
	public static bool g_bPost_GameInit = false;

	public static List<clsSceneData> lis_SceneData;

	public GameObject	g_obj_camera;

	public static string	g_Rec_Name = string.Empty;
	public static string    g_strFBUserID = string.Empty;
	public static string g_strGoogleLink = string.Empty;
	public static string g_strAmazonLink = string.Empty;
	public static string g_strIOSLink = string.Empty;

	public static string g_strWIFI_IP_Join = string.Empty;  // WIFI 指定IP位置加入
	public static string g_strOnlineRoomName = string.Empty;  // 連線加入設定房間名

	// for store 
	public static bool g_b_Hide_Game_FB = false;
	public static bool g_b_Hide_FB_Button = false;
	public static bool g_b_Hide_Ranking = false;
	public static bool g_b_Hide_Game_IAP = false;

	public static int	g_n_PlatformID = 0;  //0: google play, 2: ios, 4:amazon

	public static bool g_b_Req_Money_Label_Update = false;

	public static bool g_b_FrontFB_Sharing = false;

	/// <summary>
	/// Start creates this list with one element, and the owner save and load use only index 0.
	/// </summary>
	public static List<clsOwnerData> g_lis_Owner;
	
	public static List<clsCars> g_lis_Car;
	public static List<clsItem> g_lis_Item;
	public static List<clsScene> g_lis_Scene;

	public static List<clsCarDetail> g_lis_cardetail;
	public static List<clsWeaponDetail> g_lis_WeaponDetail;
	public static List<clsWeaponDetail_Buy> g_lis_WeaponDetail_Buy;

	public static List<clsCarData> lis_CarData;

	public static int g_n_ADBuyItemCur = 0;

	/// <summary>
	/// GV_Save writes this value under key g_lis_BaseValue_S[2], and GV_Load reads it back from the
	/// same key.
	/// </summary>
	public static ObscuredString g_strUDID = string.Empty;

	/// <summary>
	/// Guards the one-time load. Because it is static it stays true across later Start calls, and
	/// after the first call only Reset_EnB and Create_List_snd run again.
	/// </summary>
	private static bool	g_b_InitXMLDone = false;

	public static string	g_msg = "none";

	/// <summary>
	/// Create_List_snd loads the resource xml/&lt;this name&gt;.
	/// </summary>
	public string	g_snd_table_name = "SND_World";

	/// <summary>
	/// Called for each RECORD entry of xml/tlb_cars. It reads the named values into locals and
	/// appends a new clsCars to g_lis_Car, so that list must already exist, as Start ensures.
	/// </summary>
	static Action<XMLInStream>  onCarRecord = (entryStream) =>
	{
		int nID, CarID, Price, nColor, Speed, Acc, Control, EnB, nArmor, MADC;
		float fHeadPoint;
		string PreFabName, nam_e, nam_b, nam_c, color_P, PriceT0, PriceT1, Price_IOS, Price_PLAY;
		// Each Content call in the chain fills one out variable from the value with that name and
		// returns the stream for the next call.
		entryStream.
			Content("ID", out nID).
				Content("NAME_ENG", out nam_e).
				Content("NAME_BIG5", out nam_b).
				Content("NAME_GB", out nam_c).
				Content("CarID", out CarID).
				Content("EnB", out EnB).
				Content("Price", out Price).
				Content("Color", out nColor).
				Content("Color_P", out color_P).
				Content("Speed", out Speed).
				Content("Acc", out Acc).
				Content("Control", out Control).
				Content("HeadPoint", out fHeadPoint).
				Content("PreFabName", out PreFabName).
				Content("PriceT0", out PriceT0).
				Content("PriceT1", out PriceT1).
				Content("Price_IOS", out Price_IOS).
				Content("Price_PLAY", out Price_PLAY).
				Content("Armor", out nArmor).
				Content("MADC", out MADC);

		clsCars cars = new clsCars();

		cars.CarID = CarID;
		cars.nam_eng = nam_e;
		cars.nam_big5 = nam_b;
		cars.nam_gb = nam_c;
		cars.Price = Price;
		cars.Speed = Speed;
		cars.Acc = Acc;
		cars.EnB = EnB;
		// Copying EnB into EnB_origin here gives Reset_EnB the value to restore later.
		cars.EnB_origin = EnB;
		cars.Control = Control;
		cars.fHeadPoint = fHeadPoint;
		cars.PreFabName = PreFabName;
		cars.nColor = nColor;
		cars.strColor_P = color_P;
		cars.PriceT0 = PriceT0;
		cars.PriceT1 = PriceT1;
		cars.Price_IOS = Price_IOS;
		cars.Price_PLAY = Price_PLAY;
		cars.nArmor = nArmor;
		cars.MADC = MADC;
		g_lis_Car.Add( cars );
	};
		
	/// <summary>
	/// Called for each RECORD entry of xml/tlb_items; appends one clsItem to g_lis_Item.
	/// </summary>
	static Action<XMLInStream>  onItemRecord = (entryStream) =>
	{
		int ID, ItemID, Price, Quantity;
		string Name;

		entryStream.Content("ID",out ID).Content("ItemID",out ItemID).
			Content("Name",out Name).Content("Price",out Price).Content("Quantity",out Quantity);
		clsItem item = new clsItem();
		item.ItemID = ItemID;
		item.Name = Name;
		item.Price = Price;
		item.Quantity = Quantity;
		g_lis_Item.Add( item );
	};
	
	/// <summary>
	/// Called for each RECORD entry of xml/tlb_scenes; follows the onCarRecord pattern, including
	/// the copy of EnB into EnB_origin.
	/// </summary>
	static Action<XMLInStream>  onSceneRecord = (entryStream) =>
	{
		int ID,SceneID,Price,Laps,EnB;
		string NPC_Car, Car_LineID, PrizeType0, PrizeType1, PrizeType2, PosMapName;
		int AntiSODir;
		float PosMapSize;
		string PriceT0, PriceT1, Price_IOS, Price_PLAY;
		float PosMapSizeW, PosMapSizeH;
		string strMapView, strLoadScene;
		int nClockWise;

		entryStream.
			Content("ID",out ID).
				Content("SceneID",out SceneID).
				Content("Price",out Price).
				Content("EnB",out EnB).
				Content("NPC_Car",out NPC_Car).
				Content("Car_LineID",out Car_LineID).
				Content("PrizeType0",out PrizeType0).
				Content("PrizeType1",out PrizeType1).
				Content("PrizeType2",out PrizeType2).
				Content("PosMapName",out PosMapName).
				Content("PosMapSize",out PosMapSize).
				Content("AntiSODir",out AntiSODir).
				Content("PriceT0",out PriceT0).
				Content("PriceT1",out PriceT1).
				Content("Price_IOS",out Price_IOS).
				Content("Price_PLAY",out Price_PLAY).
				Content("PosMapSizeW",out PosMapSizeW).
				Content("PosMapSizeH",out PosMapSizeH).
				Content("MapView",out strMapView).
				Content("LoadScene",out strLoadScene).
				Content("ClockWise",out nClockWise).
				Content("Laps",out Laps);

		clsScene Scene = new clsScene();
		Scene.SceneID = SceneID;
		Scene.Price = Price;
		Scene.EnB = EnB;
		Scene.EnB_origin = EnB;
		Scene.NPC_Car = NPC_Car;
		Scene.Car_LineID = Car_LineID;
		Scene.PrizeType0 = PrizeType0;
		Scene.PrizeType1 = PrizeType1;
		Scene.PrizeType2 = PrizeType2;
		Scene.PosMapName = PosMapName;
		Scene.PosMapSize = PosMapSize;
		Scene.AntiSODir = AntiSODir;
		Scene.PriceT0 = PriceT0;
		Scene.PriceT1 = PriceT1;
		Scene.Price_IOS = Price_IOS;
		Scene.Price_PLAY = Price_PLAY;
		Scene.PosMapSizeW = PosMapSizeW;
		Scene.PosMapSizeH = PosMapSizeH;
		Scene.strMapView = strMapView;
		Scene.strLoadScene = strLoadScene;
		Scene.nClockWise = nClockWise;
		Scene.Laps = Laps;
		g_lis_Scene.Add( Scene );
	};

	/// <summary>
	/// Flattens g_lis_Car into one '#'-joined string of 17 fields per car, from CarID to nArmor,
	/// and saves it as GBase_0.bytes with tag ALL. EnB and MADC are not part of the string. The
	/// list must hold at least one car, because index 0 is read before the loop.
	/// </summary>
	void CAR_XML_2_ES2()
	{
		int		nLoop;
		string	str;

		// The first record is written with no leading '#', so the loop can put one '#' before each
		// later record; the string has no trailing '#'.
		str = 	g_lis_Car[0].CarID.ToString() + "#" +
				g_lis_Car[0].Price.ToString() + "#" +
				g_lis_Car[0].nColor.ToString() + "#" +
				g_lis_Car[0].strColor_P + "#" +
				g_lis_Car[0].Speed.ToString() + "#" +
				g_lis_Car[0].Acc.ToString() + "#" +
				g_lis_Car[0].Control.ToString() + "#" +
				g_lis_Car[0].fHeadPoint.ToString() + "#" +
				g_lis_Car[0].PreFabName + "#" +
				g_lis_Car[0].nam_eng + "#" +
				g_lis_Car[0].nam_big5 + "#" +
				g_lis_Car[0].nam_gb + "#" +
				g_lis_Car[0].PriceT0 + "#" +
				g_lis_Car[0].PriceT1 + "#" +
				g_lis_Car[0].Price_IOS + "#" +
				g_lis_Car[0].Price_PLAY + "#" +
				g_lis_Car[0].nArmor.ToString();

		for( nLoop = 1; nLoop < g_lis_Car.Count; nLoop++ )
		{
			str = 	str + "#" +
					g_lis_Car[nLoop].CarID.ToString() + "#" +
					g_lis_Car[nLoop].Price.ToString() + "#" +
					g_lis_Car[nLoop].nColor.ToString() + "#" +
					g_lis_Car[nLoop].strColor_P + "#" +
					g_lis_Car[nLoop].Speed.ToString() + "#" +
					g_lis_Car[nLoop].Acc.ToString() + "#" +
					g_lis_Car[nLoop].Control.ToString() + "#" +
					g_lis_Car[nLoop].fHeadPoint.ToString() + "#" +
					g_lis_Car[nLoop].PreFabName + "#" +
					g_lis_Car[nLoop].nam_eng + "#" +
					g_lis_Car[nLoop].nam_big5 + "#" +
					g_lis_Car[nLoop].nam_gb + "#" +
					g_lis_Car[nLoop].PriceT0 + "#" +
					g_lis_Car[nLoop].PriceT1 + "#" +
					g_lis_Car[nLoop].Price_IOS + "#" +
					g_lis_Car[nLoop].Price_PLAY + "#" +
					g_lis_Car[nLoop].nArmor.ToString();
		}
		// This save has no savelocation parameter, while CAR_ES2_LOAD reads with
		// savelocation=resources.
		ES2.Save (str, "GBase_0.bytes?tag=ALL");	
	}

	/// <summary>
	/// Rebuilds g_lis_Car from the ES2 resource string in the field order CAR_XML_2_ES2 writes. The
	/// list is cleared first, and each car is read at a stride of 17 values.
	/// </summary>
	void CAR_ES2_LOAD()
	{
		g_lis_Car.Clear();

		string	es2_str = ES2.Load<string>("GBase_0.bytes?tag=ALL&savelocation=resources");

		string[] values;
		values = es2_str.Split('#');

		int		nNum;
		int		nLoop;

		// The record count is the piece count divided by 16, using integer division, and the next
		// line caps it at 9.
		nNum = values.Length / 16;
		//for web player test
		if( nNum > 9 ) nNum = 9;
		print ("total  " + nNum);

		for( nLoop = 0; nLoop < nNum; nLoop++ )
		{
			clsCars Car = new clsCars();
			// Record n starts at index 17 * n, so record 2 reads CarID from values[34] and nArmor
			// from values[50]. EnB, EnB_origin and MADC stay 0 for cars loaded here.
			Car.CarID = int.Parse (values[0 + 17 * nLoop]);
			Car.Price = int.Parse (values[1 + 17 * nLoop]);
			Car.nColor = int.Parse (values[2 + 17 * nLoop]);
			Car.strColor_P = values[3 + 17 * nLoop];
			Car.Speed = int.Parse (values[4 + 17 * nLoop]);
			Car.Acc = int.Parse (values[5 + 17 * nLoop]);
			Car.Control = int.Parse (values[6 + 17 * nLoop]);
			Car.fHeadPoint = float.Parse (values[7 + 17 * nLoop]);
			Car.PreFabName = values[8 + 17 * nLoop];
			
			Car.nam_eng = values[9 + 17 * nLoop];
			Car.nam_big5 = values[10 + 17 * nLoop];
			Car.nam_gb = values[11 + 17 * nLoop];			
			Car.PriceT0 = values[12 + 17 * nLoop];
			Car.PriceT1 = values[13 + 17 * nLoop];
			Car.Price_IOS = values[14 + 17 * nLoop];
			Car.Price_PLAY = values[15 + 17 * nLoop];
			Car.nArmor = int.Parse (values[16 + 17 * nLoop]);
			
			g_lis_Car.Add( Car );
		}
	}

	/// <summary>
	/// Clears g_lis_Car first so a repeated load replaces the rows instead of appending them. The
	/// tlb_cars TextAsset must exist under Resources/xml for txt to be usable.
	/// </summary>
	void XML_LOAD_Car_T2()
	{
		g_lis_Car.Clear();
		TextAsset txt = (TextAsset)Resources.Load("xml/tlb_cars", typeof(TextAsset));
		string content = txt.ToString();
		XMLInStream xmlStream = new XMLInStream(content);
		xmlStream.List("RECORD",onCarRecord);
	}
	
	/// <summary>
	/// Rebuilds g_lis_Item from GBase_1 with four fields per item. Three items give 12 pieces, and
	/// the items start at indices 0, 4 and 8.
	/// </summary>
	void ITEM_ES2_LOAD()
	{
		g_lis_Item.Clear();
		
		string	es2_str = ES2.Load<string>("GBase_1.bytes?tag=ALL&savelocation=resources");
		
		string[] values;
		values = es2_str.Split('#');
		
		int		nNum;
		int		nLoop;
		
		// Integer division drops any partial record at the end.
		nNum = values.Length / 4;
		for( nLoop = 0; nLoop < nNum; nLoop++ )
		{
			clsItem Item = new clsItem();
			Item.ItemID = int.Parse (values[0 + 4 * nLoop]);
			Item.Name = values[1 + 4 * nLoop];
			Item.Price = int.Parse (values[2 + 4 * nLoop]);
			Item.Quantity = int.Parse (values[3 + 4 * nLoop]);
			
			g_lis_Item.Add( Item );
		}	
	}
	
	/// <summary>
	/// Does the reverse of ITEM_ES2_LOAD and writes no trailing '#'. g_lis_Item must hold at least
	/// one item, because index 0 is read first.
	/// </summary>
	void ITEM_XML_2_ES2()
	{
		int		nLoop;
		
		string	str;
		
		str = 	g_lis_Item[0].ItemID.ToString() + "#" +
				g_lis_Item[0].Name + "#" +
				g_lis_Item[0].Price.ToString() + "#" +
				g_lis_Item[0].Quantity.ToString();
		
		for( nLoop = 1; nLoop < g_lis_Item.Count; nLoop++ )
		{
			str = 	str + "#" +
					g_lis_Item[nLoop].ItemID.ToString() + "#" +
					g_lis_Item[nLoop].Name + "#" +
					g_lis_Item[nLoop].Price.ToString() + "#" +
					g_lis_Item[nLoop].Quantity.ToString();
		}
		
		ES2.Save (str, "GBase_1.bytes?tag=ALL");
	}
	
	/// <summary>
	/// Follows the XML_LOAD_Car_T2 pattern for xml/tlb_items and clears the list before parsing.
	/// </summary>
	void XML_LOAD_Item_T2()
	{
		g_lis_Item.Clear();

		TextAsset txt = (TextAsset)Resources.Load("xml/tlb_items", typeof(TextAsset));
		string content = txt.ToString();
		XMLInStream xmlStream = new XMLInStream(content);
		xmlStream.List("RECORD",onItemRecord);
	}
	
	/// <summary>
	/// Writes 14 fields per scene, in the order SCENE_ES2_LOAD reads them, to GBase_2 with tag ALL,
	/// and prints the string first. The list must not be empty.
	/// </summary>
	void SCENE_XML_2_ES2()
	{
		int		nLoop;
		
		string	str;
		
		str = 	g_lis_Scene[0].SceneID.ToString() + "#" +
				g_lis_Scene[0].Price.ToString() + "#" +
				g_lis_Scene[0].NPC_Car + "#" +
				g_lis_Scene[0].Car_LineID + "#" +
				g_lis_Scene[0].PrizeType0 + "#" +
				g_lis_Scene[0].PrizeType1 + "#" +
				g_lis_Scene[0].PrizeType2 + "#" +
				g_lis_Scene[0].PosMapName + "#" +
				g_lis_Scene[0].PosMapSize.ToString() + "#" +
				g_lis_Scene[0].AntiSODir + "#" +
				g_lis_Scene[0].PriceT0 + "#" +
				g_lis_Scene[0].PriceT1 + "#" +
				g_lis_Scene[0].Price_IOS + "#" +
				g_lis_Scene[0].Price_PLAY;
		
		for( nLoop = 1; nLoop < g_lis_Scene.Count; nLoop++ )
		{
			str = 	str + "#" +
					g_lis_Scene[nLoop].SceneID.ToString() + "#" +
					g_lis_Scene[nLoop].Price.ToString() + "#" +
					g_lis_Scene[nLoop].NPC_Car + "#" +
					g_lis_Scene[nLoop].Car_LineID + "#" +
					g_lis_Scene[nLoop].PrizeType0 + "#" +
					g_lis_Scene[nLoop].PrizeType1 + "#" +
					g_lis_Scene[nLoop].PrizeType2 + "#" +
					g_lis_Scene[nLoop].PosMapName + "#" +
					g_lis_Scene[nLoop].PosMapSize.ToString() + "#" +
					g_lis_Scene[nLoop].AntiSODir.ToString() + "#" +
					g_lis_Scene[nLoop].PriceT0 + "#" +
					g_lis_Scene[nLoop].PriceT1 + "#" +
					g_lis_Scene[nLoop].Price_IOS + "#" +
					g_lis_Scene[nLoop].Price_PLAY;
		}
		print (str);
		ES2.Save (str, "GBase_2.bytes?tag=ALL");
	}
	
	/// <summary>
	/// Rebuilds g_lis_Scene from GBase_2. Scene n starts at index 14 * n, so scene 1's SceneID is
	/// values[14]. The count is capped at 9 below.
	/// </summary>
	void SCENE_ES2_LOAD()
	{
		g_lis_Scene.Clear();
		
		string	es2_str = ES2.Load<string>("GBase_2.bytes?tag=ALL&savelocation=resources");
		
		string[] values;
		values = es2_str.Split('#');
		
		int		nNum;
		int		nLoop;
		
		nNum = values.Length / 14;
		//for web player test
		if( nNum > 9 ) nNum = 9;
		print ("total scene " + nNum);

		for( nLoop = 0; nLoop < nNum; nLoop++ )
		{
			clsScene Scene = new clsScene();
			Scene.SceneID = int.Parse (values[0 + 14 * nLoop]);
			Scene.Price = int.Parse (values[1 + 14 * nLoop]);
			Scene.NPC_Car = values[2 + 14 * nLoop];
			Scene.Car_LineID = values[3 + 14 * nLoop];
			Scene.PrizeType0 = values[4 + 14 * nLoop];
			Scene.PrizeType1 = values[5 + 14 * nLoop];
			Scene.PrizeType2 = values[6 + 14 * nLoop];
			Scene.PosMapName = values[7 + 14 * nLoop];
			Scene.PosMapSize = float.Parse (values[8 + 14 * nLoop]);
			Scene.AntiSODir = int.Parse (values[9 + 14 * nLoop]);			
			Scene.PriceT0 = values[10 + 14 * nLoop];
			Scene.PriceT1 = values[11 + 14 * nLoop];
			Scene.Price_IOS = values[12 + 14 * nLoop];
			Scene.Price_PLAY = values[13 + 14 * nLoop];
			
			g_lis_Scene.Add( Scene );
		}
	}

	/// <summary>
	/// Follows the XML_LOAD_Car_T2 pattern for xml/tlb_scenes.
	/// </summary>
	void XML_LOAD_Scene_T2()
	{
		g_lis_Scene.Clear();
		TextAsset txt = (TextAsset)Resources.Load("xml/tlb_scenes", typeof(TextAsset));
		string content = txt.ToString();
		XMLInStream xmlStream = new XMLInStream(content);
		xmlStream.List("RECORD",onSceneRecord);
	}

	/// <summary>
	/// Fills both base lists from the GameBase.bytes resource: the TBV string is split on '#' and
	/// each piece parsed as an int, and the TBT string is split into strings. A value's position
	/// becomes its index. Every TBV piece must parse, so an empty piece from a doubled or trailing
	/// '#' would make int.Parse throw.
	/// </summary>
	void ES2_BaseValue_Load()
	{
		g_lis_BaseValue_I.Clear();
		g_lis_BaseValue_S.Clear();

		string	es2_str = ES2.Load<string>("GameBase.bytes?tag=TBV&savelocation=resources");
		
		string[] values;
		values = es2_str.Split('#');
		
		int		nLoop;
		for( nLoop = 0; nLoop < values.Length; nLoop++ )
		{
			clsBaseIntValue NewValue = new clsBaseIntValue();
			NewValue.nValue = int.Parse (values[nLoop]);
			g_lis_BaseValue_I.Add( NewValue );
		}

		// The TBT strings are later used as ES2 keys, so this method must run before GV_Load,
		// WeaponDetail_Buy_Load and Owner_Data_Load, which is the order Start uses.
		es2_str = ES2.Load<string>("GameBase.bytes?tag=TBT&savelocation=resources");
		
		string[] values_text;
		values_text = es2_str.Split('#');
		
		for( nLoop = 0; nLoop < values_text.Length; nLoop++ )
		{
			clsBaseStringValue NewValue = new clsBaseStringValue();
			NewValue.sValue = values_text[nLoop];
			g_lis_BaseValue_S.Add( NewValue );
		}
	}

	/// <summary>
	/// Rebuilds g_lis_cardetail from GBase_3 with five fields per entry, in the order nT, strType,
	/// nLv, nP, strContent. EnB and EnB_origin stay 0 for entries loaded here.
	/// </summary>
	void CarDetail_ES2_LOAD()
	{
		g_lis_cardetail.Clear();
		
		string	es2_str = ES2.Load<string>("GBase_3.bytes?tag=ALL&savelocation=resources");
		
		string[] values;
		values = es2_str.Split('#');
		
		int		nNum;
		int		nLoop;
		
		nNum = values.Length / 5;
		print ("total CarDetail " + nNum);
		
		for( nLoop = 0; nLoop < nNum; nLoop++ )
		{
			clsCarDetail detail = new clsCarDetail();
			detail.nT = int.Parse (values[0 + 5 * nLoop]);
			detail.strType = values[1 + 5 * nLoop];
			detail.nLv = int.Parse (values[2 + 5 * nLoop]);
			detail.nP = int.Parse (values[3 + 5 * nLoop]);
			detail.strContent = values[4 + 5 * nLoop];				
			g_lis_cardetail.Add( detail );
		}
	}
	
	/// <summary>
	/// Does the reverse of CarDetail_ES2_LOAD and needs at least one entry, because index 0 is read
	/// first.
	/// </summary>
	void CarDetail_XML_2_ES2()
	{
		int		nLoop;
		
		string	str;
		
		str = 	g_lis_cardetail[0].nT.ToString() + "#" +
				g_lis_cardetail[0].strType.ToString() + "#" +
				g_lis_cardetail[0].nLv.ToString() + "#" +
				g_lis_cardetail[0].nP.ToString() + "#" +
				g_lis_cardetail[0].strContent.ToString();
		
		for( nLoop = 1; nLoop < g_lis_cardetail.Count; nLoop++ )
		{
			str = 	str + "#" +
					g_lis_cardetail[nLoop].nT.ToString() + "#" +
					g_lis_cardetail[nLoop].strType.ToString() + "#" +
					g_lis_cardetail[nLoop].nLv.ToString() + "#" +
					g_lis_cardetail[nLoop].nP.ToString() + "#" +
					g_lis_cardetail[nLoop].strContent.ToString();
		}
		print (str);
		ES2.Save (str, "GBase_3.bytes?tag=ALL");
	}

	/// <summary>
	/// Counts the entries whose nT equals _Type and returns 0 when none match or the list is empty.
	/// If three entries have nT 2, Get_Max_CarDetail_Parts(2) returns 3.
	/// </summary>
	public static int Get_Max_CarDetail_Parts(int _Type)
	{
		int		nLoop;
		int		nNeed = 0;
		for( nLoop = 0; nLoop < g_lis_cardetail.Count; nLoop++ )
		{
			if( g_lis_cardetail[nLoop].nT == _Type )
				nNeed++;
		}
		return nNeed;
	}

	/// <summary>
	/// Reads TYPE, LV, nT, EnB, PRICE and CONTENT from each DETAIL entry and copies EnB into
	/// EnB_origin for Reset_EnB.
	/// </summary>
	void XML_LOAD_Car_Detail()
	{
		g_lis_cardetail.Clear();

		TextAsset txt = (TextAsset)Resources.Load("xml/car_detail", typeof(TextAsset));
		string content = txt.ToString();
		XMLInStream xmlStream = new XMLInStream(content);

		xmlStream.List("DETAIL",( entryStream ) =>
		               {
		               		string strType, strContent;
		               		int nLv, nP, nT, nEnB;
		               		entryStream.Attribute("TYPE", out strType).Attribute("LV", out nLv).Attribute("nT", out nT)
		               			.Attribute("EnB", out nEnB).Attribute("PRICE", out nP).Attribute("CONTENT", out strContent);
		               		clsCarDetail detail = new clsCarDetail();
		               		detail.strType = strType;
		               		detail.nLv = nLv;
		               		detail.nP = nP;
		               		detail.nT = nT;
					detail.EnB = nEnB;
					detail.EnB_origin = nEnB;
		               		detail.strContent = strContent;
		               		g_lis_cardetail.Add( detail );
		               });
	}
	
	// for weapon detail
	void XML_LOAD_Weapon_Detail()
	{
		// Clears the list and then fills it from the nT0, nT1, nT2, PRICE, MODEL and CONTENT
		// values of each DETAIL entry in xml/weapon_detail.
		g_lis_WeaponDetail.Clear();
		
		TextAsset txt = (TextAsset)Resources.Load("xml/weapon_detail", typeof(TextAsset));
		string content = txt.ToString();
		XMLInStream xmlStream = new XMLInStream(content);
		
		xmlStream.List("DETAIL",( entryStream ) =>
		               {
			string strContent, strModel;
			int nT0, nT1, nT2, nP;
			entryStream.Attribute("nT0", out nT0).Attribute("nT1", out nT1).Attribute("nT2", out nT2)
				.Attribute("PRICE", out nP).Attribute("MODEL", out strModel).Attribute("CONTENT", out strContent);
			clsWeaponDetail detail = new clsWeaponDetail();
			detail.nT0 = nT0;
			detail.nT1 = nT1;
			detail.nT2 = nT2;
			detail.nP = nP;
			detail.strModel = strModel;
			detail.strContent = strContent;
			g_lis_WeaponDetail.Add( detail );
		               });
	}
	
	/// <summary>
	/// Counts the entries that match both _T0 and _T1 whatever their nT2, so it returns how many
	/// nT2 variants the pair has, duplicates included.
	/// </summary>
	public static int Get_WeaponDetail_Item_Size(int _T0, int _T1)
	{
		int nLoop;
		int nNeeds = 0;
		
		for( nLoop = 0; nLoop < g_lis_WeaponDetail.Count; nLoop++ )
		{
			if( g_lis_WeaponDetail[nLoop].nT0 == _T0 && g_lis_WeaponDetail[nLoop].nT1 == _T1 )
				nNeeds++;
		}
		
		return nNeeds;
	}
	
	/// <summary>
	/// Returns the model of the first entry matching all three keys. The string "none" comes back
	/// when nothing matches, so callers have to test for it.
	/// </summary>
	public static string Get_WeaponDetail_Model(int _T0, int _T1, int _T2)
	{
		int		nLoop;		
		for( nLoop = 0; nLoop < g_lis_WeaponDetail.Count; nLoop++ )
		{
			if( g_lis_WeaponDetail[nLoop].nT0 == _T0 && g_lis_WeaponDetail[nLoop].nT1 == _T1 &&
			   g_lis_WeaponDetail[nLoop].nT2 == _T2 )
			{
				return g_lis_WeaponDetail[nLoop].strModel;
			}
		}
		return "none";
	}
	
	/// <summary>
	/// Uses the same search as Get_WeaponDetail_Model but returns the content text, again "none" on
	/// no match.
	/// </summary>
	public static string Get_WeaponDetail_Content(int _T0, int _T1, int _T2)
	{
		int		nLoop;
		
		for( nLoop = 0; nLoop < g_lis_WeaponDetail.Count; nLoop++ )
		{
			if( g_lis_WeaponDetail[nLoop].nT0 == _T0 && g_lis_WeaponDetail[nLoop].nT1 == _T1 &&
			   g_lis_WeaponDetail[nLoop].nT2 == _T2 )
			{
				return g_lis_WeaponDetail[nLoop].strContent;
			}
		}
		return "none";
	}
	
	/// <summary>
	/// The parameters shift by one: _T0 becomes nCarID and _T1 to _T3 become nT0 to nT2. Only
	/// memory changes, and a duplicate purchase is appended without a check.
	/// </summary>
	public static void WeaponDetail_Buy_Add(int _T0, int _T1, int _T2, int _T3)
	{
		clsWeaponDetail_Buy	detail_b = new clsWeaponDetail_Buy();
		
		detail_b.nCarID = _T0;
		detail_b.nT0 = _T1;
		detail_b.nT1 = _T2;
		detail_b.nT2 = _T3;
		
		g_lis_WeaponDetail_Buy.Add( detail_b );
	}
	
	/// <summary>
	/// Uses the same parameter mapping as WeaponDetail_Buy_Add and returns true at the first entry
	/// matching all four values.
	/// </summary>
	public static bool WeaponDetail_Buy_Check(int _T0, int _T1, int _T2, int _T3)
	{
		int		nLoop;
		
		for( nLoop = 0; nLoop < g_lis_WeaponDetail_Buy.Count; nLoop++ )
		{
			if( (int)g_lis_WeaponDetail_Buy[nLoop].nCarID == _T0 && (int)g_lis_WeaponDetail_Buy[nLoop].nT0 == _T1 && (int)g_lis_WeaponDetail_Buy[nLoop].nT1 == _T2 &&
			   (int)g_lis_WeaponDetail_Buy[nLoop].nT2 == _T3 )
			{
				return true;
			}
		}		
		return false;
	}
	
	/// <summary>
	/// Returns 0 when no entry matches, which looks the same to a caller as an entry whose price is
	/// 0.
	/// </summary>
	public static int Get_WeaponDetail_Price(int _T0, int _T1, int _T2)
	{
		int		nLoop;		
		for( nLoop = 0; nLoop < g_lis_WeaponDetail.Count; nLoop++ )
		{
			if( (int)g_lis_WeaponDetail[nLoop].nT0 == _T0 && (int)g_lis_WeaponDetail[nLoop].nT1 == _T1 && (int)g_lis_WeaponDetail[nLoop].nT2 == _T2 )
			{
				return (int)g_lis_WeaponDetail[nLoop].nP;
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Appends like WeaponDetail_Buy_Add and then rewrites the full saved string through
	/// WeaponDetail_Buy_Save.
	/// </summary>
	public static void WeaponDetail_Buy_In(int _T0, int _T1, int _T2, int _T3)
	{
		clsWeaponDetail_Buy	detail_b = new clsWeaponDetail_Buy();
		
		detail_b.nCarID = _T0;
		detail_b.nT0 = _T1;
		detail_b.nT1 = _T2;
		detail_b.nT2 = _T3;
		
		g_lis_WeaponDetail_Buy.Add( detail_b );
		
		WeaponDetail_Buy_Save();
	}
	
	/// <summary>
	/// Writes "car_t0_t1_t2#" for each purchase under key g_lis_BaseValue_S[251]. Car 3 with keys
	/// 1, 0, 2 becomes "3_1_0_2#", and an empty list saves an empty string.
	/// </summary>
	public static void WeaponDetail_Buy_Save()
	{
		int		nLoop;
		
		string str = string.Empty;
		
		for( nLoop = 0; nLoop < g_lis_WeaponDetail_Buy.Count; nLoop++ )
		{
			str = str + g_lis_WeaponDetail_Buy[nLoop].nCarID.ToString() + "_" + g_lis_WeaponDetail_Buy[nLoop].nT0.ToString() + "_" + 
				g_lis_WeaponDetail_Buy[nLoop].nT1.ToString() + "_" + g_lis_WeaponDetail_Buy[nLoop].nT2.ToString() + "#";
		}
		
		print (str);
		
		ES2.Save(str, g_lis_BaseValue_S[251].sValue );
	}
	
	/// <summary>
	/// Clears the list and reads the string saved under key g_lis_BaseValue_S[251], keeping "none"
	/// when that key is absent.
	/// </summary>
	void WeaponDetail_Buy_Load()
	{
		g_lis_WeaponDetail_Buy.Clear();
		
		string	str = "none";
		
		if( ES2.Exists(g_lis_BaseValue_S[251].sValue) )
		{			
			str = ES2.Load<string>(g_lis_BaseValue_S[251].sValue);
		}
		
		// The trailing '#' leaves an empty last record. That record contains no '_', and neither
		// does the default "none", so the Contains test skips both.
		string[] records = str.Split('#');
		
		int nLoop;
		
		for( nLoop = 0; nLoop < records.Length; nLoop++ )
		{
			if( records[nLoop].Contains ("_") )
			{
				string strPart;
				int  nCarID, nT0, nT1, nT2;
				string[] data = records[nLoop].Split('_');
				
				// Records that do not split into exactly four parts are skipped; a part that is
				// not a number makes int.Parse throw.
				if( data.Length == 4 )
				{				
					strPart = data[0];
					nCarID = int.Parse(strPart);
					
					strPart = data[1];
					nT0 = int.Parse(strPart);
					
					strPart = data[2];
					nT1 = int.Parse(strPart);
					
					strPart = data[3];
					nT2 = int.Parse(strPart);
					
					// Calls WeaponDetail_Buy_Add rather than WeaponDetail_Buy_In, so loading does
					// not save the list again.
					WeaponDetail_Buy_Add(nCarID, nT0, nT1, nT2);			
				}
			}
		}
	}
	
	/// <summary>
	/// Writes g_lis_Owner[0] as 26 ints, each followed by '#', in the order the trailing indices
	/// show; nScene2Play is index 25. The key is g_lis_BaseValue_S[253].
	/// </summary>
	public static void Owner_Data_Save()
	{
		string	str = string.Empty;

		str = str + g_lis_Owner[0].nCarSel + "#";		//0
		str = str + g_lis_Owner[0].nColor + "#";				//1		
		str = str + g_lis_Owner[0].nL_Brake + "#";			//2
		str = str + g_lis_Owner[0].nL_Engine + "#";			//3
		str = str + g_lis_Owner[0].nL_Gears + "#";			//4
		str = str + g_lis_Owner[0].nL_Susp + "#";			//5
		str = str + g_lis_Owner[0].nL_Turbo + "#";			//6
		str = str + g_lis_Owner[0].nL_Wheels + "#";			//7
		str = str + g_lis_Owner[0].nRec_Item_Gun_G + "#";		//8
		str = str + g_lis_Owner[0].nRec_Item_Mine + "#";				//9
		str = str + g_lis_Owner[0].nRec_Item_Missile_SRAM_G + "#";		//10
		str = str + g_lis_Owner[0].nRec_Item_Speed + "#";				//11
		str = str + g_lis_Owner[0].nTrackSel + "#";					//12
		str = str + g_lis_Owner[0].nWD_L_Gun + "#";					//13
		str = str + g_lis_Owner[0].nWD_L_Launcher + "#";				//14
		str = str + g_lis_Owner[0].nWD_L_Mine + "#";				//15
		str = str + g_lis_Owner[0].nWD_L_Rocket_AntiM_Ground + "#";		//16
		str = str + g_lis_Owner[0].nWD_L_Rocket_AntiM_Sky + "#";		//17
		str = str + g_lis_Owner[0].nWD_L_Rocket_LRKM_Ground + "#";		//18
		str = str + g_lis_Owner[0].nWD_L_Rocket_LRKM_Sky + "#";		//19
		str = str + g_lis_Owner[0].nWD_L_Rocket_SRKM_Ground + "#";		//20
		str = str + g_lis_Owner[0].nWD_L_Rocket_SRKM_Sky + "#";			//21
		str = str + g_lis_Owner[0].nRec_Item_Gun_S + "#";					//22
		str = str + g_lis_Owner[0].nRec_Item_Missile_AIR + "#";			//23
		str = str + g_lis_Owner[0].nRec_Item_Missile_ZEUS + "#";		//24		
		str = str + g_lis_Owner[0].nScene2Play + "#";
		
		ES2.Save( str, g_lis_BaseValue_S[253].sValue );
		
		print ("save " + str);
	}
	
	/// <summary>
	/// Reads back what Owner_Data_Save wrote, in its order; with no saved key the owner keeps its
	/// values.
	/// </summary>
	public static void Owner_Data_Load()
	{
		if( !ES2.Exists(g_lis_BaseValue_S[253].sValue) )
			return;

		// The trailing '#' gives 27 pieces, the last one empty, and only indices 0 to 25 are read.
		// A stored string with fewer fields would throw IndexOutOfRangeException.
		string[] v = ES2.Load<string>(g_lis_BaseValue_S[253].sValue).Split('#');

		g_lis_Owner[0].nCarSel = int.Parse(v[0]);
		g_lis_Owner[0].nColor = int.Parse(v[1]);
		g_lis_Owner[0].nL_Brake = int.Parse(v[2]);
		g_lis_Owner[0].nL_Engine = int.Parse(v[3]);
		g_lis_Owner[0].nL_Gears = int.Parse(v[4]);
		g_lis_Owner[0].nL_Susp = int.Parse(v[5]);
		g_lis_Owner[0].nL_Turbo = int.Parse(v[6]);
		g_lis_Owner[0].nL_Wheels = int.Parse(v[7]);
		g_lis_Owner[0].nRec_Item_Gun_G = int.Parse(v[8]);
		g_lis_Owner[0].nRec_Item_Mine = int.Parse(v[9]);
		g_lis_Owner[0].nRec_Item_Missile_SRAM_G = int.Parse(v[10]);
		g_lis_Owner[0].nRec_Item_Speed = int.Parse(v[11]);
		g_lis_Owner[0].nTrackSel = int.Parse(v[12]);
		g_lis_Owner[0].nWD_L_Gun = int.Parse(v[13]);
		g_lis_Owner[0].nWD_L_Launcher = int.Parse(v[14]);
		g_lis_Owner[0].nWD_L_Mine = int.Parse(v[15]);
		g_lis_Owner[0].nWD_L_Rocket_AntiM_Ground = int.Parse(v[16]);
		g_lis_Owner[0].nWD_L_Rocket_AntiM_Sky = int.Parse(v[17]);
		g_lis_Owner[0].nWD_L_Rocket_LRKM_Ground = int.Parse(v[18]);
		g_lis_Owner[0].nWD_L_Rocket_LRKM_Sky = int.Parse(v[19]);
		g_lis_Owner[0].nWD_L_Rocket_SRKM_Ground = int.Parse(v[20]);
		g_lis_Owner[0].nWD_L_Rocket_SRKM_Sky = int.Parse(v[21]);
		g_lis_Owner[0].nRec_Item_Gun_S = int.Parse(v[22]);
		g_lis_Owner[0].nRec_Item_Missile_AIR = int.Parse(v[23]);
		g_lis_Owner[0].nRec_Item_Missile_ZEUS = int.Parse(v[24]);
		g_lis_Owner[0].nScene2Play = int.Parse(v[25]);
	}

	// Use this for initialization
	void Start ()
	{
		g_bLoad_Done = false;

		// The first call creates every list, loads the tables, base values, purchases and owner
		// data, then builds the progress lists and the GV arrays and lays the saved state over
		// them.
		if( !g_b_InitXMLDone )
		{

			g_audio = new List<AudioSource>();
		
			g_lis_Car = new List<clsCars>();
			g_lis_Item = new List<clsItem>();
			g_lis_Scene = new List<clsScene>();
			
			// Exactly one owner record is created here, and Owner_Data_Load writes into it.
			g_lis_Owner = new List<XML_DB.clsOwnerData>();
			clsOwnerData Owner = new clsOwnerData();
			g_lis_Owner.Add( Owner );

			g_lis_BaseValue_I = new List<clsBaseIntValue>();
			g_lis_BaseValue_S = new List<clsBaseStringValue>();
		
			g_lis_cardetail = new List<clsCarDetail>();
			g_lis_WeaponDetail = new List<clsWeaponDetail>();			
			g_lis_WeaponDetail_Buy = new List<clsWeaponDetail_Buy>();

			// The tables must load before lis_SceneData and lis_CarData are built from their
			// counts. ES2_BaseValue_Load must come before the three loads after it, because they
			// use its key strings.
			XML_LOAD_Car_T2();
			XML_LOAD_Item_T2();
			XML_LOAD_Scene_T2();
			XML_LOAD_Car_Detail();
			XML_LOAD_Weapon_Detail();
			ES2_BaseValue_Load();
			WeaponDetail_Buy_Load();
			Owner_Data_Load();



			g_b_InitXMLDone = true;
			
			// 過場資訊
			lis_SceneData = new List<clsSceneData>();
			int		nLoop;
			// Builds one progress entry per scene row with rank 4, lock 1 and trial 1, then
			// unlocks index 0. This needs at least one scene row.
			for( nLoop = 0; nLoop < g_lis_Scene.Count; nLoop++ )
			{
				clsSceneData SceneData = new clsSceneData();

				SceneData.nID = nLoop;
				SceneData.nRaceType = nLoop % 3 + 1;
				SceneData.nSceneID = nLoop % 4;

				SceneData.nRank = 4;
				SceneData.nLock = 1;
				SceneData.nTrial = 1;

				lis_SceneData.Add( SceneData );
			}
			
			lis_SceneData[0].nLock = 0;
			
			// 車子資訊
			lis_CarData = new List<clsCarData>();
			
			// Builds one entry per car row, copying the speed, acceleration, control and price
			// values. nL_Engine and nB_Engine start at the car's index, so car 2 starts at 2.
			// Every car is locked except car 0.
			for( nLoop = 0; nLoop < g_lis_Car.Count; nLoop++ )
			{
				clsCarData CarData = new clsCarData();

				CarData.nID = nLoop;
				CarData.nSpeed = g_lis_Car[nLoop].Speed;
				CarData.nAcc = g_lis_Car[nLoop].Acc;
				CarData.nControl = g_lis_Car[nLoop].Control;
				CarData.nPrice = (int)g_lis_Car[nLoop].Price;

				CarData.nLock = 1;
				CarData.nTrial = 1;

				CarData.nColor = -1;

				CarData.nL_Gears = 0;
				CarData.nL_Engine = nLoop;
				CarData.nL_Wheels = 0;
				CarData.nL_Brake = 0;
				CarData.nL_Turbo = 0;
				CarData.nL_Gears = 0;
				CarData.nL_Engine = nLoop;
				CarData.nL_Wheels  = 0;
				CarData.nL_Brake = 0;
				CarData.nL_Turbo = 0;
				CarData.nL_Susp = 0;

				CarData.nB_Gears = 0;
				CarData.nB_Engine = nLoop;
				CarData.nB_Wheels = 0;
				CarData.nB_Brake = 0;
				CarData.nB_Turbo = 0;
				CarData.nB_Susp = 0;

				lis_CarData.Add( CarData );
			}
			
			lis_CarData[0].nLock = 0;
		

			// 區域變數
			g_lis_GV_LG = new List<clsBaseLongValue>();
		
			// Four long slots, all zero until GV_Load overlays their saved values.
			for( nLoop = 0; nLoop < 4; nLoop++ )
			{
				clsBaseLongValue LGBVal = new clsBaseLongValue();
				LGBVal.lValue = 0;
				g_lis_GV_LG.Add( LGBVal );
			}
		
			g_lis_GV_I = new List<clsBaseIntValue>();
		
			// The 70 int slots must exist before GV_Load, because Data_Int_set_To writes tag-0
			// values only into indices 0 to 69 and ignores any others.
			for( nLoop = 0; nLoop < 70; nLoop++ )
			{
				clsBaseIntValue BVal = new clsBaseIntValue();
				BVal.nValue = 0;
				g_lis_GV_I.Add( BVal );
			}
		
			// These defaults come from the TBV base ints, with slots 5, 6 and 7 all copying
			// BaseValue_I[2]. GV_Load later replaces any slot that has a saved value.
			g_lis_GV_I[0].nValue =  g_lis_BaseValue_I[0].nValue;	//	direct_select_done
			g_lis_GV_I[1].nValue =  g_lis_BaseValue_I[1].nValue;	//	money
			g_lis_GV_I[2].nValue =  g_lis_BaseValue_I[2].nValue;	//	coin
			g_lis_GV_I[3].nValue =  g_lis_BaseValue_I[3].nValue;	//	vip
			g_lis_GV_I[4].nValue =  g_lis_BaseValue_I[4].nValue;	//	nSceneSel
			g_lis_GV_I[5].nValue =  g_lis_BaseValue_I[2].nValue;	//	lost coin
			g_lis_GV_I[6].nValue =  g_lis_BaseValue_I[2].nValue;	//	lost 2 coin

			g_lis_GV_I[7].nValue =  g_lis_BaseValue_I[2].nValue;	//	coin 
			// The gData.GV_I_LIST.SoundOption index is the same slot SndEffect_Play checks for the
			// value 1.
			g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue =  1;	//option bool 使用中
			g_lis_GV_I[14].nValue =  1;	//option bool 使用中

			g_lis_GV_I[25].nValue = -1;		// No Play BGM

			g_lis_GV_I[55].nValue = 3;			//	nSceneSel
			g_lis_GV_I[56].nValue = 1;
			
			g_lis_GV_I[57].nValue = 0;			// For IAP Back Way
			g_lis_GV_I[58].nValue = 3;			// face
			
			// Runs only after lis_CarData, lis_SceneData and both GV lists exist, since
			// Data_Int_set_To and DataReset write into all of them.
			GV_Load();
			// A 0 in slot 59, as on a first run where every slot starts at 0, sets slot 60 to 2
			// and slot 59 to 1. Once GV_Save stores that state, later runs skip this step.
			if( g_lis_GV_I[59].nValue == 0 )
			{
				g_lis_GV_I[60].nValue = 2;
				g_lis_GV_I[59].nValue = 1;
			}
			
			// Slot 11 is forced to 0 after the load, whatever value was saved.
			g_lis_GV_I[11].nValue = 0;		// No use
		}
		
		// This and Create_List_snd run on every Start, including those after the first-time block
		// has been skipped.
		Reset_EnB();
		
		Create_List_snd();

		g_bLoad_Done = true;
	}

	/// <summary>
	/// Clears g_audio and then, for each SND entry, adds an AudioSource to this GameObject with the
	/// clip snd/&lt;NAME&gt;, linear rolloff from 5 to 1000, volume 1 and the camera's position.
	/// g_obj_camera must be assigned.
	/// </summary>
	void Create_List_snd()
	{
		g_audio.Clear();

		TextAsset txt = (TextAsset)Resources.Load("xml/" + g_snd_table_name, typeof(TextAsset));
		string content = txt.ToString();
		XMLInStream xmlStream = new XMLInStream(content);

		int nAddCount = 0;

		xmlStream.List("SND",( entryStream ) =>
		{
			string strNAME;
			entryStream.Attribute("NAME", out strNAME );
			// Each entry adds a new component, so the index in g_audio matches the entry's
			// position in the sound table.
			AudioSource audioNEW = (AudioSource)gameObject.AddComponent("AudioSource");

			AudioClip audioClipNEW = (AudioClip)Resources.Load("snd/" + strNAME, typeof(AudioClip));
			audioNEW.clip = audioClipNEW;

			audioNEW.minDistance = 	5.0f;
			audioNEW.maxDistance = 	1000.0f;
			audioNEW.rolloffMode = 	AudioRolloffMode.Linear;
			audioNEW.volume = 		1.0f;

			// A component's transform is its GameObject's transform, so this moves the whole
			// object to the camera position, and every source shares that one position.
			audioNEW.transform.position = g_obj_camera.transform.position;

			g_audio.Add ( audioNEW );
			nAddCount++;
		});
	}

	/// <summary>
	/// Plays only when _ID is below the count, the sound option slot holds 1 and the source still
	/// exists, which is what Unity's object-to-bool test checks. A negative _ID would make the list
	/// indexer throw.
	/// </summary>
	public static void SndEffect_Play( int _ID)
	{
		if( _ID < g_audio.Count && g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 1 && g_audio[_ID] )
		{
			g_audio[_ID].Play();
		}
	}

	/// <summary>
	/// Sets the volume after starting playback. The new volume stays on that source, so later calls
	/// through the one-argument overload play at it too.
	/// </summary>
	public static void SndEffect_Play( int _ID, float fVol)
	{
		if( _ID < g_audio.Count && g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 1 && g_audio[_ID] )
		{
			g_audio[_ID].Play();
			g_audio[_ID].volume = fVol;
		}
	}

	/// <summary>
	/// Does the reverse of ES2_BaseValue_Load, joining the ints and the strings with '#' under tags
	/// TBV and TBT of GameBase.bytes, with no savelocation parameter. Both lists must be non-empty.
	/// </summary>
	void BaseValue_Save()
	{
		int nLoop;

		string str = g_lis_BaseValue_I[0].nValue.ToString();
		for( nLoop = 1; nLoop < g_lis_BaseValue_I.Count; nLoop++ )
		{
			str = str + "#" + g_lis_BaseValue_I[nLoop].nValue.ToString();
		}
		ES2.Save (str, "GameBase.bytes?tag=TBV");	
		print (str);

		str = g_lis_BaseValue_S[0].sValue.ToString();
		for( nLoop = 1; nLoop < g_lis_BaseValue_S.Count; nLoop++ )
		{
			str = str + "#" + g_lis_BaseValue_S[nLoop].sValue;
		}
		ES2.Save (str, "GameBase.bytes?tag=TBT");	
		print (str);
	}

	/// <summary>
	/// Saves the packed progress string and the identity and link strings, each under its own key
	/// from g_lis_BaseValue_S; GV_Load reads the same keys. The device string at key 5 is written
	/// by GV_Load, not here.
	/// </summary>
	public static void GV_Save()
	{
		string	str = Data_Int_set_Get();		//GV_I
		ES2.Save(str, g_lis_BaseValue_S[0].sValue );	//Data_Int_set

		//M 語言選用部份 ======================================================================
		ES2.Save(g_str_Lang, g_lis_BaseValue_S[1].sValue );		//Lang

		ES2.Save((string)g_strUDID, g_lis_BaseValue_S[2].sValue );
			
		str = g_Rec_Name;
		ES2.Save(str, g_lis_BaseValue_S[3].sValue );
		
		str = g_strFBUserID;
		ES2.Save(str, g_lis_BaseValue_S[4].sValue );

		str = g_strGoogleLink;
		ES2.Save(str, g_lis_BaseValue_S[261].sValue );
		
		str = g_strAmazonLink;
		ES2.Save(str, g_lis_BaseValue_S[262].sValue );
		
		str = g_strIOSLink;
		ES2.Save(str, g_lis_BaseValue_S[263].sValue );

		str = g_strWIFI_IP_Join;
		ES2.Save(str, g_lis_BaseValue_S[64].sValue );

		str = g_strOnlineRoomName;
		ES2.Save(str, g_lis_BaseValue_S[65].sValue );

	}

	/// <summary>
	/// Replaces each value only when its key exists, so on a first run the defaults set in Start
	/// and in the field initializers remain.
	/// </summary>
	public static void GV_Load()
	{
		string	str = "none";

		if( ES2.Exists(g_lis_BaseValue_S[0].sValue) )
		{			
			str = ES2.Load<string>(g_lis_BaseValue_S[0].sValue);
			Data_Int_set_To( str );
		}
		
		//M 語言選用部份 ======================================================================
		if( ES2.Exists(g_lis_BaseValue_S[1].sValue) )
		{
			
			g_str_Lang = ES2.Load<string>(g_lis_BaseValue_S[1].sValue);
			g_b_req_lang_sel = false;
		}

		if( ES2.Exists(g_lis_BaseValue_S[2].sValue) )
		{
			g_strUDID =  (ObscuredString)ES2.Load<string>(g_lis_BaseValue_S[2].sValue);
		}
			
		if( ES2.Exists(g_lis_BaseValue_S[3].sValue) )
		{
			g_Rec_Name = ES2.Load<string>(g_lis_BaseValue_S[3].sValue);
		}			

		if( ES2.Exists(g_lis_BaseValue_S[4].sValue) )
		{
			g_strFBUserID = ES2.Load<string>(g_lis_BaseValue_S[4].sValue);
		}

		if( ES2.Exists(g_lis_BaseValue_S[261].sValue) )
		{
			g_strGoogleLink = ES2.Load<string>(g_lis_BaseValue_S[261].sValue);
		}
		
		if( ES2.Exists(g_lis_BaseValue_S[262].sValue) )
		{
			g_strAmazonLink = ES2.Load<string>(g_lis_BaseValue_S[262].sValue);
		}
		
		if( ES2.Exists(g_lis_BaseValue_S[263].sValue) )
		{
			g_strIOSLink = ES2.Load<string>(g_lis_BaseValue_S[263].sValue);
		}	

		if( ES2.Exists(g_lis_BaseValue_S[64].sValue) )
		{
			g_strWIFI_IP_Join = ES2.Load<string>(g_lis_BaseValue_S[64].sValue);
		}

		if( ES2.Exists(g_lis_BaseValue_S[65].sValue) )
		{
			g_strOnlineRoomName = ES2.Load<string>(g_lis_BaseValue_S[65].sValue);
		}



		// 排除舊轉新機種的問題
		string	str_device = SystemInfo.deviceModel + SystemInfo.graphicsDeviceName + SystemInfo.graphicsDeviceVendor;
		
		if( ES2.Exists(g_lis_BaseValue_S[5].sValue) )
		{			
			string	str_get_device = ES2.Load<string>(g_lis_BaseValue_S[5].sValue);
			if( str_get_device != str_device )
			{
				DataReset();				
				g_b_Req_Money_Label_Update = true;
			}
		}
		ES2.Save (str_device, g_lis_BaseValue_S[5].sValue);	

		str_device = string.Empty;
		
		// 有設備車資料沒有，新增預設車的資料		
		int		nLoop;
		
		// The nSel_ fields are not part of the saved string, so every load rebuilds them from the
		// matching nL_ levels.
		for( nLoop = 0; nLoop < lis_CarData.Count; nLoop++ )
		{			
			lis_CarData[nLoop].nSel_Gears = lis_CarData[nLoop].nL_Gears;
			lis_CarData[nLoop].nSel_Engine = lis_CarData[nLoop].nL_Engine;
			lis_CarData[nLoop].nSel_Brake = lis_CarData[nLoop].nL_Brake;
			lis_CarData[nLoop].nSel_Wheels = lis_CarData[nLoop].nL_Wheels;
			lis_CarData[nLoop].nSel_Turbo = lis_CarData[nLoop].nL_Turbo;
			lis_CarData[nLoop].nSel_Susp = lis_CarData[nLoop].nL_Susp;
		}
	}

	/// <summary>
	/// Takes a time in hundredths of a second: 12345 gives 2 minutes, (12345 - 12000) / 100 = 3
	/// seconds and 45 hundredths, formatted as "2:03:45". Minutes are not padded, so 61 minutes
	/// prints as "61".
	/// </summary>
	public static string Int_2_Time( int _nTime )
	{
		int nMin = _nTime / 6000;
		int nSec =(_nTime - nMin * 6000 ) / 100;
		int nMSec =(_nTime - nMin * 6000 - nSec * 100 ) % 100;
		return string.Format( "{0:0}:{1:00}:{2:00}", nMin, nSec, nMSec );
	}

	/// <summary>
	/// Resets progress in memory only and writes nothing. Scene scores, g_lis_GV_LG and the GV_I
	/// slots not listed below keep their values. lis_SceneData and lis_CarData must be non-empty,
	/// because index 0 is written after each loop.
	/// </summary>
	public static void DataReset()
	{
		int		nLoop;
		
		for( nLoop = 0; nLoop < lis_SceneData.Count; nLoop++ )
		{
			lis_SceneData[nLoop].nRank = 4;
			lis_SceneData[nLoop].nLock = 1;
			lis_SceneData[nLoop].nTrial = 1;
		}
		lis_SceneData[0].nLock = 0;
		
		for( nLoop = 0; nLoop < lis_CarData.Count; nLoop++ )
		{
			lis_CarData[nLoop].nLock = 1;
			lis_CarData[nLoop].nTrial = 1;

			lis_CarData[nLoop].nColor = -1;
			
			lis_CarData[nLoop].nL_Engine = 0;
			lis_CarData[nLoop].nL_Turbo = 0;
			lis_CarData[nLoop].nL_Gears = 0;
			lis_CarData[nLoop].nL_Wheels = 0;
			lis_CarData[nLoop].nL_Brake = 0;
			lis_CarData[nLoop].nL_Susp = 0; 
			
			lis_CarData[nLoop].nSel_Engine = 0;
			lis_CarData[nLoop].nSel_Turbo = 0;
			lis_CarData[nLoop].nSel_Gears = 0;
			lis_CarData[nLoop].nSel_Wheels = 0;
			lis_CarData[nLoop].nSel_Brake = 0;
			lis_CarData[nLoop].nSel_Susp = 0; 
			
			lis_CarData[nLoop].nB_Engine = 0;
			lis_CarData[nLoop].nB_Turbo = 0;
			lis_CarData[nLoop].nB_Gears = 0;
			lis_CarData[nLoop].nB_Wheels = 0;
			lis_CarData[nLoop].nB_Brake = 0;
			lis_CarData[nLoop].nB_Susp = 0; 
			
			// 武器初始化****
			lis_CarData[nLoop].nWD_L_Launcher = 0;

			lis_CarData[nLoop].nWD_L_Rocket_SRKM_Ground = 0;
			lis_CarData[nLoop].nWD_L_Rocket_SRKM_Sky = 0;
			lis_CarData[nLoop].nWD_L_Rocket_LRKM_Ground = 0;
			lis_CarData[nLoop].nWD_L_Rocket_LRKM_Sky = 0;
			lis_CarData[nLoop].nWD_L_Rocket_AntiM_Ground = 0;
			lis_CarData[nLoop].nWD_L_Rocket_AntiM_Sky = 0;
			lis_CarData[nLoop].nWD_L_Gun = 0;
			lis_CarData[nLoop].nWD_L_Mine = 0;

			lis_CarData[nLoop].nWD_Sel_Launcher = 0;

			lis_CarData[nLoop].nWD_Sel_Rocket_SRKM_Ground = 0;
			lis_CarData[nLoop].nWD_Sel_Rocket_SRKM_Sky = 0;
			lis_CarData[nLoop].nWD_Sel_Rocket_LRKM_Ground = 0;
			lis_CarData[nLoop].nWD_Sel_Rocket_LRKM_Sky = 0;
			lis_CarData[nLoop].nWD_Sel_Rocket_AntiM_Ground = 0;
			lis_CarData[nLoop].nWD_Sel_Rocket_AntiM_Sky = 0;
			lis_CarData[nLoop].nWD_Sel_Gun = 0;
			lis_CarData[nLoop].nWD_Sel_Mine = 0;
		}
		lis_CarData[0].nLock = 0;
		
		
		// 全域變數
		g_lis_GV_I[1].nValue = 0;	//money
		g_lis_GV_I[2].nValue = 0;	//coin
		
		// Slots 0, 3, 4, 18 to 23 and 26 to 31 are also zeroed here; every other slot keeps its
		// value.
		g_lis_GV_I[3].nValue = 0;
		g_lis_GV_I[4].nValue = 0;
		
		g_lis_GV_I[0].nValue = 0;

		g_lis_GV_I[23].nValue = 0;
		
		g_lis_GV_I[22].nValue = 0;

		g_lis_GV_I[20].nValue = 0;
		
		g_lis_GV_I[21].nValue = 0;

		g_lis_GV_I[18].nValue = 0;
		g_lis_GV_I[19].nValue = 0;

		g_lis_GV_I[26].nValue = 0;
		g_lis_GV_I[27].nValue = 0;
		g_lis_GV_I[28].nValue = 0;
		g_lis_GV_I[29].nValue = 0;
		g_lis_GV_I[30].nValue = 0;
		g_lis_GV_I[31].nValue = 0;
	}

	/// <summary>
	/// Packs all progress into one string of '#'-terminated records, each a tag, '_', and an
	/// '@'-separated payload. Tag 0 is the int slots, tag 1 the cars, tag 2 the scenes and tag 3
	/// the long slots; Data_Int_set_To reads this format.
	/// </summary>
	public static string Data_Int_set_Get()
	{
		string str = string.Empty;
		int nLoop;

		//ArrayList
		for( nLoop = 0; nLoop < g_lis_GV_I.Count; nLoop++ )
		{
			int save = g_lis_GV_I[nLoop].nValue;
			// Slot 1 holding 500 becomes "0_1@500#".
			str = str + "0_" + nLoop + "@" + save + "#";
		}
		//Cars
		for( nLoop = 0; nLoop < lis_CarData.Count; nLoop++ )
		{
			// Every car field, the last included, is followed by '@', so the payload splits into
			// the index, 24 values and an empty final piece.
			str = str + "1_";
			str = str + nLoop + "@";		      // 0
			str = str + lis_CarData[nLoop].nLock + "@";		      // 1
			str = str + lis_CarData[nLoop].nTrial + "@";      // 2
			str = str + lis_CarData[nLoop].nColor + "@";      	 // 3			
			str = str + lis_CarData[nLoop].nL_Gears + "@";			// 4
			str = str + lis_CarData[nLoop].nL_Engine + "@";			// 5
			str = str + lis_CarData[nLoop].nL_Wheels + "@";			// 6
			str = str + lis_CarData[nLoop].nL_Brake + "@";			// 7
			str = str + lis_CarData[nLoop].nL_Turbo + "@";			// 8
			str = str + lis_CarData[nLoop].nL_Susp + "@";			// 9
			str = str + lis_CarData[nLoop].nB_Gears + "@";			// 10
			str = str + lis_CarData[nLoop].nB_Engine + "@";		        // 11
			str = str + lis_CarData[nLoop].nB_Wheels + "@";		        // 12
			str = str + lis_CarData[nLoop].nB_Brake + "@";			// 13
			str = str + lis_CarData[nLoop].nB_Turbo + "@";	 	        // 14
			str = str + lis_CarData[nLoop].nB_Susp + "@";	   		// 15
			
			str = str + lis_CarData[nLoop].nWD_L_Gun + "@";		        // 16			
			str = str + lis_CarData[nLoop].nWD_L_Launcher + "@";		// 17
			str = str + lis_CarData[nLoop].nWD_L_Mine + "@";		// 18

			str = str + lis_CarData[nLoop].nWD_L_Rocket_AntiM_Ground + "@";  	// 19
			str = str + lis_CarData[nLoop].nWD_L_Rocket_AntiM_Sky + "@";		// 20
			str = str + lis_CarData[nLoop].nWD_L_Rocket_LRKM_Ground + "@";		// 21
			str = str + lis_CarData[nLoop].nWD_L_Rocket_LRKM_Sky + "@";		// 22
			str = str + lis_CarData[nLoop].nWD_L_Rocket_SRKM_Ground + "@";		// 23
			str = str + lis_CarData[nLoop].nWD_L_Rocket_SRKM_Sky + "@";			// 24
			
			str = str + "#";
		}
		
		//Scenes
		for( nLoop = 0; nLoop < lis_SceneData.Count; nLoop++ )
		{
			// Each scene becomes "2_index@rank@lock@trial@score2@score3@#".
			str = str + "2_";
			str = str + nLoop.ToString() + "@";        // 0
			str = str + lis_SceneData[nLoop].nRank.ToString() + "@";        // 1
			str = str + lis_SceneData[nLoop].nLock.ToString() + "@";        // 2
			str = str + lis_SceneData[nLoop].nTrial.ToString() + "@";   // 3
			str = str + lis_SceneData[nLoop].nScore2.ToString() + "@";        // 4
			str = str + lis_SceneData[nLoop].nScore3.ToString() + "@";        // 5
			
			str = str + "#";
		}
		
		
		for( nLoop = 0; nLoop < g_lis_GV_LG.Count; nLoop++ )
		{
			long save = g_lis_GV_LG[nLoop].lValue;
			// Long slot 0 holding 123 becomes "3_0@123#".
			str = str + "3_" + nLoop + "@" + save +"#";
		}

		return str;
	}
	
	public static void Data_Int_set_To(string strIn)
	{
		string	str = "none";
		
		str = strIn;
		
		// Splitting on both '_' and '#' alternates tag and payload: "0_1@500#" gives ["0",
		// "1@500", ""]. Even indices hold tags and odd indices hold payloads. Values can be
		// negative, such as an nColor of -1, because '-' is not a separator.
		string[] valueX = str.Split('_', '#');
		{
			string[] value;
			string value_;
			int n1,n0;			
			int nLoop = 0;
			
			// Stopping at Length - 1 skips the empty piece after the final '#'; with three pieces
			// only the pair at indices 0 and 1 is read.
			for(; nLoop < valueX.Length - 1; nLoop += 2 )
			{
				value_ = valueX[nLoop];			
				n0 = int.Parse(value_);			
				value_ = valueX[nLoop+1];
				value = value_.Split('@');

				// A tag other than 0 to 3 matches no case, so its record is ignored.
				switch (n0)
				{
				case 0:	// ArrayList
				{
					int nSet;
					// The payload "1@500" splits into ["1", "500"], which sets slot 1 to 500; a
					// payload without '@' is skipped.
					if( value.Length > 1 )
					{
						value_ = value[0];
						nSet = int.Parse (value_);
						value_ = value[1];
						n1 = int.Parse(value_);
						
						// A slot index outside the 70 created in Start is ignored.
						if( nSet >= 0 && nSet < g_lis_GV_I.Count )
						{
							g_lis_GV_I[nSet].nValue = n1;
						}
					}
				}	
						break;

				case 1:	
				{
					// A complete car payload has 26 pieces because of the trailing '@', so a
					// length above 24 means all 25 used values are present.
					if( value.Length > 24 )
					{
						value_ = value[0];
						int nIndex = int.Parse (value_);
						
						if( nIndex >= 0 && nIndex < lis_CarData.Count )
						{
							value_ = value[1];
							lis_CarData[nIndex].nLock = int.Parse (value_);
							value_ = value[2];
							lis_CarData[nIndex].nTrial = int.Parse (value_);
							value_ = value[3];						
							lis_CarData[nIndex].nColor = int.Parse (value_);
							value_ = value[4];
							lis_CarData[nIndex].nL_Gears = int.Parse (value_);
							value_ = value[5];
							lis_CarData[nIndex].nL_Engine = int.Parse (value_);
							value_ = value[6];
							lis_CarData[nIndex].nL_Wheels = int.Parse (value_);
							value_ = value[7];
							lis_CarData[nIndex].nL_Brake = int.Parse (value_);
							value_ = value[8];
							lis_CarData[nIndex].nL_Turbo = int.Parse (value_);
							value_ = value[9];
							lis_CarData[nIndex].nL_Susp = int.Parse (value_);
							value_ = value[10];
							lis_CarData[nIndex].nB_Gears = int.Parse (value_);
							value_ = value[11];
							lis_CarData[nIndex].nB_Engine = int.Parse (value_);
							value_ = value[12];
							lis_CarData[nIndex].nB_Wheels = int.Parse (value_);
							value_ = value[13];
							lis_CarData[nIndex].nB_Brake = int.Parse (value_);
							value_ = value[14];
							lis_CarData[nIndex].nB_Turbo = int.Parse (value_);
							value_ = value[15];
							lis_CarData[nIndex].nB_Susp = int.Parse (value_);
							
							value_ = value[16];
							lis_CarData[nIndex].nWD_L_Gun = int.Parse (value_);
							value_ = value[17];
							lis_CarData[nIndex].nWD_L_Launcher = int.Parse (value_);
							value_ = value[18];
							lis_CarData[nIndex].nWD_L_Mine = int.Parse (value_);					
							value_ = value[19];
							lis_CarData[nIndex].nWD_L_Rocket_AntiM_Ground = int.Parse (value_);
							value_ = value[20];
							lis_CarData[nIndex].nWD_L_Rocket_AntiM_Sky = int.Parse (value_);
							value_ = value[21];
							lis_CarData[nIndex].nWD_L_Rocket_LRKM_Ground = int.Parse (value_);
							value_ = value[22];
							lis_CarData[nIndex].nWD_L_Rocket_LRKM_Sky = int.Parse (value_);
							value_ = value[23];
							lis_CarData[nIndex].nWD_L_Rocket_SRKM_Ground = int.Parse (value_);
							value_ = value[24];
							lis_CarData[nIndex].nWD_L_Rocket_SRKM_Sky = int.Parse (value_);
						}
					}
				}
						break;
						
				case 2:	
				{
					// A complete scene payload splits into 7 pieces, which passes this check.
					if( value.Length > 5 )
					{
						value_ = value[0];
						int nIndex = int.Parse (value_);
						
						if( nIndex >= 0 && nIndex < lis_SceneData.Count )
						{
							value_ = value[1];
							lis_SceneData[nIndex].nRank = int.Parse (value_);
							value_ = value[2];
							lis_SceneData[nIndex].nLock = int.Parse (value_);
							value_ = value[3];
							lis_SceneData[nIndex].nTrial = int.Parse (value_);
							value_ = value[4];
							lis_SceneData[nIndex].nScore2 = int.Parse (value_);
							value_ = value[5];
							lis_SceneData[nIndex].nScore3 = int.Parse (value_);
						}
					}
				}
						break;
						
				case 3:	
				{
					if( value.Length > 1 )
					{
						value_ = value[0];
						int nSet = int.Parse (value_);
						value_ = value[1];
						// Long slots are parsed with long.Parse, so values beyond the int range
						// survive the round trip.
						long nLong = long.Parse(value_);
						
						if( nSet >=0 && nSet < g_lis_GV_LG.Count )
						{
							g_lis_GV_LG[nSet].lValue = nLong;
						}
					}
				}
						break;
				}
			}
		}
		
		str = string.Empty;
	}
	
	
	/// <summary>
	/// Restores EnB on every car, scene and car-detail row from the EnB_origin copied at XML load.
	/// Start calls it each time it runs, so in-play changes to EnB last only until the next Start.
	/// </summary>
	void Reset_EnB()
	{
		for( int i=0; i<g_lis_Car.Count ; i++)
		{
			g_lis_Car[i].EnB = g_lis_Car[i].EnB_origin;
		}
		for( int i=0; i<g_lis_Scene.Count ; i++)
		{
			g_lis_Scene[i].EnB = g_lis_Scene[i].EnB_origin;
		}
		for( int i=0; i<g_lis_cardetail.Count ; i++)
		{
			g_lis_cardetail[i].EnB = g_lis_cardetail[i].EnB_origin;
		}
	}

	/// <summary>
	/// nAdvID chooses a store page and nPlatform chooses the store, using the platform codes 0, 2
	/// and 4 noted on g_n_PlatformID. IDs 0 and 3, 1 and 4, and 2 and 5 share a page, and 6, 7 and
	/// 8 each have their own. Any other ID or platform code opens nothing.
	/// </summary>
	public static void OpenGameURL( int nAdvID, int nPlatform )
	{
		if( nAdvID == 0 || nAdvID == 3 )
		{
			switch( nPlatform ) // 0: google play, 2: ios, 4:amazon
			{
			case 0:
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.wellador.wwt2");
				break;
				
			case 2:
				Application.OpenURL ("https://itunes.apple.com/us/app/war-world-tank-2/id982822729?l=zh&ls=1&mt=8");
				break;
				
			case 4:
				Application.OpenURL ("http://www.amazon.com/gp/product/B00VOT1C7Q");
				break;
			}
		}
		else if( nAdvID == 1 || nAdvID == 4 )
		{
			switch( nPlatform )
			{
			case 0:
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.wellador.armoredcarhd");
				break;
				
			case 2:
				Application.OpenURL ("https://itunes.apple.com/us/app/armored-car-hd-racing-game/id857594945?mt=8");
				break;
				
			case 4:
				Application.OpenURL ("http://www.amazon.com/gp/product/B00JIKF6HA");
				break;
			}
		}
		else if( nAdvID == 2 || nAdvID == 5 )
		{
			switch( nPlatform )
			{
			case 0:
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.wellador.aircombatracing");
				break;
				
			case 2:
				Application.OpenURL ("https://itunes.apple.com/us/app/air-combat-racing/id956500947?l=zh&ls=1&mt=8");
				break;
				
			case 4:
				Application.OpenURL ("http://www.amazon.com/gp/product/B00ROZXY2K");
				break;
			}
		}
		else if( nAdvID == 6 )
		{
			switch( nPlatform )
			{
			case 0:
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.wellador.aorrdx");
				break;
				
			case 2:
				Application.OpenURL ("https://itunes.apple.com/us/app/armored-off-road-racing-deluxe/id1039733599?l=zh&ls=1&mt=8");
				break;
				
			case 4:
				Application.OpenURL ("http://www.amazon.com/gp/product/B015449HBE");
				break;
			}
		}
		else if( nAdvID == 7 )
		{
			switch( nPlatform )
			{
			case 0:
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.wellador.wwt2deluxe");
				break;
				
			case 2:
				Application.OpenURL ("https://itunes.apple.com/us/app/war-world-tank-2-deluxe/id1031871193?l=zh&ls=1&mt=8");
				break;
				
			case 4:
				Application.OpenURL ("http://www.amazon.com/gp/product/B0140J3OGI");
				break;
			}
		}
		else if( nAdvID == 8 )
		{
			switch( nPlatform )
			{
			case 0:
				Application.OpenURL ("https://play.google.com/store/apps/details?id=com.wellador.armoredcar2deluxe");
				break;
				
			case 2:
				Application.OpenURL ("https://itunes.apple.com/us/app/armored-car-2-deluxe/id1016286231?l=zh&ls=1&mt=8");
				break;
				
			case 4:
				Application.OpenURL ("http://www.amazon.com/gp/product/B0140I2AWI");
				break;
			}
		}
	}
}
