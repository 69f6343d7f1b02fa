using UnityEngine;

public class ITM : MonoBehaviour {
	private float g_f_Time2Del;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Spins at -100 degrees per second about Y. The object is removed after 20 s or on its
		// first collision.
		transform.Rotate( -(Vector3.up * Time.deltaTime*100.0f));

		g_f_Time2Del += Time.deltaTime;
		if(g_f_Time2Del > 20.0f)
		{
			Destroy(this.gameObject);
		}
	}

	void OnCollisionEnter (Collision collision) {
		
		Destroy(this.gameObject);
		
	}
}
