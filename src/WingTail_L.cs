using UnityEngine;

/// <summary>
/// A jet's tail flap; RotX turns it about its own X axis from the angle it was built with.
/// </summary>
public class WingTail_L : MonoBehaviour
{
	private Vector3 g_v3InitAngle;

	void Awake()
	{
		g_v3InitAngle = transform.localEulerAngles;
	}

	public void RotX(float fAngle)
	{
		transform.localRotation = Quaternion.Euler(g_v3InitAngle.x + fAngle, g_v3InitAngle.y, g_v3InitAngle.z);
	}
}
