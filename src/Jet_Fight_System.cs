using SplineUtilities;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Jet_Fight_System : MonoBehaviour
{
	public bool AutoPilot = false; //Set this true to turn on the AutoPilot or Chase mode where the jet will just follow the target, 
								   //if set False you can use the jet as a fixed wing airplane control (completely manual)
	[HideInInspector]
	public bool FollowTarget = false; //Set this true to make the jet follow the attack target, in some of the askew camera position this might 
								   //caused the jet comes to almost n degree on the air so be sure to adjust your camera angle to avoid this.

	private WingTail_L g_WingTail_L;
	private WingTail_R g_WingTail_R;

	[HideInInspector]
    public float roll = 0;
	[HideInInspector]
    public float pitch = 0;
	[HideInInspector]
    public float yaw = 0;

	public float Speed = 5f; //Jet Speed ahead (when using Automode)
	public float SpeedMax = 50f; //MaxSpeed
    private float MoveSpeed = 1f;
    public float RotationSpeed = 1f;  //Jet movement rotation change rate (lower value will make the JET ruin faster which means harder to manage), 
									 //change this value to set how the jet moves (mostly on manual control)
	public float TurnSpeed = 2f; //Smoothing spee for lifting jet'up when using Automode
	public float SpeedPitch = 1f;//Maximum Jet nose up force per second on Manual control
	public float SpeedRoll = 1f;//Maximum Jet rotation (rolling) force per second on Manual control
	public float SpeedYaw = 1f;//Maximum Jet nose turning (left and right) force per second on Manual control
	public float DampingTarget = 10f;//Flying smoothing on auto mode

	[HideInInspector]
	public Vector3 PositionTarget = Vector3.zero; //This is the position where the jet will follow on Automode (AutoPilot can be set manually here)
	
	private Vector3 positionTarget = Vector3.zero;
	private Quaternion mainRot = Quaternion.identity;
    private Spline spline;
    private bool g_b_InitReq = true;
    public float offset;
    public WrapMode wMode = WrapMode.Once;
    public int iterations = 5;
    public float diff = 0.5f;

    Vector3 g_v3_Last_Pos_0 = Vector3.zero;
    Vector3 g_v3_Last_Pos_1 = Vector3.zero;
	
    public float g_f_LineID;
    public bool g_b_TouchDown;
    public bool g_b_Allow_Flying = true;

	private float g_f_prev_roll;
	private float g_f_RollCur;
	private float g_f_RollLerp;
    public int g_nAllowCount = 5;
    public int g_n_Turn = 0;
    public int g_nTurnDir = 1;

    public float g_f_SpeedAllowRate = 1;

	public Vector2 g_v2_SteerDir = Vector2.zero;
    public Vector2 g_v2_SteerDirManual = Vector2.zero;
    public float g_f_SpeedAllowRateTarget = 1f;

    private Vector3 g_v3_ChasePoint = Vector3.zero;
    private float g_f_ChasingHeight = 0;
    public Vector2 g_v2_ChasePointSpline = Vector2.zero;

	public int g_nGameStage = 0; //0 ==> City level 1 ==> Space level
    public int g_nFlyingMode = 0; //0 ==>  Auto, 1 ==> manual
    public int g_n_Control_Type = 0; //  flight control mode  ==> 0 = default( Electronic Artz > NFS ) //  1 = Old Apocalypse  //  2 = Fight Earth
									 //  3 = Fight Earth ( Game 1 )  //  4 = Jet Drone
	// Use this for initialization

    void Start () 
	{
        spline = (Spline)FindObjectOfType(typeof(Spline));
		
		g_WingTail_L = GetComponentInChildren<WingTail_L>();
		g_WingTail_R = GetComponentInChildren<WingTail_R>();

        // Flying reads this as the chase point's height above the track, so it starts at 5 units
        // rather than on the spline.
        g_v2_ChasePointSpline.y = 5f; //y value should be set at first
	}
	
	void ManualFly(Vector3 v3PosOnSpline, Quaternion QRotOnSpline)
	{
        //roll and pitch up&down
        Quaternion rotTarget = Quaternion.identity;
        Vector3 v3Velocity = Vector3.zero;

        rotTarget.eulerAngles = new Vector3(pitch, yaw, -roll);
        // Accumulates onto mainRot, so constant pitch, yaw and roll keep turning the jet every
        // step rather than holding a fixed attitude.
        mainRot *= rotTarget;

        rigidbody.rotation = Quaternion.Lerp(rigidbody.rotation, mainRot, Time.fixedDeltaTime * RotationSpeed);
		
        float f_Speed = Speed * g_f_SpeedAllowRate;

        // Example: Speed 5, allow rate 1 and MoveSpeed 1 give a velocity of (5 + 1) * 0.3 = 1.8
        // along the nose.
        v3Velocity = rigidbody.rotation * Vector3.forward * (f_Speed + MoveSpeed) * 0.3f;
        rigidbody.velocity = v3Velocity;
		
		//Faster and Faster as normal JETs does
		MoveSpeed = Mathf.Lerp(MoveSpeed, f_Speed, (Time.deltaTime*1f));
	}

    void AutoFly(Vector3 v3PosOnSpline, Quaternion QRotOnSpline)
    {
        //roll and pitch up&down
		v3PosOnSpline = v3PosOnSpline + QRotOnSpline*Vector3.up * 5f + QRotOnSpline*Vector3.right*g_f_LineID*g_nTurnDir;
		
        Vector3 v3Velocity = Vector3.zero;

		const float f_Roll_Max = 25;
		const float f_Roll_Rate = 10;

        float f_Roll = 0;

		// A zero vector means "no sample yet", so a jet really at the world origin restarts the
		// two-sample history.
		if(g_v3_Last_Pos_0 != Vector3.zero && g_v3_Last_Pos_1 != Vector3.zero)
		{
			Vector3 v3_dir_cur = v3PosOnSpline - transform.position;
			v3_dir_cur.y = 0;

			Vector3 v3_dir_last = g_v3_Last_Pos_1 - g_v3_Last_Pos_0;
			v3_dir_last.y = 0;

			Quaternion q_Rot = Quaternion.AngleAxis(90, Vector3.up);
			// Turns the last heading 90 degrees about up; the angle to this vector tells which
			// side the new heading lies on.
			Vector3 v3_dir_last_right = q_Rot*v3_dir_last;
			v3_dir_last_right.y = 0;

			float f_TurnAngle = Vector3.Angle(v3_dir_last, v3_dir_cur);
			float f_SideAngle = Vector3.Angle(v3_dir_last_right, v3_dir_cur);

			// Roll is zero when the heading changes by 90 degrees or more. Example: 3 degrees
			// times rate 10 gives 30, which the clamp below cuts to the current limit.
			if(f_TurnAngle < 90)
			{
				if(f_SideAngle >= 90)
				{
					f_Roll = f_TurnAngle * f_Roll_Rate;
				}
				else
				{
                    f_Roll = -f_TurnAngle * f_Roll_Rate;
				}
			}
            // g_f_RollCur caps the bank and is zero during the first 30 counted steps, so the jet
            // flies level at start.
            f_Roll = Mathf.Clamp(f_Roll, -g_f_RollCur, g_f_RollCur);

			g_v3_Last_Pos_0 = g_v3_Last_Pos_1;
			g_v3_Last_Pos_1 = transform.position;
		}
		else
		{
			if(g_v3_Last_Pos_0 != Vector3.zero && g_v3_Last_Pos_1 == Vector3.zero)
			{
				g_v3_Last_Pos_1 = transform.position;
			}
			if(g_v3_Last_Pos_0 == Vector3.zero)
			{
				g_v3_Last_Pos_0 = transform.position;
			}
		}

        rigidbody.rotation = Quaternion.identity;

        // A factor of 1 makes this a plain copy of the spline point.
        positionTarget = Vector3.Lerp(positionTarget, v3PosOnSpline, 1);

			// Only the normalized vertical part is used below, to pitch the nose toward a target
			// above or below the jet.
			Vector3 v3LocalChasingPoint = transform.InverseTransformPoint(positionTarget).normalized;

            mainRot = Quaternion.LookRotation(positionTarget - transform.position);

            rigidbody.rotation = mainRot;

            if (g_nAllowCount < 30)
            {
                f_Roll = 0;
                g_f_RollCur = 0;
            }
            else
            {
                // The limit grows by 1 degree per step, so full bank of 25 is reached 25 steps
                // after the count passes 30.
                ++g_f_RollCur;
                if (g_f_RollCur >= f_Roll_Max)
                {
                    g_f_RollCur = f_Roll_Max;
                }
            }

            // Moves a quarter of the way toward the target roll each step so the bank changes
            // smoothly.
            g_f_RollLerp = Mathf.Lerp(g_f_RollLerp, f_Roll, 0.25f);

            rigidbody.rotation *= Quaternion.Euler(-v3LocalChasingPoint.y * 30f, 0, g_f_RollLerp);

        float f_Speed = Speed * g_f_SpeedAllowRate;

        if (g_nGameStage > 0)
        {
            v3Velocity = rigidbody.rotation * Vector3.forward * (f_Speed + MoveSpeed);
        }
        else
        {
            // In stage 0 the speed is fixed and ignores Speed and MoveSpeed.
            v3Velocity = rigidbody.rotation * Vector3.forward * 55.56f;
        }

        rigidbody.velocity = v3Velocity;


        yaw = 0f;
		
		//If Speed and MoveSpeed are different, make them same
		MoveSpeed = Mathf.Lerp(MoveSpeed, f_Speed, (Time.deltaTime*1f));

		// Tail wings deflect in opposite directions by half the unclamped roll value.
		float f_WingTail_L = -f_Roll/2;
		float f_WingTail_R = f_Roll/2;
		
		if(g_WingTail_L)
		{
			g_WingTail_L.RotX(f_WingTail_L);
		}
		if(g_WingTail_R)
		{
			g_WingTail_R.RotX(f_WingTail_R);
		}

        //update turning
        //======================================
        if (g_n_Turn < 0)
        {
            g_f_LineID -= 0.2f;
        }
        else if (g_n_Turn > 0)
        {
            g_f_LineID += 0.2f;
        }
        // Each turn step shifts the lane by 0.2 units, kept within 15 units either side of the
        // track.
        g_f_LineID = Mathf.Clamp(g_f_LineID, -15, 15);
    }

    /// <summary>
    /// Same banking and steering as AutoFly, but the target arrives already offset and the lane
    /// offset is not changed here.
    /// </summary>
    void Fly_ChasingPoint(Vector3 v3PosOnSpline)
    {
        float f_Roll = 0;

        const float f_Roll_Max = 25;
        const float f_Roll_Rate = 10;

        if (g_v3_Last_Pos_0 != Vector3.zero && g_v3_Last_Pos_1 != Vector3.zero)
        {
            Vector3 v3_dir_cur = v3PosOnSpline - transform.position;
            v3_dir_cur.y = 0;

            Vector3 v3_dir_last = g_v3_Last_Pos_1 - g_v3_Last_Pos_0;
            v3_dir_last.y = 0;

            Quaternion q_Rot = Quaternion.AngleAxis(90, Vector3.up);
            Vector3 v3_dir_last_right = q_Rot * v3_dir_last;
            v3_dir_last_right.y = 0;

            float f_TurnAngle = Vector3.Angle(v3_dir_last, v3_dir_cur);
            float f_SideAngle = Vector3.Angle(v3_dir_last_right, v3_dir_cur);

            if (f_TurnAngle < 90)
            {
                if (f_SideAngle >= 90)
                {
                    f_Roll = f_TurnAngle * f_Roll_Rate;
                }
                else
                {
                    f_Roll = -f_TurnAngle * f_Roll_Rate;
                }
            }

            f_Roll = Mathf.Clamp(f_Roll, -g_f_RollCur, g_f_RollCur);

            g_v3_Last_Pos_0 = g_v3_Last_Pos_1;
            g_v3_Last_Pos_1 = transform.position;
        }
        else
        {
            if (g_v3_Last_Pos_0 != Vector3.zero && g_v3_Last_Pos_1 == Vector3.zero)
            {
                g_v3_Last_Pos_1 = transform.position;
            }
            if (g_v3_Last_Pos_0 == Vector3.zero)
            {
                g_v3_Last_Pos_0 = transform.position;
            }
        }

        rigidbody.rotation = Quaternion.identity;

        Vector3 v3Velocity = Vector3.zero;

        positionTarget = Vector3.Lerp(positionTarget, v3PosOnSpline, 1);

        Vector3 v3LocalChasingPoint = transform.InverseTransformPoint(positionTarget).normalized;

        mainRot = Quaternion.LookRotation(positionTarget - transform.position);

        rigidbody.rotation = mainRot;

        if (g_nAllowCount < 30)
        {
            f_Roll = 0;
            g_f_RollCur = 0;
        }
        else
        {
            ++g_f_RollCur;
            if (g_f_RollCur >= f_Roll_Max)
            {
                g_f_RollCur = f_Roll_Max;
            }
        }

        g_f_RollLerp = Mathf.Lerp(g_f_RollLerp, f_Roll, 0.25f);

        rigidbody.rotation *= Quaternion.Euler(-v3LocalChasingPoint.y * 30f, 0, g_f_RollLerp);

        float f_Speed = Speed * g_f_SpeedAllowRate;

        if (g_nGameStage > 0)
        {
            v3Velocity = rigidbody.rotation * Vector3.forward * (f_Speed + MoveSpeed);
        }
        else
        {
            v3Velocity = rigidbody.rotation * Vector3.forward * 55.56f;
        }

        rigidbody.velocity = v3Velocity;


        yaw = 0f;

        //If Speed and MoveSpeed are different, make them same
        MoveSpeed = Mathf.Lerp(MoveSpeed, f_Speed, (Time.deltaTime * 1f));

        float f_WingTail_L = -f_Roll / 2;
        float f_WingTail_R = f_Roll / 2;

        if (g_WingTail_L)
        {
            g_WingTail_L.RotX(f_WingTail_L);
        }
        if (g_WingTail_R)
        {
            g_WingTail_R.RotX(f_WingTail_R);
        }
    }

    /// <summary>
    /// Snaps the chase point back onto the track 15 units ahead and resets its height to 5, using
    /// the lane offset rather than g_v2_ChasePointSpline.
    /// </summary>
    public void ResetChasingPoint()
    {
        g_v3_ChasePoint = transform.position + transform.forward * 15;
        Vector3 posOnSpline = Vector3.zero;
        Quaternion rotOnSpline;

        // Finds the track point nearest a spot 15 units ahead of the nose; offset shifts it along
        // the track and wMode wraps the result into 0..1.
        float splinePosition = SplineUtils.WrapValue(spline.GetClosestPointParam(g_v3_ChasePoint, iterations) + offset, 0.0f, 1f, wMode);
        posOnSpline = spline.GetPositionOnSpline(splinePosition);

        rotOnSpline = spline.GetOrientationOnSpline(splinePosition);

        g_v3_ChasePoint = posOnSpline + rotOnSpline * Vector3.up * 5f + rotOnSpline * Vector3.right * g_f_LineID * g_nTurnDir;
        g_f_ChasingHeight = 5;
    }

    void Flying()
    {
        if (!rigidbody || !g_b_Allow_Flying) return;

        if(!spline)	return; // Spline Check

        // The first four steps after the count starts do nothing, giving the scene time to settle
        // before the jet is driven.
        ++g_nAllowCount;
        if (g_nAllowCount < 5) return;

        g_v3_ChasePoint = transform.position + transform.forward * 15;

        Vector3 posOnSpline = Vector3.zero;
        Quaternion rotOnSpline;

        float splinePosition = SplineUtils.WrapValue(spline.GetClosestPointParam(g_v3_ChasePoint, iterations) + offset, 0.0f, 1f, wMode);
        posOnSpline = spline.GetPositionOnSpline(splinePosition);

        rotOnSpline = spline.GetOrientationOnSpline(splinePosition);

        // Except in stage 1 manual mode, the chase point is pulled halfway toward the track point
        // offset by g_v2_ChasePointSpline.
        if (g_nGameStage == 0 || g_nGameStage == 2 || (g_nGameStage == 1 && g_nFlyingMode == 0) )
        {
            Vector3 v3PosOnSpline = posOnSpline + rotOnSpline * Vector3.up * g_v2_ChasePointSpline.y + rotOnSpline * Vector3.right * g_v2_ChasePointSpline.x * g_nTurnDir;
            g_v3_ChasePoint = Vector3.Lerp(g_v3_ChasePoint, v3PosOnSpline, 0.5f);
            g_f_ChasingHeight = g_v2_ChasePointSpline.y;

        }
        if (g_nGameStage == 1 && g_nFlyingMode == 1)
        {
            // Steering is applied to the chase point before flying, so it takes effect in the same
            // step.
            ManualControl(posOnSpline.y);
        }

        Fly_ChasingPoint(g_v3_ChasePoint);
    }


    void FixedUpdate()
    {
        // Nothing moves until battle loading is done.
        if (!gDat_Battle.g_bLoad_Done) return;

        Flying();
    }

    public void AxisControl(Vector2 axis)
    {
        print(" x " + axis.x + "  y  " + axis.y);
        // roll reaches plus or minus 2 but pitch only plus or minus 1; yaw takes the raw x value.
        roll = Mathf.Clamp(axis.x, -2, 2);
        pitch = Mathf.Clamp(axis.y, -1, 1);
        yaw = axis.x;
    }
	
	void ManualControl(float fHeightOnSpline)
	{
        // Inputs within 0.1 of zero are treated as no input.
        if (Mathf.Abs(g_v2_SteerDir.x) > 0.1f)
        {
            // Swings the chase point around the jet about the vertical axis, 2.3 degrees per unit
            // of stick each step.
            g_v3_ChasePoint = Quaternion.AngleAxis(g_v2_SteerDir.x * 2.3f, Vector3.up) * (g_v3_ChasePoint - transform.position) + transform.position;
        }
		if(Mathf.Abs(g_v2_SteerDir.y) > 0.1f)
		{
			// Pushing the stick up lowers the chase height, an inverted pitch.
			g_f_ChasingHeight -= g_v2_SteerDir.y*0.2f;
		}
        // Height is measured from the track point, so the jet follows the terrain height of the
        // spline.
        g_v3_ChasePoint.y = g_f_ChasingHeight + fHeightOnSpline;
    }

	public void AxisControlPitch(Vector2 axis)
	{
		g_v2_SteerDir = axis;
	}

	public void AxisControlPitchAuto(Vector2 axis)
	{
        // Adds to the offset each call instead of replacing it, so holding input keeps moving the
        // chase point.
        g_v2_ChasePointSpline += axis;
	}

    public void TurnControl(float turn)
    {
        yaw = turn * Time.deltaTime * SpeedYaw * 100;
        roll = Mathf.Lerp(roll, turn * SpeedRoll, Time.deltaTime);
    }

    public void SpeedUp()
    {
        // Raises only MoveSpeed; the flight methods blend it back toward Speed times the allow
        // rate.
        MoveSpeed = Mathf.Lerp(MoveSpeed, SpeedMax, Time.deltaTime*10);
    }
}
