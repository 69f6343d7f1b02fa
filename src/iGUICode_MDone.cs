/*
 * Fills the on-screen labels and buttons with text and font sizes from a language XML table once
 * global data has finished loading. Update waits for XML_DB.g_bLoad_Done and then calls InitG,
 * which runs once. InitG may start looping music, loads the table into g_lis_Lang, gathers the
 * widgets into lists, then applies text and sizes. Other code can query the loaded table through
 * the static instance by VAR and SEQ. The second button sets a global value conditionally and then
 * loads scene 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using iGUI;
using System.Xml.Serialization;
using IO = System.IO;
using CodeStage.AntiCheat.ObscuredTypes;


public class iGUICode_MDone : MonoBehaviour {
	[HideInInspector] public iGUIButton button2;
	[HideInInspector] public iGUIButton button1;
	[HideInInspector] public iGUILabel label4;
	[HideInInspector] public iGUILabel label3;
	[HideInInspector] public iGUILabel label2;
	[HideInInspector] public iGUILabel label1;
	[HideInInspector] public iGUIImage image1;
	[HideInInspector] public iGUIContainer container1;
	[HideInInspector] public iGUIRoot root1;

	static iGUICode_MDone instance;

	public AudioSource bgmMusic;

	/// <summary>
	/// Filled by Add_LabBtn_To_Bank; both lists are created in InitG just before that call.
	/// </summary>
	List<iGUILabel> g_lis_igui_lbl;
	List<iGUIButton> g_lis_igui_btn;
	string g_lang_table_name = "Language_mdone_";
	
	List<clsLang>	g_lis_Lang;
	/// <summary>
	/// Cleared on the first InitG run so the setup happens only once.
	/// </summary>
	bool g_bReqInit = true;


	void Awake () 
	{
		instance = this;

	}

	void Start () 
	{
		// Runs before the first Update, so the list already exists when InitG fills it.
		g_lis_Lang = new List<clsLang>();

	}


	void InitG () 
	//------------------------------------------------------------------
	//  목   적 : 게임 초기화
	//------------------------------------------------------------------
	{
		if(g_bReqInit) 			// 최초 한번
		{
			g_bReqInit = false;

			if(XML_DB.g_lis_GV_I[14].nValue == 1){
				bgmMusic.Play();
				bgmMusic.loop = true;
			}

			// Must run before the two Update_Direct calls, which read the loaded table.
			SQL_2_LANG();			

			g_lis_igui_lbl = new List<iGUILabel>();
			g_lis_igui_btn = new List<iGUIButton>();
			Add_LabBtn_To_Bank();

			Update_Direct_Button_Change();
			Update_Direct_Label_Change();
			
		}
	}

 
	void Update () 
	{
		if(!XML_DB.g_bLoad_Done) return;
		
		InitG();
		
	}



	public static iGUICode_MDone getInstance()
	{
		return instance;
	}

	public void button1_ClickUp(iGUIButton caller)
	{
	}

	public void button2_ClickUp(iGUIButton caller)
	{
		// Index 44 is set to 1 only while index 50 is below 5; scene 1 loads either way.
		if(XML_DB.g_lis_GV_I[50].nValue < 5)
			XML_DB.g_lis_GV_I[44].nValue = 1;
			
		Application.LoadLevel(1);
		
	}
	
	void SQL_2_LANG()
	{
		// Cleared first so a repeated call does not duplicate entries.
		g_lis_Lang.Clear();
		
		// The resource path is the fixed prefix plus the current language code; each BTN element
		// becomes one clsLang whose TEXT has its ~ marks turned into line breaks.
		TextAsset asset = (TextAsset)Resources.Load("xml/"+ g_lang_table_name + XML_DB.g_str_Lang, typeof(TextAsset)); 
		string strValue = asset.ToString();
		XMLInStream input = new XMLInStream(strValue);
		input.List("BTN", entryStream => 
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
			aLang.sTEXT = XML_TO_STRING_ADD_LineBreak(text);            
			g_lis_Lang.Add(aLang);
	    });
		
	}
	
	
	
	public bool CHK_VAR_Exist(string strVar, int nSeq)
	{
		for(int i=0; i < g_lis_Lang.Count; i++)
		{
			if(g_lis_Lang[i].VAR == strVar && g_lis_Lang[i].SEQ == nSeq)	return true;
		}
		return false;
	}
	
	/// <summary>
	/// The first entry matching both VAR and SEQ wins; returns "none" when nothing matches.
	/// </summary>
	public string Get_VAR_Text(string strVar, int nSeq)
	{
		string returnString = "none";
		for(int i=0; i < g_lis_Lang.Count; i++)
		{
			if(g_lis_Lang[i].VAR == strVar && g_lis_Lang[i].SEQ == nSeq)	return g_lis_Lang[i].sTEXT;
		}
		return returnString;
	}

	public float Get_VAR_DFS(string strVar, int nSeq)
	{
	 	float fDefaultDFS = 0.5f;
		// Screen aspect divided by 1.777: a 2000x1000 screen gives 2.0/1.777 ≈ 1.125, so a stored
		// DFS of 0.5 returns about 0.563. The 0.5 fallback is returned unscaled.
		float fWideRatio = (float)Screen.width/(float)Screen.height;
		fWideRatio /= 1.777f;

		for(int i=0; i < g_lis_Lang.Count; i++)
		{
			if(g_lis_Lang[i].VAR == strVar && g_lis_Lang[i].SEQ == nSeq)	return g_lis_Lang[i].fDFS * fWideRatio;
		}
		return fDefaultDFS;
	}


	string XML_TO_STRING_ADD_LineBreak(string strSource)
	{
		string str_R;
		// Each ~ becomes a newline, so "a~b" gives "a\nb"; text without ~ comes back unchanged.
		string[] strArry = strSource.Split('~');
		str_R = strArry[0];
		
		for(int i=1; i<strArry.Length; ++i)
		{
			str_R = str_R + "\n" + strArry[i];
		}
		
		return str_R;
	}
	
	/// <summary>
	/// Like Get_VAR_Text, but matches on Name instead of VAR.
	/// </summary>
	string XML_Get_ITEM_Text(string strName, int nSeq)
	{
		string returnString = "none";
		for(int i=0; i < g_lis_Lang.Count; i++)
		{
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
		g_lis_igui_lbl.Add(label1);
		g_lis_igui_lbl.Add(label2);
		g_lis_igui_lbl.Add(label3);
		g_lis_igui_lbl.Add(label4);
		g_lis_igui_btn.Add(button1);
		g_lis_igui_btn.Add(button2);

	}

	private void Update_Direct_Button_Change()
	{
		int i, j;
		float fWideRatio = (float)Screen.width/(float)Screen.height;
		fWideRatio /= 1.777f;
		// For each live widget, every SEQ 0 entry whose Name equals the widget's variableName sets
		// its text and scaled font size, while an entry whose VAR matches sets only the size.
		// Later entries override earlier ones.
		for(j=0; j < g_lis_igui_btn.Count; j++)
		{
			// The Unity object test skips null or destroyed widgets.
			if(g_lis_igui_btn[j])
			{
				for(i=0; i < g_lis_Lang.Count; i++)
				{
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
		// Same matching as for buttons, applied to the labels.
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
