using UnityEngine;

/// <summary>
/// A missile launcher mount. Fire_Start launches one Missile; the car has spent the ammunition.
/// Types as the cars count them: 0 ground, 1 air (hunts helicopters, flies high), 2 zeus (nuke).
/// </summary>
public class Shoot_Missile : MonoBehaviour
{
	public int g_nModel_ID;
	public int g_n_WeaponOritent;
	public GameObject gobj_Missile;
	public int g_nDestoryPower = 100;

	public void BodyShow(int _nLauncher, int _nRocket_G, int _nRocket_A, int _nRocket_Z)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = (_nLauncher == g_nModel_ID);
		}
	}

	/// <summary>
	/// The missile leaves 2 units ahead of the mount, facing along the car.
	/// </summary>
	public void Fire_Start(int _nLauncher, int _nType)
	{
		Vector3 v3Pos = transform.position + (transform.root.forward * 2.0f);
		GameObject objClone = (GameObject)Instantiate(gobj_Missile, v3Pos, Quaternion.LookRotation(transform.root.forward));
		objClone.name = "Missile";

		Missile mis = objClone.GetComponent<Missile>();
		mis.g_n_MisType = _nType;
		mis.g_b_Sky_Missile = (_nType == 1);
		mis.g_nDestoryPower = g_nDestoryPower;
	}
}
