/*
 * Destroys this object either 15 seconds after it starts updating or on its first collision with
 * an object whose name contains one of the listed substrings. A qualifying hit spawns the
 * gobj_Hit000 effect at the first contact point, and the g_bDoneJob flag keeps a second hit from
 * spawning another.
 */
using UnityEngine;


public class Mine : MonoBehaviour {

    private int g_nTimeCount = 0;
    /// <summary>
    /// Seconds summed in Update; once past 15 the object destroys itself even if never hit.
    /// </summary>
    private float g_f_TimeHold = 0;
    public int g_nDestoryPower = 0;
    public GameObject gobj_Hit000;

    private bool g_bDoneJob = false;

    // Use this for initialization
    void Start()
    {
        g_nTimeCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (g_bDoneJob)
        {
            renderer.enabled = false;
            rigidbody.isKinematic = true;
            Destroy(gameObject);
            return;
        }
        g_f_TimeHold += Time.deltaTime;
        if (g_f_TimeHold > 15)
			Destroy(gameObject);
    }

    void OnCollisionEnter(Collision collision)
    {

        // string.Contains is an ordinal, case-sensitive substring test, so "Jet" would not match
        // "jet".
        if (collision.gameObject.name.Contains("caa") || 
            collision.gameObject.name.Contains("Bullet") || 
            collision.gameObject.name.Contains("Missile") || 
            collision.gameObject.name.Contains("jet") || 
            collision.gameObject.name.Contains("Car") 
            )
        {
            if (g_bDoneJob) return;

            // Set before spawning so any later collision callback returns above.
            g_bDoneJob = true;
            if (collision.contacts.Length > 0)
            {
                ContactPoint contact = collision.contacts[0];
				// Turns the effect's up axis to face along the surface normal.
				Quaternion qRot = Quaternion.FromToRotation(Vector3.up, contact.normal);
				Vector3 v3Pos = contact.point;

                GameObject gobj_Hit = Instantiate(gobj_Hit000, v3Pos, qRot) as GameObject;

                if (XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 0)
                {
                    if (gobj_Hit)
                        gobj_Hit.audio.Stop();
                }
            }
            Destroy(gameObject);
        }
    }
}
