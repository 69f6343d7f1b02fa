/*
 * Runs the garage menu. Update waits for XML_DB.g_bLoad_Done, then InitG runs once: it loads the
 * language rows, puts their texts and font sizes on the screen's buttons and labels, shows only
 * the selected car, and refreshes the car, scene, part and money displays. The selected car and
 * scene live in XML_DB.g_lis_GV_I[33] and [51], and the money in [0]. The slider and buy handlers
 * change them, then re-run sel_car, Car_Action and the other display methods to redraw. Buying a
 * car or starting a race calls XML_DB.GV_Save first.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using iGUI;
using CodeStage.AntiCheat.ObscuredTypes;


public partial class iGUICode_World : MonoBehaviour
{
	/// <summary>
	/// These fields are named after the screen's elements; [HideInInspector] keeps them public but
	/// out of the Inspector.
	/// </summary>
	[HideInInspector] public iGUIImage image142;
	[HideInInspector] public iGUIImage image143;
	[HideInInspector] public iGUIImage image287;
	[HideInInspector] public iGUIImage image288;
	[HideInInspector] public iGUIImage image177;
	[HideInInspector] public iGUIImage image178;
	[HideInInspector] public iGUIImage image188;
	[HideInInspector] public iGUIImage image195;
	[HideInInspector] public iGUIImage image201;
	[HideInInspector] public iGUIImage image150;
	[HideInInspector] public iGUIImage image151;
	[HideInInspector] public iGUIImage image160;
	[HideInInspector] public iGUIImage image161;
	[HideInInspector] public iGUIImage image162;
	[HideInInspector] public iGUIImage image163;
	[HideInInspector] public iGUIImage image164;
	[HideInInspector] public iGUIImage image165;
	[HideInInspector] public iGUIButton button60;
	[HideInInspector] public iGUIButton button71;
	[HideInInspector] public iGUIButton button83;
	[HideInInspector] public iGUIButton button143;
	[HideInInspector] public iGUIButton button101;
	[HideInInspector] public iGUIButton button102;
	[HideInInspector] public iGUIButton button103;
	[HideInInspector] public iGUILabel label101;
	[HideInInspector] public iGUILabel label102;
	[HideInInspector] public iGUILabel label103;
	[HideInInspector] public iGUILabel label104;
	[HideInInspector] public iGUILabel label105;
	[HideInInspector] public iGUILabel label106;
	[HideInInspector] public iGUILabel label107;
	[HideInInspector] public iGUILabel label108;
	[HideInInspector] public iGUILabel label109;
	[HideInInspector] public iGUILabel label115;
	[HideInInspector] public iGUILabel label116;
	[HideInInspector] public iGUILabel label117;
	[HideInInspector] public iGUILabel label126;
	[HideInInspector] public iGUILabel label128;
	[HideInInspector] public iGUILabel label131;
	[HideInInspector] public iGUILabel label132;
	[HideInInspector] public iGUILabel label133;
	[HideInInspector] public iGUILabel label134;
	[HideInInspector] public iGUILabel label135;
	[HideInInspector] public iGUILabel label136;
	[HideInInspector] public iGUILabel label226;
	[HideInInspector] public iGUIIntHorizontalSlider intHorizontalSlider2;
	[HideInInspector] public iGUIScrollView scrollView3;
	[HideInInspector] public iGUIContainer container11;
	[HideInInspector] public iGUIContainer container15;
	[HideInInspector] public iGUIContainer container19;
	[HideInInspector] public iGUIContainer container21;
	[HideInInspector] public iGUIContainer container24;
	[HideInInspector] public iGUIContainer container26;
	[HideInInspector] public iGUIContainer container29;
	[HideInInspector] public iGUIContainer container33;
	[HideInInspector] public static iGUIRoot root1;

	public AudioSource bgmMusic;
	// The menu camera's orbit; Cam_Activity stops it while a touch is on the colour list.
	public cam_world g_RTSCam;

	/// <summary>
	/// Add_LabBtn_To_Bank fills these with the elements whose text and font size come from the
	/// language rows.
	/// </summary>
	List<iGUILabel> g_lis_igui_lbl;
	List<iGUIButton> g_lis_igui_btn;
	// Colour swatches by colour level (car_detail rows with nT 0) and part labels by part type 1..6.
	List<iGUIImage> g_lis_igui_Color;
	List<iGUILabel> g_lis_igui_Part;
	/// <summary>
	/// This is the language table's prefix: with g_str_Lang "BIG5", the rows come from
	/// xml/Language_world_BIG5.
	/// </summary>
	string g_lang_table_name = "Language_world_";

	List<clsLang>	g_lis_Lang;
	/// <summary>
	/// InitG sets this false on its first run, so the set-up happens only once.
	/// </summary>
	bool g_bReqInit = true;

	bool g_bReqGameInit = true;
	bool g_b_DailyRewardFirstTime = true;
	bool g_b_Hide_Ranking = false;
	bool g_bCheck_FBNew = true;
	int g_nCheck_Run = 0;
	// 1..3: the container the ranking prompt returns to, 4: banner reward, 5: story post.
	int g_n_Rank_Input_Type = 0;

	bool g_b_Adv_Click_Down = false;
	bool g_b_Adv_Click_Done = false;
	bool g_b_ADV_Trigger = false;
	bool g_b_InterAdvDone = false;
	// 1: coin reward, 2: car unlock, 3: scene unlock, 5: car part unlock.
	int g_n_InterAdType = 0;
	int g_n_InterAdv_Stage = 0;
	int g_n_ForceClose = 0;
	int g_n_Gift_UploadReq = 0;
	int g_n_Car_Detail_Sel = 0;
	// The status the game-init post answers with; "upgrade" when a newer version is out.
	string g_str_Version_Status = string.Empty;
	// This build's version, sent with the device id report.
	string g_str_App_Version = "1.0";


	/// <summary>
	/// Takes the hide-ranking flag from XML_DB as soon as the screen wakes.
	/// </summary>
	void Awake ()
	{
		g_b_Hide_Ranking = XML_DB.g_b_Hide_Ranking;
	}

	void Start ()
	{
		// Unity runs Start before the first Update, so this list exists by the time InitG's
		// SQL_2_LANG clears and fills it.
		g_lis_Lang = new List<clsLang>();
	}

	void InitG ()
	{
		// This runs once, on the first frame after XML_DB reports loading done.
		if(g_bReqInit)
		{
			g_bReqInit = false;

			// Background music plays, looping, only when GV_I[14] is 1.
			if(XML_DB.g_lis_GV_I[14].nValue == 1){
				bgmMusic.Play();
				bgmMusic.loop = true;
			}

			// The language rows must be loaded before the two Update_Direct calls, which read
			// g_lis_Lang.
			SQL_2_LANG();

			g_lis_igui_lbl = new List<iGUILabel>();
			g_lis_igui_btn = new List<iGUIButton>();
			Add_LabBtn_To_Bank();

			Update_Direct_Button_Change();
			Update_Direct_Label_Change();

			// Only the selected car is shown; the arrows at either end are off.
			int nCar = XML_DB.g_lis_GV_I[33].nValue;
			for(int i = 0; i < XML_DB.lis_CarData.Count; i++)
			{
				Show_Car(XML_DB.g_lis_BaseValue_S[78].sValue+i, i == nCar);
			}
			// The slider counts from 1: car 2 is value 3, and intHorizontalSlider2_ValueChange
			// subtracts the 1 again.
			intHorizontalSlider2.setValueSilent(nCar+1);
			Car_Sel_Arrows(nCar);

			// Swatch n stands for colour level n; SetImage_Color is called once the list is full.
			g_lis_igui_Color = new List<iGUIImage>();
			g_lis_igui_Color.Add(image160);
			g_lis_igui_Color.Add(image161);
			g_lis_igui_Color.Add(image162);
			g_lis_igui_Color.Add(image163);
			g_lis_igui_Color.Add(image164);
			g_lis_igui_Color.Add(image165);
			SetImage_Color();

			// Part label n-1 shows part type n. CarDetail_Display_FULL needs this list, so it must
			// be built before that call.
			g_lis_igui_Part = new List<iGUILabel>();
			g_lis_igui_Part.Add(label131);
			g_lis_igui_Part.Add(label132);
			g_lis_igui_Part.Add(label133);
			g_lis_igui_Part.Add(label134);
			g_lis_igui_Part.Add(label135);
			g_lis_igui_Part.Add(label136);

			// sel_car runs first, so the owner data and figures match the selected car. Then come
			// the lock (80) and buy (81) parts for the car and the scene, the part labels, the
			// skin and the money.
			sel_car();
			Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
			Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
			Scene_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
			Scene_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
			CarDetail_Display_FULL();
			Car_Skin_Init();
			Update_Label_moeny_now();
		}
	}

	void Update ()
	{
		// Nothing on this screen runs until XML_DB has loaded; after the first pass, InitG returns
		// at once.
		if(!XML_DB.g_bLoad_Done) return;

		InitG();

		check_Daily_Time_Start();
		Check_UDID();
		Check_Admob_Click();
		Check_FB_Input_After_Battle();
		Cam_Activity();
	}

	public void image287_Click(iGUIImage caller)
	{
		Car_Sel_Prev();
	}

	public void image288_Click(iGUIImage caller)
	{
		Car_Sel_Next();
	}

	/// <summary>
	/// The slider shows car value-1 as the arrows do.
	/// </summary>
	public void intHorizontalSlider2_ValueChange(iGUIIntHorizontalSlider caller)
	{
		// Hides the previous car by its tag, stores the 0-based index (value 3 becomes car 2) and
		// shows the new car. The scene is unchanged, so Scene_Action is not re-run.
		Show_Car(XML_DB.g_lis_BaseValue_S[78].sValue+XML_DB.g_lis_GV_I[33].nValue, false);
		XML_DB.g_lis_GV_I[33].nValue = caller.value-1;
		Show_Car(XML_DB.g_lis_BaseValue_S[78].sValue+XML_DB.g_lis_GV_I[33].nValue, true);
		Car_Sel_Arrows(XML_DB.g_lis_GV_I[33].nValue);

		sel_car();
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
		CarDetail_Display_FULL();
		Car_Skin_Init();
	}

	// The arrows at either end of the car list are off.
	void Car_Sel_Arrows(int nCar)
	{
		image142.setEnabled(nCar > 0);
		image287.setEnabled(nCar > 0);
		image143.setEnabled(nCar < XML_DB.lis_CarData.Count-1);
		image288.setEnabled(nCar < XML_DB.lis_CarData.Count-1);
	}

	// OK of the message box: it closes and the menu can be pressed again.
	public void button60_ClickUp(iGUIButton caller)
	{
		XML_DB.SndEffect_Play(0);
		container24.setEnabled(false);
		// Lets the menu containers take presses again.
		Set_All_Container_Passive(false);
	}

	/// <summary>
	/// Starts the race at GV_I[51] with the selected car, when both are unlocked.
	/// </summary>
	public void button103_ClickUp(iGUIButton caller)
	{
		XML_DB.SndEffect_Play(0);
		int nScene = XML_DB.g_lis_GV_I[51].nValue;
		// A locked scene or a locked car stops the start, with no message.
		if(XML_DB.lis_SceneData[nScene].nLock == 1 || XML_DB.lis_CarData[XML_DB.g_lis_GV_I[33].nValue].nLock == 1)
		{
			return;
		}
		// The state is saved before the level changes; strLoadScene names the scene to load, such
		// as Race1 or Race2.
		XML_DB.GV_Save();
		Application.LoadLevel(XML_DB.g_lis_Scene[nScene].strLoadScene);
	}

	/// <summary>
	/// Buys the car at GV_I[33] under the rule that makes button101 pressable (see Car_Action).
	/// </summary>
	public void button101_ClickUp(iGUIButton caller)
	{
		XML_DB.SndEffect_Play(0);
		int nCar = XML_DB.g_lis_GV_I[33].nValue;
		// This is the same test that makes button101 passive in Car_Action. Money equal to the
		// price is enough: 300 buys a car priced 300 and leaves 0.
		if(XML_DB.g_lis_Car[nCar].EnB != 0 || XML_DB.g_lis_GV_I[0].nValue < XML_DB.g_lis_Car[nCar].Price)
		{
			return;
		}
		XML_DB.g_lis_GV_I[0].nValue -= XML_DB.g_lis_Car[nCar].Price;
		XML_DB.lis_CarData[nCar].nLock = 0;
		XML_DB.GV_Save();

		// nLock is now 0, so sel_car hides the price label and Car_Action hides the lock image and
		// the buy button.
		sel_car();
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
		Update_Label_moeny_now();
	}

	/// <summary>
	/// The save's device id against this device's: a save with none takes this device's.
	/// </summary>
	void Check_Device_UDID()
	{
		string strFileUDID = XML_DB.g_strUDID;
		// The save's id is read before it is replaced, so XML_DB.g_strUDID always ends up as this
		// device's id.
		XML_DB.g_strUDID = SystemInfo.deviceUniqueIdentifier;
		if(strFileUDID == string.Empty)
		{
			XML_DB.GV_Save();
			return;
		}
		Check_Valid_File_UDID_2_Device_UDID(strFileUDID, SystemInfo.deviceUniqueIdentifier, g_str_App_Version);
	}

	/// <summary>
	/// Shows the car at GV_I[33]: its name in the chosen language, its figures, and its price while
	/// it is locked. The owner's car follows the selection, with its part levels and colour.
	/// </summary>
	void sel_car()
	{
		int nCar = XML_DB.g_lis_GV_I[33].nValue;
		XML_DB.clsCars car = XML_DB.g_lis_Car[nCar];

		// BIG5 and GB pick those names; any other language shows the English name.
		if(XML_DB.g_str_Lang == "BIG5")
		{
			label101.label.text = car.nam_big5;
		}
		else if(XML_DB.g_str_Lang == "GB")
		{
			label101.label.text = car.nam_gb;
		}
		else
		{
			label101.label.text = car.nam_eng;
		}
		label102.label.text = car.Speed.ToString();
		label103.label.text = car.Acc.ToString();
		label104.label.text = car.Control.ToString();
		label105.label.text = car.nArmor.ToString();
		label106.label.text = car.Price.ToString();
		// The price is shown only while the car is locked.
		label106.setEnabled(XML_DB.lis_CarData[nCar].nLock == 1);

		// Owner 0 follows the selection: the car index, the colour after Get_Car_Color's table
		// fallback, and the six part levels.
		XML_DB.clsOwnerData od = XML_DB.g_lis_Owner[0];
		od.nCarSel = nCar;
		od.nColor = Get_Car_Color(nCar);
		od.nL_Engine = XML_DB.lis_CarData[nCar].nL_Engine;
		od.nL_Turbo = XML_DB.lis_CarData[nCar].nL_Turbo;
		od.nL_Gears = XML_DB.lis_CarData[nCar].nL_Gears;
		od.nL_Wheels = XML_DB.lis_CarData[nCar].nL_Wheels;
		od.nL_Brake = XML_DB.lis_CarData[nCar].nL_Brake;
		od.nL_Susp = XML_DB.lis_CarData[nCar].nL_Susp;
	}

	/// <summary>
	/// Refreshes (base string 79) one part of the selected car's state: 80 the lock; 81 the buy
	/// button, there while locked, pressable once affordable and no advert is still needed (EnB 1
	/// until an advert opens the car for this visit).
	/// </summary>
	void Car_Action(string _strAct, string _strPart)
	{
		// Only the action given by base string 79 is handled; a part other than base strings 80
		// and 81 changes nothing.
		if(_strAct != XML_DB.g_lis_BaseValue_S[79].sValue)
		{
			return;
		}
		int nCar = XML_DB.g_lis_GV_I[33].nValue;
		bool bLock = XML_DB.lis_CarData[nCar].nLock == 1;

		if(_strPart == XML_DB.g_lis_BaseValue_S[80].sValue)
		{
			image150.setEnabled(bLock);
		}
		else if(_strPart == XML_DB.g_lis_BaseValue_S[81].sValue)
		{
			button101.setEnabled(bLock);
			// The button stays passive while EnB is not 0 or the money is below the price; for
			// example, money 299 against a price of 300 keeps it passive.
			button101.passive = XML_DB.g_lis_Car[nCar].EnB != 0 || XML_DB.g_lis_GV_I[0].nValue < XML_DB.g_lis_Car[nCar].Price;
		}
	}

	/// <summary>
	/// As Car_Action, for the scene at GV_I[51]; the buy part also shows the scene's price.
	/// </summary>
	void Scene_Action(string _strAct, string _strPart)
	{
		if(_strAct != XML_DB.g_lis_BaseValue_S[79].sValue)
		{
			return;
		}
		int nScene = XML_DB.g_lis_GV_I[51].nValue;
		bool bLock = XML_DB.lis_SceneData[nScene].nLock == 1;

		if(_strPart == XML_DB.g_lis_BaseValue_S[80].sValue)
		{
			image151.setEnabled(bLock);
		}
		else if(_strPart == XML_DB.g_lis_BaseValue_S[81].sValue)
		{
			label109.label.text = XML_DB.g_lis_Scene[nScene].Price.ToString();
			label109.setEnabled(bLock);
			button102.setEnabled(bLock);
			button102.passive = XML_DB.g_lis_Scene[nScene].EnB != 0 || XML_DB.g_lis_GV_I[0].nValue < XML_DB.g_lis_Scene[nScene].Price;
		}
	}

	int Get_Car_Part_Level(int _nCar, int _nT)
	{
		XML_DB.clsCarData CarData = XML_DB.lis_CarData[_nCar];
		// Types 1 to 5 are named cases; 6 and any other value fall through to the suspension
		// level.
		switch(_nT)
		{
		case 1: return CarData.nL_Engine;
		case 2: return CarData.nL_Turbo;
		case 3: return CarData.nL_Gears;
		case 4: return CarData.nL_Wheels;
		case 5: return CarData.nL_Brake;
		}
		return CarData.nL_Susp;
	}

	/// <summary>
	/// Every part label shows the car's level; the part row of the next level adds its price.
	/// </summary>
	void CarDetail_Display_FULL()
	{
		int nCar = XML_DB.g_lis_GV_I[33].nValue;
		// Plain levels are written first, then each car_detail row may replace its type's label.
		// Later rows in the table win, so the row order decides the text when one part has several
		// rows.
		for(int i = 0; i < g_lis_igui_Part.Count; i++)
		{
			g_lis_igui_Part[i].label.text = Get_Car_Part_Level(nCar, i+1).ToString();
		}
		for(int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
		{
			CarDetail_Display_Update(i);
		}
	}

	void CarDetail_Display_Update(int _nSel)
	{
		XML_DB.clsCarDetail detail = XML_DB.g_lis_cardetail[_nSel];
		int nT = detail.nT;
		// Rows with nT 0 are colours and are skipped, as are types beyond the part labels.
		if(nT < 1 || nT > g_lis_igui_Part.Count)
		{
			return;
		}
		int nLv = Get_Car_Part_Level(XML_DB.g_lis_GV_I[33].nValue, nT);
		if(detail.nLv == nLv)
		{
			g_lis_igui_Part[nT-1].label.text = nLv.ToString();
		}
		else if(detail.nLv == nLv+1)
		{
			// A row for the next level appends its price after two spaces: an engine at level 2
			// and a level 3 row priced 500 give "2  500".
			g_lis_igui_Part[nT-1].label.text = nLv + "  " + detail.nP;
		}
	}

	/// <summary>
	/// Gives the part row's level to the selected car, as the advert for that part rewards.
	/// </summary>
	void CarDetail_Enable(int _nSel)
	{
		XML_DB.clsCarDetail detail = XML_DB.g_lis_cardetail[_nSel];
		XML_DB.clsCarData CarData = XML_DB.lis_CarData[XML_DB.g_lis_GV_I[33].nValue];
		// Both the level and its selection take the row's level. A type outside 1..6 changes
		// nothing, but the save still runs.
		switch((int)detail.nT)
		{
		case 1: CarData.nL_Engine = detail.nLv; CarData.nSel_Engine = detail.nLv; break;
		case 2: CarData.nL_Turbo = detail.nLv; CarData.nSel_Turbo = detail.nLv; break;
		case 3: CarData.nL_Gears = detail.nLv; CarData.nSel_Gears = detail.nLv; break;
		case 4: CarData.nL_Wheels = detail.nLv; CarData.nSel_Wheels = detail.nLv; break;
		case 5: CarData.nL_Brake = detail.nLv; CarData.nSel_Brake = detail.nLv; break;
		case 6: CarData.nL_Susp = detail.nLv; CarData.nSel_Susp = detail.nLv; break;
		}
		XML_DB.GV_Save();
	}

	/// <summary>
	/// Puts the chosen colour's skin on every part of the shown car; a car with no colour chosen
	/// (-1) wears its table colour.
	/// </summary>
	void Car_Skin_Init()
	{
		int nCar = XML_DB.g_lis_GV_I[33].nValue;
		int nColor = Get_Car_Color(nCar);
		// The car object is found by the tag BuildGarage gave it, base string 78 plus the car
		// index. Every carSkin under it, body and turret, gets the car's CarID and colour.
		GameObject Car_GO = GameObject.FindWithTag(XML_DB.g_lis_BaseValue_S[78].sValue+nCar);
		carSkin[] skins = Car_GO.GetComponentsInChildren<carSkin>();
		foreach(carSkin skin in skins)
		{
			skin.Skin_Change(XML_DB.g_lis_Car[nCar].CarID, nColor);
		}
	}

	int Get_Car_Color(int _nCar)
	{
		int nColor = XML_DB.lis_CarData[_nCar].nColor;
		// Any negative stored colour, such as -1, falls back to the table colour.
		if(nColor < 0)
		{
			nColor = XML_DB.g_lis_Car[_nCar].nColor;
		}
		return nColor;
	}

	/// <summary>
	/// Action 0 refreshes the colour swatches: one the money cannot pay for is passive, except the
	/// car's own colour.
	/// </summary>
	void Car_Color_Action(int _nAct)
	{
		if(_nAct != 0)
		{
			return;
		}
		int nCar = XML_DB.g_lis_GV_I[33].nValue;
		for(int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
		{
			if(XML_DB.g_lis_cardetail[i].nT == 0)
			{
				int nAt = XML_DB.g_lis_cardetail[i].nLv;
				// The row's level is the swatch index; levels outside the six swatches are
				// ignored.
				if(nAt>=0 && nAt<g_lis_igui_Color.Count)
				{
					// The stored colour is compared as it is, without Get_Car_Color's fallback.
					// With money 100, a swatch priced 150 is passive unless it is the car's own
					// colour.
					g_lis_igui_Color[nAt].passive = nAt != XML_DB.lis_CarData[nCar].nColor && XML_DB.g_lis_GV_I[0].nValue < XML_DB.g_lis_cardetail[i].nP;
				}
			}
		}
	}

	void Set_All_Container_Passive(bool _bPassive)
	{
		// container19, container24 and container26 are left as they are, so the message box and
		// its OK button stay pressable.
		container11.passive = _bPassive;
		container15.passive = _bPassive;
		container21.passive = _bPassive;
		container29.passive = _bPassive;
		container33.passive = _bPassive;
	}

	void Update_Label_moeny_now()
	{
		// label107 shows GV_I[0], the amount that purchases are checked against; label108 shows
		// GV_I[2].
		label107.label.text = XML_DB.g_lis_GV_I[0].nValue.ToString();
		label108.label.text = XML_DB.g_lis_GV_I[2].nValue.ToString();
	}

	void Update_Rank_Input_UI()
	{
		// The prompt text is the label117 row whose SEQ equals g_n_Rank_Input_Type, or "none" when
		// no row matches.
		label117.label.text = XML_Get_ITEM_Text("label117", g_n_Rank_Input_Type);
	}

	void DataReset()
	{
		// After XML_DB resets, the money, the car, the car's state and the part labels are
		// redrawn; the scene state and the car skin are not.
		XML_DB.DataReset();
		Update_Label_moeny_now();
		sel_car();
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
		CarDetail_Display_FULL();
	}

	IEnumerator Post_GameInit()
	{
		// The id and the device model are escaped for the query, while the platform id goes in as
		// it is; the address is base string 82.
		string strQuery = "?udid=" + Uri.EscapeDataString((string)XML_DB.g_strUDID) +
			"&device=" + Uri.EscapeDataString(SystemInfo.deviceModel) +
			"&platform=" + XML_DB.g_n_PlatformID;
		WWW www = new WWW(XML_DB.g_lis_BaseValue_S[82].sValue + strQuery);
		yield return www;

		// The coroutine resumes when the request ends, and only a reply without an error replaces
		// g_str_Version_Status.
		if(www.error == null)
		{
			g_str_Version_Status = www.text;
		}
		print("game init " + g_str_Version_Status);
	}

	IEnumerator Post_DeviceFileUDID(string _strFileUDID, string _strDeviceUDID, string _appVersion)
	{
		string strQuery = "?file_udid=" + Uri.EscapeDataString(_strFileUDID) +
			"&device_udid=" + Uri.EscapeDataString(_strDeviceUDID) +
			"&version=" + Uri.EscapeDataString(_appVersion);
		WWW www = new WWW(XML_DB.g_lis_BaseValue_S[82].sValue + strQuery);
		yield return www;

		print("device udid " + www.error);
	}

	void SQL_2_LANG()
	{
		// The list is cleared first, so a second load does not duplicate rows.
		g_lis_Lang.Clear();

		TextAsset asset = (TextAsset)Resources.Load("xml/"+ g_lang_table_name + XML_DB.g_str_Lang, typeof(TextAsset));
		string strValue = asset.ToString();
		XMLInStream input = new XMLInStream(strValue);
		// One handler reads both BTN and LBL rows into the same list, BTN rows first.
		Action<XMLInStream> onRow = entryStream =>
		{
			string name;
			int seq;
			string var;
			float dfs;
			string text;

			entryStream.Attribute("Name", out name)
						.Attribute("Var", out var)
						.Attribute("SEQ", out seq)
						.Attribute("DFS", out dfs)
						.Attribute("TEXT", out text);

			clsLang aLang = new clsLang();
			aLang.Name 	= name;
			aLang.SEQ 	= seq;
			aLang.VAR 	= var;
			aLang.fDFS 	= dfs;
			// A '~' in the table text marks a line break.
			aLang.sTEXT = XML_TO_STRING_ADD_LineBreak(text);
			g_lis_Lang.Add(aLang);
		};
		input.List("BTN", onRow);
		input.List("LBL", onRow);
	}

	string XML_TO_STRING_ADD_LineBreak(string strSource)
	{
		string str_R;
		// For example, "A~B" becomes "A\nB", and text without '~' comes back unchanged.
		string[] strArry = strSource.Split('~');
		str_R = strArry[0];

		for(int i=1; i<strArry.Length; ++i)
		{
			str_R = str_R + "\n" + strArry[i];
		}

		return str_R;
	}

	string XML_Get_ITEM_Text(string strName, int nSeq)
	{
		string returnString = "none";
		for(int i=0; i < g_lis_Lang.Count; i++)
		{
			// The first row that matches both the name and the SEQ wins.
			if(g_lis_Lang[i].Name == strName && g_lis_Lang[i].SEQ == nSeq)	return g_lis_Lang[i].sTEXT;
		}
		return returnString;
	}

	public class clsLang
	{
		public string Name;
		public int    SEQ;
		public string VAR;
		public float  fDFS;
		public string sTEXT;
	}

	private void Add_LabBtn_To_Bank()
	{
		// Only these elements get language texts; the car figures, part labels and money labels
		// are set in code.
		g_lis_igui_lbl.Add(label115);
		g_lis_igui_lbl.Add(label116);
		g_lis_igui_lbl.Add(label117);
		g_lis_igui_lbl.Add(label126);
		g_lis_igui_lbl.Add(label128);
		g_lis_igui_lbl.Add(label226);
		g_lis_igui_btn.Add(button60);
		g_lis_igui_btn.Add(button71);
		g_lis_igui_btn.Add(button83);
		g_lis_igui_btn.Add(button101);
		g_lis_igui_btn.Add(button102);
		g_lis_igui_btn.Add(button103);
		g_lis_igui_btn.Add(button143);
	}

	private void Update_Direct_Button_Change()
	{
		int i, j;
		float fWideRatio = (float)Screen.width/(float)Screen.height;
		// The ratio is 1 on a 16:9 screen and about 0.75 on a 4:3 screen, so font sizes shrink on
		// narrower screens.
		fWideRatio /= 1.777f;
		for(j=0; j < g_lis_igui_btn.Count; j++)
		{
			// Unity's object test skips an element that is missing or destroyed.
			if(g_lis_igui_btn[j])
			{
				for(i=0; i < g_lis_Lang.Count; i++)
				{
					// Only SEQ 0 rows count. A row named after the button sets its text and size,
					// a row whose Var names it sets only the size, and later rows override earlier
					// ones.
					if(g_lis_Lang[i].Name == g_lis_igui_btn[j].variableName  && g_lis_Lang[i].SEQ == 0)
					{
						g_lis_igui_btn[j].label.text = g_lis_Lang[i].sTEXT;
						g_lis_igui_btn[j].setDynamicFontSize(g_lis_Lang[i].fDFS * fWideRatio);
					}

					if(g_lis_Lang[i].VAR == g_lis_igui_btn[j].variableName  && g_lis_Lang[i].SEQ == 0)
					{
						g_lis_igui_btn[j].setDynamicFontSize(g_lis_Lang[i].fDFS * fWideRatio);
					}
				}
			}
		}
	}

	private void Update_Direct_Label_Change()
	{
		int i, j;
		float fWideRatio = (float)Screen.width/(float)Screen.height;
		fWideRatio /= 1.777f;
		for(j=0; j < g_lis_igui_lbl.Count; j++)
		{
			if(g_lis_igui_lbl[j])
			{
				for(i=0; i < g_lis_Lang.Count; i++)
				{
					if(g_lis_Lang[i].Name == g_lis_igui_lbl[j].variableName  && g_lis_Lang[i].SEQ == 0)
					{
						g_lis_igui_lbl[j].label.text = g_lis_Lang[i].sTEXT;
						g_lis_igui_lbl[j].setDynamicFontSize(g_lis_Lang[i].fDFS * fWideRatio);
					}
					if(g_lis_Lang[i].VAR == g_lis_igui_lbl[j].variableName  && g_lis_Lang[i].SEQ == 0)
					{
						g_lis_igui_lbl[j].setDynamicFontSize(g_lis_Lang[i].fDFS * fWideRatio);
					}
				}
			}
		}
	}
}
