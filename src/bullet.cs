/*
 * Moves a projectile at 300 units per second, homing on g_obj_Target when one is set. It is
 * removed on its first collision or after 300 frames. A collision spawns gobj_Hit000 at the
 * contact point and sets g_bDoneJob, so any further collision callbacks are ignored.
 */
using UnityEngine;

public class bullet : MonoBehaviour {

    private int g_nTimeCount = 0;
    public GameObject gobj_Hit000;
    public int g_nDestoryPower;
    public Vector3 g_v3InitDir = new Vector3(0, 0, 0);
    private bool g_bTargetFound = false;
    private GameObject gobj_Target = null;
    private bool g_bDoneJob = false;
    private float g_f_DeltaUp = 1.0f;
    public GameObject g_obj_Target = null;
    void Start () {

    }
	
	// Update is called once per frame
	void Update ()
    {
        if(g_bDoneJob)
        {
            GetComponent<Renderer>().enabled = false;
            GetComponent<Rigidbody>().isKinematic = true;
            Destroy(gameObject);
            return;
        }
        g_nTimeCount++;
        if(g_nTimeCount>300)
        {
            Destroy(gameObject);
        }
        if(g_obj_Target)
        {
			// The aim point is half a unit along the target's up axis. Beyond 10 units the bullet
			// turns and flies toward it; within 10 units it jumps straight to the target's
			// position.
			Vector3 v3_Target = g_obj_Target.transform.position+g_obj_Target.transform.up*0.5f - transform.position;
            Vector3 v3ToDest;
            if (v3_Target.magnitude>10)
            {       
                v3ToDest =v3_Target / v3_Target.magnitude;
                transform.forward = v3ToDest;
                GetComponent<Rigidbody>().velocity = v3ToDest * 300;
            }
            else
            {
                transform.position = g_obj_Target.transform.position;
            }
        }
        else
        {
            GetComponent<Rigidbody>().velocity = transform.forward * 300;
        }
    }
    void OnCollisionEnter(Collision collision)
    {
        if (g_bDoneJob)
            return;
        // The flag is set before anything else, so another collision reported before destruction
        // returns at the check above.
        g_bDoneJob = true;
        if (collision.contacts.Length > 0)
        { 
            ContactPoint contact = collision.contacts[0];
            // The hit effect's up axis is aligned with the surface normal of the first contact.
            Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
            Vector3 pos = contact.point;
            GameObject gobj_Hit = (GameObject)Instantiate(gobj_Hit000, pos, rot);
            // Sound option 0 silences the spawned effect's AudioSource.
            if(XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 0)
            {
                gobj_Hit.GetComponent<AudioSource>().Stop();
            }
        }
        Destroy(gameObject);
    }
}
