/*
 * Spins the object about its X axis at 50 degrees per second, keeping the Y and Z angles it
 * started with.
 */
using UnityEngine;

public class Fan_Rot : MonoBehaviour {

	private float fAngle;
	private Vector3 g_v3InitAngle;

	void Start () {
		g_v3InitAngle = transform.eulerAngles;
	}
	
	void Update () {
		fAngle += Time.deltaTime*50;
		float xAngle = fAngle;
		if(xAngle > 360.0f)
			xAngle -= 360.0f;
		if(xAngle < -360.0f)
			xAngle += 360.0f;
		transform.rotation = Quaternion.Euler(xAngle, g_v3InitAngle.y, g_v3InitAngle.z);
	
	}
}
