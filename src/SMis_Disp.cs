using UnityEngine;

/// <summary>
/// A display model of one launcher; shown only while the car carries that model.
/// </summary>
public class SMis_Disp : MonoBehaviour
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
