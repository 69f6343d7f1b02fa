using UnityEngine;

/// <summary>
/// A display model of one gun; shown only while the car carries that model.
/// </summary>
public class SGun_Disp : MonoBehaviour
{
	public int g_nModel_ID;

	public void BodyShow(int _nModel_ID)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = (_nModel_ID == g_nModel_ID);
		}
	}
}
