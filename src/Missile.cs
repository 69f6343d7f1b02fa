/*
 * Drives a fired missile each frame. It follows a spline path whose name contains WP0, at a fixed
 * sideways offset, until a target of its type enters a forward cone. Then it steers toward that
 * target by setting its rigidbody velocity. Update runs the delete countdown, the travel-distance
 * limit and the finished check before any steering, so a missile that was asked to delete or
 * marked done never steers again. OnCollisionEnter marks the missile done and spawns the hit
 * effect; for type 2 it also spawns a nuke area and hit effects on nearby listed objects.
 * OnTriggerEnter reads numbered gate triggers to build the waypoint aim point that LRCM_G_RUN
 * steers toward.
 */
using UnityEngine;
using System.Collections.Generic;
using SplineUtilities;

public class Missile : MonoBehaviour 
{
	/// <summary>
	/// Frame counter shared by the 600-frame lifetime in the steering methods and the 100-frame
	/// delete countdown. ReqDel resets it to zero so the countdown starts fresh.
	/// </summary>
	int g_nTimeCount;

	public GameObject gobj_Hit000;
	public GameObject gobj_NukeArea;
	public GameObject gobj_NukeHit;
	GameObject gobj_Target;
	/// <summary>
	/// Starts at 5, so the first SRAM_G_Run_LONG call raises it to 6 and follows the spline at
	/// once. After that the spline aim is refreshed every sixth frame.
	/// </summary>
	int nRunCount = 5;
	
	bool g_bTargetFound;
	/// <summary>
	/// Blend weight from the current heading toward the target. SRAM_G_Run_LONG raises it by 0.05
	/// per frame, while AMM_Run and LRCM_G_RUN set fixed values.
	/// </summary>
	float g_fLerpRate = 0.5f;
	
	public int g_nSpeed;
	public int g_nDistance;
	public int g_nDestoryPower;
	bool g_bDoneJob;
	
	/// <summary>
	/// Index of the first SB_ gate passed, or -1 until OnTriggerEnter sees one. The second field
	/// holds the next gate, and the order of the two gives the travel direction.
	/// </summary>
	int g_nReachID_Init0 = -1;
	int g_nReachID_Init1 = -1;
	/// <summary>
	/// Selects the target rules. 1 hunts Heli_ objects and climbs while on the spline, 0 hunts
	/// ground names, and any other value hunts both. 2 also enables AMM_Run and the nuke blast.
	/// </summary>
	public int g_n_MisType;

    Vector3 g_v3_NextTarget;
    float g_f_RatioFromLeft = 0.5f;
    public bool g_b_Sky_Missile;
    bool g_b_SearchDone;
    float g_f_Acc_Distance;
    public bool g_bStart2Del;
    /// <summary>
    /// Vector3.zero marks that no position has been recorded yet, so Travel_Distance adds nothing
    /// on its first call.
    /// </summary>
    Vector3 g_v3_Last_Pos = Vector3.zero;
    float g_f_Delta_HeightFromL;
    int g_nStage;

    public WrapMode wMode = WrapMode.Clamp;
    public int iterations = 1;
    public float diff = 0.5f;
    /// <summary>
    /// Starts above 5 so the first call searches at once. Afterwards a search runs every sixth
    /// frame while no target is held.
    /// </summary>
    int g_n_SearchCount = 10;

    List<GameObject> g_lis_cars_in_scene;

    void Start()
    {
        // If several splines contain WP0, the last one returned wins.
        Spline[] allSplines = FindObjectsOfType(typeof(Spline)) as Spline[];
        foreach (Spline aSpline in allSplines)
        {
            if (aSpline.name.Contains("WP0"))
            {
                spline = aSpline;
            }
        }

        Vector3 v3_Mis_Pos = transform.position;

        Quaternion cur_look;
        float param = SplineUtils.WrapValue(spline.GetClosestPointParam(v3_Mis_Pos, iterations) + offset, 0f, 1f, wMode);
        Vector3 v3_New_Pos = spline.GetPositionOnSpline(param);
        cur_look = spline.GetOrientationOnSpline(param);
        
        // Raises and shifts the path point by one unit each along the spline's own up and right
        // axes. SRAM_G_Run_LONG applies the same shift, so the stored delta keeps the missile's
        // starting offset from the path.
        v3_New_Pos = v3_New_Pos + cur_look * Vector3.up * 1f + cur_look * Vector3.right * 1f;
        g_v3_DeltaPoint = gameObject.transform.position - v3_New_Pos;
    }

    void LRCM_G_Run()
    {
    }

    /// <summary>
    /// Starts the deferred removal: Update stops all steering and destroys the object once the
    /// reset counter passes 100 frames.
    /// </summary>
    public void ReqDel()
    {
        g_nTimeCount = 0;
        g_bStart2Del = true;
    }

    Spline spline;
    GameObject[] g_allGameObjects;

    Vector3 g_v3_DeltaPoint = Vector3.zero;
    float g_f_MissileToHeight;

    public float offset;

    /// <summary>
    /// Three branches run in order of priority: a held target is chased, a lost target ends the
    /// missile, and otherwise the spline is followed.
    /// </summary>
    void SRAM_G_Run_LONG()
    {
        g_nTimeCount++;
        // Destroy takes effect at the end of the frame, so the rest of this call still runs.
        if (g_nTimeCount > 600)
        {
            Destroy(this.gameObject);
        }
        int run_count = 0;
        nRunCount++;
        g_n_SearchCount++;
        bool b_target = false;
        if (!g_bTargetFound && g_n_SearchCount > 5)
        {
            g_n_SearchCount = 0;
            float fMinDis = 1000f;
            float fMinAngle = 1000f;
            for (int i = 0; i < gDat_Battle.g_lis_gameobj.Count; i++)
            {
                if (gDat_Battle.g_lis_gameobj[i] == null)
                    continue;

                b_target = false;
                string str_name = gDat_Battle.g_lis_gameobj[i].name;

                if (g_n_MisType == 1)
                {
                    if (str_name.Contains("Heli_"))
                    {
                        b_target = true;
                    }
                }
                else if (g_n_MisType == 0)
                {
                    if (str_name.Contains("caa") || str_name.Contains("ccc") || str_name.Contains("traps") || str_name.Contains("Mine") || str_name.Contains("jet") || str_name.Contains("Car"))
                    {
                        b_target = true;
                    }
                }
                else
                {
                    if (str_name.Contains("caa") || str_name.Contains("ccc") || str_name.Contains("traps") || str_name.Contains("Mine") || str_name.Contains("jet") || str_name.Contains("Car") || str_name.Contains("Heli_"))
                    {
                        b_target = true;
                    }
                }

                if (b_target)
                {
                    run_count++;
                    float angle = Vector3.Angle(gameObject.transform.forward, gDat_Battle.g_lis_gameobj[i].transform.position - gameObject.transform.position);
                    float distance = Vector3.Magnitude(gDat_Battle.g_lis_gameobj[i].transform.position - gameObject.transform.position);
                    // Only candidates within 30 degrees of the nose and between 1 and 80 units
                    // away count. Among them the smallest angle wins, not the nearest one.
                    if(angle < 30 && distance < 80 && distance > 1)
                    {
                        if (angle < fMinAngle)
                        {
                            fMinAngle = angle;
                            fMinDis = distance;
                            g_bTargetFound = true;
                            gobj_Target = gDat_Battle.g_lis_gameobj[i];
                        }
                    }
                }
            }
        }

        // A destroyed target compares as false here, so the next branch catches a target that
        // vanished after lock-on.
        if (g_bTargetFound && gobj_Target)
        {
            Vector3 dir_Car = (gobj_Target.transform.position + Vector3.up * 0.4f) - gameObject.transform.position;
            float car_distance = Vector3.Magnitude(dir_Car);
            Vector3 forward = dir_Car / car_distance;
            // Starting at 0.5, the weight reaches 1.0 after ten frames. Vector3.Lerp clamps it, so
            // from then on the heading points straight at the target.
            g_fLerpRate += 0.05f;
            Vector3 v3_Nor = Vector3.Lerp(gameObject.transform.forward, forward, g_fLerpRate);
            Vector3 v3_New_Forward = v3_Nor * 10 + gameObject.transform.position;
            gameObject.transform.LookAt(v3_New_Forward);
            // A blend of two unit vectors has length at most 1, so the missile slows while its
            // heading and the target direction differ.
            gameObject.rigidbody.velocity = v3_Nor * g_nSpeed;
        }
        else if (g_bTargetFound && gobj_Target == null)
        {
            Destroy(this.gameObject);
        }
        else if(nRunCount > 5)
        {
            nRunCount = 0;
            // Aims at the path point nearest a spot 30 units ahead, so the missile leads along the
            // curve instead of turning back to its closest point.
            Vector3 v3_Mis_Pos = this.transform.position + this.transform.forward * 30;
           
            Quaternion cur_look;
            float param = SplineUtils.WrapValue(spline.GetClosestPointParam(v3_Mis_Pos, iterations) + offset, 0f, 1f, wMode);
            Vector3 v3_New_Pos = spline.GetPositionOnSpline(param);
            cur_look = spline.GetOrientationOnSpline(param);

            // Adding the delta from Start keeps the missile on a line parallel to the path.
            v3_New_Pos = v3_New_Pos + cur_look * Vector3.up * 1f + cur_look * Vector3.right * 1f + g_v3_DeltaPoint;

            if(g_n_MisType == 1)    //HELI
            {
                v3_New_Pos.y += g_f_MissileToHeight;
                // The climb grows by 2 per refresh and stops at 8, so the offsets used are 0, 2,
                // 4, 6, then 8.
                g_f_MissileToHeight += 2f;
                if(g_f_MissileToHeight > 8f)
                {
                    g_f_MissileToHeight = 8f;
                }
            }
            
            this.transform.LookAt(v3_New_Pos);
            this.rigidbody.velocity = this.transform.forward * g_nSpeed;
        }
    }

    /// <summary>
    /// Anti-missile steering for type 2. It locks onto the nearest object tagged Missile within 60
    /// degrees and 2 to 100 units, then steers with a fixed 0.75 blend.
    /// </summary>
    void AMM_Run()
    {
        if (g_n_MisType != 2)
            return;

        if (g_bDoneJob)
        {
            gameObject.renderer.enabled = false;
            gameObject.rigidbody.isKinematic = true;
            Destroy(this.gameObject);
            return;
        }

        g_nTimeCount++;
        if (g_nTimeCount > 600)
        {
            Destroy(this.gameObject);
        }
        int run_count = 0;
        nRunCount++;

        if (!g_bTargetFound)
        {
            float min_angle = 1000;
            float fMinDis = 1000;

            GameObject[] arr_Missiles = GameObject.FindGameObjectsWithTag("Missile");

            foreach (GameObject gobj in arr_Missiles)
            {
                run_count++;
                float angle = Vector3.Angle(gameObject.transform.forward, gobj.transform.position - gameObject.transform.position);
                float distance = Vector3.Magnitude(gobj.transform.position - gameObject.transform.position);

                if (angle < 60 && distance < 100 && distance > 2)
                {
                    print("============ mis  " + gobj.name);

                    if (distance < fMinDis)
                    {
                        min_angle = angle;
                        fMinDis = distance;
                        g_bTargetFound = true;
                        gobj_Target = gobj;
                    }
                }
            }
        }

        if (g_bTargetFound && gobj_Target)
        {
            Vector3 dir_Car = (gobj_Target.transform.position + new Vector3(0, 0.4f, 0)) - gameObject.transform.position;
            float car_distance = Vector3.Magnitude(dir_Car);
            Vector3 forward = dir_Car / car_distance;
            g_fLerpRate = 0.75f;
            Vector3 v3_Nor = Vector3.Lerp(gameObject.transform.forward, forward, g_fLerpRate);
            Vector3 v3_New_Forward = v3_Nor * 10 + gameObject.transform.position;
            gameObject.transform.LookAt(v3_New_Forward);
            gameObject.rigidbody.velocity = v3_Nor * g_nSpeed;
        }

        // A target that has vanished sets the done flag, so the next call hides and destroys this
        // missile.
        if (g_bTargetFound && gobj_Target == null)
        {
            g_bDoneJob = true;
        }
    }

    /// <summary>
    /// Adds the distance moved since the last frame and destroys the missile once the total passes
    /// g_nDistance.
    /// </summary>
    void Travel_Distance()
    {
        if (g_v3_Last_Pos != Vector3.zero)
        {
            g_f_Acc_Distance += Vector3.Magnitude(gameObject.transform.position - g_v3_Last_Pos);
            if (g_f_Acc_Distance > g_nDistance)
            {
                Destroy(this.gameObject);
            }
        }
        g_v3_Last_Pos = gameObject.transform.position;
    }

	void Update () 
    {
        // Once deletion is requested nothing else runs. With the counter reset by ReqDel, the
        // object goes on the 101st frame.
        if (g_bStart2Del)
        {
            g_nTimeCount++;
            if (g_nTimeCount > 100)
            {
                Destroy(this.gameObject);
            }
            return;
        }

        Travel_Distance();

		if(g_bDoneJob)
        {
			gameObject.renderer.enabled = false;
			gameObject.rigidbody.isKinematic = true;
			Destroy(this.gameObject);
            return;
		}

        SRAM_G_Run_LONG();
	}
	
	void OnCollisionEnter (Collision collision) 
    {
		// The done flag lets only the first collision spawn effects.
		if(g_bDoneJob)
		{
			return;
		}
		// Set before the contact check, so a collision without contacts still ends the missile on
		// the next Update.
		g_bDoneJob = true;
		if(collision.contacts.Length <= 0)
		{
			return;
		}
		ContactPoint contact = collision.contacts[0];
		
		// Rotates the hit effect so its up axis matches the surface normal.
		Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
		Vector3 pos = contact.point;
		
		GameObject gobj_Hit = Instantiate(gobj_Hit000, pos, rot) as GameObject;
		
		if(g_n_MisType == 2)
		{
			
			// Power 250 gives scale 2.5, power 99 gives 0.99.
			float fScale = g_nDestoryPower / 100f;
			GameObject gobj_Area = Instantiate(gobj_NukeArea, pos, rot) as GameObject;
			
			Nuke_Area cuNukeArea = gobj_Area.GetComponent<Nuke_Area>();
			cuNukeArea.g_fMaxScale = fScale;
			
			for (int i = 0; i < gDat_Battle.g_lis_gameobj.Count; i++)
			{
				if (gDat_Battle.g_lis_gameobj[i])
				{
					// The blast radius is twice the scale, so power 250 gives a radius of 5 units.
					// Each listed object inside it gets its own hit effect.
					if (Vector3.Magnitude(gDat_Battle.g_lis_gameobj[i].transform.position - gameObject.transform.position) < (fScale * 2))
					{
						GameObject gobj_Hit21 = Instantiate(gobj_NukeHit, gDat_Battle.g_lis_gameobj[i].transform.position, rot) as GameObject;
					}
				}
			}
		}
		// A sound option value of 0 silences the spawned hit effect.
		if(XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 0)
		{
			gobj_Hit.audio.Stop();
		}
		
		Destroy(gameObject);
	}

	/// <summary>
	/// Steering for type 1 along the gate path. It waits until two gates are known, then aims at
	/// the next gate point or at a held target.
	/// </summary>
	void LRCM_G_RUN()
	{
		if(g_n_MisType != 1)
		{
			return;
		}
		if(g_nReachID_Init0 == -1)
		{
			return;
		}
		if(g_nReachID_Init1 == -1)
		{
			return;
		}

		Vector3 targetPos = g_v3_NextTarget;
		if(gobj_Target)
		{
			targetPos = gobj_Target.transform.position;
		}
		else
		{
			// Without a target, the first car within 5 units is taken, and the aim switches to it
			// on the next call.
			for(int i=0; i<g_lis_cars_in_scene.Count; i++)
			{
	      		float distance = Vector3.Magnitude(g_lis_cars_in_scene[i].transform.position - gameObject.transform.position);
				if(distance < 5)
				{
					gobj_Target = g_lis_cars_in_scene[i];
					break;	
				}
			}
		}

		Vector3 dir_Car = (targetPos - gameObject.transform.position);
		float car_distance = Vector3.Magnitude(dir_Car);
		Vector3 forward = dir_Car / car_distance;
		g_fLerpRate = 0.5f;
		Vector3 v3_Nor = Vector3.Lerp(gameObject.transform.forward, forward, g_fLerpRate);
		Vector3 v3_New_Forward = v3_Nor * 10 + gameObject.transform.position;
		gameObject.transform.LookAt(v3_New_Forward);
		gameObject.rigidbody.velocity = v3_Nor * g_nSpeed;
	}

	void OnTriggerEnter (Collider other)
	{
        // Gate triggers are named SB_ followed by their index. The text between the first and
        // second underscore is parsed as the waypoint index.
        if (other.gameObject.name.Contains("SB_"))
        {
            string str_name = other.gameObject.name;
            string[] sub = str_name.Split('_');
            int nID = int.Parse(sub[1]);

            if (g_nReachID_Init0 == -1)
            {
            	g_nReachID_Init0 = nID;
            	float distance0 = Vector3.Magnitude(gDat_Battle.lis_WayPoint[g_nReachID_Init0].v3Left - gameObject.transform.position);
            	float distance1 = Vector3.Magnitude(gDat_Battle.lis_WayPoint[g_nReachID_Init0].v3Right - gameObject.transform.position);
            	// Fraction of the way across the gate, measured from the left: 3 units from left
            	// and 1 from right gives 0.75.
            	g_f_RatioFromLeft = distance0 / (distance0 + distance1);

                // Sky missiles aim 20 units above the gate's left point, others 2.
                if (g_b_Sky_Missile)
                {
                    g_f_Delta_HeightFromL = 20f;
                }
                else
                {
                    g_f_Delta_HeightFromL = 2f;
                }
            }
            else if (g_nReachID_Init0 != -1 && g_nReachID_Init1 == -1)
            {
                g_nReachID_Init1 = nID;
            }
            
            // From the second gate on, each gate passed moves the aim to the next gate in the
            // travel direction.
            if (g_nReachID_Init0 != -1 && g_nReachID_Init1 != -1)
            {
                int nSearchID = nID;
                // Rising indices mean forward travel. Gates 4 then 5 make gate 5 aim at 6, and the
                // last index wraps to 0. Falling indices step down and wrap to the last index.
                if (g_nReachID_Init1 > g_nReachID_Init0)
                {
                    nSearchID += 1;
                    if (nSearchID >= gDat_Battle.lis_WayPoint.Count)
                    {
                        nSearchID = 0;
                    }
                }
                else
                {
                    nSearchID -= 1;
                    if (nSearchID < 0)
                    {
                        nSearchID = gDat_Battle.lis_WayPoint.Count - 1;
                    }
                }

                float distance0 = Vector3.Magnitude(gDat_Battle.lis_WayPoint[nSearchID].v3Left - gameObject.transform.position);
                float distance1 = Vector3.Magnitude(gDat_Battle.lis_WayPoint[nSearchID].v3Right - gameObject.transform.position);
                // Aims at the same fraction across the next gate that the missile held at the
                // first, at the left point's height plus the set offset.
                g_v3_NextTarget = gDat_Battle.lis_WayPoint[nSearchID].v3Left + (gDat_Battle.lis_WayPoint[nSearchID].v3Right - gDat_Battle.lis_WayPoint[nSearchID].v3Left) * g_f_RatioFromLeft;
                g_v3_NextTarget.y = gDat_Battle.lis_WayPoint[nSearchID].v3Left.y + g_f_Delta_HeightFromL;
            }
        }
    }
}
