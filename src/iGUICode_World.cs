/*
 * Drives part of the world screen's UI. It steps through car models with arrow buttons, closes
 * dialogs and slides images in, resets daily counters when the day changes, and polls ad and share
 * results to grant rewards. Most state lives in XML_DB's global lists: g_lis_GV_I[33] is the
 * selected car index, and other g_lis_GV_I entries are counters that are written back with GV_Save
 * after each change. Car switching follows a fixed order: hide the old model, change and clamp the
 * index, show the new model, then refresh the UI that depends on it.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

using System.Linq;

using iGUI;

using CodeStage.AntiCheat.ObscuredTypes;


public partial class iGUICode_World : MonoBehaviour
{
	/// <summary>
	/// Steps back one car. The old model is hidden before the index changes, because each tag is
	/// the prefix in g_lis_BaseValue_S[78] plus the index. For example, index 1 becomes 0, which
	/// triggers the clamp and disables both previous-arrow images. The slider is set to index+1
	/// because it counts from one.
	/// </summary>
	private void Car_Sel_Prev()
	{
		XML_DB.SndEffect_Play(0);
		string strTag = XML_DB.g_lis_BaseValue_S[78].sValue+XML_DB.g_lis_GV_I[33].nValue;				
		Show_Car(strTag, false);
		
		XML_DB.g_lis_GV_I[33].nValue--;
		if(XML_DB.g_lis_GV_I[33].nValue <= 0)
		{
			XML_DB.g_lis_GV_I[33].nValue = 0;
			image142.setEnabled(false);
			image287.setEnabled(false);
		}
		intHorizontalSlider2.setValueSilent(XML_DB.g_lis_GV_I[33].nValue+1);
		
		
		string strTag2 = XML_DB.g_lis_BaseValue_S[78].sValue+XML_DB.g_lis_GV_I[33].nValue;
		Show_Car(strTag2, true);	
		
		// Moving back always leaves a following car, so the next-arrow images are re-enabled.
		image143.setEnabled(true);
		image288.setEnabled(true);
		
		// Once the new model is visible, the selection, car actions, detail panel and skin are
		// refreshed in this order.
		sel_car();
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
		
		CarDetail_Display_FULL();
		Car_Skin_Init();		
	}	
	
	
	public void image142_Click(iGUIImage caller)
	{
		Car_Sel_Prev();
	}
		
	/// <summary>
	/// Switches every Renderer under the first object with this tag, leaving the objects themselves
	/// active. FindWithTag returns null when nothing has the tag, so each reachable index needs a
	/// tagged model.
	/// </summary>
	void Show_Car(string strTag, bool _bEnable)
	{
		GameObject Car_GO = GameObject.FindWithTag(strTag);
		Renderer[] renderers = Car_GO.GetComponentsInChildren<Renderer> ();
		foreach(Renderer renderer in renderers){
			renderer.enabled = _bEnable;
		}		
	}
		
	/// <summary>
	/// Mirrors Car_Sel_Prev with the upper bound lis_CarData.Count-1. For example, with 5 cars,
	/// going from 3 to 4 meets 4 &gt;= 4, keeps 4 and disables the next-arrow images.
	/// </summary>
	private void Car_Sel_Next()
	{
		XML_DB.SndEffect_Play(0);
		string strTag = XML_DB.g_lis_BaseValue_S[78].sValue+XML_DB.g_lis_GV_I[33].nValue;				
		Show_Car(strTag, false);
		
		XML_DB.g_lis_GV_I[33].nValue++;
		if(XML_DB.g_lis_GV_I[33].nValue >= XML_DB.lis_CarData.Count-1)
		{
			XML_DB.g_lis_GV_I[33].nValue = XML_DB.lis_CarData.Count-1;
			image143.setEnabled(false);
			image288.setEnabled(false);
		}
		intHorizontalSlider2.setValueSilent(XML_DB.g_lis_GV_I[33].nValue+1);
		
		string strTag2 = XML_DB.g_lis_BaseValue_S[78].sValue+XML_DB.g_lis_GV_I[33].nValue;
		Show_Car(strTag2, true);	
		
		// Moving forward always leaves an earlier car, so the previous-arrow images come back.
		image142.setEnabled(true);
		image287.setEnabled(true);
		
		sel_car();
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
		
		CarDetail_Display_FULL();
		Car_Skin_Init();
	}	
	
	
	public void image143_Click(iGUIImage caller)
	{
		Car_Sel_Next();
	}
	
	public void image177_Click(iGUIImage caller)
	{	
			Application.OpenURL(XML_DB.g_lis_BaseValue_S[82].sValue);
	}
	
	public void image178_Click(iGUIImage caller)
	{	
		g_b_Adv_Click_Down = false;
		Application.OpenURL("https://community.example/game-community");
	}
	
	/// <summary>
	/// Closes the rank input dialog. g_n_Rank_Input_Type holds the type that RankInputShow stored.
	/// Type 0 stores 1 in g_lis_GV_I[44] and saves. Types 1 to 3 reactivate their own container and
	/// hide container19.
	/// </summary>
	public void image188_Click(iGUIImage caller)
	{
		XML_DB.SndEffect_Play(0);
		if(g_n_Rank_Input_Type == 0)
		{
			XML_DB.g_lis_GV_I[44].nValue = 1;
			XML_DB.GV_Save();
		}		
		else if(g_n_Rank_Input_Type == 1)
		{
			container11.passive = false;
			container19.setEnabled(false);
		}
		else if(g_n_Rank_Input_Type == 2)
		{
			container15.passive = false;
			container19.setEnabled(false);
		}
		else if(g_n_Rank_Input_Type == 3)
		{
			container21.passive = false;
			container19.setEnabled(false);
		}
		else
		{
			// Any other type, such as 4 or 5 from the ad and share rewards, reactivates every
			// container.
			Set_All_Container_Passive(false);
			container19.setEnabled(false);
		}
		
		Update_Label_moeny_now();
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
		Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
		Scene_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
		Scene_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
		// Whatever the branch, all containers end up active again, and the values are saved before
		// the banner is shown.
		Set_All_Container_Passive(false);
		XML_DB.GV_Save();
		cdo_adv_work.Act_Show_Banner();
	}

	public void image195_Click(iGUIImage caller)
	{
		image201.setEnabled(false);
		image195.setEnabled(false);
	}	
	
	
	
	
	/// <summary>
	/// Slides an image in sideways. It is placed one screen width times fDir away from the centred
	/// position, then animated back to the centre over 0.35 seconds. For example, on a 1000-wide
	/// screen with a 200-wide image and fDir 1, the centre x is 400 and the start x is 1400.
	/// </summary>
	private void ImageMove(iGUIImage ImgA, float fDir)
	{
		Rect rect_before_move = ImgA.getAbsoluteRect();
		Vector2 vecCenter;
		vecCenter.x = Screen.width/2;
		vecCenter.y = Screen.height/2;		
		
		Vector2 vecOri;
		vecOri.x = rect_before_move.x - Screen.width;
		vecOri.y = rect_before_move.y;
		vecOri.x = (Screen.width-rect_before_move.width)*0.5f;
		vecOri.y = (Screen.height-rect_before_move.height)*0.5f;
		
		Vector2 vecTarget;
		vecTarget.x = vecOri.x + Screen.width*fDir;
		vecTarget.y = vecOri.y;	
		
		ImgA.setEnabled(false);
		ImgA.setPosition(vecTarget);
		ImgA.setEnabled(true);
		
		Rect rect2Go;
		rect2Go = new Rect(); 
		rect2Go.x = vecTarget.x;
		rect2Go.y = vecTarget.y;
		rect2Go.width = rect_before_move.width;
		rect2Go.height = rect_before_move.height;
		
		Rect rect2Ori;
		rect2Ori = new Rect(); 
		rect2Ori.x = vecOri.x;
		rect2Ori.y = vecOri.y;	
		rect2Ori.width = rect_before_move.width;
		rect2Ori.height = rect_before_move.height;		
		
		ImgA.moveTo(rect2Go, rect2Ori,0f,0.35f);
	}	
	
	
	
	
	/// <summary>
	/// Seconds from DateTime.Now's tick count, plus the stored offset g_lis_GV_LG[2], plus 28800
	/// seconds (eight hours), cast to int.
	/// </summary>
	int Get_Server_Time()
	{
		long timeNow = System.DateTime.Now.Ticks / (long)TimeSpan.TicksPerSecond;		
		long nLocalTime = timeNow+XML_DB.g_lis_GV_LG[2].lValue;
		return (int)nLocalTime+(3600*8);
	}
	
	/// <summary>
	/// The day start is found by rounding down to a multiple of 86400. For example, 100000 becomes
	/// 86400. Only when this differs from the stored g_lis_GV_I[32] are the daily counters cleared,
	/// the new day stored, the Facebook session logged out and the values saved.
	/// </summary>
	void check_Daily_Time_Start()
	{
		int nTime = Get_Server_Time(); 
		
		int nTimeDiff = nTime - nTime%(24*3600);	
		
		if(XML_DB.g_lis_GV_I[32].nValue != nTimeDiff)
		{		
			print("daily time reset");
			XML_DB.g_lis_GV_I[31].nValue = 0;
			XML_DB.g_lis_GV_I[26].nValue = 0;
			XML_DB.g_lis_GV_I[27].nValue = 0;
			XML_DB.g_lis_GV_I[28].nValue = 0;
			XML_DB.g_lis_GV_I[29].nValue = 0;
			XML_DB.g_lis_GV_I[30].nValue = 0;
			XML_DB.g_lis_GV_I[32].nValue = nTimeDiff;
			XML_DB.g_lis_GV_I[31].nValue = 0;
			
			XML_DB.g_lis_GV_I[41].nValue = 0;
			XML_DB.g_lis_GV_I[68].nValue = 0;
			XML_DB.g_lis_GV_I[46].nValue = 0;
			
			cdo_fb_work.Act_Logout();
			XML_DB.GV_Save();
		}
	}
	
	/// <summary>
	/// Returns early while root1 is disabled, while g_n_ForceClose is 2, or while ranking is
	/// hidden.
	/// </summary>
	void Check_Admob_Click()
	{
		if(!root1.enabled)
		{
			return;
		}
		if(g_n_ForceClose == 2)
		{
			return;
		}
		
		// hide ranking ing 
		if(g_b_Hide_Ranking)
		{
			return;
		}
		
		// Stage 2 is a 300-second cooldown counted from the timestamp in g_lis_GV_LG[0]. For
		// example, 125 seconds elapsed gives 175, shown as "2'55". A negative remainder moves to
		// stage 3 and makes button83 usable again.
		if(g_n_InterAdv_Stage == 2)		
		{			
			long nTimeIns = System.DateTime.Now.Ticks / (long)TimeSpan.TicksPerSecond-XML_DB.g_lis_GV_LG[0].lValue;
			long nTimeprg = 300-nTimeIns;			
			string strTimeHint = (nTimeprg/60).ToString()+"'"+(nTimeprg%60).ToString();			
			if(container29.enabled)
			{
				button83.label.text = strTimeHint + " " + XML_Get_ITEM_Text("button83", 1);			
			}
		
			if(nTimeprg < 0) 
			{
				g_n_InterAdv_Stage = 3;
				button83.passive = false;
				button83.label.text = XML_Get_ITEM_Text("button83", 0);
			}
		}
		
		
		
		
		// Handles the return from an interstitial ad that left the app. A reward is given only if
		// resume minus pause is at least 10 seconds. g_n_InterAdType picks the reward: 1 adds
		// currency and counters, 2 unlocks the selected car, 3 the selected scene, and 5 the
		// chosen car detail.
		if(cdo_adv_work.g_n_InterLeaveApp == 1)
		{			
			g_b_ADV_Trigger = true;
			cdo_adv_work.g_n_InterLeaveApp = 0;
			const int nADVTime2Close = 10;
			cdo_adv_work.Act_Hide_Banner();
			if( (cdo_adv_work.g_l_time_app_resume - cdo_adv_work.g_l_time_app_pause) >= nADVTime2Close )							
			{
				g_b_Adv_Click_Done = true;
				if(g_n_InterAdType == 1)
				{
					g_b_InterAdvDone = true;
					button83.passive = true;
					XML_DB.g_lis_GV_I[22].nValue += XML_DB.g_lis_BaseValue_I[10].nValue;
					XML_DB.g_lis_GV_I[20].nValue += XML_DB.g_lis_BaseValue_I[10].nValue;
					XML_DB.g_lis_GV_I[27].nValue += XML_DB.g_lis_BaseValue_I[10].nValue;
					label128.setEnabled(true);
					label126.label.text = XML_Get_ITEM_Text("label126", 2);	
					label126.setEnabled(true);
					button71.setEnabled(false);
					XML_DB.g_lis_GV_I[0].nValue += XML_DB.g_lis_BaseValue_I[11].nValue;
					XML_DB.g_lis_GV_I[36].nValue += XML_DB.g_lis_BaseValue_I[11].nValue;
					// Stamping now and setting stage 2 restarts the 300-second countdown above.
					XML_DB.g_lis_GV_LG[0].lValue = System.DateTime.Now.Ticks / (long)TimeSpan.TicksPerSecond;
					g_n_InterAdv_Stage = 2;
					g_n_Gift_UploadReq = 1;
					XML_DB.g_lis_GV_I[45].nValue++;
					XML_DB.g_lis_GV_I[46].nValue++;
					if(container33.enabled)
					{
						Car_Color_Action(0);
					}						
					XML_DB.GV_Save();
					Update_Label_moeny_now();
				}				
				else if(g_n_InterAdType == 2)
				{
					label226.label.text = XML_Get_ITEM_Text("label226", 1);	
					button143.setEnabled(false);	
					// EnB is cleared on the car at the current selection index.
					XML_DB.g_lis_Car[XML_DB.g_lis_GV_I[33].nValue].EnB = 0;
					Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
					Car_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
					g_b_Adv_Click_Done = true;	
				}
				else if(g_n_InterAdType == 3)
				{
					label226.label.text = XML_Get_ITEM_Text("label226", 1);	
					button143.setEnabled(false);	
					XML_DB.g_lis_Scene[XML_DB.g_lis_GV_I[51].nValue].EnB = 0;
					Scene_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[80].sValue);
					Scene_Action(XML_DB.g_lis_BaseValue_S[79].sValue, XML_DB.g_lis_BaseValue_S[81].sValue);
					g_b_Adv_Click_Done = true;						
				}
				else if(g_n_InterAdType == 5)
				{
					// CarDetail 
					label226.label.text = XML_Get_ITEM_Text("label226", 1);	
					button143.setEnabled(false);						
					CarDetail_Enable(g_n_Car_Detail_Sel);
					CarDetail_Display_Update(g_n_Car_Detail_Sel);
					g_b_Adv_Click_Done = true;						
				}					
			}
			else 
			{
				// If the user returned in under 10 seconds, nothing is granted; only type 1 shows
				// a message and re-enables its buttons.
				if(g_n_InterAdType == 1)
				{
					label126.setEnabled(true);
					label126.label.text = XML_Get_ITEM_Text("label126", 4);	
					button71.setEnabled(true);
					button83.passive = false;
				}
			}			
			// These flags are cleared so the same return is not handled twice.
			cdo_adv_work.g_f_Time2ReloadInterAdv = 0.0f;
			cdo_adv_work.g_n_InterLeaveApp = 0;			
			cdo_adv_work.g_n_InterPresentScreen = 0;
		}
		
		if(cdo_adv_work.g_n_InterPresentScreen <= -1)
		{
			// When the ad is in a negative present state, never left the app and
			// g_f_Time2ReloadInterAdv has reached 3, an unfinished type 1 reward offers a retry.
			if(cdo_adv_work.g_n_InterLeaveApp < 1  && cdo_adv_work.g_f_Time2ReloadInterAdv >= 3f)
			{
				g_b_ADV_Trigger = true;
				if(g_n_InterAdType == 1 && (!g_b_InterAdvDone))
				{
					label126.label.text = XML_Get_ITEM_Text("label126", 7);	
					button71.passive = false;
					button71.setEnabled(true);
					button83.passive = false;					
				}
				cdo_adv_work.g_n_InterPresentScreen = 0;
				cdo_adv_work.g_f_Time2ReloadInterAdv = 0;
			}
		}
		
		// Banner click reward. The state is set to 2 first, so this runs once per click. It is
		// skipped while container19 is open or the version status is "upgrade". If the user was
		// away for at least 10 seconds, the counters go up by one and rank input type 4 opens;
		// otherwise the container24 notice is shown.
		if(cdo_adv_work.g_n_BannerLeaveApp == 1 && g_str_Version_Status != "upgrade" && !container19.enabled)
		{
			cdo_adv_work.g_n_BannerLeaveApp = 2;
			const int nADVTime2Close = 10;
			
			if( (cdo_adv_work.g_l_time_app_resume - cdo_adv_work.g_l_time_app_pause) >= nADVTime2Close )							
			{
				XML_DB.g_lis_GV_I[22].nValue++;
				XML_DB.g_lis_GV_I[20].nValue++;
				XML_DB.g_lis_GV_I[27].nValue++;
				if(container33.enabled)
				{
					Car_Color_Action(0);
				}
				XML_DB.GV_Save();
				RankInputShow(4);
			}
			else 
			{
				label115.label.text = XML_Get_ITEM_Text("LB_T_115", 0);
				label116.label.text = XML_Get_ITEM_Text("LB_T_116", 0);
				button60.label.text = XML_Get_ITEM_Text("button60", 0);
				Set_All_Container_Passive(true);
				container24.passive = false;	
				container24.setEnabled(true);
				container26.setEnabled(false);
			}			
			cdo_adv_work.Act_Hide_Banner();
		}
			
		// A posted story moves the state from 1 to 2, so the reward runs once. It increments the
		// share counters, including pending count 47, and opens rank input type 5.
		if(cdo_fb_work.g_n_storypost == 1)
		{
			cdo_fb_work.g_n_storypost = 2;			
			XML_DB.g_b_FrontFB_Sharing = true;
			XML_DB.g_lis_GV_I[21].nValue++;			
			XML_DB.g_lis_GV_I[28].nValue++;	
			XML_DB.g_lis_GV_I[23].nValue++;
			XML_DB.g_lis_GV_I[47].nValue++;
			XML_DB.GV_Save();
			RankInputShow(5);
		}
	}	
	
	/// <summary>
	/// Resets the save only when the file id differs from the device id and contains at least one
	/// of the listed characters. The reset is followed by a save and a post of both ids; a file id
	/// with none of those characters is left alone.
	/// </summary>
	void Check_Valid_File_UDID_2_Device_UDID(string _strFileUDID, string _strDeviceUDID, string _appVersion)
	{
		bool bHasChar = false;
		if(_strFileUDID.Contains("a") ||
			_strFileUDID.Contains("1") ||
			_strFileUDID.Contains("f") ||
			_strFileUDID.Contains("5") ||
			_strFileUDID.Contains("8") ||
			_strFileUDID.Contains("c") )
		{
			bHasChar = true;
		}
		
		if(_strFileUDID != _strDeviceUDID && bHasChar) 
		{
			DataReset();
			XML_DB.GV_Save();			
			StartCoroutine(Post_DeviceFileUDID(_strFileUDID, _strDeviceUDID, _appVersion));
		}
	}
	
	/// <summary>
	/// Has no effect while ranking is hidden. All other containers become passive, so only
	/// container19 takes input until image188_Click closes it.
	/// </summary>
	void RankInputShow(int _type)
	{
		if(g_b_Hide_Ranking)
		{
			return;
		}
		g_n_Rank_Input_Type = _type;
		Update_Rank_Input_UI();
		Set_All_Container_Passive(true);
		container19.passive = false;	
		container19.setEnabled(true);	
		container26.setEnabled(false);
		cdo_adv_work.Act_Hide_Banner();
	}
	
	void Check_FB_Input_After_Battle()
	{

		// hide ranking ing 
		if(g_b_Hide_Ranking)
		{
			return;
		}
		
		// While g_lis_GV_I[49] is 0 and the dialog is closed, the g_bCheck_FBNew flag lets pending
		// shares open rank type 5 once. The pending count is then cleared.
		if(XML_DB.g_lis_GV_I[49].nValue == 0)
		{
			if(!container19.enabled)
			{	
				if(g_bCheck_FBNew) 
				{
					g_bCheck_FBNew = false;		
					if(XML_DB.g_lis_GV_I[47].nValue > 0)
					{		
						RankInputShow(5); 
						XML_DB.g_lis_GV_I[47].nValue = 0;	
						XML_DB.GV_Save();
					}
				}
			}
		}
		
		// A zero g_nCheck_Run is set to 10.
		if(g_nCheck_Run == 0)
		{
			g_nCheck_Run = 10;
		}		
		
	}	
	
	/// <summary>
	/// Runs once per g_bReqGameInit request. A gap of more than 86400 seconds since g_lis_GV_LG[3]
	/// clears the first-time daily flag. XML_DB.g_bPost_GameInit makes sure the device check and
	/// the init post happen only once.
	/// </summary>
	void Check_UDID()
	{
		if(g_bReqGameInit)
		{
			g_bReqGameInit = false;
			long curTicks = System.DateTime.Now.Ticks / (long)TimeSpan.TicksPerSecond;
			if(curTicks > XML_DB.g_lis_GV_LG[3].lValue+(24*3600))
			{
				g_b_DailyRewardFirstTime = false;				
			}
			if(!XML_DB.g_bPost_GameInit)
			{
				XML_DB.g_bPost_GameInit = true;	
				Check_Device_UDID();
				StartCoroutine(Post_GameInit());
			}
		}
	}
	
	/// <summary>
	/// Entries with nT 0 hold a colour string "r_g_b" that is split on underscores, and each part
	/// is divided by 256. For example, "255_128_0" gives about 0.996, 0.5 and 0. nLv chooses the
	/// target, and out-of-range targets are skipped.
	/// </summary>
	void SetImage_Color()
	{
		for(int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
		{
			if(XML_DB.g_lis_cardetail[i].nT == 0)
			{
				int nAt = XML_DB.g_lis_cardetail[i].nLv;
				if(nAt>=0 && nAt<g_lis_igui_Color.Count)
				{
					char[] delimiterChars = { '_' };
					string strValue = XML_DB.g_lis_cardetail[i].strContent;
					string[] words = strValue.Split(delimiterChars);
					Color cL;
					cL.a = 1.0f;
					cL.r = float.Parse(words[0])/256.0f;
					cL.g = float.Parse(words[1])/256.0f;
					cL.b = float.Parse(words[2])/256.0f;
					g_lis_igui_Color[nAt].setColor(cL);
				}
			}
		}
	}
	
	
	/// <summary>
	/// With container33 open, camera control is turned off while any touch lies on scrollView3, so
	/// a scroll gesture does not also move the camera.
	/// </summary>
	void Cam_Activity()
	{
		if(!container33.enabled)
		{
			g_RTSCam.enabled = true;
			return;
		}
			
		bool bTouchOnScrollView = false;
		Vector3 guiPosition;
		
		
		foreach (Touch touch in Input.touches)
		{
			
			guiPosition = touch.position;
			// Touch y counts up from the bottom while GUI rects count down from the top. For
			// example, a height of 800 and y of 100 becomes 700.
			guiPosition.y = Screen.height-guiPosition.y;
			
			if(scrollView3.rect.Contains(guiPosition))                               	
			{
				bTouchOnScrollView = true;
			}
		}
		if(bTouchOnScrollView)
		{
			g_RTSCam.enabled = false;
		}
		else 
		{
			g_RTSCam.enabled = true;
		}
	}
}
