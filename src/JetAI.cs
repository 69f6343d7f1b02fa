/*
 * Runs one jet in a track race with weapons, for either the player or a CPU opponent, on top of a
 * Jet_Fight_System component that does the actual flying. Commands come through Car_Touch_Ctrl
 * from touch input or from CPU_Run, and they spend the item counters to fire guns, missiles and
 * mines or to start a boost. Trigger volumes carry data in their names: block indices, countdowns,
 * pickups and boosts. OnTriggerEnter uses them to update the current, next and next-but-one
 * waypoint centres, the lap count and the race distance; Repos and Anti_Fly_Back read those same
 * waypoints. Collisions reduce armour, and at zero armour the jet crashes; Update then respawns it
 * once it has settled. Update_Inside_Property must run before weapons can fire, because it caches
 * the weapon scripts and loads the engine and turbo values, and RunStart must set the run stage
 * before any command takes effect.
 */
using UnityEngine;
using ngn;

using CodeStage.AntiCheat.ObscuredTypes; 

public class JetAI : MonoBehaviour {


	private float g_fLerpRate=0;

	public GameObject Effect_Spark=null;
	public GameObject Effect_Smoke_Small=null;
	public GameObject Effect_Smoke_Big=null;
	public  GameObject Effect_Final_Explo=null;

	/// <summary>
	/// Smoke spawned by Effect_Final_Explo_crash; Update destroys it when the crashed jet is
	/// respawned.
	/// </summary>
	private GameObject Effect_Smoke_Big_instance = null;
	
	private AudioSource SndEffect_Crash;
	
	/// <summary>
	/// The active weapon scripts, picked by Update_Inside_Property; they stay null until it runs,
	/// which is why each use in Car_Touch_Ctrl is null-checked.
	/// </summary>
	private Shoot_Gun g_Script_Now_Gun0 = null;
	private Shoot_Gun g_Script_Now_Gun1 = null;
	private Shoot_Missile g_Script_Now_Missile = null;
	private Shoot_Mine g_Script_Now_Mine = null;


	public int nLine = 0;
	
	public float g_f_Sensitive = 1.0f;
	public float g_f_MaxSpeed = 180.0f;
	
	public int g_nSet_Accelero_Axis_Swap = 1;
	
	public string g_str_Armor = "Armor: ";
	
	/// <summary>
	/// Centre of the waypoint after the last block crossed; Anti_Fly_Back does nothing while this
	/// or g_v3Pos_Next2 is still zero.
	/// </summary>
	private Vector3 g_v3Pos_Next = Vector3.zero;
	
	private Vector3 g_v3Pos_Next2= Vector3.zero;
	
	public bool g_bPlayerControl = false;	
	
	private int g_n_Repos_Low_Speed_Count =0;
	
	public float g_f_Time2ShowArmorText = 0;
	
	private float g_last_speed = 0;
	
	/// <summary>
	/// Index from the last "SB_" trigger crossed, -1 before any; the helicopter command falls back
	/// to waypoint 0 when this is out of range.
	/// </summary>
	public int g_Race_nLastSetBlock = -1;
	/// <summary>
	/// Sum of the horizontal lengths of all completed blocks; together with g_Race_fRunLength it
	/// measures the jet's progress along the track.
	/// </summary>
	public float g_Race_fAccDistance = 0;
	/// <summary>
	/// Horizontal distance from the current waypoint centre, refreshed each frame in Update and
	/// reset to 0 on every block crossing.
	/// </summary>
	public float g_Race_fRunLength = 0;
	/// <summary>
	/// Lap number starting at 1; when the race ends it is stepped back so it never shows more than
	/// g_nRace_TotalCircle.
	/// </summary>
	public int g_nCircle = 1;
	
	public int g_nRace_TotalCircle = 3;
	private int g_Race_nPos =0;
	
	private int g_nFlipCount = 0;
	/// <summary>
	/// Centre of the waypoint of the last block crossed; the player respawns here.
	/// </summary>
	private Vector3 g_v3Pos_Curr=new Vector3(0.0f,0.0f,0.0f);

	/// <summary>
	/// Set to false on the first Update frame, after sound, shadow and the helicopter prefab are
	/// set up.
	/// </summary>
	private bool g_b_InitG = true;

	public string g_str_ParticipantId = string.Empty;
	public int g_n_GGS_id = -1;
	
	int g_n_TurnCount=0;

	
	/// <summary>
	/// Set when the next block wraps past the end of the waypoint list; the following "SB_" trigger
	/// then counts a lap.
	/// </summary>
	bool g_bNextRoadSet_CircleUp=false;
	
	public int g_Speed_Reduce_nTime = 0;

	public int g_Speed_Reduce_nCount = 0;

	public bool g_bRun = true;
		

//game parameter================================================
	public float g_fCircleTime = 0;
	public int g_nKinectRunCount = 0;
	
	//car create parameter
	public int g_n_Car_Sel = 0;
	public int g_n_CS0_Color = 0;
	public int g_n_CS1_Engine = 0;
	public int g_n_CS2_Turbo = 0;
	public int g_n_CS3_Gear = 0;
	public int g_n_CS4_Wheel = 0;
	public int g_n_CS5_brake = 0;
	public int g_n_CS6_susp = 0;
	
	public int g_nWD_L_Launcher = 0;
	
	public int g_nWD_L_Rocket_SRKM_Ground = 0;
	public int g_nWD_L_Rocket_SRKM_Sky = 0;
	
	public int g_nWD_L_Rocket_LRKM_Ground = 0;
	public int g_nWD_L_Rocket_LRKM_Sky = 0;
	
	public int g_nWD_L_Rocket_AntiM_Ground = 0;
	public int g_nWD_L_Rocket_AntiM_Sky = 0;
	
	public int g_nWD_L_Gun = 0;
	public int g_nWD_L_Mine = 0;

	
	private SwiftShadow g_SShadow;
	
	
	/// <summary>
	/// Current armour. Damage is subtracted from it, zero or below starts a crash, and a respawn
	/// refills it to g_nArmorDefendMax.
	/// </summary>
	public int g_nArmorDefend = 1000;
	public int g_nArmorDefendMax = 1000;
	
	public int g_nRunStage = 0;
	
	
	public int g_n_DirFlag = 1;
	
	public float g_fRT_SteerAngle = 0;
	
	/// <summary>
	/// Left and right commands move this by 0.125 within [-3.5, 3.5], so 56 steps go from one end
	/// to the other.
	/// </summary>
	public float g_f_AutoSlip_DrivingRange = 0;

	
	private float g_fLastAngleY = 0;
	
	public Component[] spt_shoot_gun;
	
	/// <summary>
	/// Turning commands are handled only while this is 0.
	/// </summary>
	public int g_PlayerControlType = 0;
	public int g_nTouchDown = 0;
	public int g_nTurnDir=0;
	public int g_n_Hit_Brake_Count=0;
	
	/// <summary>
	/// Gun side for the next shot, alternating 0 and 1.
	/// </summary>
	private int g_GunShotSide = 0;	
	public float g_faccRaceTime = 0;
	
	public int g_n_Car_StartID = 0;
	public int g_n_Control_Type = 0;

	bool g_b_SpeedUp = false;
	int g_n_SpeedUp_Count=0;
	
	/// <summary>
	/// Frame counter; CPU_Run rolls for an action once it passes 30 and then resets it.
	/// </summary>
	int g_n_CPU_Shot_Count = 0;

	private float g_f_Local_Speed;	

	/// <summary>
	/// Set when a crash starts; Update spawns the final explosion on the first frame the jet is
	/// nearly stopped.
	/// </summary>
	bool g_b_Req_FinalExplo = false;
	
	private GameObject gobj_DatBattle;
	private gDat_Battle scp_DatBattle;
	
	/// <summary>
	/// Frame counter that limits how often Rand_LineID may pick a new lateral offset.
	/// </summary>
	int g_nChangeLineCount=0;
	
	float g_fSteerWheel=0;
	
	
	/// <summary>
	/// Helicopter prefab loaded on the first Update frame; the helicopter command needs it.
	/// </summary>
	GameObject gobj_Heli_0;
	
	public int g_nArmor = 100;
	public int g_nControl = 0;

	public bool g_bReqUIUpdate = false;

	/// <summary>
	/// Countdown value parsed from the number after the first underscore of a "Time_" trigger name.
	/// </summary>
	public int g_nTimeCountDown = -1;
	
	
	public int g_nScore = 0;
	
	//============
	
	
	public Vector3 g_v3LastPos = Vector3.zero;
	
	public int g_nWeaponOrient = 0;
	
	private float g_fLastPosY = 0;
	
	public float g_f_CPU_Car_Speed = 1.0f;
	public float g_f_CPU_Car_Speed_T2 = 1.0f;
	
	private int g_n_StickSideWallCount = 0;
	
	public float g_f_Dir_Log=1.0f;
	
	//sound
	private bool g_bBrake = false;
	
	
	private Vector3 g_v3_Forward;



	public int g_nSet_SW_Snd= 1; 
	public int g_nSet_SW_Vibra = 1;
	
	private Vector3 g_v3_Play_CurAngles = Vector3.zero;
	
	/// <summary>
	/// Copied to flight.g_f_LineID for CPU jets in RunStart and Init_Set_TargetPos.
	/// </summary>
	public float g_fRaceTrackLineID = 3.0f;
	
	public bool g_Net_b_PlayerQuit = false;
	public int g_Net_n_Transform_In = 0;

	public float g_f_Moving_Magnitude = 0;
	
	
	//**********************
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Speed = 0;
	/// <summary>
	/// Consumable counts. Car_Touch_Ctrl spends one per use, and Rand_GetItem adds one, or ten gun
	/// rounds, per pickup.
	/// </summary>
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Gun = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Missile = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Mine = 0;
	
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Gun_S = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Missile_SRAM_S = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Missile_LRCM_G = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Missile_LRCM_S = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Missile_AMM_G = 0;
	public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt g_nItem_Missile_AMM_S = 0;
	
	
	//**********************
	
	public float g_f_road_speed_factor = 1.0f;
	
	public int g_nGameMode = 1;
	public int g_nAntiSODir = 1;
	private float g_fFovTarget = 70.0f;

	int g_n_Non_Accel_Count = 100;

	int g_n_Non_Accel_Level = 30;

	/// <summary>
	/// Turbo defaults: speed-rate target, boost seconds and cooling time. Update_Inside_Property
	/// overwrites them from the turbo table.
	/// </summary>
	float g_f_Max_RPM = 4000;
	float g_turbo_f_boost = 1.0f;
	float g_turbo_f_lastingTime = 3.0f;
	int g_turbo_n_coolingTime = 3;
	
	
	public Quaternion g_Net_Qua_Rot = Quaternion.identity;
	public Vector3 g_Net_v3_Rot=Vector3.zero;
	public Vector3 g_Net_v3_Pos=Vector3.zero;
	
	public Quaternion g_NetB_Qua_Rot = Quaternion.identity;
	public Vector3 g_NetB_v3_Pos=Vector3.zero;
	
	
	public Vector3 g_Net_v3_Target_Pos = Vector3.zero;
	
	public Vector3 g_Net_v3_Target_Pos_delta = Vector3.zero;
	public Quaternion g_Net_qua_Target_Rot = Quaternion.identity;
	
	public Vector3 g_v3_Moving_delta = Vector3.zero;
	private int g_Net_n_SendCount=1;
	
	
	//--sound--
	private AudioSource[] as_Snd = null;
	
	Vector3 positionTarget=Vector3.zero;

	Quaternion mainRot=Quaternion.identity;
	
	public float DampingTarget=10.0f;
	public float RotationSpeed=1.0f;

	

	public bool g_bClockWise = true;
	
	
	private float roll=0;
	private float pitch=0;
	private float yaw=0;
	
	private bool g_b_InitRotSet = false;
	
	
	
	public Jet_Fight_System flight;
	
	
	
	
	//===================================
	float g_f_JetEffectSize = 0.5f;

	/// <summary>
	/// Crash-settle counters; Update respawns the jet once 0.5 s of near-stopped time has built up.
	/// </summary>
	int g_n_Count2FinalExplo = 0;
	float g_f_Time2FinalExplo = 0;
	
	
	/// <summary>
	/// Starts distance counting (and CPU firing) the first time the next block wraps, which is the
	/// first pass over the end of the waypoint list.
	/// </summary>
	bool g_b_Start_Distance_Count = false;
	/// <summary>
	/// Set for one frame on a block crossing so that Update keeps the freshly reset
	/// g_Race_fRunLength at 0 for that frame.
	/// </summary>
	bool g_b_Req_StopCount_Distance = false;
	
	
	/// <summary>
	/// Seconds of boost left; mv_Speed_Up sets it and Boost_Speed_FOV counts it down.
	/// </summary>
	public float g_f_BoostTime = 0;
	
	/// <summary>
	/// Set only for the player jet, when it collides with an object whose name contains "jet".
	/// </summary>
	bool g_b_HitByOtherJet = false;
	
	
	
	void Start()
	{
		// Uses the inspector reference if one is assigned, and otherwise looks for the component
		// on the same object.
		if(!flight) flight = GetComponent<Jet_Fight_System>();
	}
	
	
	/// <summary>
	/// Single entry point for every command, from touch and from CPU_Run alike; it is ignored
	/// unless the stage is run and the jet is still racing. nPara0 and nPara1 select the weapon
	/// variant. Every handled call ends by flagging a UI refresh.
	/// </summary>
	public void Car_Touch_Ctrl(int nType, int _Dir, int nPara0,int nPara1)
	{
		if(g_nRunStage != GC.STAGE_RUN) return;
		
		if(!g_bRun)
		{
			return;
		}
		
		float fAirRes = rigidbody.velocity.magnitude*14;
		float fTurnRate = 1;
		fAirRes = Mathf.Clamp(fAirRes,50, 190);
		
		fTurnRate = 1.25f - fAirRes/200;
		
		bool b_OK = false;
		
		
		
		switch(nType)
		{
			// Releasing the touch stops turning and zeroes the turn direction.
			case GC.CST_NON_TOUCH://end
				if(g_PlayerControlType == 0)
				{
					flight.g_b_TouchDown = false;
					
					flight.g_n_Turn = 0;
					flight.TurnControl(0);
					
					
				}
				break;
			
			
			
			// Each left command also shifts the drift range by one 0.125 step.
			case GC.CST_LEFT://left

				if(g_PlayerControlType == 0)
				{
					
					
					g_f_AutoSlip_DrivingRange -= 0.125f;
					if(g_f_AutoSlip_DrivingRange < -3.5f)
					{
						g_f_AutoSlip_DrivingRange = -3.5f;
					}
					flight.g_n_Turn = -1;
					flight.TurnControl(-1);
				}
				break;
			
			
			
			case GC.CST_RIGHT://right
				
				if(g_PlayerControlType == 0)
				{
					g_f_AutoSlip_DrivingRange += 0.125f;
					if(g_f_AutoSlip_DrivingRange > 3.5f)
					{
						g_f_AutoSlip_DrivingRange = 3.5f;
					}
					flight.TurnControl(1);
					
					flight.g_n_Turn = 1;
				}
				break;
				
			
			
			case GC.CST_SHOT_GUN:
				
				// Each shot costs one round, and the fire side flips every shot, so two calls fire
				// one gun on each side.
				if(g_nItem_Gun>0)
				{
					g_nItem_Gun = g_nItem_Gun-1;
					
					if(g_GunShotSide == 0)
					{
						if(g_Script_Now_Gun0) g_Script_Now_Gun0.Fire_Start(0,nPara0,g_nWD_L_Gun);
						g_GunShotSide = 1;
					}	
					else
					{
						if(g_Script_Now_Gun1) g_Script_Now_Gun1.Fire_Start(1,nPara0,g_nWD_L_Gun);
						g_GunShotSide = 0;
					}
				}
				
				break;
				
			case GC.CST_SHOT_MISSILE:

				b_OK = false;
				
				// nPara1 picks the missile family (0, 1 or 2) and nPara0 the variant (0 or 1),
				// giving six separate counters. For example nPara1=1 and nPara0=1 spends
				// g_nItem_Missile_LRCM_S. The launcher fires only if the chosen counter was
				// positive.
				if(g_nItem_Missile>0 && nPara1 == 0 && nPara0 == 0)
				{
					b_OK = true;
					g_nItem_Missile = g_nItem_Missile-1;
					
				}else if(g_nItem_Missile_SRAM_S>0 && nPara1 == 0 && nPara0 == 1)
				{
					b_OK = true;
					g_nItem_Missile_SRAM_S = g_nItem_Missile_SRAM_S-1;
					
				}else if(g_nItem_Missile_LRCM_G>0 && nPara1 == 1 && nPara0 == 0)
				{
					b_OK = true;
					g_nItem_Missile_LRCM_G = g_nItem_Missile_LRCM_G-1;
					
				}else if(g_nItem_Missile_LRCM_S>0 && nPara1 == 1 && nPara0 == 1)
				{
					b_OK = true;
					g_nItem_Missile_LRCM_S = g_nItem_Missile_LRCM_S-1;
					
				}else if(g_nItem_Missile_AMM_G>0 && nPara1 == 2 && nPara0 == 0)
				{
					b_OK = true;
					g_nItem_Missile_AMM_G = g_nItem_Missile_AMM_G-1;
					
				}else if(g_nItem_Missile_AMM_S>0 && nPara1 == 2 && nPara0 == 1)
				{
					b_OK = true;
					g_nItem_Missile_AMM_S = g_nItem_Missile_AMM_S-1;
					
				}
				
				if(b_OK)
				{
					if(g_Script_Now_Missile) g_Script_Now_Missile.Fire_Start(g_nWD_L_Launcher, nPara0);
				}
				
				break;
				
			case GC.CST_INSTALL_MINE:				

				// A mine is spent only when a mine script exists to lay it.
				if(g_nItem_Mine>0)
				{
					if(g_Script_Now_Mine)
					{
						g_nItem_Mine = g_nItem_Mine-1;
					
						if(g_Script_Now_Mine) g_Script_Now_Mine.Fire_Start();
					}
				}
				
				break;
				
			case GC.CST_SPEED_UP:
				
				if(g_nItem_Speed>0)
				{
					g_nItem_Speed = g_nItem_Speed-1;
					mv_Speed_Up ();
				}
				
				break;
			case GC.CST_BRAKE_ON:
				g_bBrake = true;
				
				break;
			
			
			
			case GC.CST_BRAKE_OFF:
				g_bBrake = false;
				
				break;
			
			
			case 10:
				break;
			case 11:
				break;		

			case GC.CST_MOBILE_HELI:
				// Spawns the helicopter 20 units above the last reached waypoint's height but at
				// the jet's own x and z, and tags its name with this jet's nLine.
				Vector3 v3_now_block_pos = gDat_Battle.lis_WayPoint[0].v3Centre;
				if(g_Race_nLastSetBlock>=0 && g_Race_nLastSetBlock < gDat_Battle.lis_WayPoint.Count)
				{
					v3_now_block_pos = gDat_Battle.lis_WayPoint[g_Race_nLastSetBlock].v3Centre;
				}
				
				v3_now_block_pos.x = transform.position.x;
				v3_now_block_pos.z = transform.position.z;
				
				v3_now_block_pos.y += 20;
				
				//helicopter ready
				GameObject C_HeliObj=Instantiate(gobj_Heli_0,v3_now_block_pos,transform.rotation) as GameObject;
				C_HeliObj.name = C_HeliObj.name + "ID" + nLine.ToString() +"_";
				
				Heli p_Heli = C_HeliObj.GetComponent<Heli>();
				
				p_Heli.Create(nPara0,g_Race_nLastSetBlock,nLine);
				break;
		}
		
		g_bReqUIUpdate = true;
	}
	
	public void WeaponRot2View(int _View)
	{
	}
	
	public void Set_Init_Rot(float fInitAngle)
	{
		g_f_Init_RotY = fInitAngle;
	}
	
	float g_f_Init_RotY = 0;
	
	public void SetCarKit_Sound_Flag(int _Flag)
	{
	}
	
	
	/// <summary>
	/// Refreshes weapons, skin and engine values from the selection fields. Every child weapon
	/// shows the body for the chosen model, and the matching one becomes active: guns are matched
	/// per side 0 and 1, and for mines the last one found is kept. It then scans the car detail
	/// table; where several rows match, the later one wins.
	/// </summary>
	public void Update_Inside_Property()
	{
		
		if(!flight) flight = GetComponent<Jet_Fight_System>();
		
		
		Component[] objsA;
		objsA = GetComponentsInChildren<Shoot_Missile>();
		foreach(Shoot_Missile sp in objsA)
		{
			
			sp.BodyShow(g_nWD_L_Launcher,g_nWD_L_Rocket_SRKM_Ground,g_nWD_L_Rocket_SRKM_Sky,g_nWD_L_Rocket_LRKM_Ground);
			
			if(sp.g_nModel_ID == g_nWD_L_Launcher)
			{
				g_Script_Now_Missile = sp;	
			}
		}

		//ready weapon
		objsA = GetComponentsInChildren<Shoot_Gun>();
		foreach(Shoot_Gun sp in objsA)
		{
			
			sp.BodyShow(g_nWD_L_Gun);
			
			if(sp.g_nModel_ID == g_nWD_L_Gun && sp.g_nGunPosSide == 0)
			{
				g_Script_Now_Gun0 = sp;	
			}

			if(sp.g_nModel_ID == g_nWD_L_Gun && sp.g_nGunPosSide == 1)
			{
				g_Script_Now_Gun1 = sp;	
			}
		}
		
		objsA = GetComponentsInChildren<Shoot_Mine>();
		foreach(Shoot_Mine sp in objsA)
		{
			sp.BodyShow(g_nWD_L_Mine);
			g_Script_Now_Mine = sp;	
		}
		
		objsA = GetComponentsInChildren<carSkin>();
		// Skins change only for colour indices 0 to 3.
		if(g_n_CS0_Color >= 0 && g_n_CS0_Color < 4 )
		{
			foreach(carSkin sp in objsA)
			{
				sp.Skin_Change(g_n_Car_Sel,g_n_CS0_Color);
			}
		}

		
		string str_Content="";
		
		
		for(int i=0; i< XML_DB.g_lis_cardetail.Count;i++)
		{
						
			if(
				XML_DB.g_lis_cardetail[i].nT == 1
				&& XML_DB.g_lis_cardetail[i].nLv == g_n_CS1_Engine
			)
			{
				str_Content = XML_DB.g_lis_cardetail[i].strContent;
				
				string[] word = str_Content.Split('_');
				
				// The first underscore field of an engine row is the speed, scaled by 0.1389; for
				// example 180 gives a flight speed of about 25.0.
				float f_speed = float.Parse(word[0]);
                flight.Speed = f_speed * 0.1389f;
			}
		}
		
		
		for(int i=0; i< XML_DB.g_lis_cardetail.Count;i++)
		{
						
			if(
				XML_DB.g_lis_cardetail[i].nT == 2
				&& XML_DB.g_lis_cardetail[i].nLv == g_n_CS2_Turbo
			)
			{
				str_Content = XML_DB.g_lis_cardetail[i].strContent;
				
				string[] word = str_Content.Split('_');
				
				// Turbo rows hold boost, lasting time and cooling time in fields 1 to 3; field 0
				// is not read.
				g_turbo_f_boost = float.Parse(word[1]);
				g_turbo_f_lastingTime = float.Parse(word[2]);
				g_turbo_n_coolingTime = int.Parse(word[3]);
			}
		}
	}	
	
	public void Init_Set_TargetPos()
	{
		// Acts only while flight is not yet cached, so the line ID is copied just once.
		if(!flight)
		{
			flight = GetComponent<Jet_Fight_System>();
			flight.g_f_LineID = g_fRaceTrackLineID;
		}
	}


	/// <summary>
	/// Stores the stage. Entering the run stage enables flying, and for CPU jets it also sets their
	/// track line.
	/// </summary>
	public void RunStart(int _stage)
	{
		g_nRunStage = _stage;
		if(_stage == GC.STAGE_RUN)
		{
			flight.g_b_Allow_Flying = true;
			if(!g_bPlayerControl) flight.g_f_LineID = g_fRaceTrackLineID; 
			flight.g_nGameStage = 1;
		}
		
		
	}
	
	/// <summary>
	/// Reads data encoded in trigger names. "Time_N" sets the countdown, side-out and separator
	/// volumes do damage and respawn the jet, and "SB_N" marks crossing block N for waypoint, lap
	/// and distance tracking.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		
		int nBlock = 0;
		
		if(other.gameObject.name.Contains("Time_"))
		{

                string[] word = other.gameObject.name.Split('_');
				
				g_nTimeCountDown = int.Parse(word[1]);

		}
		
		
		if(other.gameObject.name.Contains("COLLIDER_SIDE_OUT") || other.gameObject.name.Contains("COLLIDER_SEP"))
		{
			// Each hit from a wall volume costs 200 armour and respawns the jet at once; if armour
			// is then gone and the jet was flying, it crashes with its line and chase point pulled
			// toward the centre.
			g_nArmorDefend-=200;
			g_f_Time2ShowArmorText = 2.0f;
			Repos();
			if(g_nArmorDefend>0)
			{
				transform.Find("Body").GetComponent<blink>().BlinkStart(30, true);
				
				
			}else
			{
				if(flight.g_b_Allow_Flying)
				{
					g_nArmorDefend = 0;
					flight.g_n_Turn = 0;
					
					flight.g_f_LineID = flight.g_f_LineID/2;
					
					flight.g_v2_ChasePointSpline.x = flight.g_v2_ChasePointSpline.x /2;
					flight.g_v2_ChasePointSpline.y = 5.0f;
					
					Effect_Final_Explo_crash();
				}
			}
		}
		
		if(other.gameObject.name.Contains("SB_"))
		{
            string[] word = other.gameObject.name.Split('_');
			
			nBlock = int.Parse(word[1]);
			
			// The lap is counted on the crossing after the wrap was armed. If that pushes the lap
			// past the total, the race ends for this jet and the lap is stepped back, so with 3
			// laps the count goes 4 and then back to 3.
			if(g_bNextRoadSet_CircleUp)
			{
				g_bNextRoadSet_CircleUp = false;
				
				g_nCircle +=1;
				
				if(g_nCircle > g_nRace_TotalCircle)
				{			
					flight.g_nGameStage = 2;
					g_bRun = false;
					g_nCircle -= 1;
				}
			}
			
			
			if(g_b_Start_Distance_Count)
			{
				// Runs before g_v3Pos_Curr is updated, so it adds the horizontal length from the
				// old current centre to the old next centre, which is the block just completed.
				Vector3 v3_Span = g_v3Pos_Next - g_v3Pos_Curr;
				v3_Span.y = 0;
				
				g_Race_fAccDistance += Vector3.Magnitude(v3_Span);
				
				g_Race_fRunLength = 0;
				
				g_b_Req_StopCount_Distance = true;
			}
			//===========
			
			g_Race_nLastSetBlock = nBlock;
			
			if(g_bPlayerControl) 
			{
				CreateTraps.g_n_Player_Rech_Block = nBlock;
			}
			

			
			if(nBlock < gDat_Battle.lis_WayPoint.Count && nBlock>=0)
			{
				g_v3Pos_Curr=gDat_Battle.lis_WayPoint[nBlock].v3Centre;
			}
			
			
			//================
			if(g_bClockWise)
			{			
				// Clockwise the next block is N+1. Counter-clockwise it is N-1, and entering SB_2
				// during the run arms the lap count for the SB_1 crossing.
				nBlock=nBlock+1;//block + 1 = next
			}else
			{
				nBlock=nBlock-1;
				if(g_nRunStage == GC.STAGE_RUN && nBlock == 1)
				{
					g_bNextRoadSet_CircleUp = true;
				}
			}
			
			if(nBlock < gDat_Battle.lis_WayPoint.Count && nBlock >=0)
			{
				g_v3Pos_Next = gDat_Battle.lis_WayPoint[nBlock].v3Centre;
			}else
			{
				
				// Out of range means the jet has crossed the end of the list. With 20 waypoints,
				// SB_19 clockwise gives 20, which wraps to 0, arms the lap and starts distance
				// counting; counter-clockwise, -1 wraps to 19.
				if(nBlock > 0)
				{
					nBlock = 0;
				}else
				{
					nBlock = gDat_Battle.lis_WayPoint.Count-1;
				}
				
				g_v3Pos_Next = gDat_Battle.lis_WayPoint[nBlock].v3Centre;
				
				g_b_Start_Distance_Count = true;
				
				if(g_nRunStage == GC.STAGE_RUN)
				{
					if(g_bClockWise)
					{
						g_bNextRoadSet_CircleUp = true;
					}
				}
			}
			
			//================
			//next_next
			int nNext2 = 0;
			// The waypoint after next wraps by adding or subtracting the list length, so
			// Anti_Fly_Back can aim between the next two centres.
			if(g_bClockWise)
			{
				nNext2 = nBlock+1;//block + 1 = next
			}else
			{
				nNext2 = nBlock-1;
			}
			
			if(nNext2 > gDat_Battle.lis_WayPoint.Count-1)
			{
				nNext2 -= gDat_Battle.lis_WayPoint.Count;
			}
			if(nNext2 < 0)
			{
				nNext2 += gDat_Battle.lis_WayPoint.Count;
			}
			
			
			if(nNext2 < gDat_Battle.lis_WayPoint.Count && nNext2 >=0)
			{
				g_v3Pos_Next2 = gDat_Battle.lis_WayPoint[nNext2].v3Centre;
			}else
			{
				g_v3Pos_Next2 = gDat_Battle.lis_WayPoint[0].v3Centre;
			}
			//================

		}else if(other.gameObject.name.Contains("Sensor_Acc"))
		{
			// These branches chain off the "SB_" test, so a trigger name is handled either as a
			// block or as one of these sensors.
			mv_Speed_Up();

		}else if(other.gameObject.name.Contains("Sensor_Item") && g_bRun)
		{
			Rand_GetItem();
		}
		
	}
	

	
	/// <summary>
	/// For CPU jets only, at most once every 31 frames, it moves the chase point sideways to a
	/// random offset in [-7, 7).
	/// </summary>
	void Rand_LineID()
	{
		if( g_nChangeLineCount> 30 && !g_bPlayerControl)
		{
			flight.g_v2_ChasePointSpline.x = Random.Range(0f,14f)-7f;
			
			g_nChangeLineCount = 0;
		}
			
	}
	
	/// <summary>
	/// Restarts the boost at full duration; Boost_Speed_FOV then eases the speed rate toward the
	/// turbo target.
	/// </summary>
	public void mv_Speed_Up()
	{
		g_f_BoostTime = g_turbo_f_lastingTime;
		
		flight.g_f_SpeedAllowRateTarget = g_turbo_f_boost;
	}

	
	
	
	private void Rand_GetItem()
	{
		int nRand = 0;
		
		// Integer Random.Range excludes its upper bound, so scenes below 16 roll one of the first
		// five items and later scenes roll one of nine.
		if(gDat_Battle.g_s_nSceneID < 16)
		{
			nRand = Random.Range(0,5);
		}else
		{
			nRand = Random.Range(0,9);
		}
		switch(nRand)
		{
			case 0: g_nItem_Speed ++;break;
			case 1: g_nItem_Gun += 10; break;
			
			case 2: g_nItem_Missile ++; break;
			case 3: g_nItem_Mine ++; break;
			case 4: g_nItem_Missile_LRCM_G ++; break; 
			case 5: g_nItem_Missile_SRAM_S ++; break;
			case 6: g_nItem_Missile_LRCM_S ++; break; 
			case 7: g_nItem_Missile_AMM_G ++; break; 
			case 8: g_nItem_Missile_AMM_S ++; break;
		}
		
		g_bReqUIUpdate = true;
	}
	

	void Update() {
		
		
		// First-frame setup runs before the not-run check, so sound, shadow and the helicopter
		// prefab are ready before the race starts.
		if(g_b_InitG)
		{
			g_b_InitG = false;
			
				if(XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 1)
				{
					GetComponentInChildren<AudioSource>().Play();
				}
			
			g_SShadow = GetComponentInChildren<SwiftShadow>();
			gobj_Heli_0 = (GameObject)Resources.Load("PreFabWeap/Heli_0", typeof(GameObject));
		}

		if(g_nRunStage == GC.STAGE_NOT_RUN)
		{
			return;
		}
		
		Anti_Fly_Back();
		
		// Keyboard keys for the player jet: M flips race direction, J forces a crash, K respawns
		// at the current waypoint, and L clears flight.g_nAllowCount.
		if (Input.GetKeyDown(KeyCode.M)&& g_bPlayerControl)
        {
			if(g_bClockWise)
			{
				g_bClockWise  = false;
			}else
			{
				g_bClockWise  = true;
			}
		}
		
		if (Input.GetKey(KeyCode.J)&& g_bPlayerControl)
        {
			flight.g_b_Allow_Flying = false;
			g_b_Req_FinalExplo = true;
			
			
			Jet_Effect(0.5f);
			
		}
		
		if (Input.GetKey(KeyCode.K)&& g_bPlayerControl)
        {
			transform.localEulerAngles = Vector3.zero;
			transform.Rotate(Vector3.zero);

			transform.localRotation = Quaternion.identity;
			
			transform.position = g_v3Pos_Curr + Vector3.up * 5;
			transform.LookAt(g_v3Pos_Next);
			
			flight.g_nAllowCount = 0;
			flight.g_b_Allow_Flying = true;
		}
		
		if (Input.GetKey(KeyCode.L)&& g_bPlayerControl)
        {
			flight.g_nAllowCount = 0;
		}

		// While crashed, the player camera tilts 0.5 degrees per frame up to 60.
		if(!flight.g_b_Allow_Flying)
		{
			if(g_bPlayerControl)
			{
				camfollow.g_f_CameraRotX += 0.5f;
				if(camfollow.g_f_CameraRotX > 60) camfollow.g_f_CameraRotX = 60f;
				
			}

			// A speed below 1 km/h (m/s times 3.6) counts as settled. The time adds up over slow
			// frames only, and after 0.5 s the jet respawns with full armour and flight back on.
			if(rigidbody.velocity.magnitude*3.6f < 1)
			{
				g_n_Count2FinalExplo ++;
				g_f_Time2FinalExplo += Time.deltaTime; 
	        }
			
			if(g_f_Time2FinalExplo>0.5f)
			{
				Repos();
				flight.g_nAllowCount = 0;
				flight.g_b_Allow_Flying = true;
				if(Effect_Smoke_Big_instance) Destroy(Effect_Smoke_Big_instance);
				
				g_n_Count2FinalExplo = 0;
				g_f_Time2FinalExplo = 0;
				
				g_SShadow.enabled = true;
				
				g_nArmorDefend = g_nArmorDefendMax;
				if(g_bPlayerControl) camfollow.g_f_CameraRotX = 0;
			}
			
			// Spawns the final explosion once, on the first slow frame after the crash request;
			// that frame comes before the 0.5 s respawn.
			if(g_b_Req_FinalExplo)
			{
				if(rigidbody.velocity.magnitude*3.6f < 1)
				{
					g_b_Req_FinalExplo = false;
					
					Quaternion obj_rot = Quaternion.Euler(new Vector3(0, 0, 0));
					Vector3 obj_pos = transform.position;

					Instantiate(Effect_Final_Explo,obj_pos,obj_rot);
				}
			}
		
		}
		
		
		// The frame after a block crossing skips this update, so the reset run length stays at 0
		// for that frame.
		if(g_b_Start_Distance_Count && !g_b_Req_StopCount_Distance)
		{
			
			Vector3 v3_Run = transform.position - g_v3Pos_Curr;
			v3_Run.y = 0;
			
			g_Race_fRunLength = Vector3.Magnitude(v3_Run); 
		}
		
		
		if(g_b_Req_StopCount_Distance)
		{
			g_b_Req_StopCount_Distance = false;
		}
		

		g_nChangeLineCount ++;
		
		CPU_Run();
		
		Boost_Speed_FOV();
		
		if(g_nRunStage == GC.STAGE_RUN)
		{
			g_fCircleTime += Time.deltaTime;
		}
		
	}
	
	/// <summary>
	/// Does nothing once flying is already off, so repeated hits do not stack smoke or force. It
	/// spawns following smoke, hides the shadow, and pushes up with a force of 1000 at a random
	/// offset of up to 0.5 in x and z so the jet tumbles. It also cancels any boost.
	/// </summary>
	private void Effect_Final_Explo_crash()
	{
		
		
		if(flight.g_b_Allow_Flying)
		{
			transform.position += Vector3.up * 0.5f;
			
			g_b_Req_FinalExplo = true;
			
			Quaternion obj_rot = Quaternion.Euler(new Vector3(-90, 0, 0));
			Vector3 obj_pos = transform.position;

				Effect_Smoke_Big_instance=Instantiate(Effect_Smoke_Big,obj_pos,obj_rot) as GameObject;

			Effect_Smoke_Big_instance.GetComponent<followObj>().follow_GObj = gameObject;
			
			flight.g_b_Allow_Flying = false;
			
			g_SShadow.enabled = false;
			
			
			Vector3 force;
			force.x = Random.Range(-0.5f,0.5f);
			force.y = 0;
			force.z = Random.Range(-0.5f,0.5f);
			
			
	        rigidbody.AddForceAtPosition(Vector3.up * 1000,transform.position + force);
			
			transform.position += Vector3.up * 2;
			
			g_f_BoostTime = 0;
			
			Rand_LineID();
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		// The branch is chosen by the name of the other object; the first matching name test wins.
		if(collision.contacts.Length>0)
		{
			if(collision.gameObject.name.Contains("Bullet"))
			{
				bullet scp_Bullet =collision.gameObject.GetComponent<bullet>();
						
				if(scp_Bullet)
				{
					g_f_Time2ShowArmorText = 2.0f;
					g_nArmorDefend -= scp_Bullet.g_nDestoryPower;
					
					transform.position += Vector3.up * 0.5f;
					
					if(g_nArmorDefend>0)
					{
						transform.Find("Body").GetComponent<blink>().BlinkStart(30,true);
						
						
					}else
					{
						g_nArmorDefend = 0;
						Effect_Final_Explo_crash();
					}						


				}
			}else if(collision.gameObject.name.Contains("Missile"))
			{
				g_f_Time2ShowArmorText = 2.0f;
				Missile scp_Missile =collision.gameObject.GetComponent<Missile>();
						
				if(scp_Missile)
				{
					g_nArmorDefend -= scp_Missile.g_nDestoryPower;
					
					transform.position += Vector3.up * 0.5f;
					
					if(g_nArmorDefend>0)
					{
						transform.Find("Body").GetComponent<blink>().BlinkStart(30,true);
						
						
					}else
					{
						g_nArmorDefend = 0;
						Effect_Final_Explo_crash();
					}
				}
			
			
			}else if(collision.gameObject.name.Contains("jet"))
			{
				// Touching another jet, or the floor while flying in a started stage, sets armour
				// straight to zero, so these branches always end in a crash.
				if(g_bPlayerControl)
				{
					g_b_HitByOtherJet = true;
				}
				
				g_nArmorDefend = 0;
				
				g_f_Time2ShowArmorText = 2.0f;
								
				transform.position += Vector3.up * 0.5f;
					
				if(g_nArmorDefend>0)
				{
					transform.Find("Body").GetComponent<blink>().BlinkStart(30,true);
						
						
				}else
				{
					g_nArmorDefend = 0;
						
					Effect_Final_Explo_crash();
				}	

			}else if(collision.gameObject.name.Contains("Floor"))
			{
				if(flight.g_b_Allow_Flying && g_nRunStage > 0)
				{
					g_nArmorDefend = 0;
					
					g_f_Time2ShowArmorText = 2.0f;
					
					transform.position += Vector3.up * 0.5f;
					
					if(g_nArmorDefend>0)
					{
						transform.Find("Body").GetComponent<blink>().BlinkStart(30,true);
						
						
					}else
					{
						g_nArmorDefend = 0;
						
						flight.g_v2_ChasePointSpline.y = 5.0f;
						flight.g_v2_ChasePointSpline.x = flight.g_v2_ChasePointSpline.x /2;
						Effect_Final_Explo_crash();
				
					}	
				}
				
			
			}else if(collision.gameObject.name.Contains("COLLIDER_SIDE_OUT") || collision.gameObject.name.Contains("COLLIDER_SEP"))
			{
				// Wall contact does the same damage and respawn as the trigger version, but it
				// crashes without checking whether the jet is flying, and it always stops turning
				// afterwards.
				g_nArmorDefend-=200;
				Repos();

				g_f_Time2ShowArmorText = 2.0f;
				if(g_nArmorDefend>0)
				{
						transform.Find("Body").GetComponent<blink>().BlinkStart(30,true);
						
						
				}else
				{
					flight.g_n_Turn = 0;
					
					flight.g_f_LineID = flight.g_f_LineID/2;
					
					flight.g_v2_ChasePointSpline.x = flight.g_v2_ChasePointSpline.x /2;
					flight.g_v2_ChasePointSpline.y = 5.0f;
					g_nArmorDefend = 0;
					Effect_Final_Explo_crash();
				

				}
				
				flight.TurnControl(0);
			}else if(collision.gameObject.name.Contains("Mine"))
			{
				g_f_Time2ShowArmorText = 2.0f;
				Mine scp_Mine =collision.gameObject.GetComponent<Mine>();
						
				if(scp_Mine)
				{
					g_nArmorDefend -= scp_Mine.g_nDestoryPower;
					
					transform.position += Vector3.up * 0.5f;
					
					if(g_nArmorDefend>0)
					{
						transform.Find("Body").GetComponent<blink>().BlinkStart(30,true);
						
						
					}else
					{
						g_nArmorDefend = 0;
						Effect_Final_Explo_crash();
					}
				}
			}else if(collision.gameObject.name.Contains("traps"))
			{
			}else if(collision.gameObject.name.Contains("SpeedUp"))
			{
					mv_Speed_Up();
			}else if(collision.gameObject.name.Contains("GetItem"))
			{
					Rand_GetItem();
			}else if(collision.gameObject.name.Contains("HealthUp"))
			{
					// Heals 20% of maximum armour, for example 200 of 1000, capped at the maximum.
					float fAddHealth=g_nArmorDefendMax*0.2f;
					
					g_nArmorDefend += (int)fAddHealth;
					
					if(g_nArmorDefend >g_nArmorDefendMax)
					{
						g_nArmorDefend = g_nArmorDefendMax;
					}
					
			}else if(collision.gameObject.name.Contains("Danger"))
			{
					g_f_Time2ShowArmorText = 2.0f;
					transform.position += Vector3.up * 0.5f;
					
					// A 1 in 10 roll (value 1 of 0 to 9) empties the armour; otherwise the hit
					// costs 20% of the maximum.
					int nRand = Random.Range(0,10);
					
					if(nRand == 1)
					{
						g_nArmorDefend = 0;
					}else
					{
						float fDamage=g_nArmorDefendMax*0.2f;
					
						g_nArmorDefend -= (int)fDamage;
					}
					
					if(g_nArmorDefend>0)
					{
						transform.Find("Body").GetComponent<blink>().BlinkStart(30,true);
						
						
					}else
					{
						Effect_Final_Explo_crash();
				
					}	
			}
		
		
		}
		
	}
	

  	
	private void SndEffect_Play(int _ID)
	{
	}


	void OnCollisionStay (Collision collision)
	{
		if(collision.contacts.Length>0)
		{
			
			if(collision.gameObject.name.Contains("Floor"))
			{
				// Spawns a spark at the first contact point, turned to the floor normal, on every
				// physics step the jet keeps touching the floor.
				ContactPoint contact = collision.contacts[0];
				
				Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
				Vector3 pos = contact.point;
				Instantiate(Effect_Spark,pos,rot);
			
			}
		
		}

	}
	
	
	void Jet_Effect(float fSize)
	{
		// Sets the start size of every particle system under the jet, which scales the exhaust.
		foreach(ParticleSystem sp in GetComponentsInChildren<ParticleSystem>())
		{
			sp.startSize = fSize;
		}

	}
	
	/// <summary>
	/// Respawn: clears rotation, then places the jet 5 units up with a random integer offset from
	/// -5 to 4 in x and z. The player goes to the current waypoint and a CPU jet to the midpoint of
	/// the current and next waypoints. The jet then faces the next waypoint and the chase point is
	/// reset.
	/// </summary>
	void Repos()
	{
		transform.localEulerAngles = Vector3.zero;
		transform.Rotate(Vector3.zero);

		transform.localRotation = Quaternion.identity;
		
		Vector3 randpos = Vector3.zero;
		
		randpos.x = Random.Range(-5,5);
		randpos.z = Random.Range(-5,5);
		
		if(g_bPlayerControl)
		{
			transform.position = g_v3Pos_Curr + Vector3.up * 5+ randpos;
		}else
		{
			transform.position = (g_v3Pos_Curr + g_v3Pos_Next)/2 + Vector3.up * 5+ randpos;
		}
		
		
		transform.LookAt(g_v3Pos_Next);
		
		flight.ResetChasingPoint();
	}
	
	
	
	void Anti_Fly_Back()
	{
		if(!flight.g_b_Allow_Flying)
		{
			return;
		}
		
		
		if(g_v3Pos_Next == Vector3.zero || g_v3Pos_Next2 == Vector3.zero)
		{
			return;
		}
			
		// Aims at the midpoint of the next two waypoint centres, ignoring height. Forward still
		// includes pitch, so a steep climb or dive can also pass 90 degrees and trigger a respawn.
		Vector3 obj_dir = (g_v3Pos_Next+ g_v3Pos_Next2)/2 - transform.position;
		obj_dir = Vector3.Normalize(obj_dir);
		obj_dir.y = 0;

		Vector3 my_dir = transform.forward;
		float turnAngle = Vector3.Angle(my_dir, obj_dir);
		
		if(turnAngle > 90)
		{
			Repos();
		}


		
	}
	
	
	/// <summary>
	/// CPU jets below game mode 10 roll once per 31 frames after distance counting starts. The
	/// range is 40 times (scene count minus scene ID), and only 0, 10, 20 and 30 act; with 20
	/// scenes at scene 15 that is 0 to 199, so each action has a 1 in 200 chance. Its calls pass
	/// zero parameters, so missiles use the basic counter.
	/// </summary>
	void CPU_Run()
	{
		if(!g_bPlayerControl && g_nGameMode < 10 && g_b_Start_Distance_Count)	
		{

			g_n_CPU_Shot_Count ++;
			
			
			if(g_n_CPU_Shot_Count>30 && g_bRun)
			{
				int nRand = 0;

				if(gDat_Battle.g_s_nSceneID < 16)
				{
					nRand = Random.Range(0,40*XML_DB.g_lis_Scene.Count - gDat_Battle.g_s_nSceneID * 40);
				}else
				{
					nRand = Random.Range(0,40*XML_DB.g_lis_Scene.Count - gDat_Battle.g_s_nSceneID * 40);
				}
				switch(nRand)
				{
					case 0: Car_Touch_Ctrl(GC.CST_SHOT_GUN,0,0,0);break;
					case 10: Car_Touch_Ctrl(GC.CST_SHOT_MISSILE,0,0,0);break;
					case 20: Car_Touch_Ctrl(GC.CST_INSTALL_MINE,0,0,0);break;
					case 30: Car_Touch_Ctrl(GC.CST_SPEED_UP,0,0,0);break;
				}


				
				g_n_CPU_Shot_Count = 0;
			}
		}
	}
	
	void Boost_Speed_FOV()
	{
		// CPU jets in game mode 10 skip all boost, sound and FOV handling.
		if(!g_bPlayerControl && g_nGameMode == 10)
		{
			return;
		}

		if(flight.g_b_Allow_Flying)
		{
			g_f_BoostTime -= Time.deltaTime;
			
			if(g_f_BoostTime > 0)
			{
				// A 0.25 lerp each frame closes a quarter of the gap: from 1 toward 1.5 it goes
				// 1.125, then 1.21875, and so on.
				flight.g_f_SpeedAllowRate = Mathf.Lerp(flight.g_f_SpeedAllowRate, flight.g_f_SpeedAllowRateTarget,.25f);
				
				// g_f_JetEffectSize caches the last state so the particle sizes are only rewritten
				// when the state changes.
				if(g_f_JetEffectSize != 1)
				{
					g_f_JetEffectSize = 1;
					Jet_Effect(1);
				}
				
				audio.pitch = 1;
				if(g_bPlayerControl)
				{
					camfollow.CamFOV += 0.5f;
					if(camfollow.CamFOV > 70) camfollow.CamFOV = 70f;
					
				}
			}else
			{
				audio.pitch = 0.5f;
				flight.g_f_SpeedAllowRate = Mathf.Lerp(flight.g_f_SpeedAllowRate, 1,.25f); 
				
				if(g_f_JetEffectSize != 0.5f)
				{
					g_f_JetEffectSize = 0.5f;
					Jet_Effect(0.5f);
				}
				
				if(g_bPlayerControl)
				{
					camfollow.CamFOV -= 0.5f;
					if(camfollow.CamFOV < 45) camfollow.CamFOV = 45f;
					
				}
			}
		}else
		{
			
			// While crashed the exhaust is set to 0.35; 0.1 only serves as the cached marker for
			// this state.
			if(g_f_JetEffectSize != 0.1f)
			{
				g_f_JetEffectSize = 0.1f;
				Jet_Effect(0.35f);
			}
			if(g_bPlayerControl)
			{
				camfollow.CamFOV = 45f;
			}

			g_f_BoostTime = 0;
		}
		
		
	}
	
	private void OnGUI()
	{
		// OnGUI runs for several events per frame, so the timer counts down only on Repaint, which
		// comes once per frame; a hit sets it to 2 seconds.
		if (Event.current.type == EventType.Repaint)
			g_f_Time2ShowArmorText -= Time.deltaTime;
		
		if(g_f_Time2ShowArmorText < 0) return;
		
		
		// The armour label is drawn only over other jets that are on screen and within 80 degrees
		// of the camera's level forward direction; the angle test also rejects points behind the
		// camera.
		if(g_bPlayerControl) return;
		
		Vector3 v3MyScreenPos =
				Camera.main.WorldToScreenPoint(transform.position);
		
		if(v3MyScreenPos.x < 0 || v3MyScreenPos.x > Screen.width)
		{
			return;
		}
		if(v3MyScreenPos.y < 0 || v3MyScreenPos.y > Screen.height )
		{
			return;
		}
		

		Vector3 v3MyDir = transform.position - Camera.main.transform.position;
		v3MyDir.y = 0;
		
		Vector3 v3_Cam_Dir = Camera.main.transform.forward;
		v3_Cam_Dir.y = 0;
		
		float uTurnAngle = Vector3.Angle(v3_Cam_Dir,v3MyDir);


		if(uTurnAngle > 80)
		{
			return;
		}
		
			GUIStyle Style = new GUIStyle();
			// The font size scales with screen height: 20 at 720 pixels, 30 at 1080.
			Style.fontSize = 20 * Screen.height/720;
			
			// Multiplying by 1f avoids integer division. The colour fades red to yellow to green;
			// for example 250/1000 gives 0.25 and Lerp(red, yellow, 0.5), which is orange.
			float f_ArmorRate = 1f * g_nArmorDefend/g_nArmorDefendMax;
			
			if(f_ArmorRate < 0.5f)
			{
				Style.normal.textColor = Color.Lerp(Color.red, Color.yellow, f_ArmorRate*2);
			}else
			{
				Style.normal.textColor = Color.Lerp(Color.yellow, Color.green, (f_ArmorRate-0.5f)*2);
			}
			
			string Str_text = g_str_Armor + g_nArmorDefend;
			
				// Screen coordinates count y from the bottom and GUI coordinates from the top, so
				// y is flipped.
				v3MyScreenPos.y = Screen.height- v3MyScreenPos.y;
			GUI.Label (new Rect (v3MyScreenPos.x, v3MyScreenPos.y, 400, 100), Str_text, Style);
				
				
	}
}
