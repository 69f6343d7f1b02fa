/*
 * Spawns random road traps and helicopters a few waypoint blocks ahead of or behind the player's
 * block. Every 36th unpaused frame, once g_b_Allow is set, Update rolls whether to spawn, at which
 * waypoint and what kind. When the setting at XML_DB.g_lis_GV_I[50] is 15, 20 or 25, the spawn
 * goes out through NetCoreWork.Send2O_Traps and is not created here. In that mode CreateTrapsNet
 * instantiates the request held in the static g_Net_ fields. Each object spawned here is added to
 * gDat_Battle.g_lis_gameobj.
 */
using UnityEngine;

public class CreateTraps : MonoBehaviour {
	/// <summary>
	/// Static, so all instances share it; Start clears it, which leaves spawning off until other
	/// code sets it.
	/// </summary>
	public	static	bool	g_b_Allow		=	false;

	private int g_nRunCount;
	public GameObject g_go_traps000;
	public GameObject g_go_traps001;
	public GameObject g_go_traps002;
	public GameObject g_go_traps003;

	public static string g_str_Msg0;

	private float g_f_HeliCount;

	public	static	int		g_Net_nCreateType	=	-1;
	public	static	Vector3	g_Net_v3_Pos;
	public	static	Quaternion	g_Net_qua_Rot;

	public	static	int		g_n_Player_Rech_Block	=	0;
	public	static	bool	g_Net_b_ReqCreate	=	false;
	public	static	string	g_Net_str_Traps		=	string.Empty;
	public	static	Vector3	g_Net_v3_pos		=	Vector3.zero;
	public	static	Quaternion	g_Net_Qua_Rot	=	Quaternion.identity;

	private	bool		g_b_run_allow		=	false;
	void Start () {
		g_b_run_allow	=	true;
		g_b_Allow	=	false;
	}
	
	void Update () {
		if(Time.timeScale == 0.0f)
			return ;
		else if(!g_b_run_allow)
			return ;
		CreateTrapsNet();
		this.g_nRunCount++;
		g_f_HeliCount += Time.deltaTime;

		if(this.g_nRunCount > 35)
		{
			// The counter is only reset past this point, so while spawning is off this check
			// repeats every frame instead of every 36th.
			if(!g_b_Allow)
				return;
			else if (!g_b_run_allow)
				return;

			this.g_nRunCount = 0;
			int nMaxWP = gDat_Battle.lis_WayPoint.Count;
			int nBlock = 0;
			// Spawning goes ahead only when this is 0 or 1: with 4 scenes and scene ID 0 the range
			// is 0..7, a 2 in 8 chance, rising as the scene ID grows.
			int nUseCreate	=	Random.Range(0, (XML_DB.g_lis_Scene.Count * 2) - gDat_Battle.g_s_nSceneID);
			int nPartCount	=	Random.Range(0, 7);
			int nClockWise = 1;
			if(gDat_Battle.g_s_nSceneID >= 0 && gDat_Battle.g_s_nSceneID < XML_DB.g_lis_Scene.Count)
				nClockWise = XML_DB.g_lis_Scene[gDat_Battle.g_s_nSceneID].nClockWise;
			if(nClockWise == 1)
			{
				// Int Random.Range excludes its maximum, so the block is 2 to 14 ahead; one
				// subtraction wraps it, e.g. 40 waypoints and block 45 give 5.
				nBlock = Random.Range(g_n_Player_Rech_Block + 2, g_n_Player_Rech_Block +15);
				if(nPartCount == 2)
					nBlock = g_n_Player_Rech_Block + 10;
				if(nBlock >= nMaxWP)
					nBlock -= nMaxWP;
			}
			else
			{
				nBlock = Random.Range(g_n_Player_Rech_Block -2, g_n_Player_Rech_Block -15);
				if(nPartCount == 2)
					nBlock = g_n_Player_Rech_Block - 10;
				if(nBlock < 0)
					nBlock = nMaxWP + nBlock;
			}

			// In the networked mode the spawn roll is replaced by 0..15, a fixed 2 in 16 chance.
			if( XML_DB.g_lis_GV_I[50].nValue == 15 || 
				XML_DB.g_lis_GV_I[50].nValue == 20 ||
				XML_DB.g_lis_GV_I[50].nValue == 25)
				nUseCreate	=	Random.Range(0,16);

			if(nBlock >= 0 && nBlock < nMaxWP && nUseCreate <= 1)
			{
				Vector3 v3Cent	= gDat_Battle.lis_WayPoint[nBlock].v3Centre;
				Vector3 v3Dir_L = gDat_Battle.lis_WayPoint[nBlock].v3Left_Dir/10f;
				Vector3 v3Dir_R = gDat_Battle.lis_WayPoint[nBlock].v3Right_Dir/10f;

				Vector3 v3Pos	=	gDat_Battle.lis_WayPoint[nBlock].v3Centre;
				v3Cent.y += 4.0f;
				int nRange = Mathf.FloorToInt( Random.Range(0, 30)) - 15;		// -15 --> +14
				

				// nRange is negative on the left side, so subtracting it moves that many tenths of
				// v3Left_Dir from the raised centre; at 0, v3Pos keeps the unraised waypoint
				// centre.
				if(nRange < 0)
				{
					v3Pos = v3Cent - (nRange * v3Dir_L);
				}
				else if(nRange > 0)
				{
					v3Pos = v3Cent + (nRange * v3Dir_R);
				}
				v3Pos.y += 1.0f;		// avoid conflict with the floor and wall in the first second.

				float fRandY = Random.Range(0, 360);
				Quaternion quaRot = Quaternion.Euler(0.0f, fRandY, 0.0f);

				if(nPartCount >= 0 && nPartCount < 7)
				{
					// Cases 0, 4, 5 and 6 give trap 0, four chances in seven; case 3 spawns
					// nothing.
					switch(nPartCount)
					{
					case 0:
					case 4:
					case 5:
					case 6:
						if( XML_DB.g_lis_GV_I[50].nValue == 15 ||
							XML_DB.g_lis_GV_I[50].nValue == 20 || 
							XML_DB.g_lis_GV_I[50].nValue == 25)
							NetCoreWork.Send2O_Traps(0, v3Pos, quaRot);
						else					
						{
							GameObject gobj_Trap0 = Instantiate(g_go_traps000, v3Pos, quaRot) as GameObject;
							gDat_Battle.g_lis_gameobj.Add(gobj_Trap0);
						}
						break;
					case 1:
						if( XML_DB.g_lis_GV_I[50].nValue == 15 ||
							XML_DB.g_lis_GV_I[50].nValue == 20 || 
							XML_DB.g_lis_GV_I[50].nValue == 25)
							NetCoreWork.Send2O_Traps(1, v3Pos, quaRot);
						else
						{
							GameObject gobj_Trap1 = Instantiate(g_go_traps001, v3Pos, quaRot) as GameObject;
							gDat_Battle.g_lis_gameobj.Add(gobj_Trap1);
						}
						break;
					case 2:
						// Case 2 also fixed the block at 10 from the player above; if the 5-second
						// gate is shut, the roll is lost.
						if(g_f_HeliCount > 5.0f)
						{
							g_f_HeliCount = 0.0f;
							v3Pos = v3Cent;
							v3Pos.y += 15.0f;	//	15 is the flying height of helicopter
							if( XML_DB.g_lis_GV_I[50].nValue == 15 ||
								XML_DB.g_lis_GV_I[50].nValue == 20 || 
								XML_DB.g_lis_GV_I[50].nValue == 25)
								NetCoreWork.Send2O_Traps(2, v3Pos, quaRot);
							else
							{
								GameObject gobj_Heli = Instantiate(g_go_traps002, v3Pos, quaRot) as GameObject;
								gDat_Battle.g_lis_gameobj.Add(gobj_Heli);
							}
						}
						break;
					}
				}
			}
		}
	}

	private void CreateTrapsNet()
	{
		if( XML_DB.g_lis_GV_I[50].nValue != 15 &&
			XML_DB.g_lis_GV_I[50].nValue != 20 &&
			XML_DB.g_lis_GV_I[50].nValue != 25)
			return ;

		if(g_Net_nCreateType >= 0)
		{
			// Types 0, 1 and 2 match the prefab numbers sent by Update; resetting to -1 afterwards
			// makes each request spawn once.
			switch(g_Net_nCreateType)
			{
			case 0:
				GameObject gobj_Trap0 = Instantiate(g_go_traps000, g_Net_v3_Pos, g_Net_qua_Rot) as GameObject;
				gDat_Battle.g_lis_gameobj.Add(gobj_Trap0);
				break;
			case 1:
				GameObject gobj_Trap1 = Instantiate(g_go_traps001, g_Net_v3_Pos, g_Net_qua_Rot) as GameObject;
				gDat_Battle.g_lis_gameobj.Add(gobj_Trap1);
				break;
			case 2:
				GameObject gobj_Heli = Instantiate(g_go_traps002, g_Net_v3_Pos, g_Net_qua_Rot) as GameObject;
				gDat_Battle.g_lis_gameobj.Add(gobj_Heli);
				break;
			}
			g_Net_nCreateType = -1;
		}
		
	}

	private	void	SendTransform2Other(string _strTraps, Vector3 v3Pos, Quaternion quaRot)
	{

	}

	public	static	void	Net_Msg_Send_Reliable(string strOut)
	{
		
	}

	/// <summary>
	/// Puts the four strings as the values of keys a, b, c and d in one JSON object.
	/// </summary>
	static	public string Convert2JSON(string _a, string _b, string _c, string _d)
	{
		JSONOutStream JSON = new JSONOutStream();
		JSON.Content("a", _a).Content("b", _b).Content("c", _c).Content("d", _d).End();
		return JSON.Serialize();
	}
}
