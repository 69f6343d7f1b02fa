/*
 * A gun on a helicopter that fires one aimed bullet each time Fire_Start arms it. ShotT2 runs each
 * frame and steps through g_nStep. At count 0 it picks the nearest car in range and fires with the
 * renderer shown. At the next even count it hides the renderer and sets step 2, and the frame
 * after that sets step 3 and stops firing. Heli.Create sets g_nCarID and Heli.Shot picks the side.
 */
using UnityEngine;

public class Heli_Shoot : MonoBehaviour 
{
    private int g_nRunCount;
    private int g_nStep;
    public int g_nGunPosSide;
    private int nRun;
    public GameObject gobj_Bullet;
    private bullet g_blt__AI;
    private bool g_bTargetFound;
    private GameObject gobj_Target;

    public int g_nCarID = 10;
    private bool g_bFire = true;

	void Start () 
	{
	    // Stays idle with the renderer hidden until Fire_Start.
	    g_bFire = false;

		renderer.enabled = false;
    }

	public void		Fire_Start()
	{
		g_nRunCount = 0;
		g_bFire     = true;
		// Restarts from step 2 or 3. Mid-burst it just resets the count, which fires again at
		// count 0.
		if( g_nStep >= 2)
		{
			g_nStep = 0;
		}
	}
 
    public void     Fire_Start(int _shootSide)
    {
        // Only guns on the requested side re-arm; the others keep their state.
        if(_shootSide == g_nGunPosSide)
        {
            g_nRunCount = 0;
		    g_bFire     = true;
		    if( g_nStep >= 2)
		    {
			    g_nStep = 0;
		    }
        }
    }

    void    ShotT2()
    {
	    if( g_nStep == 2 )
	    {
		    g_nStep = 3;
		    g_bFire = false;
	    }

        // After Fire_Start, count 0 fires, count 1 waits, count 2 hides the renderer and sets step
        // 2, and the next frame sets step 3.
        if(g_bFire)
        {
		    if( g_nRunCount == 0 )
		    {
			    g_bTargetFound = false;
			    g_nStep = 1;
			    GameObject objTarget = null;
			    float dist = 1000.0f;
			    float angSum = 1000.0f;
			    float fDegree;
			    Vector3 v3Pos = transform.position + (transform.forward * 2.0f);
			    Quaternion quaRot = Quaternion.Euler(0.0f, 0.0f, 0.0f);
			    g_bTargetFound = false;
			    for(int m=0; m<gDat_Battle.g_lis_gameobj.Count; m++)
			    {
				    if(gDat_Battle.g_lis_gameobj[m] && 
					    gDat_Battle.g_lis_gameobj[m].name.Contains("Car"))
				    {

                        float ang = Vector3.Angle(transform.root.forward, gDat_Battle.g_lis_gameobj[m].transform.position - v3Pos);
                        float distance = Vector3.Magnitude(gDat_Battle.g_lis_gameobj[m].transform.position - v3Pos);
					    fDegree = Vector3.Angle(transform.root.forward, gDat_Battle.g_lis_gameobj[m].transform.forward);
						
						    // check distance and angle.
						    if(ang < 60.0f && distance > 1.0f && distance < 200.0f && distance < dist)
						    {
							    angSum = ang * 2.0f;
							    dist = distance;
							    g_bTargetFound = true;
							    objTarget = gDat_Battle.g_lis_gameobj[m];
						    }
				    }
			    }
			    float fAlpha = 0.0f;
			    if(g_bTargetFound)
			    {
				    renderer.enabled = true;
				    nRun = 1;


					if(objTarget)
					{
						GameObject objClone					=	(GameObject)Instantiate(gobj_Bullet, v3Pos, quaRot);
						// The bullet's sound is stopped when the sound option value is 0.
						if(XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 0)
							objClone.audio.Stop();
					
						g_blt__AI					=	objClone.GetComponent<bullet>();
						g_blt__AI.g_v3InitDir    =   transform.root.forward;
						g_blt__AI.g_nDestoryPower = 30;
						objClone.rigidbody.velocity 		=	objClone.transform.forward * 1200.0f;
						
	
						g_blt__AI.g_obj_Target		=	objTarget;
	
						Vector3 v3Diff, v3DiffNor;
						v3Diff = objTarget.transform.position -  transform.position;
						v3DiffNor = v3Diff / v3Diff.magnitude;
	
						Vector3 v3PointDiffNor;
						v3PointDiffNor = (objTarget.transform.position + (v3DiffNor *  1.0f)) -  transform.position;
						v3PointDiffNor = v3PointDiffNor / v3PointDiffNor.magnitude;
	
						objClone.transform.forward = v3DiffNor;
						// Speed scales with distance to the target, e.g. a car 50 units away gives
						// 500, replacing the 1200 set above.
						objClone.rigidbody.velocity = v3DiffNor * (Vector3.Magnitude(v3Diff) * 10.0f);
	
	
						Vector3 __v3CarDir	=	Vector3.Normalize(objTarget.transform.position - transform.root.position);
						__v3CarDir.y		= 	0;
						Vector3 __v3CarForw	= 	transform.root.forward;
						__v3CarForw.y		= 0;
						Vector3 __v3CarRight	= 	transform.root.right;
						__v3CarRight.y		= 0;
						float ang				=	Vector3.Angle(__v3CarForw, __v3CarDir);
						float ang2				=	Vector3.Angle(__v3CarRight, __v3CarDir);
	
						// The horizontal angle to the target is made negative when it is more than
						// 90 degrees from the right axis, that is, on the left.
						if(ang2 > 90.0f)
						{
							ang = -ang;
							fDegree		=	ang;
						}
						else
						{
							fDegree		=	ang;
						}
	
					}
				}
		
			}
		    else if( g_nStep == 1 && g_nRunCount % 2 == 0 )
		    {
			    renderer.enabled = false;
			    g_nStep = 2;
            
		    }
        }
		g_nRunCount++;
    }

    void Update ()
    {
	    ShotT2();
	}
}
