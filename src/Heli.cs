/*
 * Drives a spawned helicopter along the spline named WP0 and fires its child guns. It removes
 * itself after 15 seconds, after 1200 units of travel or when hit. Create, called after spawning,
 * gives the car ID to each gun and sets the fly direction and first target. Each frame Update
 * steers with Heli_RUN2, lets Shot alternate gun sides and sums the distance flown. The trigger
 * and collision callbacks move the next waypoint target or end the helicopter with an explosion.
 */
using UnityEngine;
using SplineUtilities;

public class Heli : MonoBehaviour {
	
	public	bool				g_bFlyForward	=	true;
	public GameObject gobj_Explo;
	private Vector3 g_v3Up = Vector3.zero;

	private Vector3	g_v3_NextTarget;
	private float g_fLerpRate;

	private Vector3	g_v3_Last_Pos	=	Vector3.zero;

	private int g_nShotCount;
	private int g_nShotSide;
	private int g_nCarID;

	private bool g_bDoneJob;
	private float g_f_Acc_Distance;

	private Spline spline;
	public WrapMode wMode = WrapMode.Clamp;
	public	float			offset;
	public int iterations = 1;
	public float diff = 0.5f;

	private int	nRunCount;
	private float g_f_Height = 10.0f;
	// Use this for initialization
	void Start () {
		g_v3Up.y = 1.0f;
		Spline[] spSpline = GameObject.FindObjectsOfType(typeof(Spline)) as Spline[];
		foreach (Spline o in spSpline)
		{
			if (o.name.Contains("WP0"))
			{
				spline = o;
			}
		}
		// Height above the spline that the helicopter aims at, chosen for each helicopter between
		// 5 and 10.
		g_f_Height = Random.Range(5.0f, 10.0f);
	}

	void Travel_Distance()
	{
		// A zero last position marks the first call, so no distance is added before a real
		// position is stored.
		if(g_v3_Last_Pos != Vector3.zero)
		{
			g_f_Acc_Distance += Vector3.Magnitude(transform.position - this.g_v3_Last_Pos);

			if(g_f_Acc_Distance > 1200.0f)
				Destroy(this.gameObject);
		}

		g_v3_Last_Pos = this.transform.position;
	}

	/// <summary>
	/// An nView of 10 or more flies backwards. The next waypoint wraps at both ends and is aimed 20
	/// units above its centre. Every child gun gets the car ID. The helicopter joins the battle's
	/// objects, where air missiles look for it.
	/// </summary>
	public void Create(int nView, int _nCurrent_WP, int _CarID)
	{
		g_nCarID = _CarID;
		gDat_Battle.g_lis_gameobj.Add(gameObject);
		//--- Which direction the Heli go for?
		if(nView >= 10)
			g_bFlyForward = false;

		int nNextWP = _nCurrent_WP + 1;
		if(nNextWP >= gDat_Battle.lis_WayPoint.Count) nNextWP = 0;
		if(!g_bFlyForward)
		{
			nNextWP = _nCurrent_WP - 1;
			if(nNextWP < 0)
				nNextWP = gDat_Battle.lis_WayPoint.Count -1;
		}

		if(nNextWP >= 0 && nNextWP < gDat_Battle.lis_WayPoint.Count)
		{
			g_v3_NextTarget = gDat_Battle.lis_WayPoint[nNextWP].v3Centre;
			g_v3_NextTarget.y += 20.0f;
		}

		Heli_Shoot[] arr_Shoot = GetComponentsInChildren<Heli_Shoot>();
		
		foreach(Heli_Shoot o in arr_Shoot)
		{
			o.g_nCarID = _CarID;
		}
	}

	void Shot()
	{
		g_nShotCount++;
		// A volley fires every 6th frame; the side flips before firing, so the first volley uses
		// side 1, and only guns whose g_nGunPosSide matches fire.
		if(g_nShotCount > 5)
		{
			g_nShotCount = 0;
			
			Heli_Shoot[] arr_Shoot = GetComponentsInChildren<Heli_Shoot>();
			if(g_nShotSide == 0)
			{
				g_nShotSide = 1;
			}
			else
			{
				g_nShotSide = 0;
			}

			foreach(Heli_Shoot o in arr_Shoot)
				o.Fire_Start(g_nShotSide);

		}
	}

	bool g_bInitG;

	void Heli_RUN2()
	{
		g_f_Time2Del += Time.deltaTime;
		if(g_f_Time2Del > 15.0f)
		{
			Destroy(this.gameObject);
		}
		nRunCount++;
		// Steering is recomputed every 6th frame; the velocity set here is not reset in between.
		if(this.nRunCount > 5)
		{
			nRunCount = 0;
			Vector3 v3Pos = transform.position + (transform.forward * 30.0f);

			Quaternion q;
			// Aims 30 units ahead: that point is projected onto the spline, shifted by offset and
			// wrapped to 0..1 by wMode, then raised by g_f_Height along the spline's own up.
			float param = spline.GetClosestPointParam(v3Pos, iterations);
			param = param + offset;
			param = SplineUtils.WrapValue(param, 0f, 1f, wMode);
			Vector3 v3Tag = spline.GetPositionOnSpline(param);
			q = spline.GetOrientationOnSpline(param);
			v3Tag += q * Vector3.up * g_f_Height;

			transform.LookAt (v3Tag);
			rigidbody.velocity = (transform.forward * 50.0f);
		}
	}

	void	Heli_RUN()
	{
		// Turns the forward vector halfway toward the next waypoint target on each call and flies
		// that way at 100 units per second.
		Vector3 v3Delta = g_v3_NextTarget - transform.position;
		float fDist = Vector3.Magnitude(v3Delta);

		Vector3 target_vec_n =  v3Delta / fDist;

		g_fLerpRate = 0.5f;

		Vector3 cur_vec_n;
		cur_vec_n = Vector3.Lerp(transform.forward, target_vec_n, g_fLerpRate);

		Vector3 vec;
		vec = cur_vec_n * 10.0f + transform.position;
		transform.LookAt(vec, g_v3Up);
		rigidbody.velocity = (cur_vec_n * 100.0f);
	}

	float g_f_Time2Del;
	// Update is called once per frame
	void Update () {
		if(!g_bInitG)
		{
			g_bInitG = true;

			// Runs once: faces a point 15 units above a Player object; with several, the last one
			// in the list wins.
			for(int m=0; m<gDat_Battle.g_lis_gameobj.Count; m++)
			{
				if(gDat_Battle.g_lis_gameobj[m] && 
					gDat_Battle.g_lis_gameobj[m].name.Contains("Player"))
				{
					transform.LookAt(gDat_Battle.g_lis_gameobj[m].transform.position + (Vector3.up*15.0f));
				}
			}
		}

		if(g_bDoneJob)
		{
			Destroy( gameObject );
			
			return ;
		}


		Heli_RUN2();
		Shot();
		Travel_Distance();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.name.Contains("SB_"))
		{
			string strName = other.gameObject.name;
			string[] arrWords = strName.Split('_');
			// Trigger names are read as SB_ followed by a waypoint index, e.g. SB_12 gives 12, and
			// the target moves one waypoint on in the fly direction.
			int nIndex = int.Parse(arrWords[1]);

			int nNextWP = nIndex;
			if(g_bFlyForward)
			{
				nNextWP +=1;
				if(nNextWP >= gDat_Battle.lis_WayPoint.Count)
					nNextWP = 0;
			}
			else
			{
				nNextWP -=1;
				if(nNextWP < 0)
					nNextWP = gDat_Battle.lis_WayPoint.Count-1;
			}

			g_v3_NextTarget = gDat_Battle.lis_WayPoint[nNextWP].v3Centre;
			g_v3_NextTarget.y += 20.0f;
		}
	}

	void OnCollisionEnter(Collision collision) 
	{
		if(collision.contacts.Length <= 0)
			return ;
        if(collision.gameObject.name.Contains("Miss") || collision.gameObject.name.Contains("Nuke"))
		{
			// The flag stops a second hit from spawning another explosion; Destroy takes effect
			// after this frame, so the explosion below still spawns.
			if(g_bDoneJob)
				return ;
			g_bDoneJob = true;
			Destroy( gameObject );
		}
		else if(collision.gameObject.name.Contains("Heli"))
		{
			if(g_bDoneJob)
				return ;
			g_bDoneJob = true;
			Destroy( gameObject );
		}

		if(g_bDoneJob)
		{
			// The explosion sits at the first contact point, with its up axis along the contact
			// normal.
			ContactPoint contact			=	collision.contacts[0];
			Quaternion rot				=	Quaternion.FromToRotation(Vector3.up, contact.normal);
			Vector3 pos				=	contact.point;
			GameObject item			=	(GameObject)Instantiate(gobj_Explo, pos, rot);	
		}
    }
}
