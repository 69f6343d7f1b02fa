/*
 * Runs one race car in the scene. The car can be player-driven, CPU-driven, or a remote copy that
 * follows network values (g_nGameMode 10 with g_bPlayerControl false). FixedUpdate is the per-step
 * hub: it freezes, rotates or moves the body, then, once the run stage leaves STAGE_NOT_RUN, calls
 * the CPU, player, anti-slip, boost and reposition routines in that order. OnTriggerEnter moves
 * the car's waypoint targets along the shared static gDat_Battle.lis_WayPoint list and counts
 * laps. Car_Touch_Ctrl turns input codes, from touch or from CPU_Run's random rolls, into
 * steering-range changes, ammo spending and calls into the weapon scripts that
 * Update_Inside_Property binds; weapon calls are skipped while no script is bound.
 */
using UnityEngine;
using ngn;
using CodeStage.AntiCheat.ObscuredTypes;

public class CarAI_CKIT : MonoBehaviour
{
    /// <summary>
    /// Index of the waypoint currently targeted, 1 after a lap wraps. OnTriggerEnter accepts an
    /// "SB_" block only when its parsed number is at most nColliderID + 3 (for example, with 3 the
    /// blocks SB_0 to SB_6 pass). There is no lower limit.
    /// </summary>
    public int nColliderID = 1;
    public float g_f_Sensitive = 1;

    public float g_f_MaxSpeed = 180;
    /// <summary>
    /// Used only for remote cars. FixedUpdate adds 0.01 per step, and once the value passes 1 the
    /// car snaps to g_Net_v3_Pos and it drops to 0, so a hard snap comes roughly every hundred
    /// steps. Every collision handler also snaps the car and sets it to 0.
    /// </summary>
    private float g_f_Pos_Lerp = 0.1f;
    private Vector3 g_car_last_pos = Vector3.zero;
    public GameObject Effect_Spark;
    public GameObject Effect_Smoke_Small;
    public GameObject Effect_Smoke_Big;

    private AudioSource SndEffect_Crash;
    private Shoot_Gun g_Script_Now_Gun0;
    private Shoot_Gun g_Script_Now_Gun1;
    private Shoot_Missile g_Script_Now_Missile;
    private Shoot_Mine g_Script_Now_Mine;

    public Vector3 g_v3_Start_Pos;
    public Vector3 g_v3_Start_Rot;
    public int nLine;
    public int g_nSet_Accelero_Axis_Swap;
    private int g_n_Face2PointCount;
    public bool g_bPlayerControl;
    private Vector3 g_v3pos;
    private Vector3 g_v3pos2;
    private Vector3 g_v3Pos_Next_L2 = Vector3.zero;
    private Vector3 g_v3Pos_Next_R2 = Vector3.zero;
    private Vector3 g_v3NexTargetPos2;
    private Vector3 g_v3Pos_Next_L = Vector3.zero;
    private Vector3 g_v3Pos_Next_R = Vector3.zero;
    private Vector3 g_v3Diff;
    private int g_n_Repos_Low_Speed_Count;
    private int g_nFlipCount;
    private Vector3 g_v3Pos_Curr;
    private Vector3 g_v3Pos_Next;
    /// <summary>
    /// Stays -1 until the first accepted "SB_" trigger. While it is -1, FixedUpdate measures a
    /// negative distance to the first waypoint, and Check_Need_Repos and Reposition_ClosePoint do
    /// nothing.
    /// </summary>
    public int g_Race_nLastSetBlock = -1;
    private Vector3 g_v3Pos_Next_Dir;
    private int g_n_TurnCount;
    private float g_last_speed = 0;
    /// <summary>
    /// Current lap, starting at 1. It rises on the first accepted block after a wrap past the last
    /// waypoint, and it is held at g_nRace_TotalCircle when the race ends.
    /// </summary>
    public int g_nCircle = 1;
    /// <summary>
    /// Before the first block this is minus the distance to the first waypoint. After that, each
    /// accepted block adds the length of the segment just completed.
    /// </summary>
    public float g_Race_fAccDistance = 0;
    public float g_Race_fRunLength = 0;
    private int g_Race_nPos;
    public int g_Speed_Reduce_nTime = 0;
    public int g_Speed_Reduce_nCount = 0;
    /// <summary>
    /// Set when a block's next waypoint index runs past the list. The next accepted block then
    /// counts a new lap and clears it.
    /// </summary>
    private bool g_bNextRoadSet_CircleUp = false;
    public float g_fCircleTime = 0;
    private int g_Net_n_SendCount = 1;
    public int g_nKinectRunCount = 0;
    public int g_n_Car_Sel = 0;	//										The ID of car
    public int g_n_CS0_Color = 0;
    public int g_n_CS1_Engine = 0;
    public int g_n_CS2_Turbo = 0;
    public int g_n_CS3_Gear = 0;
    public int g_n_CS4_Wheel = 0;
    public int g_n_CS5_brake = 0;
    public int g_n_CS6_susp = 0;

    public int g_nRace_TotalCircle = 3;
    public int g_nWD_L_Launcher = 0;
    public int g_nWD_L_Rocket_SRKM_Ground = 0;
    public int g_nWD_L_Rocket_SRKM_Sky = 0;
    public int g_nWD_L_Rocket_LRKM_Ground = 0;
    public int g_nWD_L_Rocket_LRKM_Sky = 0;
    public int g_nWD_L_Rocket_AntiM_Ground = 0;
    public int g_nWD_L_Rocket_AntiM_Sky = 0;

    public int g_nWD_L_Gun = 0;
    public int g_nWD_L_Mine = 0;
    public int g_nArmorDefend = 0;
    /// <summary>
    /// FixedUpdate stops early while this equals STAGE_NOT_RUN, and Car_Touch_Ctrl ignores all
    /// input unless it equals STAGE_RUN. RunStart sets it.
    /// </summary>
    public int g_nRunStage = GC.STAGE_NOT_RUN;
    public int g_n_DirFlag = 0;
    public float g_fRT_SteerAngle = 0;
    public int g_n_AnitSlipOut = 0;
    /// <summary>
    /// Lateral offset for anti-slip steering, kept within -3.5 to 3.5 by the touch handlers and
    /// reaching those ends from tilt. Negative values scale the waypoint's left vector and positive
    /// values scale its right vector.
    /// </summary>
    public float g_f_AutoSlip_DrivingRange = 0;
    private float g_fLastAngleY = 0;
    public Component[] spt_shoot_gun;
    public int g_PlayerControlType;
    public int g_nTouchDown;
    public int g_nTurnDir = 0;
    public int g_n_Hit_Brake_Count = 0;
    private int g_GunShotSide = 0;
    public float g_faccRaceTime = 0;
    private GameObject gobj_DatBattle;
    private gDat_Battle scp_DatBattle;
    private bool g_b_InitG = true;
    private int g_nChangeLineCount = 0;
    private float g_fSteerWheel = 0;
    private GameObject gobj_Heli_0;
    public string g_str_ParticipantId = string.Empty;
    public int g_nArmor;
    public int g_nControl;
    public bool g_bReqUIUpdate;
    public int g_n_GGS_id = -1;
    public Vector3 g_v3_init_Pos = Vector3.zero;
    public bool g_bRun = true;
    public float g_f_CPU_Car_Speed = 1;
    public float g_f_CPU_Car_Speed_T2 = 1;
    public float g_f_Dir_Log = 1;
    public int g_nSet_SW_Snd = 1;
    public int g_nSet_SW_Vibra = 1;
    private Vector3 g_v3_Play_CurAngles = Vector3.zero;
    public Vector3 g_v3LastPos;
    public int g_nScore;
    public int g_nWeaponOrient;
    /// <summary>
    /// Lane offset for CPU cars. Negative values scale the waypoint's left vector by the absolute
    /// value, positive values scale the right vector, and 0 keeps the centre line. Rand_LineID
    /// picks a new value between -3 and 4.
    /// </summary>
    public float g_fRaceTrackLineID = 3;
    /// <summary>
    /// Ammunition and pickup counts. Car_Touch_Ctrl spends them only while they are above zero, and
    /// Rand_GetItem adds to them.
    /// </summary>
    public ObscuredInt g_nItem_Speed = 0;
    public ObscuredInt g_nItem_Gun = 0;
    public ObscuredInt g_nItem_Missile = 0;
    public ObscuredInt g_nItem_Mine = 0;
    public ObscuredInt g_nItem_Gun_S = 0;
    public ObscuredInt g_nItem_Missile_SRAM_S = 0;
    public ObscuredInt g_nItem_Missile_LRCM_G = 0;
    public ObscuredInt g_nItem_Missile_LRCM_S = 0;
    public ObscuredInt g_nItem_Missile_AMM_G = 0;
    public ObscuredInt g_nItem_Missile_AMM_S = 0;
    public float g_f_road_speed_factor = 1;
    private float g_fLastPosY = 0f;
    public int g_nGameMode = 1;
    /// <summary>
    /// Changed only by "traps" collisions in game mode 2. At 0 the car stops running.
    /// </summary>
    public int g_nLife = 500;
    private int g_n_StickSideWallCount = 0;
    private bool g_bBrake = false;
    public int g_nAntiSODir = 1;
    private Vector3 g_v3_Forward;
    public int g_n_Car_StartID;
    private float g_f_Init_RotY;
    private bool g_b_SpeedUp;
    private int g_n_SpeedUp_Count;
    private Vector3 g_v3NexTargetPos;
    private float g_fFovTarget = 70f;
    private int g_n_CPU_Shot_Count;
    private int g_n_Non_Accel_Count = 100;
    private int g_n_Non_Accel_Level = 30;
    private float g_f_Max_RPM = 4000;
    private float g_f_Local_Speed;
    private float g_turbo_f_boost = 1;
    /// <summary>
    /// Length of a boost in fixed steps. It is also the blink length of the rear lights and the
    /// divisor of the boost term in the field-of-view formula.
    /// </summary>
    private int g_turbo_n_lastingTime = 100;
    private int g_turbo_n_coolingTime = 3;
    #region Network
    public bool g_Net_b_PlayerQuit = false;
    /// <summary>
    /// The network fields below are public. Remote cars copy g_Net_Qua_Rot and g_Net_v3_Pos and add
    /// g_v3_Moving_delta each step; a local player in mode 10 writes g_v3_Moving_delta and
    /// g_f_Moving_Magnitude from its own motion.
    /// </summary>
    public int g_Net_n_Transform_In = 20;
    public Quaternion g_Net_Qua_Rot = Quaternion.identity;
    public Vector3 g_Net_v3_Rot = Vector3.zero;
    public Vector3 g_Net_v3_Pos = Vector3.zero;

    public Quaternion g_NetB_Qua_Rot = Quaternion.identity;
    public Vector3 g_NetB_v3_Pos = Vector3.zero;

    public Vector3 g_Net_v3_Target_Pos = Vector3.zero;
    public Vector3 g_Net_v3_Target_Pos_delta = Vector3.zero;
    public Quaternion g_Net_qua_Target_Rot = Quaternion.identity;
    public Vector3 g_v3_Moving_delta = Vector3.zero;
    public float g_f_Moving_Magnitude = 0f;
    /// <summary>
    /// Zero means no position has been sampled yet, so the first sample only records a position and
    /// computes no delta.
    /// </summary>
    private Vector3 g_v3_Last_Pos = Vector3.zero;
    #endregion

    #region Class Method :	Reset_Param
    /// <summary>
    /// Returns lap, distance and block progress to their start-of-race values. The first target is
    /// re-read from the object tagged "RoadSet_1" rather than from the waypoint list, so that
    /// tagged object must exist or the position read fails.
    /// </summary>
    public void ResetParam()
    {
        nColliderID = 1;

        g_Race_fAccDistance = 0;
        g_Race_fRunLength = 0;
        g_Race_nLastSetBlock = -1;
        g_nCircle = 1;
        g_bNextRoadSet_CircleUp = false;
        g_fCircleTime = 0;
        g_fLastAngleY = 0f;

        //run goal init...
        GameObject gobj_RS = GameObject.FindWithTag("RoadSet_1");
        Vector3 v3Pos_chk = transform.position + transform.forward / 500;
        g_v3pos = gobj_RS.transform.position;
        g_v3Diff = gobj_RS.transform.position - v3Pos_chk;
        g_v3Pos_Next = g_v3pos;
        // Starts the distance negative, so a car 12 units from the first target reads -12 and
        // climbs toward 0 as it approaches.
        g_Race_fAccDistance = Vector3.Magnitude(g_v3Pos_Next - transform.position) * -1;
        g_fLastAngleY = transform.eulerAngles.y;
    }
    #endregion

    #region Class Method :	Set_Init_Rot
    /// <summary>
    /// FixedUpdate applies this yaw once as a relative rotation and then stores -999 to mark it
    /// done. A value of -999 therefore means no turn.
    /// </summary>
    public void Set_Init_Rot(float fInitAngle)
    {
        g_f_Init_RotY = fInitAngle;
    }
    #endregion

    #region Class Method :	SndEffect_Init
    private AudioSource[] as_Snd;
    /// <summary>
    /// Reads xml/CAR_Snd and adds one AudioSource per SND entry, loading the clip "snd/" plus the
    /// NAME attribute, in file order. SndEffect_Play relies on that order: index 0 is played by
    /// boosts and index 2 by "caa" hits. The array has five slots, so a sixth entry would index
    /// past it.
    /// </summary>
    private void SndEffect_Init_T2()
    {
        as_Snd = new AudioSource[5];
        TextAsset ta_CarSnd = ((TextAsset)Resources.Load("xml/CAR_Snd", typeof(TextAsset)));
        int nAddCount = 0;
        string strXml = ta_CarSnd.ToString();
        XMLInStream dbIn = new XMLInStream(strXml);
        dbIn.List("SND", (XMLInStream entryStream) =>
        {
            string str;
            entryStream.Attribute("NAME", out str);
            as_Snd[nAddCount] = (AudioSource)gameObject.AddComponent("AudioSource");
            as_Snd[nAddCount].clip = (AudioClip)Resources.Load("snd/" + str, typeof(AudioClip));
            as_Snd[nAddCount].volume = 1;
            nAddCount++;
        });
    }
    #endregion

    #region Class Method :	backLightShow
    /// <summary>
    /// Shows or hides the rear lights through the blink scripts on the children Light_0 and
    /// Light_1. Both children must exist.
    /// </summary>
    private void backLightShow(bool _bShow)
    {
        blink my_script;
        my_script = transform.Find("Light_0").GetComponent<blink>();
        my_script.VisAllow(_bShow);
        my_script = transform.Find("Light_1").GetComponent<blink>();
        my_script.VisAllow(_bShow);
    }
    #endregion

    #region Class Method :	SndEffect_Play
    /// <summary>
    /// Plays nothing unless the sound switch is 1. Each play resets 3D rolloff to logarithmic
    /// between 5 and 500 units at full volume.
    /// </summary>
    private void SndEffect_Play(int _ID)
    {
        if (g_nSet_SW_Snd == 1)
        {
            as_Snd[_ID].maxDistance = 500;
            as_Snd[_ID].minDistance = 5;
            as_Snd[_ID].rolloffMode = AudioRolloffMode.Logarithmic;
            as_Snd[_ID].volume = 1;
            as_Snd[_ID].Play();
        }
    }
    #endregion

    #region Class Method :	set_init_target_pos
    /// <summary>
    /// Aims the car at the first waypoint with its lane shift applied. The previous-segment
    /// direction runs from the last waypoint to the first, so the track is treated as a loop. For
    /// example, a lane ID of -2 targets the centre plus twice the left vector, and 1.5 targets the
    /// centre plus 1.5 times the right vector.
    /// </summary>
    public void Init_Set_TargetPos()
    {
        float ff;
        Vector3 v3Pos_chk = transform.position + transform.forward / 500;
        g_v3pos = gDat_Battle.lis_WayPoint[0].v3Centre;
        g_v3Pos_Next_L = gDat_Battle.lis_WayPoint[0].v3Left_Dir;
        g_v3Pos_Next_R = gDat_Battle.lis_WayPoint[0].v3Right_Dir;
        int nLastWP = gDat_Battle.lis_WayPoint.Count - 1;
        g_v3Pos_Next_Dir = gDat_Battle.lis_WayPoint[0].v3Centre - gDat_Battle.lis_WayPoint[nLastWP].v3Centre;


        Vector3 v3Shift = Vector3.zero;

        //					Allocate the Diff
        if (g_fRaceTrackLineID < 0)
        {
            ff = Mathf.Abs(g_fRaceTrackLineID);
            v3Shift = g_v3Pos_Next_L * ff;
        }
        else if (g_fRaceTrackLineID > 0)
        {
            v3Shift = g_v3Pos_Next_R * Mathf.Abs(g_fRaceTrackLineID);
        }
        else
        {
            v3Shift = Vector3.zero;
        }

        g_v3NexTargetPos = g_v3pos + v3Shift;
        // Both look-ahead targets start at the same point; the second one only moves apart after
        // the first "SB_" block sets it to the following waypoint.
        g_v3NexTargetPos2 = g_v3NexTargetPos;
        g_v3Pos_Next = g_v3pos;
        g_v3pos2 = g_v3pos;
        g_v3Pos_Next_L2 = g_v3Pos_Next_L;
        g_v3Pos_Next_R2 = g_v3Pos_Next_R;
    }
    #endregion

    #region Event	:	Start
    /// <summary>
    /// Loads sounds, sets the first waypoint targets without a lane shift, and records the starting
    /// angle, height and position. g_v3_Forward copies g_v3NexTargetPos, which is still zero here
    /// unless Init_Set_TargetPos ran before Start.
    /// </summary>
    void Start()
    {
        g_bReqUIUpdate = true;
        SndEffect_Init_T2();


        gobj_DatBattle = GameObject.FindWithTag("gDatBattle");
        scp_DatBattle = gameObject.GetComponent("gDat_Battle") as gDat_Battle;

        Vector3 v3Pos_chk = transform.position + transform.forward / 500;
        g_v3pos = gDat_Battle.lis_WayPoint[0].v3Centre;
        g_v3Pos_Next_L = gDat_Battle.lis_WayPoint[0].v3Left_Dir;
        g_v3Pos_Next_R = gDat_Battle.lis_WayPoint[0].v3Right_Dir;
        int nLastWP = gDat_Battle.lis_WayPoint.Count - 1;
        g_v3Pos_Next_Dir = gDat_Battle.lis_WayPoint[0].v3Centre - gDat_Battle.lis_WayPoint[nLastWP].v3Centre;

        g_v3Pos_Next = g_v3pos;
        g_v3pos2 = g_v3pos;
        g_v3Pos_Next_L2 = g_v3Pos_Next_L;
        g_v3Pos_Next_R2 = g_v3Pos_Next_R;

        g_v3_Forward = g_v3NexTargetPos;
        g_Race_fAccDistance = Vector3.Magnitude(g_v3Pos_Next - transform.position) * -1;
        g_fLastAngleY = transform.eulerAngles.y;
        g_fLastPosY = transform.position.y;
        g_v3LastPos = transform.position;
        #region		Effect	init
        // The crash sound gets its own AudioSource, separate from the XML list, and it plays on
        // side-wall hits.
        SndEffect_Crash = (AudioSource)gameObject.AddComponent("AudioSource");
        SndEffect_Crash.clip = (AudioClip)Resources.Load("snd/cr0", typeof(AudioClip));
        SndEffect_Crash.minDistance = 5;
        SndEffect_Crash.maxDistance = 500;
        SndEffect_Crash.rolloffMode = AudioRolloffMode.Logarithmic;
        SndEffect_Crash.volume = 1;
        #endregion


        g_b_SpeedUp = false;
        g_n_SpeedUp_Count = 0;
        // The helicopter prefab is loaded once here, and the CST_MOBILE_HELI input instantiates
        // it.
        gobj_Heli_0 = Resources.Load("PreFabWeap/Heli_0", typeof(GameObject)) as GameObject;

        int nADF = 0;
        if (ES2.Exists("ACR.DAT?tag=102"))
        {
            nADF = ES2.Load<int>("ACR.DAT?tag=102");
        }

        print("armor defend  " + g_nArmorDefend);
    }
    #endregion

    #region Class	Method	:	mv_Speed_Up
    /// <summary>
    /// Starts a boost: plays sound 0, arms a 90-step speed-reduce time and restarts the boost
    /// counter that Boost_Speed_FOV advances. Both rear lights blink for g_turbo_n_lastingTime. The
    /// CST_SPEED_UP input and "Sensor_Acc" triggers call it.
    /// </summary>
    public void mv_Speed_Up()
    {
        SndEffect_Play(0);
        g_Speed_Reduce_nCount = 0;
        g_Speed_Reduce_nTime = 90;
        g_b_SpeedUp = true;
        g_n_SpeedUp_Count = 0;
        blink my_script;
        my_script = transform.Find("Light_0").GetComponent<blink>();
        my_script.BlinkStart(g_turbo_n_lastingTime, false);
        my_script = transform.Find("Light_1").GetComponent<blink>();
        my_script.BlinkStart(g_turbo_n_lastingTime, false);
    }
    #endregion

    #region	Class	Method	:	Car_Touch_ctrl
    /// <summary>
    /// Handles one input code for the car. It does nothing before STAGE_RUN or after the car stops
    /// running. CPU_Run calls it for guns, mines and boosts, so CPU and player share the same ammo
    /// rules.
    /// </summary>
    public void Car_Touch_Ctrl(int nType)
    {
        if (g_nRunStage != GC.STAGE_RUN)
        {
            return;
        }
        if (!g_bRun)
        {
            return;
        }
        float ff = GetComponent<Rigidbody>().velocity.magnitude * 14;
        float fDamp = 1;
        ff = Mathf.Clamp(ff, 50, 190);
        // With ff clamped to 50–190, fDamp runs from 1.0 at low speed down to 0.3 at high speed.
        fDamp = 1.25f - ff / 200;

        switch (nType)
        {
            case GC.CST_NON_TOUCH:
                break;
            // In touch mode with anti-slip on, each RIGHT press lowers the range by 0.125, so 28
            // presses take it from 0 to the -3.5 limit. LEFT mirrors this toward 3.5.
            case GC.CST_RIGHT:
                if (g_PlayerControlType == 0)
                {
                    if (g_n_AnitSlipOut != 0)
                    {
                        g_f_AutoSlip_DrivingRange -= 0.125f;
                        if (g_f_AutoSlip_DrivingRange < -3.5)
                        {
                            g_f_AutoSlip_DrivingRange = -3.5f;
                        }
                    }
                }
                break;
            case GC.CST_LEFT:
                if (g_PlayerControlType == 0)
                {
                    if (g_n_AnitSlipOut != 0)
                    {
                        g_f_AutoSlip_DrivingRange += 0.125f;
                        if (g_f_AutoSlip_DrivingRange > 3.5)
                        {
                            g_f_AutoSlip_DrivingRange = 3.5f;
                        }
                    }
                }
                break;

            // Guns alternate sides on each shot, using the side-0 script and then the side-1
            // script. The count drops before the script check, so a missing side script still uses
            // up a round.
            case GC.CST_SHOT_GUN: //shoot  gun
                if (g_nItem_Gun > 0)
                {
                    g_nItem_Gun--;
                    if (g_GunShotSide == 0)
                    {
                        if (g_Script_Now_Gun0)
                        {
                            g_Script_Now_Gun0.Fire_Start(g_GunShotSide, g_nWD_L_Gun);
                        }
                        g_GunShotSide = 1;
                    }
                    else
                    {
                        if (g_Script_Now_Gun1)
                        {
                            g_Script_Now_Gun1.Fire_Start(g_GunShotSide, g_nWD_L_Gun);
                        }
                        g_GunShotSide = 0;
                    }
                }
                break;
            // Only the missile count changes in this overload. Launching happens in the
            // four-argument overload.
            case GC.CST_SHOT_MISSILE: //shoot missile
                if (g_nItem_Missile > 0)
                {
                    g_nItem_Missile--;
                }
                break;
            // A mine is spent only when a mine script is bound.
            case GC.CST_INSTALL_MINE: //shoot  mine
                if (g_nItem_Mine > 0 && g_Script_Now_Mine)
                {
                    g_nItem_Mine--;
                    if (g_Script_Now_Mine)
                    {
                        g_Script_Now_Mine.Fire_Start();
                    }
                }
                break;

            case GC.CST_SPEED_UP://add  turbo
                if (g_nItem_Speed > 0)
                {
                    g_nItem_Speed--;
                    mv_Speed_Up();
                }
                break;

            case GC.CST_BRAKE_ON:
                g_bBrake = true;
                backLightShow(true);
                break;

            case GC.CST_BRAKE_OFF:
                g_bBrake = false;
                backLightShow(false);
                break;
        }
        // Raised on every call that passes the stage and run checks, whatever the input code did.
        g_bReqUIUpdate = true;
    }
    /// <summary>
    /// Extended input. For guns, nPara0 is passed through to the shot. For missiles, nPara1 picks
    /// the family (0 plain or SRAM, 1 LRCM, 2 AMM) and nPara0 picks the G or S count, where 0 is G
    /// and 1 is S; plain missiles and SRAM_S use the first family. For example, nPara1 1 with
    /// nPara0 1 spends g_nItem_Missile_LRCM_S.
    /// </summary>
    public void Car_Touch_Ctrl(int nType, int _Dir, int nPara0, int nPara1)
    {
        if (g_nRunStage != GC.STAGE_RUN)
        {
            return;
        }
        if (!g_bRun)
        {
            return;
        }
        float ff = GetComponent<Rigidbody>().velocity.magnitude * 14;
        float fDamp = 1;
        ff = Mathf.Clamp(ff, 50, 190);
        fDamp = 1.25f - ff / 200;
        bool bDo = false;
        switch (nType)
        {
            case GC.CST_NON_TOUCH:
                break;
            case GC.CST_RIGHT:
                if (g_PlayerControlType == 0)
                {
                    if (g_n_AnitSlipOut != 0)
                    {
                        g_f_AutoSlip_DrivingRange -= 0.125f;
                        if (g_f_AutoSlip_DrivingRange < -3.5)
                        {
                            g_f_AutoSlip_DrivingRange = -3.5f;
                        }
                    }
                }
                break;
            case GC.CST_LEFT:
                if (g_PlayerControlType == 0)
                {
                    if (g_n_AnitSlipOut != 0)
                    {
                        g_f_AutoSlip_DrivingRange += 0.125f;
                        if (g_f_AutoSlip_DrivingRange > 3.5)
                        {
                            g_f_AutoSlip_DrivingRange = 3.5f;
                        }
                    }
                }
                break;

            case GC.CST_SHOT_GUN: //shoot  gun
                if (g_nItem_Gun > 0)
                {
                    g_nItem_Gun--;
                    if (g_GunShotSide == 0)
                    {
                        if (g_Script_Now_Gun0)
                        {
                            g_Script_Now_Gun0.Fire_Start(0, nPara0, g_nWD_L_Gun);
                        }
                        g_GunShotSide = 1;
                    }
                    else
                    {
                        if (g_Script_Now_Gun1)
                        {
                            g_Script_Now_Gun1.Fire_Start(1, nPara0, g_nWD_L_Gun);
                        }
                        g_GunShotSide = 0;
                    }
                }
                break;
            case GC.CST_SHOT_MISSILE: //shoot missile
                bDo = false;
                if (g_nItem_Missile > 0 && nPara1 == 0 && nPara0 == 0)
                {
                    g_nItem_Missile--;
                    bDo = true;
                }
                else if (g_nItem_Missile_SRAM_S > 0 && nPara1 == 0 && nPara0 == 1)
                {
                    g_nItem_Missile_SRAM_S--;
                    bDo = true;
                }
                else if (g_nItem_Missile_LRCM_G > 0 && nPara1 == 1 && nPara0 == 0)
                {
                    g_nItem_Missile_LRCM_G--;
                    bDo = true;
                }
                else if (g_nItem_Missile_LRCM_S > 0 && nPara1 == 1 && nPara0 == 1)
                {
                    g_nItem_Missile_LRCM_S--;
                    bDo = true;
                }
                else if (g_nItem_Missile_AMM_G > 0 && nPara1 == 2 && nPara0 == 0)
                {
                    g_nItem_Missile_AMM_G--;
                    bDo = true;
                }
                else if (g_nItem_Missile_AMM_S > 0 && nPara1 == 2 && nPara0 == 1)
                {
                    g_nItem_Missile_AMM_S--;
                    bDo = true;
                }

                // The launch happens only if the selected count was above zero and a launcher is
                // bound. It passes the launcher model and nPara0.
                if (bDo && g_Script_Now_Missile)
                {
                    g_Script_Now_Missile.Fire_Start(g_nWD_L_Launcher, nPara0);
                }
                break;
            case GC.CST_INSTALL_MINE: //shoot  mine
                if (g_nItem_Mine > 0 && g_Script_Now_Mine)
                {
                    g_nItem_Mine--;
                    if (g_Script_Now_Mine)
                    {
                        g_Script_Now_Mine.Fire_Start();
                    }
                }
                break;

            case GC.CST_SPEED_UP://add  turbo
                if (g_nItem_Speed > 0)
                {
                    g_nItem_Speed--;
                    mv_Speed_Up();
                }
                break;

            case GC.CST_BRAKE_ON:
                g_bBrake = true;
                backLightShow(true);

                break;

            case GC.CST_BRAKE_OFF:
                g_bBrake = false;
                backLightShow(false);
                break;

            // Spawns a helicopter at the car's x and z, 20 units above the height of the last
            // block's waypoint, or above waypoint 0 before any block. It takes the car's rotation
            // and gets a name suffix from nLine, and nPara0, the block and nLine go to
            // Heli.Create. No item count is checked.
            case GC.CST_MOBILE_HELI:
                {
                    Vector3 v3TargetPos = gDat_Battle.lis_WayPoint[0].v3Centre;
                    if (g_Race_nLastSetBlock >= 0
                        && g_Race_nLastSetBlock < gDat_Battle.lis_WayPoint.Count)
                    {
                        v3TargetPos = gDat_Battle.lis_WayPoint[g_Race_nLastSetBlock].v3Centre;
                    }
                    v3TargetPos.x = transform.position.x;
                    v3TargetPos.z = transform.position.z;
                    v3TargetPos.y = v3TargetPos.y + 20;
                    GameObject gobj_Heli = Instantiate(gobj_Heli_0, v3TargetPos
                                                 , transform.rotation)
                                                 as GameObject;
                    gobj_Heli.name = gobj_Heli.name + "ID" + nLine.ToString() + "_";
                    Heli sHeli = gobj_Heli.GetComponent<Heli>();
                    sHeli.Create(nPara0, g_Race_nLastSetBlock, nLine);
                }
                break;

        }
        g_bReqUIUpdate = true;
    }
    #endregion

    #region Class Method RunStart Stage
    /// <summary>
    /// Entering STAGE_RUN makes the rigidbody dynamic. Other stages leave the kinematic flag as it
    /// is.
    /// </summary>
    public void RunStart(int _stage)
    {
        g_nRunStage = _stage;


        if (_stage == GC.STAGE_RUN)
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }
    }
    #endregion

    #region Class Method :	Rand_LineID
    /// <summary>
    /// Changes lanes only for CPU cars, and only after more than 30 FixedUpdate steps since the
    /// last change. Calls made sooner, such as those from every wall contact, do nothing.
    /// </summary>
    private void Rand_LineID()
    {
        if (g_nChangeLineCount > 30)
        {
            if (!g_bPlayerControl)
            {
                g_fRaceTrackLineID = Random.Range(0.0f, 7.0f) - 3;
                g_nChangeLineCount = 0;
            }
        }
    }
    #endregion

    #region Class Method :	Rand_GetItem
    /// <summary>
    /// Integer Random.Range excludes its maximum. Scenes below 16 roll 0–4: boost, 10 gun rounds,
    /// missile, mine or LRCM_G. Later scenes roll 0–8 and add the SRAM_S, LRCM_S, AMM_G and AMM_S
    /// missiles.
    /// </summary>
    private void Rand_GetItem()
    {
        int nID = 0;
        if (gDat_Battle.g_s_nSceneID < 16)
        {
            nID = Random.Range(0, 5);
        }
        else
        {
            nID = Random.Range(0, 9);
        }
        switch (nID)
        {
            case 0:
                g_nItem_Speed++;
                break;
            case 1:
                g_nItem_Gun = g_nItem_Gun + 10;
                break;
            case 2:
                g_nItem_Missile++;
                break;
            case 3:
                g_nItem_Mine++;
                break;
            case 4:
                g_nItem_Missile_LRCM_G++;
                break;
            case 5:
                g_nItem_Missile_SRAM_S++;
                break;
            case 6:
                g_nItem_Missile_LRCM_S++;
                break;
            case 7:
                g_nItem_Missile_AMM_G++;
                break;
            case 8:
                g_nItem_Missile_AMM_S++;
                break;
        }
        g_bReqUIUpdate = true;
    }
    #endregion

    #region Class Method :	CPU_Run
    /// <summary>
    /// CPU driving for game modes below 10. Every 16th step it rolls for a weapon, and the steering
    /// part runs only on every second call.
    /// </summary>
    private void CPU_Run()
    {
        if (!g_bPlayerControl)
        {
            if (g_nGameMode < 10)
            {
                g_n_CPU_Shot_Count++;

                if (g_n_CPU_Shot_Count > 15 && g_bRun)
                {
                    int nRand = 0;
                    if (gDat_Battle.g_s_nSceneID < 16)
                    {
                        // The roll range shrinks as the scene ID nears the scene count, so the
                        // listed values become likelier. With 20 scenes, scene 5 rolls from 0 to
                        // 599, so each listed value has a 1 in 600 chance.
                        nRand = Random.Range(0, 40 * XML_DB.g_lis_Scene.Count - gDat_Battle.g_s_nSceneID * 40);
                    }
                    else
                    {
                        nRand = Random.Range(0, 90 * XML_DB.g_lis_Scene.Count - gDat_Battle.g_s_nSceneID * 90);
                    }
                    // In early scenes, rolls from 40 to 80 are moved down by 50 and floored at 0.
                    // Rolls 40–50 become gun shots, and 60, 70 and 80 become 10, 20 and 30. The
                    // helicopter and special-missile cases therefore never fire before scene 16.
                    if (nRand >= 40 && nRand <= 80 && gDat_Battle.g_s_nSceneID < 16)
                    {
                        nRand -= 50;
                        if (nRand < 0)
                        {
                            nRand = 0;
                        }
                    }
                    switch (nRand)
                    {
                        case 0:
                            Car_Touch_Ctrl(GC.CST_SHOT_GUN);
                            break;

                        case 10:
                            Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 0, 0, 0);
                            break;

                        case 20:
                            Car_Touch_Ctrl(GC.CST_INSTALL_MINE);
                            break;

                        case 30:
                            Car_Touch_Ctrl(GC.CST_SPEED_UP);
                            break;
                        case 40:
                            // The _Dir value 3 is not read by the missile branch, so cases 40 and
                            // 10 spend the same plain missile. Cases 50 and 60 spend LRCM_G.
                            Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 3, 0, 0);
                            break;

                        case 50:
                            Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 0, 0, 1);
                            break;
                        case 60:
                            Car_Touch_Ctrl(GC.CST_SHOT_MISSILE, 3, 0, 1);
                            break;

                        case 70:
                            Car_Touch_Ctrl(GC.CST_MOBILE_HELI, 0, 0, 0);
                            break;
                        case 80:
                            Car_Touch_Ctrl(GC.CST_MOBILE_HELI, 0, 10, 0);
                            break;
                    }
                    g_n_CPU_Shot_Count = 0;
                }

                // The counter alternates 1 and 0, so the code below runs on every other call.
                g_n_TurnCount++;
                if (g_n_TurnCount > 1)
                {
                    g_n_TurnCount = 0;
                }
                else
                {
                    return;
                }

                // Aims at the midpoint of the next two lane-shifted targets, flattened to the
                // ground plane.
                Vector3 v3PosGoal = (g_v3NexTargetPos + g_v3NexTargetPos2) / 2;
                Vector3 v3Pos_chk = transform.position;
                Vector3 v3Dir = Vector3.Normalize(v3PosGoal - v3Pos_chk);
                v3Dir.y = 0;

                Vector3 v3Truck_fwd = transform.forward;

                v3Truck_fwd.y = 0;
                Vector3 v3Truck_right = transform.right;
                v3Truck_right.y = 0;

                float fTurn_Angle = Vector3.Angle(v3Truck_fwd, v3Dir);
                float fTurn_Angle_R = Vector3.Angle(v3Truck_right, v3Dir);
                float fTurn_Power = 1;


                //must track  20 degree
                if (fTurn_Angle < 90)
                {
                    // The turn power grows with the angle up to 20 degrees and then stays at 1.
                    // For example, 10 degrees gives 0.5, and angles of 90 or more keep 1.
                    fTurn_Power = fTurn_Angle / 20;
                    if (fTurn_Power > 1)
                    {
                        fTurn_Power = 1;
                    }
                }

                g_f_Local_Speed = 1;
            }
        }
    }
    #endregion

    #region Class Method :	Player_AntiSlipOut_Run
    /// <summary>
    /// Player cars with anti-slip on steer by target placement. Each step both look-ahead targets
    /// are rebuilt from the driving range and the side vectors of the next two waypoints, times
    /// g_nAntiSODir. For example, a range of -2 puts the targets twice the left vector from the
    /// centres, and 0 puts them on the centre line.
    /// </summary>
    private void Player_AntiSlipOut_Run()
    {
        if (g_n_AnitSlipOut == 0)
        {
            return;
        }
        if (!g_bPlayerControl)
        {
            return;
        }
        Vector3 v3OutDir = Vector3.zero;
        if (g_f_AutoSlip_DrivingRange < 0)
        {
            v3OutDir = g_v3Pos_Next_L * g_f_AutoSlip_DrivingRange * -1;
        }
        else if (g_f_AutoSlip_DrivingRange > 0)
        {
            v3OutDir = g_v3Pos_Next_R * g_f_AutoSlip_DrivingRange;
        }


        Vector3 v3OutDir2 = Vector3.zero;
        if (g_f_AutoSlip_DrivingRange < 0)
        {
            v3OutDir2 = g_v3Pos_Next_L2 * g_f_AutoSlip_DrivingRange * -1;
        }
        else if (g_f_AutoSlip_DrivingRange > 0)
        {
            v3OutDir2 = g_v3Pos_Next_R2 * g_f_AutoSlip_DrivingRange;
        }


        g_v3NexTargetPos = g_v3Pos_Next + v3OutDir * g_nAntiSODir;
        g_v3NexTargetPos2 = g_v3pos2 + v3OutDir2 * g_nAntiSODir;

        float fLocalDistance = Vector3.Magnitude(transform.position - g_v3NexTargetPos) / Vector3.Magnitude(g_v3Pos_Curr - g_v3NexTargetPos);
        Vector3 v3PosGoal = (g_v3NexTargetPos + g_v3NexTargetPos2) / 2;
        Vector3 v3Dir01 = Vector3.Normalize(v3PosGoal - transform.position);
        v3Dir01.y = 0;
        Vector3 v3Truck_fwd = transform.forward;

        v3Truck_fwd.y = 0;
        Vector3 v3Truck_right = transform.right;
        v3Truck_right.y = 0;


        float fTurn_Angle = Vector3.Angle(v3Truck_fwd, v3Dir01);
        float fTurn_Angle_R = Vector3.Angle(v3Truck_right, v3Dir01);
        float fTurn_Power = 1;
        float fTurnR = 4;
        //must track  20 degree

        if (fTurn_Angle < 90)
        {
            fTurn_Power = fTurn_Angle / 20;
            if (fTurn_Power > 1)
            {
                fTurn_Power = 1;
            }
        }
    }
    #endregion

    #region Class Method :	Player_Run
    /// <summary>
    /// Tilt steering for control type 1. It reads accelerometer x, or y when the axes are swapped,
    /// clamped to ±0.4.
    /// </summary>
    private void Player_Run()
    {
        if (g_bPlayerControl && g_bRun)
        {
            float ff = GetComponent<Rigidbody>().velocity.magnitude * 14;
            float fDamp = 1;
            ff = Mathf.Clamp(ff, 50, 190);
            fDamp = 1.25f - ff / 200;
            if (g_PlayerControlType == 1)
            {
                float fMotType = 0;
                if (g_nSet_Accelero_Axis_Swap == 0)
                {
                    fMotType = Mathf.Clamp(UnityEngine.Input.acceleration.x, -0.4f, 0.4f);
                }
                else
                {
                    fMotType = Mathf.Clamp(UnityEngine.Input.acceleration.y, -0.4f, 0.4f);
                }

                if (g_n_AnitSlipOut == 0)
                {
                    // Without anti-slip the steer angle shrinks with speed. A full tilt of 0.4
                    // gives 1.0 when slow but 0.3 at the top speed clamp.
                    g_fRT_SteerAngle = fMotType * 2.5f * fDamp;

                }
                else
                {
                    // With anti-slip, ±0.4 of tilt maps to ±3.5, the same limits the touch buttons
                    // keep.
                    g_f_AutoSlip_DrivingRange = 3.5f * fMotType * 2.5f;
                }
            }

        }
        if (g_bPlayerControl)
        {
            g_f_Local_Speed = 1;
        }
    }
    #endregion

    #region Class Method :	Turn_Head_To_WayPoint
    /// <summary>
    /// Snaps the car to face g_v3NexTargetPos at the car's own height, so only the yaw changes.
    /// </summary>
    private void Turn_Head_To_WayPoint()
    {
        Vector3 v3Dir = Vector3.Normalize(g_v3NexTargetPos - transform.position);
        Vector3 v3Dir2 = Vector3.Lerp(transform.forward, v3Dir, 0.5f);
        v3Dir2.y = 0;

        v3Dir2 = v3Dir2 + transform.position;

        Vector3 v3LookPos = g_v3NexTargetPos;
        v3LookPos.y = transform.position.y;
        transform.LookAt(v3LookPos);
    }
    #endregion


    #region Class Method :	Avoid_StickWall_Speed_Up_Down
    /// <summary>
    /// Runs on each stay contact with a PATH surface. If the heading is more than 80 degrees off
    /// the current segment for more than 60 contacts, the car turns 30% of the way toward it on
    /// every later contact until the heading comes back within 80 degrees.
    /// </summary>
    private void Avoid_StickWall_Speed_Up_Down()
    {
        Vector3 v3Dir = Vector3.Normalize(g_v3Pos_Curr - transform.position);
        Vector3 v3Truck_fwd = transform.forward;

        v3Truck_fwd.y = 0;
        Vector3 v3Truck_right = transform.right;
        v3Dir.y = 0;
        float fTurn_Angle = Vector3.Angle(v3Truck_fwd, g_v3Pos_Next_Dir);
        Vector3 v3Posx = g_v3NexTargetPos - transform.position;
        v3Truck_fwd = transform.forward;
        Vector3 v3LookPos = Vector3.Lerp(transform.forward, g_v3Pos_Next_Dir, 0.3f);
        v3LookPos = v3LookPos + transform.position;

        if (fTurn_Angle > 80)
        {
            g_n_Face2PointCount++;
            if (g_n_Face2PointCount > 60)
            {
                transform.LookAt(v3LookPos);
            }
        }
        else
        {
            g_n_Face2PointCount = 0;
        }

        Vector3 v3Euler = transform.localRotation.eulerAngles;
        // A roll between 90 and 270 degrees, or a pitch between 60 and 120, counts as flipped.
        // After more than 30 such contacts the roll is cleared and pitch and yaw are kept.
        if ((v3Euler.z > 90 && v3Euler.z < 270) || (v3Euler.x > 60 && v3Euler.x < 120)) //flip  frame
        {
            g_nFlipCount++;
            if (g_nFlipCount > 30)
            {
                v3Euler.z = 0;
                transform.localRotation = Quaternion.Euler(v3Euler);
            }
        }
        else
        {
            g_nFlipCount = 0;
        }
    }
    #endregion



    #region Class	Method	:	Boost_Speed_FOV
    /// <summary>
    /// Advances the boost counter and sets the camera and drive sign. Remote cars skip it.
    /// </summary>
    private void Boost_Speed_FOV()
    {
        if (!g_bPlayerControl && g_nGameMode == 10)
            return;

        if (g_nRunStage != GC.STAGE_RUN)
        {
            g_n_SpeedUp_Count = 0;
        }

        // While boosting, the counter rises to the boost length and then boosting ends. Afterwards
        // it falls by 1 per step, so the boost effect fades over the same number of steps.
        if (g_b_SpeedUp)
        {
            g_f_Local_Speed = 1;
            g_n_SpeedUp_Count++;
            if (g_n_SpeedUp_Count > g_turbo_n_lastingTime)
            {
                g_n_SpeedUp_Count = g_turbo_n_lastingTime;
                g_b_SpeedUp = false;
            }
        }
        else
        {
            g_n_SpeedUp_Count--;
            if (g_n_SpeedUp_Count < 0)
            {
                g_n_SpeedUp_Count = 0;
            }
        }

        float ff = GetComponent<Rigidbody>().velocity.magnitude * 4.5f;
        // The speed value is updated only when it moves by more than 0.5, which keeps small jitter
        // out of the field-of-view target.
        if (Mathf.Abs(ff - g_last_speed) > 0.5f)
        {
            g_last_speed = ff;
        }
        // The last term uses integer division. With a boost length of 100 it is 15 * count / 50,
        // so a full count adds 30 degrees and a count of 7 adds 2. At max speed 180 with no boost
        // the speed term stays near 5.
        g_fFovTarget = 45 + 5 * g_last_speed / (g_f_MaxSpeed * 1.05f * g_turbo_f_boost) + 15 * g_n_SpeedUp_Count / (g_turbo_n_lastingTime / 2);

        if (g_bPlayerControl)
        {
            ff = camfollow.CamFOV - g_fFovTarget;
            if (Mathf.Abs(ff) > 0.1f)
            {
                camfollow.CamFOV = Mathf.Lerp(camfollow.CamFOV, g_fFovTarget, 0.2f);
            }

            // The camera distance is 9 plus up to 3 with speed, for example 10.5 at 90 km/h with
            // max 180. It is only ever raised here, never lowered.
            ff = 9 + 3 * (GetComponent<Rigidbody>().velocity.magnitude * 3.6f) / g_f_MaxSpeed;
            if (ff - camfollow.distance > 0.05f)
            {
                camfollow.distance = ff;
            }
        }

        g_f_Local_Speed = 1;
        if (g_bBrake)
        {
            g_f_Local_Speed = -1;
        }

        // After a hit the drive sign stays reversed for the remaining hit-brake steps, but only
        // while the car is above 30 km/h.
        if (g_n_Hit_Brake_Count > 0)
        {
            g_n_Hit_Brake_Count--;
            if (GetComponent<Rigidbody>().velocity.magnitude * 3.6f > 30)
            {
                g_f_Local_Speed = -1;
            }
        }
    }
    #endregion



    #region Event	:	FixedUpdate
    /// <summary>
    /// Physics step. Remote handling comes first, then the stage gate, then the driving routines in
    /// a fixed order, where Boost_Speed_FOV sets the final g_f_Local_Speed.
    /// </summary>
    void FixedUpdate()
    {
        // A remote car whose player has quit freezes completely.
        if (!g_bPlayerControl && g_nGameMode == 10)
        {
            if (g_Net_b_PlayerQuit)
            {
                return;
            }
        }

        if (g_f_Init_RotY != -999)
        {
            transform.Rotate(new Vector3(0, g_f_Init_RotY, 0));
            g_f_Init_RotY = -999;
        }

        // Local and non-network cars are dynamic on their first counted step and become kinematic
        // on step 90. They stay kinematic until RunStart enters STAGE_RUN.
        if (g_bPlayerControl || g_nGameMode != 10)
        {
            g_nKinectRunCount++;
            if (g_nKinectRunCount == 1)
            {
                GetComponent<Rigidbody>().isKinematic = false;
            }
            else if (g_nKinectRunCount == 90)
            {
                GetComponent<Rigidbody>().isKinematic = true;
            }

        }


        // A local player in network mode records its per-step displacement, which remote copies
        // add to their own position.
        if (g_bPlayerControl && g_nGameMode == 10)
        {
            if (g_v3_Last_Pos != Vector3.zero)
            {
                g_f_Moving_Magnitude = Vector3.Magnitude(transform.position - g_v3_Last_Pos);
                g_v3_Moving_delta = transform.position - g_v3_Last_Pos;
                g_v3_Last_Pos = transform.position;
            }
            else
            {
                g_v3_Last_Pos = transform.position;
            }
        }

        // A remote car clears its physics velocities, takes the network rotation and moves by the
        // shared delta. It snaps its height when it is off by more than 0.5 and snaps fully on the
        // g_f_Pos_Lerp cycle.
        if (!g_bPlayerControl && g_nGameMode == 10 && !g_Net_b_PlayerQuit)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            GetComponent<Rigidbody>().inertiaTensor = Vector3.zero;
            GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.identity;

            transform.rotation = g_Net_Qua_Rot;

            transform.position +=  g_v3_Moving_delta ;

            Vector3 v3Pos = transform.position;
            if(Mathf.Abs(v3Pos.y - g_Net_v3_Pos.y) > 0.5f)
            {
                v3Pos.y = g_Net_v3_Pos.y;
                transform.position = v3Pos;
            }

            g_f_Pos_Lerp = g_f_Pos_Lerp + 0.010f;
            if (g_f_Pos_Lerp > 1)
            {
                transform.position = g_Net_v3_Pos;
                g_f_Pos_Lerp = 0;
            }
        }

        // Nothing below runs before the race stage starts: the engine sound (so it waits for the
        // race's sound option), lap time, distance, AI and boost.
        if (g_nRunStage == GC.STAGE_NOT_RUN)
        {
            return;
        }

        // The engine sound starts once, on the first step after the stage gate, and only when
        // sound is on. It is the first AudioSource found on this object or its children.
        if (g_b_InitG)
        {
            g_b_InitG = false;
            AudioSource as_Engine = GetComponentInChildren<AudioSource>();
            if (g_nSet_SW_Snd == 1)
            {
                as_Engine.Play();
            }
        }

        g_nChangeLineCount++;
        if (g_nGameMode == 2)
        {
            // Score in mode 2 adds the speed in metres per second, truncated, so 12.9 adds 12.
            g_nScore += (int)GetComponent<Rigidbody>().velocity.magnitude;
        }

        CPU_Run();

        Player_Run();
        Player_AntiSlipOut_Run();


        Boost_Speed_FOV();

        Check_Need_Repos();

        if (g_Race_nLastSetBlock == -1)
        {
            g_Race_fAccDistance = Vector3.Magnitude(g_v3Pos_Next - transform.position) * -1;
        }
        else
        {
            // Distance from the start of the current segment to a point 0.54 units ahead of the
            // car.
            g_Race_fRunLength = Vector3.Magnitude((transform.position + transform.forward * 0.54f) - g_v3Pos_Curr);
        }


        // Inside FixedUpdate, Time.deltaTime is the fixed step, so lap time grows by one step each
        // call.
        g_fCircleTime = g_fCircleTime + Time.deltaTime;
    }
    #endregion


    #region Event	:	OnTriggerEnter
    /// <summary>
    /// Reacts to track sensors by name. "SB_" blocks advance the waypoint targets and laps,
    /// "Sensor_Acc" starts a boost, and "Sensor_Item" grants a random item while the car runs.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        bool bDo = false;
        int nBlockID = 0;

        if (other.gameObject.name.Contains("SB_"))
        {
            string s = other.gameObject.name;
            string[] arrs = s.Split('_');

            // The text after the first underscore must be an integer, or int.Parse throws. "SB_12"
            // gives block 13.
            nBlockID = int.Parse(arrs[1]);
            nBlockID++;
        }
        else if (other.gameObject.name.Contains("Sensor_Acc"))
        {
            mv_Speed_Up();
        }
        else if (other.gameObject.name.Contains("Sensor_Item"))
        {
            if (g_bRun)
            {
                Rand_GetItem();
            }
        }

        // Non-"SB_" triggers leave nBlockID at 0, which always passes this test. The result
        // is only used inside the "SB_" branch below, so it has no effect for them.
        if (nBlockID < (nColliderID + 5))
        {
            bDo = true;
        }

        if (other.gameObject.name.Contains("SB_"))
        {
            if (bDo)
            {
                // A lap is counted on the first accepted block after a wrap. When the lap passes
                // the total, the car stops running, switches to anti-slip steering and sets the
                // lap back so it stays at the total. With 3 laps, lap 4 becomes 3.
                if (g_bNextRoadSet_CircleUp)
                {
                    g_bNextRoadSet_CircleUp = false;
                    g_nCircle++;
                    Rand_LineID();
                    if (g_nCircle > g_nRace_TotalCircle)
                    {
                        g_bRun = false;
                        g_n_AnitSlipOut = 1;
                        g_nCircle--;

                    }
                }

                float ff;
                int nID;
                Vector3 v3Pos, v3Pos_L, v3Pos_R;
                v3Pos = new Vector3(); v3Pos_L = new Vector3(); v3Pos_R = new Vector3();
                // Adds the finished segment's length before the current point moves to the next
                // one.
                g_Race_fAccDistance = g_Race_fAccDistance + (g_v3Pos_Next - g_v3Pos_Curr).magnitude;
                g_v3Pos_Curr = g_v3Pos_Next;
                g_Race_nLastSetBlock = nBlockID;
                if (g_bPlayerControl)
                {
                    // The player's block number goes into a static field on CreateTraps.
                    CreateTraps.g_n_Player_Rech_Block = nBlockID;
                }

                // The next target is the waypoint at index nBlockID, so "SB_12" targets index 13.
                // Past the end of the list it wraps to waypoint 0 and arms the lap count.
                nID = nBlockID + 1;
                Vector3 v3Pos_chk;
                int nLastWP = gDat_Battle.lis_WayPoint.Count - 1;
                if (nID - 1 < gDat_Battle.lis_WayPoint.Count && nID - 1 >= 0)
                {
                    nColliderID = nID;
                    v3Pos = gDat_Battle.lis_WayPoint[nID - 1].v3Centre;
                    v3Pos_L = gDat_Battle.lis_WayPoint[nID - 1].v3Left_Dir;
                    v3Pos_R = gDat_Battle.lis_WayPoint[nID - 1].v3Right_Dir;
                    if (nID >= 2)
                    {
                        g_v3Pos_Next_Dir = gDat_Battle.lis_WayPoint[nID - 1].v3Centre - gDat_Battle.lis_WayPoint[nID - 2].v3Centre;
                    }
                    else
                    {
                        g_v3Pos_Next_Dir = gDat_Battle.lis_WayPoint[0].v3Centre - gDat_Battle.lis_WayPoint[nLastWP].v3Centre;
                    }
                }
                else
                {
                    v3Pos = gDat_Battle.lis_WayPoint[0].v3Centre;
                    nColliderID = 1;
                    g_bNextRoadSet_CircleUp = true;
                    v3Pos_L = gDat_Battle.lis_WayPoint[0].v3Left_Dir;
                    v3Pos_R = gDat_Battle.lis_WayPoint[0].v3Right_Dir;
                    g_v3Pos_Next_Dir = gDat_Battle.lis_WayPoint[0].v3Centre - gDat_Battle.lis_WayPoint[nLastWP].v3Centre;
                }
                g_v3Pos_Next = v3Pos;
                g_v3Pos_Next_L = v3Pos_L;
                g_v3Pos_Next_R = v3Pos_R;


                v3Pos_chk = transform.position + transform.forward / 500;



                Vector3 v3Shift = Vector3.zero;
                // CPU cars shift by their lane ID. Player cars without anti-slip shift by
                // g_fSteerWheel. With anti-slip on there is no shift here, because
                // Player_AntiSlipOut_Run rebuilds the targets every step.
                if (!g_bPlayerControl)
                {
                    //					Allocate the Diff
                    if (g_fRaceTrackLineID < 0)
                    {
                        ff = Mathf.Abs(g_fRaceTrackLineID);
                        v3Shift = g_v3Pos_Next_L * ff;
                    }
                    else if (g_fRaceTrackLineID > 0)
                    {
                        v3Shift = g_v3Pos_Next_R * Mathf.Abs(g_fRaceTrackLineID);
                    }
                    else
                    {
                        v3Shift = Vector3.zero;
                    }

                }
                else
                {
                    if (g_n_AnitSlipOut == 0)
                    {
                        //					Allocate the Diff
                        if (g_fSteerWheel < 0)
                        {
                            v3Shift = g_v3Pos_Next_L * g_fSteerWheel;
                        }
                        else if (g_fSteerWheel > 0)
                        {
                            v3Shift = g_v3Pos_Next_R * -1 * g_fSteerWheel;
                        }
                    }
                }

                g_v3NexTargetPos = v3Pos + v3Shift;

                g_v3pos = v3Pos;


                g_v3Diff = v3Pos - v3Pos_chk + v3Shift;
                #region 2point ( nID+1)
                // The second look-ahead target is the waypoint after the first one, wrapping to 0.
                // It gets the same shift rules, and the anti-slip routine uses its centre through
                // g_v3pos2.
                int nID2 = nID + 1;
                if (nID2 - 1 < gDat_Battle.lis_WayPoint.Count && nID2 - 1 >= 0)
                {
                    v3Pos = gDat_Battle.lis_WayPoint[nID2 - 1].v3Centre;
                    v3Pos_L = gDat_Battle.lis_WayPoint[nID2 - 1].v3Left_Dir;
                    v3Pos_R = gDat_Battle.lis_WayPoint[nID2 - 1].v3Right_Dir;
                }
                else
                {
                    v3Pos = gDat_Battle.lis_WayPoint[0].v3Centre;
                    v3Pos_L = gDat_Battle.lis_WayPoint[0].v3Left_Dir;
                    v3Pos_R = gDat_Battle.lis_WayPoint[0].v3Right_Dir;
                }

                g_v3Pos_Next_L2 = v3Pos_L;
                g_v3Pos_Next_R2 = v3Pos_R;
                v3Shift = Vector3.zero;
                if (!g_bPlayerControl)
                {
                    //					Allocate the Diff
                    if (g_fRaceTrackLineID < 0)
                    {
                        v3Shift = g_v3Pos_Next_L2 * Mathf.Abs(g_fRaceTrackLineID);
                    }
                    else if (g_fRaceTrackLineID > 0)
                    {
                        v3Shift = g_v3Pos_Next_R2 * Mathf.Abs(g_fRaceTrackLineID);
                    }
                    else
                    {
                        v3Shift = Vector3.zero;
                    }

                }
                else
                {
                    if (g_n_AnitSlipOut == 0)
                    {
                        //					Allocate the Diff
                        if (g_fSteerWheel < 0)
                        {
                            v3Shift = g_v3Pos_Next_L2 * g_fSteerWheel;
                        }
                        else if (g_fSteerWheel > 0)
                        {
                            v3Shift = g_v3Pos_Next_R2 * -1 * g_fSteerWheel;
                        }
                    }
                }

                g_v3NexTargetPos2 = v3Pos + v3Shift;

                g_v3pos2 = v3Pos;
                #endregion
            }
        }
    }

    #endregion

    /// <summary>
    /// Vibrates only for the car with nLine 0, and only when vibration is switched on.
    /// </summary>
    private void Update_Vibration()
    {
        if (nLine == 0 && g_nSet_SW_Vibra == 1)
        {
            Handheld.Vibrate();
        }
    }

    #region Event : OnCollisionEnter
    /// <summary>
    /// Applies hit effects by the other object's name. After each kind of hit, a remote car snaps
    /// to its network position and restarts the lerp counter.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            Vector3 v3Pos;
            float ff;
            blink my_script;
            if (collision.gameObject.name.Contains("Bullet"))
            {
                bullet my_bullet;
                my_bullet = collision.gameObject.GetComponent<bullet>();
                ff = my_bullet.g_nDestoryPower - g_nArmorDefend;
                // Bullets jolt the yaw by a random whole number of degrees from -power to power-1.
                // They also set the hit-brake steps to the bullet's power.
                int nYaw = Random.Range(-my_bullet.g_nDestoryPower, my_bullet.g_nDestoryPower);
                Vector3 v3Euler = transform.eulerAngles;
                v3Euler.y += nYaw;
                transform.rotation = Quaternion.Euler(v3Euler);
                g_n_Hit_Brake_Count = my_bullet.g_nDestoryPower;
                my_script = transform.Find("Body").GetComponent<blink>();
                my_script.BlinkStart(30, true);
                g_n_Non_Accel_Count = 0;
                g_n_Non_Accel_Level = 10;
                if (!g_bPlayerControl && g_nGameMode == 10)
                {
                    transform.position = g_Net_v3_Pos;
                    g_f_Pos_Lerp = 0;
                }
            }
            else if (collision.gameObject.name.Contains("Missile"))
            {
                Missile my_missile;
                my_missile = collision.gameObject.GetComponent<Missile>();
                ff = my_missile.g_nDestoryPower - g_nArmorDefend;
                g_n_Non_Accel_Count = 0;
                g_n_Non_Accel_Level = 60;
                v3Pos.x = Random.Range(-0.5f, 0.5f);
                v3Pos.y = 0;
                v3Pos.z = Random.Range(-0.5f, 0.5f);
                // A missile pushes upward with (power - armor) * 1000 at a random point within 0.5
                // of the centre, which tips the car. For example, power 5 and armor 2 give 3000.
                // If armor exceeds power, the force points down.
                GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * ff * 1000f, transform.position + v3Pos);


                my_script = transform.Find("Body").GetComponent<blink>();
                my_script.BlinkStart(60, true);

                Rand_LineID();


                Quaternion qRot = Quaternion.FromToRotation(Vector3.up, Vector3.zero);
                GameObject gobj_Effect = Instantiate(Effect_Smoke_Big, transform.position, qRot)
                                              as GameObject;
                followObj my_follow = gobj_Effect.GetComponent<followObj>();
                my_follow.follow_GObj = gameObject;

                if (!g_bPlayerControl && g_nGameMode == 10)
                {
                    transform.position = g_Net_v3_Pos;
                    g_f_Pos_Lerp = 0;
                }
            }
            else if (collision.gameObject.name.Contains("caa"))
            {
                ContactPoint contact = collision.contacts[0];
                Quaternion qRot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                GameObject gobj_Effect = Instantiate(Effect_Spark, contact.point, qRot)
                                              as GameObject;



                if (g_nSet_SW_Snd == 1)
                {
                    SndEffect_Play(2);
                }
                Vector3 v3Dir = collision.gameObject.transform.position - transform.position;
                float fTurn_Angle = Vector3.Angle(transform.forward, v3Dir);
                // Only obstacles whose centre lies within 60 degrees of the car's forward
                // direction trigger 10 hit-brake steps.
                if (fTurn_Angle < 60)
                {
                    g_n_Hit_Brake_Count = 10;
                }

                if (!g_bPlayerControl && g_nGameMode == 10)
                {
                    transform.position = g_Net_v3_Pos;
                    g_f_Pos_Lerp = 0;
                }

                Rand_LineID();
            }
            else if (collision.gameObject.name.Contains("COLLIDER_SIDE_OUT"))
            {
                ContactPoint contact = collision.contacts[0];
                Quaternion qRot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                GameObject gobj_Effect = Instantiate(Effect_Spark, contact.point, qRot)
                                              as GameObject;
                if (g_nSet_SW_Snd == 1)
                {
                    SndEffect_Crash.Play();
                }

                if (!g_bPlayerControl && g_nGameMode == 10)
                {
                    transform.position = g_Net_v3_Pos;
                    g_f_Pos_Lerp = 0;
                }

            }
            else if (collision.gameObject.name.Contains("Mine"))
            {
                Mine my_mine;
                my_mine = collision.gameObject.GetComponent<Mine>();
                g_n_Hit_Brake_Count = 3;
                g_n_Non_Accel_Count = 0;
                g_n_Non_Accel_Level = 120;
                v3Pos.x = Random.Range(-0.5f, 0.5f);
                v3Pos.y = 0;
                v3Pos.z = Random.Range(-0.5f, 0.5f);
                // Mines use the same lift rule as missiles, with a 3-step hit brake.
                ff = (my_mine.g_nDestoryPower - g_nArmorDefend) * 1000;
                GetComponent<Rigidbody>().AddForceAtPosition(Vector3.up * ff, transform.position + v3Pos);

                my_script = transform.Find("Body").GetComponent<blink>();
                my_script.BlinkStart(90, true);

                if (!g_bPlayerControl && g_nGameMode == 10)
                {
                    transform.position = g_Net_v3_Pos;
                    g_f_Pos_Lerp = 0;
                }

            }
            else if (collision.gameObject.name.Contains("traps"))
            {
                g_n_Hit_Brake_Count = 10;
                g_n_Non_Accel_Count = 0;
                g_n_Non_Accel_Level = 10;
                if (g_nGameMode == 2)
                {
                    // In mode 2, each trap costs 100 minus 10 times the armor. With armor 3 that
                    // is 70, so 500 life reaches 0 on the 8th hit. Armor above 10 adds life
                    // instead.
                    g_nLife -= (100 - g_nArmor * 10);
                    if (g_nLife <= 0)
                    {
                        g_nLife = 0;
                        g_bRun = false;
                    }
                }
                if (!g_bPlayerControl && g_nGameMode == 10)
                {
                    transform.position = g_Net_v3_Pos;
                    g_f_Pos_Lerp = 0;
                }

            }
        }
    }
    #endregion

    #region Event: OnCollisionStay
    /// <summary>
    /// Continuous contact. Scraping the side wall for over 30 contacts re-aims the car and starts
    /// the count again. The off-path and on-path surfaces set the road speed factor to 0.8 or 1.
    /// </summary>
    void OnCollisionStay(Collision collision)
    {
        if (collision.contacts.Length > 0)
        {
            if (collision.gameObject.name.Contains("COLLIDER_SIDE_OUT"))
            {
                g_n_StickSideWallCount++;
                if (g_n_StickSideWallCount > 30)
                {
                    Turn_Head_To_WayPoint();
                    g_n_StickSideWallCount = 0;
                }

                Rand_LineID();
            }
            else if (collision.gameObject.name.Contains("PATH_OUT"))
            {
                g_f_road_speed_factor = 0.8f;
                // Both path surfaces also run the heading and flip checks on every contact.
                Avoid_StickWall_Speed_Up_Down();
            }
            else if (collision.gameObject.name.Contains("PATH_IN"))
            {
                g_f_road_speed_factor = 1f;
                Avoid_StickWall_Speed_Up_Down();
            }
        }
    }
    #endregion

    #region Class Method :    ClosestPoint
    /// <summary>
    /// Projects the point onto the unbounded line through vA and vB. With A (0,0,0) and B (10,0,0),
    /// the point (3,5,0) gives (3,0,0), and (15,2,0) gives (15,0,0), beyond B.
    /// </summary>
    private Vector3 ClosestPoint(Vector3 vA, Vector3 vB, Vector3 vPoint)
    {
        return Vector3.Project(vPoint - vA, vB - vA) + vA;
    }
    #endregion

    #region Public Class	Method	:	SetCarKit_Sound_Flag
    public void SetCarKit_Sound_Flag(int _Flag)
    {

    }
    #endregion

    #region Class Method :	Check_Need_Repos
    /// <summary>
    /// Local cars are moved back to the track when they fall below y 0. After the first block, they
    /// are also moved back after more than 180 consecutive steps under 30 km/h.
    /// </summary>
    private void Check_Need_Repos()
    {
        if (!g_bPlayerControl && g_nGameMode == 10)
            return;
        if (transform.position.y < 0)
        {
            Reposition_ClosePoint();
        }
        if (g_Race_nLastSetBlock == -1)
        {
            return;
        }


        float fLowSpeed = Mathf.Abs(GetComponent<Rigidbody>().velocity.magnitude * 3.6f);
        if (fLowSpeed < 30)
        {
            g_n_Repos_Low_Speed_Count++;
        }
        else
        {
            g_n_Repos_Low_Speed_Count = 0;
        }

        if (g_n_Repos_Low_Speed_Count > 180)
        {
            Reposition_ClosePoint();
            g_n_Repos_Low_Speed_Count = 0;
        }
    }
    #endregion

    #region Event	:	Reposition
    /// <summary>
    /// Places the car 2 units above the last block's waypoint and faces it toward the next waypoint
    /// at that height. It does nothing before the first block.
    /// </summary>
    public void Reposition_ClosePoint()
    {
        if (g_Race_nLastSetBlock >= 0)
        {
            Vector3 v3PosRe = g_v3Pos_Curr;
            v3PosRe.y = v3PosRe.y + 2;
            transform.position = v3PosRe;


            Vector3 v3PosLK = g_v3Pos_Next;
            v3PosLK.y = v3PosRe.y;
            transform.LookAt(v3PosLK);
        }
    }
    #endregion

    #region Public Class	Method	:	Update_Inside_Property
    /// <summary>
    /// Shows the weapon models that match the chosen levels and binds the scripts that
    /// Car_Touch_Ctrl fires. Guns are bound per side. For mines, the last script found is bound
    /// whatever its model ID. Call it after setting the g_nWD_L_ levels and before firing.
    /// </summary>
    public void Update_Inside_Property()
    {
        foreach (Shoot_Missile sM in GetComponentsInChildren<Shoot_Missile>())
        {
            sM.BodyShow(g_nWD_L_Launcher, g_nWD_L_Rocket_SRKM_Ground, g_nWD_L_Rocket_SRKM_Sky, g_nWD_L_Rocket_LRKM_Ground);
            if (sM.g_nModel_ID == g_nWD_L_Launcher)
                g_Script_Now_Missile = sM;
        }
        foreach (Shoot_Gun sG in GetComponentsInChildren<Shoot_Gun>())
        {
            sG.BodyShow(g_nWD_L_Gun);
            if (sG.g_nModel_ID == g_nWD_L_Gun && sG.g_nGunPosSide == 0)
                g_Script_Now_Gun0 = sG;
            if (sG.g_nModel_ID == g_nWD_L_Gun && sG.g_nGunPosSide == 1)
                g_Script_Now_Gun1 = sG;
        }
        foreach (Shoot_Mine sN in GetComponentsInChildren<Shoot_Mine>())
        {
            sN.BodyShow(g_nWD_L_Mine);
            g_Script_Now_Mine = sN;
        }
    }
    #endregion

    #region Event	:	Enable_Wheel_Collider
    /// <summary>
    /// Makes the body kinematic and hides every renderer on this object and its children.
    /// </summary>
    public void Enable_Wheel_Collider()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        foreach (Renderer ren in GetComponentsInChildren<Renderer>())
        {
            ren.enabled = false;
        }
    }
    #endregion

    #region Network
    private void SendTransform2Other(float fPx, float fPy, float fPz, float fRx, float fRy, float fRz, float fW_FL, float fW_FR, float nMotType, float MaxSpeed, float MaxEngine, float BrakeTorge, float fQua_w, float fQua_x, float fQua_y, float fQua_z)
    {

    }
    public static void Net_Msg_Send_UnReliable(string strOut)
    {

    }

    /// <summary>
    /// Returns the serialized JSON text of an object with keys a, b, c and d holding the given
    /// strings.
    /// </summary>
    public static string Convert2JSON(string _a, string _b, string _c, string _d)
    {
        JSONOutStream jsonOutStream = new JSONOutStream();
        jsonOutStream.Content("a", _a).Content("b", _b).Content("c", _c).Content("d", _d).End();
        return jsonOutStream.Serialize();
    }

    #endregion

    #region Class Method :	Change_WeaponRot_View
    /// <summary>
    /// Stores the view and passes it to every missile launcher under this car; gun and mine scripts
    /// are not changed.
    /// </summary>
    public void WeaponRot2View(int _View)
    {
        g_nWeaponOrient = _View;
        print("ssset view   aaaa");
        foreach (Shoot_Missile sM in GetComponentsInChildren<Shoot_Missile>())
        {
            sM.g_n_WeaponOritent = _View;
        }
    }
    #endregion
}
