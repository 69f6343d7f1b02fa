using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#if UNITY_ANDROID
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
#endif
using System.IO;
#if UNITY_WP8
using Thalmic.Myo;
#endif
using System;
using Facebook.MiniJSON;
using System.Net;
using System.Text;
using System.Security.Cryptography;
#if UNITY_ANDROID || UNITY_IOS
using GoogleMobileAds.Api;
#endif
public partial class iGUICode_Scence0 : MonoBehaviour {
	struct clsLang
	{
		public string Name;
		public int SEQ;
		public string VAR;
		public float fDFS;
		public string sTEXT;
	}

	#region XML Load External /// <summary>
	void XML_LOAD_Lang_all()
	{
		g_lis_Lang.Clear();

		XML_LOAD_LANG_INDIV("BTN");
		XML_LOAD_LANG_INDIV("LBL");
	}
	void XML_LOAD_LANG_INDIV(string strType)
	{
		#region
		TextAsset asset = (TextAsset)Resources.Load("xml/Language_game_" + XML_DB.g_str_Lang, typeof(TextAsset));
		print("xml/Language_game_" + XML_DB.g_str_Lang);


		XMLInStream streamFile = new XMLInStream(asset.ToString());
		streamFile.List(strType, (XMLInStream entryStream) =>
		{
			string strName;
			int nSEQ;
			string strVAR;
			float fDFS;
			string strTEXT;

			entryStream.Attribute("Name", out strName).Attribute("Var", out strVAR).Attribute("SEQ", out nSEQ).Attribute("DFS", out fDFS).Attribute("TEXT", out strTEXT);
			clsLang lang = new clsLang();
			lang.Name = strName;
			lang.SEQ = nSEQ;
			lang.VAR = strVAR;
			lang.fDFS = fDFS;
			lang.sTEXT = XML_TO_STRING_ADD_LineBreak(strTEXT);

			g_lis_Lang.Add(lang);
		});
		#endregion
	}
	string XML_TO_STRING_ADD_LineBreak(string strSource)
	{
		string sResult;
		string[] spBreakLine = strSource.Split(new char[] {'~'});
		sResult = spBreakLine[0];

		for (int j0 = 1; j0 < spBreakLine.Length;j0++ )
		{
			sResult = sResult + '\n' + spBreakLine[j0];
		}
		return sResult;
	}

	void Update_Direct_Button_Change()
	{
		int nI=0;
		int nJ = 0;

		float fR = ((float)Screen.width / (float)Screen.height) / 1.777f;


		for (nJ = 0; nJ < g_lis_igui_btn.Count; nJ++)
		{

			if (g_lis_igui_btn[nJ])
			{
				for (nI = 0; nI < g_lis_Lang.Count; nI++)
				{
					if (g_lis_Lang[nI].Name == g_lis_igui_btn[nJ].variableName && g_lis_Lang[nI].SEQ == 0)
					{
						g_lis_igui_btn[nJ].label.text = g_lis_Lang[nI].sTEXT;
						g_lis_igui_btn[nJ].setDynamicFontSize(g_lis_Lang[nI].fDFS * fR);
					}
					if (g_lis_Lang[nI].VAR == g_lis_igui_btn[nJ].variableName && g_lis_Lang[nI].SEQ == 0)
					{
						g_lis_igui_btn[nJ].setDynamicFontSize(g_lis_Lang[nI].fDFS * fR);
					}
				}
			}
		}

	}

	void Update_Direct_Label_Change()
	{
		int nI = 0;
		int nJ = 0;

		float fR = ((float)Screen.width / (float)Screen.height) / 1.777f;


		for (nJ = 0; nJ < g_lis_igui_lbl.Count; nJ++)
		{

			if (g_lis_igui_lbl[nJ])
			{
				for (nI = 0; nI < g_lis_Lang.Count; nI++)
				{
					if (g_lis_Lang[nI].Name == g_lis_igui_lbl[nJ].variableName && g_lis_Lang[nI].SEQ == 0)
					{
						g_lis_igui_lbl[nJ].label.text = g_lis_Lang[nI].sTEXT;
						g_lis_igui_lbl[nJ].setDynamicFontSize(g_lis_Lang[nI].fDFS * fR);
					}
					if (g_lis_Lang[nI].VAR == g_lis_igui_lbl[nJ].variableName && g_lis_Lang[nI].SEQ == 0)
					{
						g_lis_igui_lbl[nJ].setDynamicFontSize(g_lis_Lang[nI].fDFS * fR);
					}
				}
			}
		}

	}

	#endregion /// </summary>

	public void image29_Click(iGUI.iGUIImage caller)
	{
		if (g_nPopUpMenuStage == 1)
			return;

		XML_DB.SndEffect_Play(4);
		if (g_nAntiSlipOut == 0)
		{
			g_nAntiSlipOut = 1;
		}
		else
		{
			g_nAntiSlipOut = 0;
		}
		XML_DB.g_lis_GV_I[34].nValue = g_nAntiSlipOut;
		XML_DB.GV_Save();
		AntiSlipOut_Update();
	}



	string XML_Get_ITEM_Text(string strName, int nSeq)
	{
		string strRet = "none";
		for (int j0 = 0; j0 < g_lis_Lang.Count; j0++)
		{
			if (g_lis_Lang[j0].Name == strName && g_lis_Lang[j0].SEQ == nSeq)
			{
				return g_lis_Lang[j0].sTEXT;
			}
		}
		return strRet;
	}
	#region  Facebook

	public void button16_ClickUp(iGUI.iGUIButton caller)
	{
		XML_DB.SndEffect_Play(4);
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			label23.opacity = 1.0f;
			label23.setEnabled(true);
			label23.label.text = XML_Get_ITEM_Text("label23", 2);
			return;
		}
		label23.setEnabled(false);
		cdo_fb_work.Act_LoadUserData();

		if (!cdo_fb_work.Act_Check_Valid_ID())
		{
			return;
		}

		if (g_n_Facebook_Stage == 0)
		{
			g_n_Start_Screen_Capture=1;

			button16.label.text = XML_Get_ITEM_Text("button16",1);

			button16.passive = true;
		}
		else
		{
			image33.setEnabled(false);
			button16.passive = true;
            Publish_Image_On_Facebook();
            g_nFB_Share_Status=1;
            button16.label.text = XML_Get_ITEM_Text("button16", 6);
            g_n_Facebook_Stage = 0;
            if (!XML_DB.g_b_Hide_Ranking)
            {
                label23.label.text = XML_Get_ITEM_Text("label23", 0);
            }
            else
            {
                label23.label.text = XML_Get_ITEM_Text("label23", 3);
            }
            g_n_Facebook_logon_status = 0;

        }
	}
	bool Check_Valid_Permission()
	{
		return false;
	}
	public string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
					{
						//We are limiting the array to 80 so we don't have
						//to parse the entire html document
						char[] cs = new char[80];
						int nRead = reader.Read(cs, 0, cs.Length);
						for (int i = 0; i < nRead; i++)
						{
							html += cs[i];
						}
					}
				}
			}
		}
		catch
		{
			return String.Empty;
		}
		return html;
	}

	public void button17_ClickUp(iGUI.iGUIButton caller)
	{
	}

	public string Md5Sum(string input)
	{
		HashAlgorithm sha256 = SHA256.Create();
		byte[] asciiBytes = ASCIIEncoding.ASCII.GetBytes(input);
		byte[] hashedBytes = sha256.ComputeHash(asciiBytes);
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < hashedBytes.Length; i++)
			sb.Append(hashedBytes[i].ToString("X2"));

		return sb.ToString();
	}


	public void button18_ClickUp(iGUI.iGUIButton caller)
	{
		XML_DB.SndEffect_Play(0);
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			label23.opacity = 1.0f;
			label23.setEnabled(true);
			label23.label.text = XML_Get_ITEM_Text("label23", 2);
			return;
		}
		label23.setEnabled(false);
		cdo_fb_work.Act_LoadUserData();

		if (!cdo_fb_work.Act_Check_Valid_ID())
		{
			return;
		}

		if (g_n_Show_FB_Profile_Pic == 0)
		{
			g_n_Show_FB_Profile_Pic=1;
			button18.label.text = XML_Get_ITEM_Text("button18",1);
			string strFBID = cdo_fb_work.Act_Get_ID();
			StartCoroutine(Load_Facebook_Image(strFBID));
		}
		else
		{
			button18.label.text = XML_Get_ITEM_Text("button18",0);
			g_n_Show_FB_Profile_Pic = 0;
			image34.setEnabled(false);

		}
	}

	IEnumerator Load_Facebook_Image(string _strFBID)
	{
		if (g_tex_Profile)
			Destroy(g_tex_Profile);
		g_tex_Profile = new Texture2D(4, 4);

		string url = "http://graph.facebook.com/" + _strFBID + "/picture?type=large";

		while (true)
		{
			WWW www = new WWW(url);
			yield return www;

            www.LoadImageIntoTexture(g_tex_Profile);
			image34.image = g_tex_Profile;
			image34.setEnabled(true);
			break;
		}
	}
	#endregion
	void AndroidControlling_T2()
	{
		bool bTouchLeft=false;
		bool bTouchRight = false;
		bool bTouchForward = false;
		bool bTouchReverse = false;
		bool bTouchChange = false;
		bool bTouchTriggerSU = false;
		bool bTouchTriggerBD = false;
		bool bTouchTriggerLE = false;
		bool bTouchTriggerRI = false;
		bool bTouchTriggerCT = false;
		bool bTouchTriggerCM = false;
		bool bTouchTriggerGN = false;
		bool bTouchTriggerRT = false;
		bool bTouchTriggerFV = false;
		bool bTouchTriggerRV = false;
		bool bTouchTriggerMS = false;
		bool bTouchShield = false;
		bool bTouchTestMode = false;
		bool bTouchButton10 = false;
		bool bTouchButton11 = false;
		bool bTouchButton12 = false;
		bool bTouchButton13 = false;

		bool bTestMark = false;
		Rect rImage96=image96.getAbsoluteRect();
		Rect rImage97 = image97.getAbsoluteRect();
		Vector2 vPos = rImage96.position;

		Vector3 vTouchPos = rImage96.position;
		Vector2 vTouchPos2;
		foreach (Touch t in Input.touches)
		{
			vTouchPos = t.position;
			vTouchPos.y = Screen.height - vTouchPos.y;
			if (image32.rect.Contains(vTouchPos))
			{
				bTouchChange = true;
			}

			if (image24.rect.Contains(vTouchPos) && g_b_DrivingTypeSelAllow)
			{
				bTouchTriggerGN = true;
			}



			if (XML_DB.g_lis_GV_I[12].nValue == 0 && !bTouchTriggerGN && image96.rect.Contains(vTouchPos) )
			{
				bTouchTestMode = true;
				vPos.x = vTouchPos.x-(rImage97.width/2);
				vPos.y = vTouchPos.y-(rImage97.height/2);


				g_v2_DeltaTouch.x = (vTouchPos.x- rImage96.x - (rImage96.width / 2)) / (rImage96.width / 2);
				g_v2_DeltaTouch.y = ((vTouchPos.y - rImage96.y - (rImage96.height / 2)) / (rImage96.height / 2))*-1.0f;

				vTouchPos2 = g_v2_DeltaTouch;
			}
				if (image8.rect.Contains(vTouchPos))
				{
					bTouchTriggerBD = true;
				}
				if (button10.rect.Contains(vTouchPos))
				{
					bTouchButton10 = true;
				}
				if (button11.rect.Contains(vTouchPos))
				{
					bTouchButton11 = true;
				}
				if (button12.rect.Contains(vTouchPos))
				{
					bTouchButton12 = true;
				}
				if (button13.rect.Contains(vTouchPos))
				{
					bTouchButton13 = true;
				}
				if (image55.rect.Contains(vTouchPos))
				{
					bTouchTriggerRT = true;
				}
				if (image56.rect.Contains(vTouchPos))
				{
					bTouchTriggerFV = true;
				}
				if (image57.rect.Contains(vTouchPos))
				{
					bTouchTriggerMS = true;
				}
				if (image43.rect.Contains(vTouchPos))
				{
					bTouchTriggerSU = true;
				}
				if (image58.rect.Contains(vTouchPos))
				{
					bTouchTriggerCM = true;
				}

				if (image6.rect.Contains(vTouchPos))
				{
					bTouchForward = true;
				}
				if (image7.rect.Contains(vTouchPos))
				{
					bTouchReverse = true;
				}
				if (image10.rect.Contains(vTouchPos))
				{
					bTouchTriggerLE = true;
				}
				if (image22.rect.Contains(vTouchPos))
				{
					bTouchTriggerCT = true;
				}
				if (image23.rect.Contains(vTouchPos))
				{
					bTouchTriggerRI = true;
				}
				if (image44.rect.Contains(vTouchPos))
				{
					bTouchTriggerRV = true;
				}
			}
		if (XML_DB.g_lis_GV_I[12].nValue == 1)
		{
			
			float frScr;
			if(XML_DB.g_lis_GV_I[59].nValue == 1)
			{
				frScr = Input.acceleration.x * g_f_Accel_Sensitive;
			}
			else
			{
				frScr = Input.acceleration.y * g_f_Accel_Sensitive;
			}

			g_v2_DeltaTouch.x = Mathf.Clamp(frScr, -1.0f, 1.0f);
		}



		if (gobjs_Car.Length <= 0)
			return;
		if (!g_scpt_PlayerAI.g_bRun)
			return;
		if (!g_scpt_PlayerAI.g_CarCtrl)
			return;
		if (g_scpt_PlayerAI.g_nRunStage != 1)
			return;
		if (g_scpt_PlayerAI.g_b_PlayerAutoRun)
		{
            
            g_scpt_PlayerAI.g_fRaceTrackLineID = Mathf.Lerp(g_scpt_PlayerAI.g_fRaceTrackLineID, g_v2_DeltaTouch.x * 6f, Time.deltaTime);
			image29.setRotation(10.0f * g_scpt_PlayerAI.g_fRaceTrackLineID);
		}

		if (!g_scpt_PlayerAI.g_b_PlayerAutoRun)
		{
			if (Mathf.Abs(g_v2_DeltaTouch.x) > 0.1f)
			{
				g_scpt_PlayerAI.g_CarCtrl.steerInput = Mathf.Lerp(g_scpt_PlayerAI.g_CarCtrl.steerInput, g_v2_DeltaTouch.x, Time.deltaTime * 10f);
			}
			else
			{
				g_scpt_PlayerAI.g_CarCtrl.steerInput = Mathf.Lerp(g_scpt_PlayerAI.g_CarCtrl.steerInput, 0, Time.deltaTime * 10f);
			}
			image29.setRotation(40.0f * g_scpt_PlayerAI.g_CarCtrl.steerInput);
			g_scpt_PlayerAI.g_CarCtrl.FrontLeftWheelCollider.steerAngle = g_scpt_PlayerAI.g_CarCtrl.steerAngle * g_scpt_PlayerAI.g_CarCtrl.steerInput;
			g_scpt_PlayerAI.g_CarCtrl.FrontRightWheelCollider.steerAngle = g_scpt_PlayerAI.g_CarCtrl.steerAngle * g_scpt_PlayerAI.g_CarCtrl.steerInput;


			if (!bTouchTestMode&&!bTouchTriggerBD)
			{
				vPos.x = rImage96.x + (rImage96.width / 2) - (rImage97.width / 2);
				vPos.y = rImage96.y + (rImage96.height / 2) - (rImage97.height / 2);
				g_v2_DeltaTouch = Vector2.zero;
				g_b_TouchPad_Touched = false;
			}
			image97.setPosition(vPos);


			if(!bTouchForward && !bTouchReverse)
			{
				g_scpt_PlayerAI.g_CarCtrl.motorInput = 0.0f;
			}
			if (bTouchForward)
			{
				image6.setScale(1.2f);
				g_scpt_PlayerAI.g_CarCtrl.motorInput = 1.0f;
			}
			if (!bTouchForward)
			{
				g_scpt_PlayerAI.g_CarCtrl.motorInput = 0.0f;
				image6.setScale(1.0f);

			}

			if(XML_DB.g_lis_GV_I[61].nValue == 1 && !g_scpt_PlayerAI.g_b_PlayerAutoRun)
			{
				g_scpt_PlayerAI.g_CarCtrl.motorInput = 1.0f;
			}
			

			if (bTouchReverse)
			{
				image7.setScale(1.2f);
				g_scpt_PlayerAI.g_CarCtrl.motorInput = -1.0f;
			}
			if (!bTouchReverse)
			{
				image7.setScale(1.0f);

			}

		}
		if (bTouchTriggerRT && !g_b_button10_lock)
		{
			image55.setScale(1.2f);
			g_b_button10_lock = true;
			Act_SpeedUp_KeyDown();
		}
		if (!bTouchTriggerRT && g_b_button10_lock)
		{
			image55.setScale(1.0f);
			g_b_button10_lock = false;
			Act_SpeedUp_KeyUp();
		}

		if (bTouchTriggerFV)
		{
			image56.setScale(1.2f);
			Act_Gun_KeyDown(0);
		}
		if (g_b_DrivingTypeSelAllow)
		{
			if (bTouchTriggerGN && !g_b_AutoRun_lock)
			{
				g_b_AutoRun_lock = true;
				if (g_scpt_PlayerAI.g_b_PlayerAutoRun)
				{
					g_scpt_PlayerAI.g_b_PlayerAutoRun = false;
					image24.image = Resources.Load("game/btn_auto_off") as Texture;
					image6.opacity = 1.0f;
					image7.opacity = 1.0f;
					if(XML_DB.g_lis_GV_I[61].nValue == 1)
					{
						image6.opacity = 0.5f;
					}

				}
				else
				{
					g_scpt_PlayerAI.g_b_PlayerAutoRun = true;
					image24.image = Resources.Load("game/btn_auto_on") as Texture;
					image6.opacity = 0.5f;
					image7.opacity = 0.5f;
				}
			}
			if (!bTouchTriggerGN && g_b_AutoRun_lock)
			{
				g_b_AutoRun_lock = false;
			}
		}

		if (bTouchChange && !g_b_ControlType_lock)
		{
			g_b_ControlType_lock = true;
			XML_DB.SndEffect_Play(4);
			XML_DB.g_lis_GV_I[12].nValue++;
			if (XML_DB.g_lis_GV_I[12].nValue > 1)
				XML_DB.g_lis_GV_I[12].nValue = 0;
			switch (XML_DB.g_lis_GV_I[12].nValue)
			{
				case 0:
					image32.image = Resources.Load("control/ctrl_touch") as Texture;
					break;
				case 1:
                    image32.image = Resources.Load("control/ctrl_accel") as Texture;
					break;
#if UNITY_WP8
				case 2:
                    image32.image = Resources.Load("control/ctrl_moga") as Texture;
					break;
#else
				case 2:
                    image32.image = Resources.Load("control/ctrl_touch") as Texture;
					break;
#endif
			}
			g_scpt_PlayerAI.g_PlayerControlType = XML_DB.g_lis_GV_I[12].nValue;

		}
		if (!bTouchChange && g_b_ControlType_lock)
		{
			g_b_ControlType_lock = false;
		}

		if (bTouchTriggerSU && !g_b_ShieldUp_lock)
		{
			image43.setScale(1.2f);
			g_b_ShieldUp_lock = true;
			Act_Shield_KeyDown();
		}
		if (bTouchTriggerLE && !g_b_Image10_Block)
		{
			image10.setScale(1.2f);
			g_b_Image10_Block = true;
			Act_Missile_KeyDown(2);
		}
		if (!bTouchTriggerLE && g_b_Image10_Block)
		{
			image10.setScale(1.0f);
			g_b_Image10_Block = false;
		}

		if (bTouchTriggerCT && !g_b_Image22_Block)
		{
			image22.setScale(1.2f);
			g_b_Image22_Block = true;
			Act_Missile_KeyDown(1);
		}


		if (!bTouchTriggerCT && g_b_Image22_Block)
		{
			image22.setScale(1.0f);
			g_b_Image22_Block = false;
		}
		if (bTouchTriggerMS && !g_b_button12_lock)
		{
			image57.setScale(1.2f);
			g_b_button12_lock = true;
			Act_Missile_KeyDown(0);
		}

		if (bTouchTriggerCM && !g_b_button13_lock)
		{
			image58.setScale(1.2f);
			g_b_button13_lock = true;
			Act_Mine_KeyDown();
		}
		if (!bTouchTriggerSU && g_b_ShieldUp_lock)
		{
			image43.setScale(1.0f);
			g_b_ShieldUp_lock = false;
		}
		if (!bTouchTriggerFV)
		{
			image56.setScale(1.0f);
			Act_Gun_KeyUp();
		}
		if (!bTouchTriggerMS && g_b_button12_lock)
		{
			image57.setScale(1.0f);
			g_b_button12_lock = false;
			Act_Missile_KeyUp();
		}
		if (!bTouchTriggerCM && g_b_button13_lock)
		{
			image58.setScale(1.0f);
			g_b_button13_lock = false;
			Act_Mine_KeyUp();

		}



		if (bTouchTriggerRI && !g_b_Image23_Block)
		{
			image23.setScale(1.2f);
			g_b_Image23_Block = true;
			FrontView_Selection();


		}
		if (!bTouchTriggerRI && g_b_Image23_Block)
		{
			image23.setScale(1.0f);
			g_b_Image23_Block = false;
		}



		if (bTouchTriggerRV && !g_b_Image44_Block)
		{
			image44.setScale(1.2f);
			g_b_Image44_Block = true;
			RearView_Selection();


		}
		if (!bTouchTriggerRV && g_b_Image44_Block)
		{
			image44.setScale(1.0f);
			g_b_Image44_Block = false;
		}
	}

	void AndroidControlling()
	{

	}


	void Get_Award(int _Amount)
	{
		XML_DB.clsBaseIntValue scr = XML_DB.g_lis_GV_I[0];
		scr.nValue = scr.nValue + _Amount;
		XML_DB.GV_Save();
	}

	void Create_Cars_Mode10()
	{

	}
	public void button7_ClickUp(iGUI.iGUIButton caller)
	{
		StreamWriter writer = File.CreateText(Application.dataPath + "/Resources/xml/" + gDat_Battle.g_st_stWPFileName + ".XML");
		print(" saving WP " + Application.dataPath + "/Resources/xml/" + gDat_Battle.g_st_stWPFileName + ".XML");
		string strToWrite = "aaaa";
		writer.WriteLine("<SCENE>");
		GameObject _objTemp;
		Vector3 _v3Center, _v3Right;
		_v3Right = new Vector3();
		Vector3 _v3Left;
		_v3Left = new Vector3();
		Ray ra = new Ray();
		RaycastHit rh;
		for (int j0 = 0; j0 < 300; j0++)
		{
			if (j0 < 10)
			{
				_objTemp = GameObject.Find("T" + g_n_SB_Capture + "SB_00" + j0.ToString());
			}
			else if(j0 >= 10 && j0 < 100)
			{
				_objTemp = GameObject.Find("T" + g_n_SB_Capture + "SB_0" + j0.ToString());
			}
			else
			{
				_objTemp = GameObject.Find("T" + g_n_SB_Capture + "SB_" + j0.ToString());
			}

			if (_objTemp)
			{
				_v3Center = _objTemp.transform.position;
				_v3Center.y = _v3Center.y + 0.2f;
				//Make the ray shoot from the an origin towards a certain direction
				ra.origin = _v3Center;
				_v3Right = _v3Left = _v3Center;
				ra.direction = _objTemp.transform.right;
				if (Physics.Raycast(ra, out rh, 1000))
				{
					_v3Right = rh.point;
				}
				ra.direction = -_objTemp.transform.right;
				if (Physics.Raycast(ra, out rh, 1000))
				{
					_v3Left = rh.point;
				}

				strToWrite = "<WAYPOINT ID=\"" + j0 + "\" P0=\"999\" P1=\"450\" P2=\"0\" P3=\"0\" x0=\"" + _v3Center.x + "\" y0=\"" + _v3Center.y + "\" z0=\"" + _v3Center.z + "\" x1=\"" + _v3Right.x + "\" y1=\"" + _v3Right.y + "\" z1=\"" + _v3Right.z + "\" x2=\"" + _v3Left.x + "\" y2=\"" + _v3Left.y + "\" z2=\"" + _v3Left.z + "\" >" + j0 + "</WAYPOINT>";
				writer.WriteLine(strToWrite);
			}
		}
		writer.WriteLine("</SCENE>\n");
		writer.Close();

	}
	public void button3_ClickUp(iGUI.iGUIButton caller)
	{
		XML_DB.SndEffect_Play(4);
		if (XML_DB.g_lis_GV_I[50].nValue < 5)//single play
		{
			XML_DB.g_lis_GV_I[44].nValue = 1;
			Save_Weapon(); //last minute update
		}
		if (XML_DB.g_lis_GV_I[50].nValue == 15 || XML_DB.g_lis_GV_I[50].nValue == 20 || XML_DB.g_lis_GV_I[50].nValue == 25)//exc pvp cancel
		{
			NetCoreWork.g_n_Stage = 20;
			NetCoreWork.Send2All_Back2ChatRoom_UnfinishedGame();
			NetCoreWork.g_n_OtherGameQuit = 0;

		}
		g_bReq_Quit = true;
		Application.LoadLevel(1); //cancel

	}
	public void button4_ClickUp(iGUI.iGUIButton caller)
	{
		XML_DB.SndEffect_Play(4);
		Save_Weapon(); //last minute update
		reStartGame(); //restart
	}


	public void button5_ClickUp(iGUI.iGUIButton caller)
	{
		XML_DB.SndEffect_Play(4);
		int nCount = gDat_Battle.g_s_nSceneID + 3;
		int nRealValue = gDat_Battle.g_s_nSceneID + 1;
		if (nRealValue >= XML_DB.g_lis_Scene.Count)
		{
			Save_Weapon();
			Application.LoadLevel("MDone");
			return;
		}
		else
		{
			Save_Weapon();

			
			XML_DB.g_lis_GV_I[51].nValue = nRealValue;
			string strKeyTMP = (string)XML_DB.g_lis_BaseValue_S[15].sValue + nRealValue;
			int nLockSt = 1;
			nLockSt = XML_DB.lis_SceneData[nRealValue].nLock;

			if (gDat_Battle.g_s_nSceneID < XML_DB.g_lis_Scene.Count && nLockSt == 0)
			{
				XML_DB.g_lis_GV_I[51].nValue = gDat_Battle.g_s_nSceneID + 1;
				XML_DB.GV_Save();
				string strLoadScene = XML_DB.g_lis_Scene[nRealValue].strLoadScene;
				Application.LoadLevel(strLoadScene);
			}
			else
			{
				XML_DB.g_lis_GV_I[44].nValue = 1; //cheat detected
				XML_DB.GV_Save();
				g_bReq_Quit = true;
				Application.LoadLevel(1);
			}
		}
	}
	public void button6_ClickUp(iGUI.iGUIButton caller)
	{
		g_nPopUpMenuStage = 0;
		XML_DB.SndEffect_Play(4);
		container3.setEnabled(false);
        Time.timeScale = 1.0f;
		g_nPopUpMenuStage = 0;
	}
	public void button14_ClickUp(iGUI.iGUIButton caller)
	{
		g_nPopUpMenuStage = 0;
		XML_DB.SndEffect_Play(4);
		bgmMusic.Stop();
		container3.setEnabled(false);
		reStartGame();
		Time.timeScale = 1.0f;
	}
	public void button15_ClickUp(iGUI.iGUIButton caller)
	{
		g_nPopUpMenuStage = 0;
		XML_DB.SndEffect_Play(4);
		container3.setEnabled(false);
		if (XML_DB.g_lis_GV_I[50].nValue < 5)//single play
		{
			Time.timeScale = 1.0f;
			Save_Weapon(); //last minute update
		}

		XML_DB.g_lis_GV_I[44].nValue = 1; //cheat detected

		if (XML_DB.g_lis_GV_I[50].nValue == 15 || XML_DB.g_lis_GV_I[50].nValue == 20 || XML_DB.g_lis_GV_I[50].nValue == 25)//exc pvp cancel
		{
			NetCoreWork.g_n_Stage = 10;
			NetCoreWork.Send2All_Back2ChatRoom_UnfinishedGame();
			NetCoreWork.g_n_OtherGameQuit = 0;

		}
		g_bReq_Quit = true;
		Application.LoadLevel(1);
	}
}
