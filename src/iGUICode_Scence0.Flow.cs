using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using iGUI;
using ngn;

// The race screen's elements, state and race flow.
public partial class iGUICode_Scence0 : MonoBehaviour {
	[HideInInspector] public iGUIImage image6;		// forward
	[HideInInspector] public iGUIImage image7;		// reverse
	[HideInInspector] public iGUIImage image8;		// brake pad
	[HideInInspector] public iGUIImage image10;		// zeus missile
	[HideInInspector] public iGUIImage image22;		// air missile
	[HideInInspector] public iGUIImage image23;		// front view
	[HideInInspector] public iGUIImage image24;		// auto run
	[HideInInspector] public iGUIImage image29;		// steering wheel, anti slip out
	[HideInInspector] public iGUIImage image32;		// control type
	[HideInInspector] public iGUIImage image33;		// captured screen
	[HideInInspector] public iGUIImage image34;		// profile picture
	[HideInInspector] public iGUIImage image43;		// shield
	[HideInInspector] public iGUIImage image44;		// rear view
	[HideInInspector] public iGUIImage image55;		// speed up
	[HideInInspector] public iGUIImage image56;		// gun
	[HideInInspector] public iGUIImage image57;		// missile
	[HideInInspector] public iGUIImage image58;		// mine
	[HideInInspector] public iGUIImage image96;		// touch pad
	[HideInInspector] public iGUIImage image97;		// touch pad knob
	[HideInInspector] public iGUIButton button3;	// result: quit
	[HideInInspector] public iGUIButton button4;	// result: retry
	[HideInInspector] public iGUIButton button5;	// result: next
	[HideInInspector] public iGUIButton button6;	// pause: resume
	[HideInInspector] public iGUIButton button10;
	[HideInInspector] public iGUIButton button11;
	[HideInInspector] public iGUIButton button12;
	[HideInInspector] public iGUIButton button13;
	[HideInInspector] public iGUIButton button14;	// pause: restart
	[HideInInspector] public iGUIButton button15;	// pause: quit
	[HideInInspector] public iGUIButton button16;	// share the screen
	[HideInInspector] public iGUIButton button18;	// profile picture
	[HideInInspector] public iGUILabel label1;		// lap
	[HideInInspector] public iGUILabel label2;		// race time
	[HideInInspector] public iGUILabel label3;		// result: rank and time
	[HideInInspector] public iGUILabel label23;
	[HideInInspector] public iGUIContainer container1;	// result menu
	[HideInInspector] public iGUIContainer container3;	// pause menu

	public AudioSource bgmMusic;
	public GameObject[] gobjs_Car;				// the race's cars, the player's among them
	public float g_f_Accel_Sensitive = 2.0f;
	public int g_n_SB_Capture = 0;

	RCar2 g_scpt_PlayerAI;

	List<clsLang> g_lis_Lang;
	List<iGUIButton> g_lis_igui_btn;
	List<iGUILabel> g_lis_igui_lbl;

	Vector2 g_v2_DeltaTouch = Vector2.zero;
	Texture2D g_tex_Profile;
	Texture2D g_tex_Capture;

	bool g_b_button10_lock = false;
	bool g_b_button12_lock = false;
	bool g_b_button13_lock = false;
	bool g_b_ShieldUp_lock = false;
	bool g_b_AutoRun_lock = false;
	bool g_b_ControlType_lock = false;
	bool g_b_Image10_Block = false;
	bool g_b_Image22_Block = false;
	bool g_b_Image23_Block = false;
	bool g_b_Image44_Block = false;
	bool g_b_TouchPad_Touched = false;
	bool g_b_DrivingTypeSelAllow = true;

	int g_nPopUpMenuStage = 0;		// 1 = pause menu open
	int g_nAntiSlipOut = 0;
	int g_nRaceStage = 0;			// 0 = set up, 1 = racing, 2 = result

	int g_n_Facebook_Stage = 0;		// 1 = a capture waits to be shared
	int g_n_Start_Screen_Capture = 0;
	int g_nFB_Share_Status = 0;
	int g_n_Facebook_logon_status = 0;
	int g_n_Show_FB_Profile_Pic = 0;

	bool g_bReq_Quit = false;
	bool g_bReqInit = true;

	void Start ()
	{
		g_lis_Lang = new List<clsLang>();
	}

	void InitG ()
	{
		if (g_bReqInit)
		{
			g_bReqInit = false;

			if (XML_DB.g_lis_GV_I[14].nValue == 1)
			{
				bgmMusic.Play();
				bgmMusic.loop = true;
			}

			XML_LOAD_Lang_all();

			g_lis_igui_btn = new List<iGUIButton>();
			g_lis_igui_lbl = new List<iGUILabel>();
			Add_LabBtn_To_Bank();

			Update_Direct_Button_Change();
			Update_Direct_Label_Change();

			container1.setEnabled(false);
			container3.setEnabled(false);
			image33.setEnabled(false);
			image34.setEnabled(false);
			label23.setEnabled(false);

			g_nAntiSlipOut = XML_DB.g_lis_GV_I[34].nValue;
			AntiSlipOut_Update();

			if (XML_DB.g_lis_GV_I[12].nValue == 1)
			{
				image32.image = Resources.Load("control/ctrl_accel") as Texture;
			}
			else
			{
				image32.image = Resources.Load("control/ctrl_touch") as Texture;
			}

			Race_Setup();
			if (g_scpt_PlayerAI.g_b_PlayerAutoRun)
			{
				image24.image = Resources.Load("game/btn_auto_on") as Texture;
			}
			else
			{
				image24.image = Resources.Load("game/btn_auto_off") as Texture;
			}
			Race_Start();
		}
	}

	void Update ()
	{
		if (!XML_DB.g_bLoad_Done || !gDat_Battle.g_bLoad_Done)
			return;

		InitG();

		if (g_bReq_Quit)
			return;

		// The phone's back key opens the pause menu and stops the time.
		if (Input.GetKeyDown(KeyCode.Escape) && g_nPopUpMenuStage == 0 && g_nRaceStage == 1)
		{
			g_nPopUpMenuStage = 1;
			container3.setEnabled(true);
			Time.timeScale = 0.0f;
		}

		if (g_nRaceStage == 1 && g_nPopUpMenuStage == 0)
		{
			AndroidControlling_T2();
			Race_Update();
		}

		if (g_n_Start_Screen_Capture == 1)
		{
			g_n_Start_Screen_Capture = 0;
			StartCoroutine(Screen_Capture());
		}
	}

	private void Add_LabBtn_To_Bank()
	{
		g_lis_igui_btn.Add(button3);
		g_lis_igui_btn.Add(button4);
		g_lis_igui_btn.Add(button5);
		g_lis_igui_btn.Add(button6);
		g_lis_igui_btn.Add(button10);
		g_lis_igui_btn.Add(button11);
		g_lis_igui_btn.Add(button12);
		g_lis_igui_btn.Add(button13);
		g_lis_igui_btn.Add(button14);
		g_lis_igui_btn.Add(button15);
		g_lis_igui_btn.Add(button16);
		g_lis_igui_btn.Add(button18);
		g_lis_igui_lbl.Add(label1);
		g_lis_igui_lbl.Add(label2);
		g_lis_igui_lbl.Add(label3);
		g_lis_igui_lbl.Add(label23);
	}

	#region Race flow
	/// <summary>
	/// Sets every car up for this scene: the player's from the owner record, the opponents in
	/// order from the scene's NPC_Car and Car_LineID lists ('_' separated), then lists them as
	/// targets and points the camera at the player.
	/// </summary>
	void Race_Setup()
	{
		XML_DB.clsScene scene = XML_DB.g_lis_Scene[gDat_Battle.g_s_nSceneID];
		string[] strNPC = scene.NPC_Car.Split('_');
		string[] strLine = scene.Car_LineID.Split('_');
		int nNPC = 0;

		for (int i = 0; i < gobjs_Car.Length; i++)
		{
			RCar2 rc = gobjs_Car[i].GetComponent<RCar2>();
			CarAI_CKIT ck = gobjs_Car[i].GetComponent<CarAI_CKIT>();
			JetAI jet = gobjs_Car[i].GetComponent<JetAI>();

			if (rc && rc.g_bPlayerControl)
			{
				g_scpt_PlayerAI = rc;
				Set_Player_Car(rc);
			}
			else
			{
				int nCar = int.Parse(strNPC[nNPC]);
				float fLine = float.Parse(strLine[nNPC]);
				nNPC++;
				if (rc)
				{
					rc.g_n_Car_Sel = nCar;
					rc.g_n_CS0_Color = XML_DB.g_lis_Car[nCar].nColor;
					rc.g_n_CS1_Engine = XML_DB.lis_CarData[nCar].nB_Engine;
					rc.g_n_CS2_Turbo = XML_DB.lis_CarData[nCar].nB_Turbo;
					rc.g_n_CS3_Gear = XML_DB.lis_CarData[nCar].nB_Gears;
					rc.g_n_CS4_Wheel = XML_DB.lis_CarData[nCar].nB_Wheels;
					rc.g_n_CS5_brake = XML_DB.lis_CarData[nCar].nB_Brake;
					rc.g_n_CS6_susp = XML_DB.lis_CarData[nCar].nB_Susp;
					rc.g_nArmor = XML_DB.g_lis_Car[nCar].nArmor;
					rc.g_nControl = XML_DB.g_lis_Car[nCar].Control;
					rc.g_fRaceTrackLineID = fLine;
				}
				if (ck)
				{
					ck.g_n_Car_Sel = nCar;
					ck.g_n_CS0_Color = XML_DB.g_lis_Car[nCar].nColor;
					ck.g_n_CS1_Engine = XML_DB.lis_CarData[nCar].nB_Engine;
					ck.g_n_CS2_Turbo = XML_DB.lis_CarData[nCar].nB_Turbo;
					ck.g_n_CS3_Gear = XML_DB.lis_CarData[nCar].nB_Gears;
					ck.g_n_CS4_Wheel = XML_DB.lis_CarData[nCar].nB_Wheels;
					ck.g_n_CS5_brake = XML_DB.lis_CarData[nCar].nB_Brake;
					ck.g_n_CS6_susp = XML_DB.lis_CarData[nCar].nB_Susp;
					ck.g_nArmor = XML_DB.g_lis_Car[nCar].nArmor;
					ck.g_nControl = XML_DB.g_lis_Car[nCar].Control;
					ck.g_fRaceTrackLineID = fLine;
				}
				if (jet)
				{
					jet.g_n_Car_Sel = nCar;
					jet.g_n_CS0_Color = XML_DB.g_lis_Car[nCar].nColor;
					jet.g_n_CS1_Engine = XML_DB.lis_CarData[nCar].nB_Engine;
					jet.g_n_CS2_Turbo = XML_DB.lis_CarData[nCar].nB_Turbo;
					jet.g_n_CS3_Gear = XML_DB.lis_CarData[nCar].nB_Gears;
					jet.g_n_CS4_Wheel = XML_DB.lis_CarData[nCar].nB_Wheels;
					jet.g_n_CS5_brake = XML_DB.lis_CarData[nCar].nB_Brake;
					jet.g_n_CS6_susp = XML_DB.lis_CarData[nCar].nB_Susp;
					jet.g_nControl = XML_DB.g_lis_Car[nCar].Control;
					jet.g_fRaceTrackLineID = fLine;
				}
			}

			if (rc)
			{
				rc.nLine = i;
				rc.g_nCurID = i;
				rc.g_nTotalCar = gobjs_Car.Length;
				rc.g_nRace_TotalCircle = scene.Laps;
				rc.g_bClockWise = (scene.nClockWise == 1);
				rc.g_nAntiSODir = scene.AntiSODir;
				rc.g_nGameMode = XML_DB.g_lis_GV_I[50].nValue;
				rc.g_nSet_SW_Snd = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue;
				rc.Update_Inside_Property();
			}
			if (ck)
			{
				ck.nLine = i;
				ck.g_nRace_TotalCircle = scene.Laps;
				ck.g_nAntiSODir = scene.AntiSODir;
				ck.g_nGameMode = XML_DB.g_lis_GV_I[50].nValue;
				ck.g_nSet_SW_Snd = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue;
				ck.Update_Inside_Property();
				ck.Init_Set_TargetPos();
			}
			if (jet)
			{
				jet.nLine = i;
				jet.g_nRace_TotalCircle = scene.Laps;
				jet.g_bClockWise = (scene.nClockWise == 1);
				jet.g_nAntiSODir = scene.AntiSODir;
				jet.g_nGameMode = XML_DB.g_lis_GV_I[50].nValue;
				jet.g_nSet_SW_Snd = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue;
				jet.Update_Inside_Property();
			}

			gDat_Battle.g_lis_gameobj.Add(gobjs_Car[i]);
		}

		camfollow cam = Camera.main.GetComponent<camfollow>();
		cam.target = g_scpt_PlayerAI.transform;
		camfollow.g_b_RunAllow = true;

		CreateTraps.g_b_Allow = true;

		Update_Item_Label();
	}

	/// <summary>
	/// The player's car takes the selected car, its part levels, weapons and carried items.
	/// The rockets map as the jet reads them: ground SRKM, air SRKM sky, zeus LRKM ground.
	/// </summary>
	void Set_Player_Car(RCar2 rc)
	{
		XML_DB.clsOwnerData od = XML_DB.g_lis_Owner[0];

		rc.g_n_Car_Sel = od.nCarSel;
		rc.g_n_CS0_Color = od.nColor;
		rc.g_n_CS1_Engine = od.nL_Engine;
		rc.g_n_CS2_Turbo = od.nL_Turbo;
		rc.g_n_CS3_Gear = od.nL_Gears;
		rc.g_n_CS4_Wheel = od.nL_Wheels;
		rc.g_n_CS5_brake = od.nL_Brake;
		rc.g_n_CS6_susp = od.nL_Susp;

		rc.g_nWD_L_Launcher = od.nWD_L_Launcher;
		rc.g_nWD_L_Rocket_G = od.nWD_L_Rocket_SRKM_Ground;
		rc.g_nWD_L_Rocket_A = od.nWD_L_Rocket_SRKM_Sky;
		rc.g_nWD_L_Rocket_Z = od.nWD_L_Rocket_LRKM_Ground;
		rc.g_nWD_L_Gun = od.nWD_L_Gun;
		rc.g_nWD_L_Mine = od.nWD_L_Mine;

		rc.g_nItem_Speed = od.nRec_Item_Speed;
		rc.g_nItem_Gun = od.nRec_Item_Gun_G;
		rc.g_nItem_Missile = od.nRec_Item_Missile_SRAM_G;
		rc.g_nItem_Mine = od.nRec_Item_Mine;
		rc.g_nItem_Gun_S = od.nRec_Item_Gun_S;
		rc.g_nItem_Missile_AIR = od.nRec_Item_Missile_AIR;
		rc.g_nItem_Missile_ZEUS = od.nRec_Item_Missile_ZEUS;

		rc.g_nArmor = XML_DB.g_lis_Car[od.nCarSel].nArmor;
		rc.g_nControl = XML_DB.g_lis_Car[od.nCarSel].Control;
		rc.g_PlayerControlType = XML_DB.g_lis_GV_I[12].nValue;
	}

	/// <summary>
	/// RunStart(1) goes to every script of every racer that has it: the cars, the jet and their
	/// dust.
	/// </summary>
	void Race_Start()
	{
		for (int i = 0; i < gobjs_Car.Length; i++)
		{
			gobjs_Car[i].BroadcastMessage("RunStart", 1);
		}
		g_nRaceStage = 1;
	}

	void Race_Update()
	{
		label1.label.text = g_scpt_PlayerAI.g_nCircle + "/" + g_scpt_PlayerAI.g_nRace_TotalCircle;
		label2.label.text = XML_DB.Int_2_Time((int)(g_scpt_PlayerAI.g_faccRaceTime * 100));

		if (g_scpt_PlayerAI.g_bReqUIUpdate)
		{
			g_scpt_PlayerAI.g_bReqUIUpdate = false;
			Update_Item_Label();
		}

		// RCar2 sets stage 2 when it has run the scene's laps.
		if (g_scpt_PlayerAI.g_nRunStage == 2)
		{
			Race_End();
		}
	}

	void Update_Item_Label()
	{
		image55.label.text = g_scpt_PlayerAI.g_nItem_Speed.ToString();
		image56.label.text = g_scpt_PlayerAI.g_nItem_Gun.ToString();
		image57.label.text = g_scpt_PlayerAI.g_nItem_Missile.ToString();
		image58.label.text = g_scpt_PlayerAI.g_nItem_Mine.ToString();
		image22.label.text = g_scpt_PlayerAI.g_nItem_Missile_AIR.ToString();
		image10.label.text = g_scpt_PlayerAI.g_nItem_Missile_ZEUS.ToString();
		image43.label.text = g_scpt_PlayerAI.g_nItem_Shield.ToString();
	}

	/// <summary>
	/// Ranks the player among the cars by distance run and keeps the scene's best rank. A place in
	/// the first three pays that place's prize and opens the next scene.
	/// </summary>
	void Race_End()
	{
		g_nRaceStage = 2;
		CreateTraps.g_b_Allow = false;

		float fPlayerDist = Car_Distance(g_scpt_PlayerAI.gameObject);
		int nRank = 1;
		for (int i = 0; i < gobjs_Car.Length; i++)
		{
			if (gobjs_Car[i] != g_scpt_PlayerAI.gameObject && Car_Distance(gobjs_Car[i]) > fPlayerDist)
			{
				nRank++;
			}
		}

		int nScene = gDat_Battle.g_s_nSceneID;
		int nNext = nScene + 1;
		XML_DB.clsScene scene = XML_DB.g_lis_Scene[nScene];
		if (nRank < XML_DB.lis_SceneData[nScene].nRank)
		{
			XML_DB.lis_SceneData[nScene].nRank = nRank;
		}
		if (nRank <= 3)
		{
			string[] strPrize = { scene.PrizeType0, scene.PrizeType1, scene.PrizeType2 };
			Get_Award(int.Parse(strPrize[nRank - 1]));
			if (nNext < XML_DB.lis_SceneData.Count)
			{
				XML_DB.lis_SceneData[nNext].nLock = 0;
			}
		}
		XML_DB.GV_Save();

		label3.label.text = nRank + "\n" + XML_DB.Int_2_Time((int)(g_scpt_PlayerAI.g_faccRaceTime * 100));
		if (nNext < XML_DB.lis_SceneData.Count)
		{
			button5.setEnabled(XML_DB.lis_SceneData[nNext].nLock == 0);
		}
		else
		{
			button5.setEnabled(nRank <= 3);
		}
		container1.setEnabled(true);
	}

	float Car_Distance(GameObject gobj)
	{
		RCar2 rc = gobj.GetComponent<RCar2>();
		if (rc)
			return rc.g_Race_fAccDistance + rc.g_Race_fRunLength;
		CarAI_CKIT ck = gobj.GetComponent<CarAI_CKIT>();
		if (ck)
			return ck.g_Race_fAccDistance + ck.g_Race_fRunLength;
		JetAI jet = gobj.GetComponent<JetAI>();
		return jet.g_Race_fAccDistance + jet.g_Race_fRunLength;
	}

	void reStartGame()
	{
		g_bReq_Quit = true;
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// What the player has not used goes back to the owner record and its save.
	/// </summary>
	void Save_Weapon()
	{
		XML_DB.clsOwnerData od = XML_DB.g_lis_Owner[0];

		od.nRec_Item_Speed = g_scpt_PlayerAI.g_nItem_Speed;
		od.nRec_Item_Gun_G = g_scpt_PlayerAI.g_nItem_Gun;
		od.nRec_Item_Missile_SRAM_G = g_scpt_PlayerAI.g_nItem_Missile;
		od.nRec_Item_Mine = g_scpt_PlayerAI.g_nItem_Mine;
		od.nRec_Item_Gun_S = g_scpt_PlayerAI.g_nItem_Gun_S;
		od.nRec_Item_Missile_AIR = g_scpt_PlayerAI.g_nItem_Missile_AIR;
		od.nRec_Item_Missile_ZEUS = g_scpt_PlayerAI.g_nItem_Missile_ZEUS;

		XML_DB.Owner_Data_Save();
	}
	#endregion

	#region HUD actions
	void AntiSlipOut_Update()
	{
		if (g_nAntiSlipOut == 1)
		{
			image29.opacity = 1.0f;
		}
		else
		{
			image29.opacity = 0.5f;
		}
	}

	void Act_SpeedUp_KeyDown()
	{
		g_scpt_PlayerAI.Car_Touch_Ctrl(GC.CST_SPEED_UP, 0, 0, 0);
	}
	void Act_SpeedUp_KeyUp()
	{
		// The boost runs out by itself.
	}
	void Act_Gun_KeyDown(int nPara0)
	{
		g_scpt_PlayerAI.Car_Touch_Ctrl(GC.CST_SHOT_GUN, 0, nPara0, 0);
	}
	void Act_Gun_KeyUp()
	{
		// A held gun fires once a frame; letting go only stops the calls.
	}
	void Act_Missile_KeyDown(int nType)
	{
		g_scpt_PlayerAI.Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 0, nType, 0);
	}
	void Act_Missile_KeyUp()
	{
		// One missile a press.
	}
	void Act_Mine_KeyDown()
	{
		g_scpt_PlayerAI.Car_Touch_Ctrl(GC.CST_INSTALL_MINE, 0, 0, 0);
	}
	void Act_Mine_KeyUp()
	{
		// One mine a press.
	}
	void Act_Shield_KeyDown()
	{
		g_scpt_PlayerAI.Car_Touch_Ctrl(12, 0, 0, 0);
	}

	/// <summary>
	/// From a rear view this turns to the same front view; from a front view it steps to the next
	/// of 0..3.
	/// </summary>
	void FrontView_Selection()
	{
		XML_DB.SndEffect_Play(4);
		int nView = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue;
		if (nView >= 10)
		{
			nView -= 10;
		}
		else
		{
			nView++;
			if (nView > 3)
				nView = 0;
		}
		XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue = nView;
		XML_DB.GV_Save();
	}

	void RearView_Selection()
	{
		XML_DB.SndEffect_Play(4);
		int nView = XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue;
		if (nView < 10)
		{
			nView += 10;
		}
		else
		{
			nView++;
			if (nView > 13)
				nView = 10;
		}
		XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.CAM_VIEW_TYPE].nValue = nView;
		XML_DB.GV_Save();
	}
	#endregion

	#region Facebook
	/// <summary>
	/// Takes the screen at the end of the frame and shows it, ready for button16 to share.
	/// </summary>
	IEnumerator Screen_Capture()
	{
		yield return new WaitForEndOfFrame();

		g_tex_Capture = new Texture2D(Screen.width, Screen.height);
		g_tex_Capture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		g_tex_Capture.Apply();

		image33.image = g_tex_Capture;
		image33.setEnabled(true);
		button16.passive = false;
		g_n_Facebook_Stage = 1;
	}

	void Publish_Image_On_Facebook()
	{
		cdo_fb_work.Act_Post_Image(g_tex_Capture.EncodeToPNG());
	}
	#endregion
}
