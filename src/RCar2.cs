/*
 * Drives one race car in a Unity scene. For computer-driven cars it steers toward a
 * sideways-offset point on a spline and holds a target speed. Trigger sensors track waypoint
 * progress and laps, and collisions apply bullet, missile, mine, wall and tree hits. In the
 * networked modes it sends the local player's car state each frame. Update runs a fixed per-frame
 * order: one-time init, NPC steering, boost timer, facing-back recovery, CPU item use, boost
 * lights, shield timer, then stuck detection and repositioning. OnTriggerEnter keeps the waypoint
 * fields (g_v3Pos_Curr, g_v3Pos_Next, g_v3_Target_Dir, g_fTargetSpeed) that steering and recovery
 * read, and Update_Inside_Property must run before Car_Touch_Ctrl so the weapon scripts and tuning
 * values are bound.
 */
using UnityEngine;
using ngn;

using CodeStage.AntiCheat.ObscuredTypes;

public class RCar2 : MonoBehaviour 
{
    public float g_f_MaxSpeed = 180.0f;

    private float g_fLerpRate;
   public string g_str_Armor = "Armor: ";
   public string g_str_Msg = string.Empty;

   public GameObject Effect_Spark;
   public GameObject Effect_Smoke_Small;
   public GameObject Effect_Smoke_Big;
   public GameObject Effect_Final_Explo;
   GameObject Effect_Smoke_Big_instance = null;

   private AudioSource SndEffect_Crash;
   public Shoot_Gun g_Script_Now_Gun0;
   public Shoot_Gun g_Script_Now_Gun1;
   public Shoot_Missile g_Script_Now_Missile;
   public Shoot_Mine g_Script_Now_Mine;

   /// <summary>
   /// Snapshot of the FrontCube block counter, and how many consecutive NPC steering ticks it has
   /// stayed unchanged and nonzero; used to clear a counter that stops changing so the car does not
   /// stay in its blocked mode.
   /// </summary>
   int g_n_FrontBlockCountHere = 0;
   int g_n_FrontBlockSameCount = 0;

   public int nLine;
   public bool g_bPlayerControl = false;
   int g_n_Repos_Low_Speed_Count = 0;
   int g_nFlipCount = 0;

   /// <summary>
   /// Centre of the waypoint whose SB_ sensor was last entered (the spawn position until then);
   /// RePos(true) puts the car back here and the run-length distance is measured from it.
   /// </summary>
   Vector3 g_v3Pos_Curr;

   /// <summary>
   /// Centre of the waypoint after g_v3Pos_Curr in race direction; RePos(true) and
   /// Anti_Back_Running turn the car to face it, and NPC_Running aims at it while facing backwards.
   /// </summary>
   private Vector3 g_v3Pos_Next = Vector3.zero;
   /// <summary>
   /// Waypoint after g_v3Pos_Next, wrapped around the list end in either direction.
   /// </summary>
   private Vector3 g_v3Pos_Next2 = Vector3.zero;

   /// <summary>
   /// Waypoint index parsed from the name of the last SB_ sensor entered.
   /// </summary>
   public int g_Race_nLastSetBlock = -1;
   private int g_n_TurnCount = 0;
   public float g_f_Time2ShowArmorText = 0.0f;
   float g_last_speed;

   /// <summary>
   /// Sum of the horizontal lengths of the waypoint segments started since waypoint 0 was first
   /// touched; grows by one segment on each SB_ sensor.
   /// </summary>
   public float g_Race_fAccDistance = 0;
   /// <summary>
   /// Horizontal distance from g_v3Pos_Curr this frame; OnTriggerEnter sets it back to 0 at each
   /// sensor.
   /// </summary>
   public float g_Race_fRunLength = 0;

   /// <summary>
   /// Current lap, starting at 1; OnTriggerEnter increments it and never lets it end above
   /// g_nRace_TotalCircle.
   /// </summary>
   public int g_nCircle = 1;
   public int g_nRace_TotalCircle = 3;
   private int g_Race_nPos = 0;
   /// <summary>
   /// Lap gating: a lap can only count after waypoint 0 and the waypoint with index 68 have both
   /// been touched, and after the wrap flag was armed by the previous sensor.
   /// </summary>
   bool g_b_ZeroWPTouch = false;
   bool g_b_HalfWPTouch = false;
   bool g_bNextRoadSet_CircleUp = false;

   public int g_Speed_Reduce_nTime = 0;
   public int g_Speed_Reduce_nCount = 0;

    /// <summary>
    /// Accumulates while the stage is STAGE_RUN; nothing here resets it.
    /// </summary>
    public float g_fCircleTime;
	
	public int g_nKinectRunCount = 0;
    /// <summary>
    /// Last FrontCube found among the children in Start; the steering code reads its
    /// g_n_FrontBlockCount and also writes it back to 0.
    /// </summary>
    private FrontCube g_scp_FrontCube;

   private int g_Net_n_SendCount = 1;

   public int g_n_Car_Sel;

   public int g_n_CS0_Color;
   public int g_n_CS1_Engine;
   public int g_n_CS2_Turbo;
   public int g_n_CS3_Gear;
   public int g_n_CS4_Wheel;
   public int g_n_CS5_brake;
   public int g_n_CS6_susp;

   public int g_nWD_L_Launcher;
   public int g_nWD_L_Rocket_G;
   public int g_nWD_L_Rocket_A;
   public int g_nWD_L_Rocket_Z;
   public int g_nWD_L_Gun;
   public int g_nWD_L_Mine;

   SwiftShadow g_SShadow;

   public int g_nArmorDefend;
   public int g_nArmorDefendMax;

   /// <summary>
   /// Last ShieldUp child found in Start; its renderer shows the shield and is hidden at start.
   /// </summary>
   private ShieldUp g_scp_ShieldUP;

   public int g_nRunStage = 0;// 0= at start point , 1 = Running

   /// <summary>
   /// Spline the NPC steering and RePos project onto; Start picks the last spline whose name
   /// contains "WP1".
   /// </summary>
   private Spline spline;
   /// <summary>
   /// Shield state: remaining seconds, an active flag (1 blocks bullet and missile hits) and a
   /// frame counter for blinking.
   /// </summary>
   private float g_f_ShieldUpTime = 0.0f;
   private int g_n_ShieldUPStage = 0;
   private int g_n_ShieldUP_BlinkCount = 0;
   /// <summary>
   /// Added to the closest spline parameter before it is wrapped into 0..1, shifting the steering
   /// point along the track.
   /// </summary>
   public float offset;
   public Light[] RedLightsSpeedUp;

   // For driving with left right order.
   //
   public int g_n_DirFlag;
   public float g_fRT_SteerAngle;
   private int g_n_HeliAllowCount = 0;
   /// <summary>
   /// Counts steering calls; its remainder against g_nTotalCar decides which call does the steering
   /// work.
   /// </summary>
   private int g_n_Runcount = 0;
   public float g_f_AutoSlip_DrivingRange;
   float g_fLastAngleY = 0.0f;

   public Component[] spt_shoot_gun;

   /// <summary>
   /// Horizontal vector from the current to the next waypoint; the facing-back checks compare the
   /// car's forward axis with it.
   /// </summary>
   private Vector3 g_v3_Target_Dir = Vector3.zero;
   /// <summary>
   /// Seconds spent facing at least 100 degrees away from g_v3_Target_Dir; more than 5 triggers
   /// RePos(true).
   /// </summary>
   private float g_f_FacingBackTime = 0;

   /// <summary>
   /// Seconds the speed value has stayed under 10; more than 10 triggers RePos in Update.
   /// </summary>
   private float g_f_LowSpeedTimeCount = 0.0f;
   public int g_PlayerControlType = 0;

   /// <summary>
   /// Horizontal angle between the car's forward axis and its spline aim point, written by
   /// NPC_Running; Update reads it to clear the low-speed timer.
   /// </summary>
   private float g_f_FaceToTargetAngle = 0.0f;

   /// <summary>
   /// Ticks spent backing away from a tree in NPC_Running; at 20 the tree state is cleared.
   /// </summary>
   private int g_n_HitTreeCount = 0;
   /// <summary>
   /// Facing-back state with hysteresis in NPC_Running: set at 100 degrees or more, cleared below
   /// 90, kept in between.
   /// </summary>
   private bool g_b_BackFacing = false;
   private bool g_b_NeedMovingBack = false;

   /// <summary>
   /// Set once at init from a global setting; while true, Update never turns the drop shadow back
   /// on.
   /// </summary>
   private bool g_b_Req_HideSwiftShadow;

   public int g_nTouchDown;
   public int g_nTurnDir;

   public int g_n_Hit_Brake_Count = 0;

   /// <summary>
   /// Machine-gun side used for the next shot; each shot flips it between 0 and 1 so the two guns
   /// alternate.
   /// </summary>
   public int g_GunShotSide = 0;

   public float g_faccRaceTime = 0;

   bool g_b_Req_FinalExplo = false;
   GameObject gobj_DatBattle;
   gDat_Battle scp_DatBattle;

   /// <summary>
   /// True until the first Update, which does the one-time setup that needs the waypoint list.
   /// </summary>
   bool g_b_InitG = true;
   int g_nChangeLineCount;

    public string g_str_ParticipantId = string.Empty;
    public int g_n_GGS_id = -1;

    public bool g_bRun = true;
	
	public float g_f_CPU_Car_Speed = 1.0f;
	public float g_f_CPU_Car_Speed_T2 = 1.0f;

	/// <summary>
	/// Set when a Tree or Pillar is hit ahead while the throttle is positive; cleared when the
	/// speed value exceeds 80, when RePos(true) runs, or after 20 back-off ticks.
	/// </summary>
	private bool g_b_HitTree = false;

    public float g_f_Dir_Log = 1.0f;

   public int g_nSet_SW_Snd = 1;
   public int g_nSet_SW_Vibra = 1;

   int g_n_PrevReachID = -1;

   float g_fSteerWheel=0;
   public bool g_b_PlayerAutoRun = false;
   Vector3 g_v3_Play_CurAngles = Vector3.zero;

   GameObject gobj_Heli_0 = null;
   public int g_nSID = 0;
	
   /// <summary>
   /// Sideways offset of the steering point from the spline, along the spline's right axis;
   /// Rand_LineID picks a new value from -2 to 2 after hits.
   /// </summary>
   public float g_fRaceTrackLineID = 3.0f;
   public float g_f_LerpRate = 1.0f;

   public int g_nArmor;
   public int g_nControl;

   /// <summary>
   /// Item counts kept as ObscuredInt; Car_Touch_Ctrl decrements one per use and does nothing for
   /// an item whose count is 0.
   /// </summary>
   public ObscuredInt g_nItem_Speed = 0;
   public ObscuredInt g_nItem_Gun = 0;
   public ObscuredInt g_nItem_Missile = 0;
   public ObscuredInt g_nItem_Mine = 0;

   // Reward battle items.
   public ObscuredInt g_nItem_Gun_S = 0;
   public ObscuredInt g_nItem_Missile_AIR = 0;
   public ObscuredInt g_nItem_Missile_ZEUS = 0;
   public ObscuredInt g_nItem_Shield = 0;

   /// <summary>
   /// Set by SIDE_OUT hits: 1 when the contact is ahead of the car, 2 when behind; NPC_Running_T2
   /// sets it back to 0 while steering normally.
   /// </summary>
   private int g_n_HitSide = 0;
   private int g_n_HitSideCount = 0;

   public float g_f_road_speed_factor = 1.0f;
   public bool g_bReqUIUpdate = false;

    public int g_nGameMode = 1;	
    /// <summary>
    /// Speed the NPC holds; starts at 999 so the car accelerates fully until the first SB_ sensor
    /// loads the next waypoint's P0.
    /// </summary>
    private float g_fTargetSpeed = 999.0f;
    public Vector3 g_v3LastPos;
	
	public int g_nScore;

    /// <summary>
    /// True means waypoint indices increase along the race; false means they decrease.
    /// </summary>
    public bool g_bClockWise = true;

   /*
   * g_nRunStage
   * 0== get ready.
   * 1== start running.
   * 2== stop running
   * */

	public int g_nTimeCountDown = -1;
	public int g_nLife = 500;

    /// <summary>
    /// Multiplies g_fRaceTrackLineID, so -1 mirrors the sideways offset to the other side of the
    /// spline.
    /// </summary>
    public int g_nAntiSODir = 1;
    private float g_fFovTarget = 70.0f;

    /// <summary>
    /// Steering is staggered over this many calls; each car steers only on the calls whose
    /// remainder equals its g_nCurID.
    /// </summary>
    public int g_nTotalCar = 6;
    int g_n_Non_Accel_Count = 100;
    int g_n_Non_Accel_Level = 30;
    float g_f_JetEffectSize = 0.5f;

	float g_f_Max_RPM = 4000.0f;
	/// <summary>
	/// Boost input applied when a speed-up item is used; Update_Inside_Property sets it from the
	/// turbo level.
	/// </summary>
	float g_turbo_f_boost = 1.0f;
	
	int g_turbo_n_coolingTime = 3;
	float g_turbo_f_lastingTime = 3.0f;
	
	public int g_nWeaponOrient = 0;
	
	public int g_n_Car_StartID;
    /// <summary>
    /// Slot of this car in the steering stagger, expected in 0..g_nTotalCar-1; any other value
    /// means the car never steers unless on auto-run.
    /// </summary>
    public int g_nCurID = 0;
	public int g_n_Control_Type;

    float g_f_Init_RotY=0.0f;

   private float roll, pitch, yaw;
   public Quaternion g_Net_Qua_Rot = Quaternion.identity;
   public Vector3 g_Net_v3_Rot = Vector3.zero;
   public Vector3 g_Net_v3_Pos = Vector3.zero;
    public Quaternion g_NetB_Qua_Rot = Quaternion.identity;
    public Vector3 g_NetB_v3_Pos = Vector3.zero;

   public Vector3 g_Net_v3_Target_Pos = Vector3.zero;
   public Vector3 g_Net_v3_Target_Pos_delta = Vector3.zero;
   public Quaternion g_Net_qua_Target_Rot = Quaternion.identity;

   public Vector3 g_v3_Moving_delta = Vector3.zero;

   float g_fLastPosY;
   int g_n_StickSideWallCount;
   bool g_bBrake = false;
   Vector3 g_v3_Forward;

   private bool g_b_InitRotSet = false;
   private bool g_b_SpeedUp = false;
   private int g_n_SpeedUp_Count = 0;
   private int g_n_SpeedUpStage = 0;
   int g_n_CPU_Shot_Count = 0;

   private bool g_b_Missile_Air_Allow = false;
   private bool g_b_Missile_Zeus_Allow = false;

   private float g_f_Local_Speed = 0.0f;

   public bool g_Net_b_PlayerQuit = false;
   private int g_n_Count2FinalExplo = 0;
   private float g_f_Time2FinalExplo = 0.0f;

   public int g_Net_n_Transform_In = 0;

   /// <summary>
   /// Distance counting starts when waypoint 0 is first touched; the stop flag is never set in this
   /// class, so counting continues once started.
   /// </summary>
   private bool g_b_Start_Distance_Count = false;
   private bool g_b_Req_StopCount_Distance = false;

   private int g_nNetSendCount = 0;

   public  float g_f_Moving_Magnitude = 0.0f;
   Vector3 positionTarget = Vector3.zero;
   Quaternion mainRot = Quaternion.identity;
   public float DampingTarget = 10.0f;
   public float RotationSpeed = 1.0f;
   private AudioSource[] as_Snd;

   public string g_str_DriverName = string.Empty;

   private bool g_b_HitByOtherJet = false;
    public float g_f_BoostTime = 0;
  
  
   /// <summary>
   /// Passed to the spline's wrap and closest-point search.
   /// </summary>
   public WrapMode wMode = WrapMode.Once;
   public int iterations = 1;
   public float diff = 0.5f;
   public CarControllerV2 g_CarCtrl;

   public Vector3 g_v3_Multi_Target_Pos = Vector3.zero;

   /// <summary>
   /// Binds the car controller if unset, picks the steering spline, hides the shield and stores the
   /// FrontCube; the steering methods need both the spline and the FrontCube to be found here.
   /// </summary>
   void Start()
   {
        if (!g_CarCtrl)
            g_CarCtrl = GetComponent<CarControllerV2>();

        // Or if you have multiple splines use the line below
        //
        Spline[] spt = FindObjectsOfType(typeof(Spline)) as Spline[];

        foreach (Spline s in spt)
        {
            if (s.name.Contains("WP1"))
            {
                spline = s;
            }
        }

        Component[] compt = GetComponentsInChildren<ShieldUp>();
        foreach (ShieldUp d in compt)
        {
            g_scp_ShieldUP = d;
            g_scp_ShieldUP.renderer.enabled = false;
        }

        compt = GetComponentsInChildren<FrontCube>();
        foreach (FrontCube cub in compt)
        {
            g_scp_FrontCube = cub;
        }
        
   }
 
   void MultiP_Running()
   {
   }

   /// <summary>
   /// Steering actually called from Update. Player cars are driven here only after the race ends
   /// (stage 2) or on auto-run, and non-player cars in the networked modes are skipped. The work is
   /// staggered: with 6 cars, the car with g_nCurID 2 steers on calls 2, 8, 14 and so on, and an
   /// auto-run car steers on odd calls. It picks mode 0 to follow the spline, mode 1 to steer
   /// straight at the waypoint direction, or mode 2 to back off an obstacle.
   /// </summary>
   void NPC_Running_T2()
   {
       // Player control is not allow for NPC driving.
        //
        if ((g_bPlayerControl) &&  (g_nRunStage != 2) && !g_b_PlayerAutoRun)
            return;
 
       // If game is not running now.
        if (g_nRunStage == GC.STAGE_NOT_RUN)
            return;

        if (!g_bPlayerControl)
        {
            //If it is in net game.
            if ((g_nGameMode == 15) || (g_nGameMode == 20) || (g_nGameMode == 25))
            {
                return;
            }
        }

       // Each cars run one frame every 6 frame.
        //
        g_n_Runcount++;

        if (!g_b_PlayerAutoRun)
        {
            if (g_n_Runcount % g_nTotalCar != g_nCurID)
                return;
        }
        else
        {
            if (g_n_Runcount % 2 == 0)
                return;
        }

        Vector3 _forward = transform.forward;
        _forward.y = 0;

        Vector3 _right = transform.right;
        _right.y = 0;

        // Vector3.Angle gives an unsigned 0..180 angle, so the angle to the right axis supplies
        // the side: over 90 means the target is to the left.
        float angle_forward = Vector3.Angle(_forward, g_v3_Target_Dir);
        float angle_right = Vector3.Angle(_right, g_v3_Target_Dir);

        int nSteerMode = 0;

       Vector3 v3_Front_cube_Pos = Vector3.zero;
       v3_Front_cube_Pos = transform.position + transform.forward * 30.0f;
       float mag = rigidbody.velocity.magnitude * 3.0f;

       // Mode 1 covers 80 to just under 90 degrees off the waypoint direction; there the raw angle
       // to g_v3_Target_Dir is used instead of a spline point.
       if (angle_forward > 80.0f)
       {
           nSteerMode = 1;
       }

       if (angle_forward >= 90.0f)
       {
           nSteerMode = 2;
       }

       // A FrontCube count above 50 also forces the back-off mode, whatever the angle.
       if ( g_scp_FrontCube.g_n_FrontBlockCount > 50 )
           nSteerMode = 2;

       // When the counter moves to a new nonzero value it is snapshotted; if it then stays the
       // same for more than 20 steering ticks, it is cleared on the FrontCube so the car leaves
       // mode 2.
       if (g_n_FrontBlockCountHere != g_scp_FrontCube.g_n_FrontBlockCount)
       {
           if (g_scp_FrontCube.g_n_FrontBlockCount > 0)
           {
               g_n_FrontBlockCountHere = g_scp_FrontCube.g_n_FrontBlockCount;
               g_n_FrontBlockSameCount = 0;
           }
       }
       if (g_n_FrontBlockCountHere == g_scp_FrontCube.g_n_FrontBlockCount)
       {
           if (g_scp_FrontCube.g_n_FrontBlockCount > 0)
           {
               g_n_FrontBlockSameCount++;
               if (g_n_FrontBlockSameCount > 20)
               {
                   g_n_FrontBlockSameCount = 0;
                   g_n_FrontBlockCountHere = 0;
                   g_scp_FrontCube.g_n_FrontBlockCount = 0;
               }
           }
       }

       float fSteerAngle = angle_forward;
       float fAngleRight = angle_right;

       if (nSteerMode == 0)
       {
           Vector3 closestPosition = Vector3.zero;
           Quaternion closestRotation;
           // Projects a point 30 units ahead of the car onto the spline, so the car aims at the
           // track ahead rather than beside it.
           float closestTime = spline.GetClosestPointParam(v3_Front_cube_Pos, iterations);

           closestTime = SplineUtilities.SplineUtils.WrapValue(closestTime + offset, 0.0f, 1.0f, wMode);
           closestPosition = spline.GetPositionOnSpline(closestTime);
           closestRotation = spline.GetOrientationOnSpline(closestTime);
           closestPosition = closestPosition + closestRotation * Vector3.up * 0.0f;
           // Shifts the spline point sideways; for example line ID 1.5 and g_nAntiSODir -1 gives
           // 1.5 units along the spline's negative right axis.
           closestPosition = closestPosition + closestRotation * Vector3.right * g_fRaceTrackLineID * g_nAntiSODir;

           Vector3 dir = Vector3.Normalize(closestPosition - transform.position);
           dir.y = 0.0f;

           Vector3 _forward_t = transform.forward;
           _forward_t.y = 0;

           Vector3 _right_t = transform.right;
           _right_t.y = 0;

           float angle_forward_t = Vector3.Angle(_forward_t, dir);
           float angle_right_t = Vector3.Angle(_right_t, dir);

           fSteerAngle = angle_forward_t;
           fAngleRight = angle_right_t;
       }
       // The wheels are set to the full angle to the aim point, negative when the point lies to
       // the left, so the car turns straight at it.
       if (nSteerMode < 2)
       {
           g_n_HitSide = 0;
           if (fAngleRight > 90.0f)
           {
               g_CarCtrl.FrontLeftWheelCollider.steerAngle = -fSteerAngle;
               g_CarCtrl.FrontRightWheelCollider.steerAngle = -fSteerAngle;
           }
           else
           {
               g_CarCtrl.FrontLeftWheelCollider.steerAngle = fSteerAngle;
               g_CarCtrl.FrontRightWheelCollider.steerAngle = fSteerAngle;
           }

           float fMag = rigidbody.velocity.magnitude * 3.0f;

           // Speed control with a dead band: with target 100, above 105 it brakes, from 100 to 105
           // it coasts, below 95 it floors the throttle, and from 95 to 100 it keeps the previous
           // input.
           if (fMag > g_fTargetSpeed)
           {
               g_CarCtrl.motorInput = 0.0f;
           }
           if (fMag > (g_fTargetSpeed + 5.0f))
           {
               g_CarCtrl.motorInput = -1.0f;
           }

           if (fMag < (g_fTargetSpeed - 5.0f))
           {
               g_CarCtrl.motorInput = 1.0f;
           }
       }
       else
       {
           // Back-off: while no rear wall contact has been recorded, it reverses with the steering
           // sign opposite to the forward case, because the car is moving backwards.
           if (g_n_HitSide < 2)
           {
               if (fAngleRight <= 90.0f)
               {
                   g_CarCtrl.FrontLeftWheelCollider.steerAngle = -15.0f;
                   g_CarCtrl.FrontRightWheelCollider.steerAngle = -15.0f;
               }
               else
               {
                   g_CarCtrl.FrontLeftWheelCollider.steerAngle = 15.0f;
                   g_CarCtrl.FrontRightWheelCollider.steerAngle = 15.0f;
               }
               g_CarCtrl.motorInput = -1.0f;
           }
           else
           {
               // After a SIDE_OUT contact behind the car, it drives forward at 15 degrees toward
               // the target side instead of reversing further into the wall.
               if (g_n_HitSide == 2)
               {
                   if (fAngleRight <= 90.0f)
                   {
                       g_CarCtrl.FrontLeftWheelCollider.steerAngle = 15.0f;
                       g_CarCtrl.FrontRightWheelCollider.steerAngle = 15.0f;
                   }
                   else
                   {
                       g_CarCtrl.FrontLeftWheelCollider.steerAngle = -15.0f;
                       g_CarCtrl.FrontRightWheelCollider.steerAngle = -15.0f;
                   }
                   g_CarCtrl.motorInput = 1.0f;
               }
           }
       }
   }
   /// <summary>
   /// Another NPC steering variant, not called from Update here. It aims 35 units ahead, or at the
   /// next waypoint while facing backwards, and handles tree hits by reversing for 20 steering
   /// ticks. It writes a debug text to g_str_Msg and sets g_f_FaceToTargetAngle.
   /// </summary>
   void NPC_Running()
   {
       // Player control is not allow for NPC driving.
        //
        if ( (g_bPlayerControl) && (g_nRunStage != 2)&& !g_b_PlayerAutoRun)
            return;
 
       // If game is not running now.
        if (g_nRunStage == GC.STAGE_NOT_RUN)
            return;

        // Each cars run one frame every 6 frame.
        //
        g_n_Runcount++;

        if (!g_b_PlayerAutoRun)
        {
            if (g_n_Runcount % g_nTotalCar != g_nCurID)
                return;
        }

        Vector3 _forward = transform.forward;
        _forward.y = 0;

        float angle_forward = Vector3.Angle(_forward, g_v3_Target_Dir);
        g_str_Msg = "front cube  " + g_scp_FrontCube.g_n_FrontBlockCount + "  " + g_n_HitTreeCount + "  " + g_b_HitTree;

        if (g_bPlayerControl)
        {
        }

        Vector3 v3_Front_cube_Pos = Vector3.zero;
        v3_Front_cube_Pos = transform.position + transform.forward * 35.0f;
        float mag = rigidbody.velocity.magnitude * 3.0f;

        if (angle_forward < 90.0f)
        {
            g_b_BackFacing = false;
        }

        if (angle_forward >= 100.0f)
        {
            g_b_BackFacing = true;
        }

        // A nonzero counter that has not changed for more than 10 ticks is cleared, ending a stale
        // blocked state.
        if (g_n_FrontBlockCountHere == g_scp_FrontCube.g_n_FrontBlockCount && g_n_FrontBlockCountHere != 0)
        {
            g_n_FrontBlockSameCount++;

            if (g_n_FrontBlockSameCount > 10)
            {
                g_n_FrontBlockSameCount = 0;
                g_n_FrontBlockCountHere = 0;
                g_scp_FrontCube.g_n_FrontBlockCount = 0;
            }
        }

        // A new, higher counter above 50 right after a tree hit switches to facing-back handling,
        // which reverses with fixed steering.
        if ((g_scp_FrontCube.g_n_FrontBlockCount > 50) && g_scp_FrontCube.g_n_FrontBlockCount > g_n_FrontBlockCountHere &&
                g_b_HitTree)
        {
            g_n_FrontBlockCountHere = g_scp_FrontCube.g_n_FrontBlockCount;
            g_b_BackFacing = true;
        }

        if (g_scp_FrontCube.g_n_FrontBlockCount == 0 && g_b_BackFacing && g_b_HitTree)
        {
            g_b_BackFacing = false;
        }

       // On facing back.
       //
       if ( g_b_BackFacing)
       {
           v3_Front_cube_Pos = g_v3Pos_Next;
       }
       else
       {
           v3_Front_cube_Pos = transform.position + transform.forward * 35.0f;
       }

        Vector3 closestPosition = Vector3.zero;
        Quaternion closestRotation;
        float closestTime = spline.GetClosestPointParam(v3_Front_cube_Pos, iterations);

        closestTime = SplineUtilities.SplineUtils.WrapValue(closestTime + offset, 0.0f, 1.0f, wMode);
        closestPosition = spline.GetPositionOnSpline(closestTime);
        closestRotation = spline.GetOrientationOnSpline(closestTime);
        closestPosition = closestPosition + closestRotation * Vector3.up * 0.0f;
        closestPosition = closestPosition + closestRotation * Vector3.right * g_fRaceTrackLineID * g_nAntiSODir;

        Vector3 dir = Vector3.Normalize(closestPosition - transform.position);
        dir.y = 0.0f;

        Vector3 _forward_t = transform.forward;
        _forward_t.y = 0;

        Vector3 _right_t = transform.right;
        _right_t.y = 0;

        float angle_forward_t = Vector3.Angle(_forward_t, dir);
        float angle_right_t = Vector3.Angle(_right_t, dir);

        float wheelAngle = 1.0f;
        float unSteered = 0.0f;

        float fSteerAngleL = angle_forward_t;
        float fSteerAngleR = angle_forward_t;

        g_f_FaceToTargetAngle = angle_forward_t;

        // Facing the right way: follow the spline and hold target speed as in the other variant,
        // then let the tree back-off override the inputs.
        if (!g_b_BackFacing)
        {
            if (angle_right_t > 90.0f)
            {

                g_CarCtrl.FrontLeftWheelCollider.steerAngle = -fSteerAngleL;
                g_CarCtrl.FrontRightWheelCollider.steerAngle = -fSteerAngleR;
            }
            else
            {
                g_CarCtrl.FrontLeftWheelCollider.steerAngle = fSteerAngleL;
                g_CarCtrl.FrontRightWheelCollider.steerAngle = fSteerAngleR;
            }

            float fMag = rigidbody.velocity.magnitude * 3.0f;

            if (fMag > g_fTargetSpeed)
            {
                g_CarCtrl.motorInput = 0.0f;
            }
            if (fMag > (g_fTargetSpeed + 5.0f))
            {
                g_CarCtrl.motorInput = -1.0f;
            }

            if (fMag < (g_fTargetSpeed - 5.0f))
            {
                g_CarCtrl.motorInput = 1.0f;
            }


            // While running with a tree hit and more than 10 blocks ahead, it reverses toward the
            // aim side for 19 ticks; the 20th tick clears the tree and counter state.
            if (g_nRunStage == GC.STAGE_RUN && g_b_HitTree && g_scp_FrontCube.g_n_FrontBlockCount > 10)
            {
                g_n_HitTreeCount++;

                float fX2 = rigidbody.velocity.magnitude * 3.0f;

                if (g_n_HitTreeCount < 20)
                {
                    g_CarCtrl.motorInput = -1.0f;

                    if (angle_right_t > 90.0f)
                    {

                        g_CarCtrl.FrontLeftWheelCollider.steerAngle = -fSteerAngleL;
                        g_CarCtrl.FrontRightWheelCollider.steerAngle = -fSteerAngleR;
                    }
                    else
                    {
                        g_CarCtrl.FrontLeftWheelCollider.steerAngle = fSteerAngleL;
                        g_CarCtrl.FrontRightWheelCollider.steerAngle = fSteerAngleR;
                    }
                }
                else
                {
                    g_n_HitTreeCount = 0;

                    g_n_FrontBlockCountHere = 0;
                    g_scp_FrontCube.g_n_FrontBlockCount = 0;
                    g_b_HitTree = false;

                    print("hit tree close");

                }
            }
        }
        else
        {
            // Facing backwards: reverse at 10 degrees, with the sign opposite to the aim side.
            if (angle_right_t <= 90.0f)
            {
                g_CarCtrl.FrontLeftWheelCollider.steerAngle = -10.0f;
                g_CarCtrl.FrontRightWheelCollider.steerAngle = -10.0f;
            }
            else
            {
                g_CarCtrl.FrontLeftWheelCollider.steerAngle = 10.0f;
                g_CarCtrl.FrontRightWheelCollider.steerAngle = 10.0f;
            }

            g_CarCtrl.motorInput = -1.0f;

        }
    }

    /// <summary>
    /// Moves the car onto the nearest spline point; with bReqFace2Next it instead puts the car on
    /// the current waypoint centre facing the next one and clears all tree and front-block state.
    /// Both paths reset the facing-back and low-speed timers, so a call does not retrigger at once.
    /// </summary>
    void RePos(bool bReqFace2Next)
    {
        Vector3 vCur = transform.position;

        Vector3 closestPosition = Vector3.zero;
        Quaternion closestRotation;
        float closestTime = spline.GetClosestPointParam(vCur, iterations);

        closestTime = SplineUtilities.SplineUtils.WrapValue(closestTime + offset, 0.0f, 1.0f, wMode);
        closestPosition = spline.GetPositionOnSpline(closestTime);

        transform.position = closestPosition;


        if (bReqFace2Next)
        {
            // Overrides the spline position set above; only the waypoint placement applies in this
            // case.
            transform.position = g_v3Pos_Curr;

            transform.LookAt(g_v3Pos_Next);

            g_b_HitTree = false;
            g_n_HitTreeCount = 0;
            g_n_FrontBlockCountHere = 0;
            g_scp_FrontCube.g_n_FrontBlockCount = 0;
        }

        g_f_FacingBackTime = 0;
        g_f_LowSpeedTimeCount = 0.0f;
    }

	void Update() 
	{

        // With time stopped, nothing runs, so every timer and counter freezes during a pause.
        if (Time.timeScale == 0)
            return;

// initial setting.
//

        if (g_b_InitG)
        {
            g_b_InitG = false;
			
            // Needs gDat_Battle.lis_WayPoint already filled; the spawn position becomes
            // g_v3Pos_Curr, so an early RePos(true) returns the car to its start.
            Set_Init_Target_Dir();           
            g_v3Pos_Curr = transform.position;

            g_SShadow = GetComponentInChildren<SwiftShadow>();

            gobj_Heli_0 = (GameObject)Resources.Load("PreFabWeap/Heli_0", typeof(GameObject));
			
            g_SShadow.enabled = false;
           
            // The global value at index 55 of g_lis_GV_I decides whether the drop shadow stays
            // hidden for the whole race.
            if( XML_DB.g_lis_GV_I[55].nValue <= 1 )
            {
                g_b_Req_HideSwiftShadow = true;
            }



		}

        // Order matters: CPU_Run may start a boost through Car_Touch_Ctrl, and mv_Speed_Up_Running
        // counts that timer down from the next frame on.
        MultiP_Running();
        NPC_Running_T2();

        mv_Speed_Up_Running();

        
        Anti_Back_Running();

        CPU_Run();
        SpeedUpLight();

        ShieldUp_Update();

        // Stuck detection runs while racing, or at any stage while a tree hit is active.
        if ( (g_nRunStage == GC.STAGE_RUN) || g_b_HitTree )
        {
            float fMag = rigidbody.velocity.magnitude * 3.0f;

            if (fMag < 10.0f)
            {
                g_f_LowSpeedTimeCount += Time.deltaTime;

                
                // After 10 continuous seconds at a speed value under 10: a car pitched between 30
                // and 330 degrees (tipped) or stuck on a tree is put on its waypoint facing the
                // next one, otherwise it is only snapped onto the spline.
                if (g_f_LowSpeedTimeCount > 10.0f)
                {
                    g_f_LowSpeedTimeCount = 0.0f;


                    if (transform.eulerAngles.x > 30.0f && transform.eulerAngles.x < 330.0f)
                    {
                        RePos(true);
                    }
                    else
                    {
                        if (!g_b_HitTree)
                            RePos(false);
                        else
                        {
                            RePos(true);
                        }
                            
                    }
                }
            }
            else
            {
                g_f_LowSpeedTimeCount = 0.0f;
            }

            // Moving fast means the car is free, so tree and front-block state is cleared.
            if ( fMag > 80.0f )
            {
                if (g_b_HitTree)
                {
                    g_b_HitTree = false;
                    g_n_HitTreeCount = 0;
                    g_n_FrontBlockCountHere = 0;
                    g_scp_FrontCube.g_n_FrontBlockCount = 0;
					
                    print("hit tree release");
                }
            }
        }

        if (g_nRunStage == GC.STAGE_RUN)
        {
            // While the car faces its aim point within 60 degrees and no tree is hit, the
            // low-speed timer is cleared, so slow driving in the right direction never triggers a
            // reposition.
            if (g_f_FaceToTargetAngle < 60.0f)
            {
                if (!g_b_HitTree)
                    g_f_LowSpeedTimeCount = 0.0f;
            }  

        }

        if(g_nRunStage == GC.STAGE_RUN)
        {
            g_fCircleTime += Time.deltaTime;
        }


        if (g_b_Start_Distance_Count && !g_b_Req_StopCount_Distance)
        {
            // Horizontal distance from the current waypoint centre, not the path length actually
            // driven.
            Vector3 vTemp = transform.position - g_v3Pos_Curr;
            vTemp.y = 0;
            g_Race_fRunLength = Vector3.Magnitude(vTemp);
        }

        // A car below height 0 is taken as fallen off the track and put back on its waypoint.
        if ( transform.position.y < 0.0f )
        {
            RePos( true );
        }
        if (g_bRun && g_nRunStage == GC.STAGE_RUN)
        {
            g_faccRaceTime += Time.deltaTime;
        }

        // upright

        bool bUpright = true;
        // The car counts as upright, and its shadow is shown, only while pitch and roll are within
        // 45 degrees of level; Euler angles are 0..360, so the 180 split covers both tilt
        // directions.
        if ((transform.eulerAngles.x > 45 && transform.eulerAngles.x < 180 || transform.eulerAngles.x < 315 && transform.eulerAngles.x > 180) ||
            (transform.eulerAngles.z > 45 && transform.eulerAngles.z < 180 || transform.eulerAngles.z < 315 && transform.eulerAngles.z > 180))
        {
            bUpright = false;
        }

        // The shadow follows bUpright unless the hide setting was set at init.
        if (!g_b_Req_HideSwiftShadow)
        g_SShadow.enabled = bUpright;
	}


	/// <summary>
	/// Runs after every Update, so the packet carries the car's final state for the frame.
	/// </summary>
	void LateUpdate()
	{
            Net_SendInfo();

	}

    void Net_SendInfo()
    {
        if (g_bPlayerControl)
        {
			// Only the player's own car sends, and only in the networked modes 15, 20 and 25.
			if((g_nGameMode != 15)&&(g_nGameMode != 20)&&(g_nGameMode != 25))
				return;
			
            g_nNetSendCount++;
            int nLevel = 0;



            // With nLevel 0 the count resets on every call, so a packet goes out every frame and
            // g_nSID rises by one per packet.
            if (g_nNetSendCount > nLevel)
            {

                g_nNetSendCount = 0;

                // Needs g_Script_Now_Missile bound by Update_Inside_Property, since its weapon
                // orientation is part of the packet.
                NetCoreWork.Send2O_CarInfo(
                        g_nSID,
                        g_CarCtrl.FrontLeftWheelCollider.motorTorque,
                        g_CarCtrl.FrontRightWheelCollider.motorTorque,
                        g_CarCtrl.RearLeftWheelCollider.motorTorque,
                        g_CarCtrl.RearRightWheelCollider.motorTorque,
                        g_CarCtrl.currentGear,
                        g_CarCtrl.rigidbody.velocity,
                        transform.position,
                        transform.forward,
                        transform.rotation,
                        g_CarCtrl.motorInput,
                        g_CarCtrl.boostInput,
                        g_CarCtrl.maxspeed,

                        g_CarCtrl.FrontLeftWheelCollider.steerAngle,
                        g_Script_Now_Missile.g_n_WeaponOritent);



                g_nSID++;
            }
        }
    }

    /// <summary>
    /// While the boost input is above 1 the red lights run on a 4-frame cycle: counts 1 to 3 turn
    /// them on and count 4 turns them off and restarts. The first frame without boost turns them
    /// off once, and the stage flag stops it repeating.
    /// </summary>
    void SpeedUpLight()
    {
        if (g_CarCtrl.boostInput > 1)
        {
            g_n_SpeedUp_Count++;
            g_n_SpeedUpStage = 0;

            bool bLightOn = true;
            if (g_n_SpeedUp_Count > 3)
            {
                g_n_SpeedUp_Count = 0;
                bLightOn = false;
            }

            for (int i = 0; i < RedLightsSpeedUp.Length; i++)
            {
                RedLightsSpeedUp[i].enabled = bLightOn;
            }
        }
        else
        {

            if (g_n_SpeedUpStage == 0)
            {
                g_n_SpeedUpStage = 1;
                for (int i = 0; i < RedLightsSpeedUp.Length; i++)
                {
                    RedLightsSpeedUp[i].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Single entry for item and weapon use; nType picks the item from the GC codes or 12 for the
    /// shield. For missiles nPara0 picks the type (0 normal, 1 AIR, 2 ZEUS) and nPara1 must be 0.
    /// Each use needs a count above 0 and is broadcast in the networked modes with a kind code (2
    /// gun, 3 missile, 4 mine, 12 shield). g_bReqUIUpdate is set on every call, even when nothing
    /// was used.
    /// </summary>
    public void Car_Touch_Ctrl(int nType, int _Dir, int nPara0, int nPara1 )
    {
        float mag = rigidbody.velocity.magnitude * 14.0f;
        float ratio = 1.0f;

        mag = Mathf.Clamp(mag, 50.0f, 190.0f);

        ratio = 1.25f - (mag / 200.0f);
        bool bFireFlag = false;

		switch (nType)
		{
		     case GC.CST_SHOT_GUN: // Machine gun.
			{
                 // One gun round per call, alternating sides; the round is used up even when that
                 // side has no bound gun script.
                 if (g_nItem_Gun > 0)
				 {
                     g_nItem_Gun--;

                    if (g_GunShotSide == 0)
                    {
                        if( g_Script_Now_Gun0 )
                        {	
                            g_Script_Now_Gun0.Fire_Start(0, nPara0, g_nWD_L_Gun);
                            // Send packet here.
                            //
                            if ((g_nGameMode == 15) || (g_nGameMode == 20) || (g_nGameMode == 25))
                            {
                                NetCoreWork.Send2O_CarShoot(2, 0, nPara0, g_nWD_L_Gun);
                            }
                        }										
                        g_GunShotSide = 1;
                    }
                    else
                    {
                        if( g_Script_Now_Gun1 )
                        {
                            g_Script_Now_Gun1.Fire_Start(1, nPara0, g_nWD_L_Gun);
                            if ((g_nGameMode == 15) || (g_nGameMode == 20) || (g_nGameMode == 25))
                            {
                                NetCoreWork.Send2O_CarShoot(2, 1, nPara0, g_nWD_L_Gun);
                            }
                        }										
                        g_GunShotSide = 0;
                    }
                 }
			}
			break;
		     case GC.CST_SHOT_MISSILE: // Missile
			{
				bFireFlag = false;

                 // The AIR and ZEUS types also need the launcher flags that Update_Inside_Property
                 // reads from the launcher's weapon content.
                 if ( ( g_nItem_Missile > 0 ) && ( nPara1 == 0 ) 
                    && (nPara0 == 0) )
                 {
                     g_nItem_Missile--;
					 bFireFlag=true;
                 }
                else if ((g_nItem_Missile_AIR > 0) && (nPara1 == 0) && (nPara0 == 1) && g_b_Missile_Air_Allow)
                {
                    g_nItem_Missile_AIR--;
                    bFireFlag = true;
                }
                else if ((g_nItem_Missile_ZEUS > 0) && (nPara1 == 0) && (nPara0 == 2) && g_b_Missile_Zeus_Allow)
                {
                    g_nItem_Missile_ZEUS--;
                    bFireFlag = true;
                }


				if ( bFireFlag )
                {
                      if (g_Script_Now_Missile)
                      {
						   g_Script_Now_Missile.Fire_Start(g_nWD_L_Launcher, nPara0);
					       if( (g_nGameMode == 15)||(g_nGameMode == 20)||(g_nGameMode == 25))
					       {
					   		NetCoreWork.Send2O_CarShoot( 3, g_nWD_L_Launcher, nPara0, -99 );
 						   }
                      }
                }
			}
			break;
		     case GC.CST_INSTALL_MINE: // Mine
			{
                if ( ( g_nItem_Mine > 0 ) && g_Script_Now_Mine )
				 {
                    g_nItem_Mine--;

                    if (g_Script_Now_Mine)
                    {
                        g_Script_Now_Mine.Fire_Start();
                        if ((g_nGameMode == 15) || (g_nGameMode == 20) || (g_nGameMode == 25))
                        {
                            NetCoreWork.Send2O_CarShoot(4, -99, -99, -99);
                        }
                    }
				 }
			}
			break;
			case GC.CST_SPEED_UP:
			{
                 // Raises the boost input to the turbo factor and starts the 5-second timer;
                 // mv_Speed_Up_Running resets the input to 1 when the timer runs out.
                 if (g_nItem_Speed > 0)
                 {

                     g_nItem_Speed--;
                    g_CarCtrl.boostInput = g_turbo_f_boost;
                    mv_Speed_Up();
                 }

			}
			break;
			 case GC.CST_BRAKE_ON:
			{
				g_bBrake = true;
			}
			break;
			 case GC.CST_BRAKE_OFF:
			{
				g_bBrake = false;
			}
			break;
		    case 10:
		    {
		        if( g_PlayerControlType == 0 )
		        {
		        }
		    }
		    break;
		    case 11:
		    {
		        if( g_PlayerControlType == 0 )
		        {
		        }
		    }
		    break;
            case 12:
                {
                    // Uses a shield item: 3 seconds during which bullet and missile hits are
                    // ignored.
                    if (g_nItem_Shield > 0)
                    {
                        g_nItem_Shield--;
                        ShieldUp_Enable();
						
                        if ((g_nGameMode == 15) || (g_nGameMode == 20) || (g_nGameMode == 25))
                        {
                            NetCoreWork.Send2O_CarShoot(12, -99, -99, -99);
                        }
                            
                    }

                }
                break;
		}
        g_bReqUIUpdate = true;
    }

    public void Set_Init_Rot(float fInitAngle)
    {
        g_f_Init_RotY = fInitAngle;
    }
    public void SetCarKit_Sound_Flag(int _Flag)
    {
    }

    public void WeaponRot2View(int _View)
    {
    }

    /// <summary>
    /// Binds the weapon scripts that match the current weapon levels, shows the matching models and
    /// applies the body color. It then loads car tuning from XML_DB.g_lis_cardetail: for each part
    /// type nT (1 engine, 2 turbo, 3 gear, 4 wheel, 6 suspension) the row with the matching level
    /// gives a value in the first '_' field. A later matching row overrides an earlier one, and
    /// float.Parse throws on a non-numeric field.
    /// </summary>
    public void Update_Inside_Property()
   {
    if( !g_CarCtrl )
    {
        g_CarCtrl = GetComponent<CarControllerV2>();
    }

    Component[] comp = GetComponentsInChildren<Shoot_Missile>();
    foreach( Shoot_Missile scp_Missile in comp )
    {
        scp_Missile.BodyShow( g_nWD_L_Launcher, g_nWD_L_Rocket_G, g_nWD_L_Rocket_A, g_nWD_L_Rocket_Z);
        // The missile script used for firing is the one whose model id equals the launcher level;
        // guns are matched on level and side, and the mine is simply the last found.
        if( scp_Missile.g_nModel_ID == g_nWD_L_Launcher )
        {
            g_Script_Now_Missile = scp_Missile;
        }
    }

    comp = GetComponentsInChildren<SMis_Disp>();
    foreach( SMis_Disp scp_MisDisp in comp )
    {
        scp_MisDisp.BodyShow( g_nWD_L_Launcher);
    }



    comp = GetComponentsInChildren<Shoot_Gun>();
    foreach( Shoot_Gun scp_Gun in comp )
    {
        scp_Gun.BodyShow( g_nWD_L_Gun );
        if( scp_Gun.g_nModel_ID == g_nWD_L_Gun && scp_Gun.g_nGunPosSide == 0 )
        {
            g_Script_Now_Gun0 = scp_Gun;
        }
        if( scp_Gun.g_nModel_ID == g_nWD_L_Gun && scp_Gun.g_nGunPosSide == 1 )
        {
            g_Script_Now_Gun1 = scp_Gun;
        }
    }
    comp = GetComponentsInChildren<SGun_Disp>();
    foreach( SGun_Disp scp_GunDisp in comp )
    {
        scp_GunDisp.BodyShow( g_nWD_L_Gun );
    }

    comp = GetComponentsInChildren<Shoot_Mine>();
    foreach( Shoot_Mine scp_Mine in comp )
    {
        scp_Mine.BodyShow( g_nWD_L_Mine );
        g_Script_Now_Mine = scp_Mine;
    }

    comp = GetComponentsInChildren<BodyClr>();
    foreach( BodyClr scp_BodyClr in comp )
    {
        scp_BodyClr.ChangeClr( g_n_CS0_Color );
    }


    // Alter speed by parameter of engine.
    //
    string strData = string.Empty;
    string[] strr;

    for (int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
        {
            if (XML_DB.g_lis_cardetail[i].nT == 1 &&
                XML_DB.g_lis_cardetail[i].nLv == g_n_CS1_Engine)
            {
                strData = XML_DB.g_lis_cardetail[i].strContent;
                strr = strData.Split('_');

                g_CarCtrl.maxspeed = float.Parse(strr[0]);
            }
        }

    for (int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
        {
            if (XML_DB.g_lis_cardetail[i].nT == 2 &&
                XML_DB.g_lis_cardetail[i].nLv == g_n_CS2_Turbo)
            {

                strData = XML_DB.g_lis_cardetail[i].strContent;
                strr = strData.Split('_');

                // Turbo content is a percentage added to 1, so "25" gives a boost of (25 + 100) /
                // 100 = 1.25.
                g_turbo_f_boost = (float.Parse(strr[0]) + 100.0f) / 100.0f;
                g_turbo_f_lastingTime = 5.0f;
            }
        }

    for (int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
        {
            if (XML_DB.g_lis_cardetail[i].nT == 3 &&
                XML_DB.g_lis_cardetail[i].nLv == g_n_CS3_Gear)
            {
                strData = XML_DB.g_lis_cardetail[i].strContent;
                strr = strData.Split('_');

                g_CarCtrl.engineTorque = float.Parse(strr[0]);
            }
        }

    // Both stay 0 if no row matches the level, and that 0 is still written to every wheel collider
    // below.
    float fWheelStiffness = 0;
    float fSuspDistance = 0;
    for (int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
        {
            if (XML_DB.g_lis_cardetail[i].nT == 4 &&
                    XML_DB.g_lis_cardetail[i].nLv == g_n_CS4_Wheel)
            {
                strData = XML_DB.g_lis_cardetail[i].strContent;
                strr = strData.Split('_');

                fWheelStiffness = float.Parse(strr[0]);


            }
        }

    for (int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
        {
            if (XML_DB.g_lis_cardetail[i].nT == 6 &&
                    XML_DB.g_lis_cardetail[i].nLv == g_n_CS6_susp)
            {
                strData = XML_DB.g_lis_cardetail[i].strContent;
                strr = strData.Split('_');

                fSuspDistance = float.Parse(strr[0]);
            }
        }

    // Applies one stiffness to both the sideways and forward friction of every child wheel; the
    // friction curves are structs, so each is read, changed and assigned back.
    Component[] compt = GetComponentsInChildren<WheelCollider>();
        foreach (WheelCollider wc in compt)
        {
            WheelFrictionCurve fc = wc.sidewaysFriction;
            fc.stiffness = fWheelStiffness;
            wc.sidewaysFriction = fc;

            WheelFrictionCurve fc2 = wc.forwardFriction;
            fc2.stiffness = fWheelStiffness;
            wc.forwardFriction = fc2;

            JointSpring js = wc.suspensionSpring;
            wc.suspensionDistance = fSuspDistance;
        }


    string strLauncher = XML_DB.Get_WeaponDetail_Content(0, 0, g_nWD_L_Launcher);

    string[] strLauncherParts = strLauncher.Split('_');

    // Launcher content needs at least 4 '_' fields; fields 1 and 2 equal to "1" allow AIR and ZEUS
    // missiles. The flags are only ever set to true here.
    if (strLauncherParts.Length >= 4)
    {
        if (strLauncherParts[1] == "1")
        {
            g_b_Missile_Air_Allow = true;
        }
        if (strLauncherParts[2] == "1")
        {
            g_b_Missile_Zeus_Allow = true;
        }
    }
	// In the networked modes a car not under player control is made kinematic, so physics does not
	// move it.
	if ((g_nGameMode == 15)||(g_nGameMode == 20)||(g_nGameMode == 25))
	{
		if ( ! g_bPlayerControl )
			rigidbody.isKinematic=true;	
	}
   }


   public void Init_Set_TargetPos()
   {
   }
// For getting ready.
//
   public void RunStart( int _stage )
   {
      // Sets the race stage directly; STAGE_RUN is what starts the race timers and the stuck
      // checks.
      g_nRunStage = _stage;

      if( _stage == GC.STAGE_RUN )
      {
      }

   }

    /// <summary>
    /// Sorts each collision by a substring of the other object's name, first match winning in the
    /// order Bullet, Tree, Pillar, Missile, Car, SIDE_OUT, Mine, traps. A contact counts as ahead
    /// when the first contact point lies within 90 degrees of the car's forward axis. In game mode
    /// 10, a car not under player control is snapped back to g_Net_v3_Pos after bullet, missile,
    /// car, wall and mine hits.
    /// </summary>
    void OnCollisionEnter(Collision collision)
   {
        if (collision.contacts.Length <= 0)
            return;
        bool bForwardTouch = false;

        if( collision.contacts.Length > 0 )
        {
            Vector3 vCollideLine = collision.contacts[0].point - transform.position;
            vCollideLine.y = 0;

            float fAngle2Nor = Vector3.Angle(transform.forward, vCollideLine);

            if (fAngle2Nor < 90.0f)
            {
                bForwardTouch = true;
            }
            else
            {
                bForwardTouch = false;
            }
        }

		foreach (ContactPoint contact in collision.contacts) 
		{
			Debug.DrawRay(contact.point, contact.normal, Color.white);
		}
		

        if( collision.gameObject.name.Contains( "Bullet" ) )
        {
            // Bullets only act without an active shield: a random yaw jolt of up to the bullet's
            // power in degrees, a short reverse input, and a brake count equal to that power.
            if (g_n_ShieldUPStage == 0)
            {
                bullet scp_Bullet = collision.gameObject.GetComponent<bullet>();
                float fYawOffset = Random.Range(-scp_Bullet.g_nDestoryPower, scp_Bullet.g_nDestoryPower);
                Vector3 vAngle = transform.eulerAngles;
                vAngle.y += fYawOffset;
                transform.rotation = Quaternion.Euler(vAngle);

                g_CarCtrl.motorInput = -0.5f;
                g_n_Hit_Brake_Count = scp_Bullet.g_nDestoryPower;
                g_n_Non_Accel_Count = 0;
                g_n_Non_Accel_Level = 10;
				
				if( ( ! g_bPlayerControl )&&(g_nGameMode == 10))
                {
                     transform.position = g_Net_v3_Pos;
                }
            }
        }

        else if (collision.gameObject.name.Contains("Tree"))
        {
                // A tree only counts as blocking when hit ahead while driving forward, which
                // starts the back-off and stuck handling.
                if (bForwardTouch && g_CarCtrl.motorInput > 0)
                {
                    g_b_HitTree = true;
                }

            // In game mode 2 each hit costs 100 minus 10 per armour level, for example armour 3
            // costs 70 and armour 10 costs nothing; reaching 0 ends this car's run.
            if (g_nGameMode == 2)
            {
                g_nArmorDefend -= (100 - (g_nArmor * 10));
                if (g_nArmorDefend <= 0)
                {
                    g_nArmorDefend = 0;

                    g_nRunStage = 2;
                    g_bRun = false;
                }
            }
        }
        else if (collision.gameObject.name.Contains("Pillar"))
        {
            
                    if (bForwardTouch && g_CarCtrl.motorInput > 0)
                    {
                        g_b_HitTree = true;
                    }

              print("hit Pillar ");

                if (g_nGameMode == 2)
                {
                    g_nArmorDefend -= (100 - (g_nArmor * 10));
                    if (g_nArmorDefend <= 0)
                    {
                        g_nArmorDefend = 0;

                        g_nRunStage = 2;
                        g_bRun = false;
                    }
                }

           
        }


        else if (collision.gameObject.name.Contains("Missile"))
        {
            // Missiles act only without a shield; damage is power minus 10 per armour level, for
            // example power 80 and armour 3 gives 50.
            if (g_n_ShieldUPStage == 0)
            {
                Missile scp_Missile = collision.gameObject.GetComponent<Missile>(); 
                // Missile and mine damage is their power less 10 per armour level, as traps cost.
                float Dest_Level = scp_Missile.g_nDestoryPower - g_nArmor * 10;

                g_n_Non_Accel_Count = 0;
                g_n_Non_Accel_Level = 60;
                Vector3 vc;

                vc.x = Random.Range(-0.5f, 0.5f);
                vc.y = 0;
                vc.z = Random.Range(-0.5f, 0.5f);
                // Pushes up with 1000 times the damage at a random point up to 0.5 units off
                // centre, so the car lifts and tips; a new line offset and a smoke effect that
                // follows the car come next.
                Vector3 vForce = Vector3.up * Dest_Level * 1000;
                rigidbody.AddForceAtPosition(vForce, transform.position + vc);

                Rand_LineID();


                Quaternion q1 = Quaternion.FromToRotation(Vector3.up, Vector3.zero);

                GameObject s_smoke
                    = (GameObject)GameObject.Instantiate(Effect_Smoke_Small, transform.position, q1);
                followObj fScp = s_smoke.GetComponent<followObj>();
                fScp.follow_GObj = gameObject;

                if ((!g_bPlayerControl) && 
                    ( g_nGameMode == 10))
                {
                    transform.position = g_Net_v3_Pos;
                }

                if (g_nGameMode == 2)
                {
                    g_nArmorDefend = g_nArmorDefend - (int)Dest_Level;

                    if (g_nArmorDefend <= 0)
                    {
                        g_nArmorDefend = 0;

                        g_nRunStage = 2;
                        g_bRun = false;
                    }
                }
            }
        }

        else if (collision.gameObject.name.Contains("Car"))
        {
            // Spark at the first contact, aligned with its normal; picking a new line offset moves
            // the NPC onto a different path beside the other car.
            ContactPoint contact = collision.contacts[0];
            Quaternion q1 = Quaternion.FromToRotation(Vector3.up, contact.normal);
            Vector3 pos = contact.point;
            GameObject s_spark
                = (GameObject)GameObject.Instantiate(Effect_Spark, pos, q1);

            Vector3 vDelta = collision.gameObject.transform.position-transform.position;
            	
			float fAngle2Nor = Vector3.Angle( transform.forward, vDelta );

			if( ( ! g_bPlayerControl ) && 
                ( g_nGameMode == 10 ))
            {
			transform.position = g_Net_v3_Pos;
			}
			
                Rand_LineID();


        }

        else if (collision.gameObject.name.Contains("SIDE_OUT"))
        {
            if (g_nGameMode == 2)
            {
                g_nArmorDefend -= (100 - (g_nArmor * 10));
                if (g_nArmorDefend <= 0)
                {
                    g_nArmorDefend = 0;

                    g_nRunStage = 2;
                    g_bRun = false;
                }
            }

            // Records which end touched the wall; NPC_Running_T2 drives forward after a rear
            // contact and reverses otherwise.
            if (bForwardTouch)
            {
                g_n_HitSide = 1;
            }
            else
            {
                g_n_HitSide = 2;
            }


            Rand_LineID();

            
            ContactPoint contact = collision.contacts[0];
            Quaternion q1 = Quaternion.FromToRotation(Vector3.up, contact.normal);
            Vector3 pos = contact.point;
            GameObject s_spark
                = (GameObject)GameObject.Instantiate(Effect_Spark, pos, q1);

             
            if( ( ! g_bPlayerControl ) && 
                ( g_nGameMode == 10 ))
            {
                transform.position = g_Net_v3_Pos;
            }
        }

        else if (collision.gameObject.name.Contains("Mine"))
        {
            // Mines push like missiles but ignore the shield and take no armour in mode 2; they
            // also brake the car and block acceleration for longer.
            Mine scp_Mine = collision.gameObject.GetComponent<Mine>(); Vector3 vd;
            float Dest_Level = scp_Mine.g_nDestoryPower - g_nArmor * 10;

            g_n_Hit_Brake_Count = 3;
            g_n_Non_Accel_Count = 0;
            g_n_Non_Accel_Level = 120;

            vd.x = Random.Range(-0.5f, 0.5f);
            vd.y = 0;
            vd.z = Random.Range(-0.5f, 0.5f);
            Vector3 vForce = Vector3.up * Dest_Level * 1000;
            rigidbody.AddForceAtPosition(vForce, transform.position + vd);
			

			if( ( ! g_bPlayerControl )&&(g_nGameMode == 10))
            {
                 transform.position = g_Net_v3_Pos;
            }

        }

        else if (collision.gameObject.name.Contains("traps"))
		{
			// Traps brake the car and, in mode 2, cost armour like a tree hit.
			g_n_Hit_Brake_Count = 10;
            g_n_Non_Accel_Count = 0;
            g_n_Non_Accel_Level = 10;

            if( g_nGameMode == 2 )
            {
                g_nArmorDefend -= (100 - (g_nArmor * 10));
                if (g_nArmorDefend <= 0)
                {
                    g_nArmorDefend   = 0;

                    g_nRunStage = 2;
                    g_bRun = false;
                }
            }

		}
}
    /// <summary>
    /// Only starts the 5-second timer; the boost input itself is set by the caller, so entering a
    /// Sensor_Acc leaves the input unchanged.
    /// </summary>
    public void mv_Speed_Up()
   {
       g_f_BoostTime = 5.0f;
   }

    void mv_Speed_Up_Running()
   {
        // Remote cars in the networked modes keep whatever boost input they have.
        if (g_nGameMode == 15 || g_nGameMode == 20 || g_nGameMode == 25)
        {
            if (!g_bPlayerControl)
            {
                return;
            }
        }

         // Once the timer is spent it stays at 0 and the input is forced back to 1 every frame, so
         // a boost input set without a running timer lasts only until the next frame.
         g_f_BoostTime -= Time.deltaTime;
        if (g_f_BoostTime < 0.0f)
        {
            g_f_BoostTime = 0.0f;
            g_CarCtrl.boostInput = 1.0f;
        }

    }

    /// <summary>
    /// Starts the car aiming from waypoint 0 toward waypoint 1 (clockwise) or the last waypoint
    /// (counter-clockwise); with clockwise racing it needs at least two waypoints.
    /// </summary>
    void Set_Init_Target_Dir()
    {
        int idx1 = 0;

        if (g_bClockWise)
        {
            idx1 = 1;
        }
        else
        {
            idx1 = gDat_Battle.lis_WayPoint.Count - 1;
        }

        g_v3Pos_Next = gDat_Battle.lis_WayPoint[0].v3Centre;
        g_v3Pos_Next2 = gDat_Battle.lis_WayPoint[idx1].v3Centre;
        g_v3_Target_Dir = gDat_Battle.lis_WayPoint[idx1].v3Centre - gDat_Battle.lis_WayPoint[0].v3Centre;
        g_v3_Target_Dir.y = 0;
    }

    /// <summary>
    /// Runs for every car, including the player's. Below 60 degrees off the waypoint direction the
    /// timer clears, from 60 to 100 it holds, and from 100 it counts up. More than 5 seconds puts
    /// the car on its waypoint facing the next one and restarts the count.
    /// </summary>
    void Anti_Back_Running()
    {
           Vector3 _forward = transform.forward;
           _forward.y = 0;

           Vector3 _right = transform.right;
           _right.y = 0;

           float angle_forward = Vector3.Angle(_forward, g_v3_Target_Dir);
           float angle_right = Vector3.Angle(_right, g_v3_Target_Dir);

            
            if (angle_forward < 60.0f)
            {
                g_f_FacingBackTime = 0;
            }

            if (angle_forward < 100.0f)
            {
                return;
            }
            else
            {
                g_f_FacingBackTime += Time.deltaTime;

                if (g_f_FacingBackTime > 5.0f)
                {
                    RePos(true);
                    g_f_FacingBackTime = 0;
                }

                float fMag = rigidbody.velocity.magnitude * 3.0f;

                if (fMag > 80.0f && g_f_FacingBackTime > 10.0f)  // If speed is high.
                {
                    transform.LookAt(g_v3Pos_Next);
                }

            }
    }
    /// <summary>
    /// Track sensors are named with the waypoint index after the first '_', for example "SB_12"
    /// gives 12, and int.Parse throws on a non-numeric part. Each SB_ sensor advances the current,
    /// next and after-next waypoints, the target speed, the aim direction and the distance, and may
    /// count a lap. Nothing progresses until waypoint 0 has been touched, or while the car is
    /// facing backwards.
    /// </summary>
    void OnTriggerEnter(Collider other)
   {
        bool bQuerySetPos = false;
        int nIn = 0;
        int nPrevIN = 0;
        int nNextIN = 0;
        int nNext2 = 0;

        if (other.gameObject.name.Contains("SB_"))
        {
            string[] strNameParts = other.gameObject.name.Split('_');

            nIn = int.Parse(strNameParts[1]);
            if ((!g_b_ZeroWPTouch) && (nIn == 0))
            {
                g_b_Start_Distance_Count = true;
                g_b_ZeroWPTouch = true;
            }
            if (!g_b_HalfWPTouch && nIn == 68)
            {
                g_b_HalfWPTouch = true;
            }
        }

        else if (other.gameObject.name.Contains("Sensor_Acc"))
        {
                mv_Speed_Up();
        }

        else if (other.gameObject.name.Contains("Sensor_Item"))
        {
            if (g_bRun)
            {

            }
        }

        if (other.gameObject.name.Contains("SB_") && g_b_ZeroWPTouch && !g_b_BackFacing )
        {
                // A lap counts on the sensor after the one that armed the flag. For example,
                // clockwise with 100 waypoints, SB_99 makes the next index 100, which wraps to 0
                // and arms the flag; SB_0 then raises the lap. Going past the last lap ends the
                // run, keeps the lap at the total and caps the top speed at 100.
                if (g_bNextRoadSet_CircleUp && g_b_ZeroWPTouch && g_b_HalfWPTouch )
                {
                    g_bNextRoadSet_CircleUp = false;
                    g_nCircle++;

                    if (g_nCircle > g_nRace_TotalCircle)
                    { 
                        g_nRunStage = 2;
                        g_bRun = false;
                        g_nCircle--;
                        g_CarCtrl.maxspeed = 100.0f;
                    }
                }
            g_Race_nLastSetBlock = nIn;

            if (g_bPlayerControl)
            {
                CreateTraps.g_n_Player_Rech_Block = nIn;
            }

            if (nIn < gDat_Battle.lis_WayPoint.Count && nIn >= 0)
            {
                g_v3Pos_Curr = gDat_Battle.lis_WayPoint[nIn].v3Centre;
            }

            if (g_bClockWise)
            {
                nIn++;
                
            }
            else
            {
                // Counter-clockwise, reaching next index 0 arms the lap flag here, since no wrap
                // happens at that step.
                nIn--;
                if (g_nRunStage == GC.STAGE_RUN)
                {
                    if (nIn == 0 && g_b_ZeroWPTouch && g_b_HalfWPTouch )
                    {
                        g_bNextRoadSet_CircleUp = true;
                    }
                }
            }
            
            

            if (nIn < gDat_Battle.lis_WayPoint.Count && nIn >= 0)
            {
                g_v3Pos_Next = gDat_Battle.lis_WayPoint[nIn].v3Centre;
            }
            else
            {
                // An index past the end wraps to 0 and one below 0 wraps to the last waypoint,
                // keeping g_v3Pos_Next on the loop.
                if (nIn > 0)
                {
                    nIn = 0;
                }
                else
                {
                    nIn = gDat_Battle.lis_WayPoint.Count - 1;
                }

                g_v3Pos_Next = gDat_Battle.lis_WayPoint[nIn].v3Centre;

                 if (g_nRunStage == GC.STAGE_RUN)
                 {
                     if (nIn == 0 && g_bClockWise && g_b_ZeroWPTouch && g_b_HalfWPTouch)
                     {
                         g_bNextRoadSet_CircleUp = true;
                     }
                 }
            }

            // The NPC's target speed becomes the next waypoint's P0, so speed is set per segment
            // ahead.
            g_fTargetSpeed = gDat_Battle.lis_WayPoint[nIn].P0;


            nNextIN = nIn;

            int nNext2_In = 0;
            if (g_bClockWise)
            {
                nNext2_In = nNextIN + 1;
            }
            else
            {
                nNext2_In = nNextIN - 1;
            }
            // Wraps the after-next index, for example 99 + 1 with 100 waypoints gives 0, and -1
            // gives 99.
            if (nNext2_In > gDat_Battle.lis_WayPoint.Count - 1)
            {
                nNext2_In = nNext2_In - gDat_Battle.lis_WayPoint.Count;
            }
            if (nNext2_In < 0)
            {
                nNext2_In = nNext2_In + gDat_Battle.lis_WayPoint.Count;
            }

            if (nNext2_In < gDat_Battle.lis_WayPoint.Count && nNext2_In >= 0)
            {
                g_v3Pos_Next2 = gDat_Battle.lis_WayPoint[nNext2_In].v3Centre;
            }
            else
            {
                g_v3Pos_Next2 = gDat_Battle.lis_WayPoint[0].v3Centre;
            }
 
            nNext2 = nNext2_In;
            g_v3_Target_Dir = g_v3Pos_Next - g_v3Pos_Curr;
            g_v3_Target_Dir.y = 0;

            // Each sensor adds the whole new segment to the running total and restarts the
            // distance within the segment.
            if (g_b_Start_Distance_Count)
            {
                Vector3 vTemp = g_v3Pos_Next - g_v3Pos_Curr;
                vTemp.y = 0;

                g_Race_fRunLength = 0;
                g_Race_fAccDistance += Vector3.Magnitude(vTemp);
            }
            
        }
   }

    private void Rand_LineID()
    {
        // The float overload of Random.Range includes both ends, so the offset lies from -2 to 2.
        g_fRaceTrackLineID = Random.Range(0.0f, 4.0f) - 2;
    }
  
    public void ShieldUp_Enable()
    {
        g_f_ShieldUpTime = 3.0f;
        g_n_ShieldUPStage = 1;
        g_scp_ShieldUP.renderer.enabled = true;
    }

    /// <summary>
    /// Counts the shield time down every frame. In the last half second the renderer toggles every
    /// frame to blink, and once the time drops below 0 the shield switches off and hides.
    /// </summary>
    void ShieldUp_Update()
    {
        g_f_ShieldUpTime -= Time.deltaTime;

        if (g_f_ShieldUpTime < 0.0f && g_n_ShieldUPStage == 1)
        {
            g_n_ShieldUPStage = 0;
            g_scp_ShieldUP.renderer.enabled = false;
        }

        if (g_f_ShieldUpTime > 0 && g_f_ShieldUpTime < 0.5f)
        {
            g_n_ShieldUP_BlinkCount++;
            if (g_n_ShieldUP_BlinkCount % 2 == 0)
            {
                g_scp_ShieldUP.renderer.enabled = false;
            }
            else
            {
                g_scp_ShieldUP.renderer.enabled = true;
            }
        }
    }

    // CPU Firing
    //
    void CPU_Run()
    {
        // Same gating as the NPC steering: the player's car uses items only after the race ends,
        // and remote cars in the networked modes never do.
        if (g_bPlayerControl && g_nRunStage != 2)
            return;
        if (g_nRunStage == GC.STAGE_NOT_RUN)
            return;
       
        if (!g_bPlayerControl)
        {
			//If it is in net game.
            if((g_nGameMode == 15)||(g_nGameMode == 20)|| (g_nGameMode == 25))
			{
				return;
			}
        }

        g_n_CPU_Shot_Count ++;
        // Draws once every 31 calls while the car is still running; if it is not, the counter
        // keeps growing and nothing fires.
        if (g_n_CPU_Shot_Count > 30)
        {
            if (g_bRun)
            {
                int n_rand = 0;
                if (gDat_Battle.g_s_nSceneID < 16)
                {
                    n_rand = Random.Range(0, 40 * XML_DB.g_lis_Scene.Count - gDat_Battle.g_s_nSceneID * 40);
                }
                else
                {
                    n_rand = Random.Range(0, 40 * XML_DB.g_lis_Scene.Count - gDat_Battle.g_s_nSceneID * 40);
                }

                n_rand = Random.Range(0, 40);
                // Of the 40 values, 4 fire the gun, and 2 each raise the shield, fire a normal,
                // AIR or ZEUS missile, lay a mine or boost; the other 24 do nothing, and any item
                // with a count of 0 is skipped inside Car_Touch_Ctrl.
                switch(n_rand)
                {
				case 0:
				case 1:
				case 2:
				case 3:
                        Car_Touch_Ctrl(GC.CST_SHOT_GUN, 0, 0, 0);
					break;
				case 6:
				case 7:
                        Car_Touch_Ctrl(12, 0, 0, 0);
                        g_n_HeliAllowCount = 0;
                        break;
				case 10:
				case 11:
                        Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 0, 0, 0);
					break;
				case 13:
				case 14:
                        Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 0, 1, 0);
					break;
				case 15:
				case 16:
                        Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 0, 2, 0);
					break;
				case 20:
				case 21:
                        Car_Touch_Ctrl(GC.CST_INSTALL_MINE, 0, 0, 0);
					break;
				case 30:
				case 31:
                        Car_Touch_Ctrl(GC.CST_SPEED_UP, 0, 0, 0);
					break;
                }
                g_n_CPU_Shot_Count = 0;
            }
        }
    }

    /// <summary>
    /// In game mode 15 it draws the driver name of a car not under player control, 3 units above
    /// it. The label is skipped when that point is off screen or the car is more than 80 degrees
    /// off the camera's horizontal view, which also drops cars behind the camera.
    /// </summary>
    void OnGUI()
    {
        if (g_nGameMode != 15)
            return;

        if (g_bPlayerControl)
            return;

        Vector3 v3 = Camera.main.WorldToScreenPoint(transform.position+Vector3.up*3.0f);

        if (v3.x < 0 || v3.x > Screen.width)
            return;
        if (v3.y < 0 || v3.y > Screen.height)
            return;

        Vector3 vToCar = transform.position-Camera.main.transform.position;
        vToCar.y = 0;

        Vector3 vF = Camera.main.transform.forward;
        vF.y = 0;

        float fAngle = Vector3.Angle(vF, vToCar);

        if (fAngle > 80)
            return;


        GUIStyle labelStyle = new GUIStyle();
        // Font scales from 20 at a screen height of 720, for example 30 at 1080.
        labelStyle.fontSize = 20 * Screen.height / 720;
        labelStyle.alignment = TextAnchor.UpperCenter;
        labelStyle.normal.textColor = Color.white;

        // GUI coordinates start at the top left while screen points start at the bottom left, so y
        // is flipped; the 400-wide box is centred on the point.
        GUI.Label(new Rect(v3.x - 200, Screen.height - v3.y, 400, 100), g_str_DriverName, labelStyle);
    }
}
