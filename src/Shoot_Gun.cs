using UnityEngine;

/// <summary>
/// A gun mount on a car or jet. Each gun model has a left (0) and right (1) mount; the car binds
/// the pair whose model id it carries and calls Fire_Start, having spent the ammunition itself.
/// </summary>
public class Shoot_Gun : MonoBehaviour
{
	public int g_nModel_ID;
	public int g_nGunPosSide;
	public GameObject gobj_Bullet;
	public int g_nDestoryPower = 30;

	public void BodyShow(int _nModel_ID)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = (_nModel_ID == g_nModel_ID);
		}
	}

	public void Fire_Start(int _shootSide, int _nGunLevel)
	{
		Fire_Start(_shootSide, 0, _nGunLevel);
	}

	/// <summary>
	/// Only the mount on the requested side fires. The bullet leaves 2 units ahead of the mount
	/// along the car, homing on the nearest car within 60 degrees and 200 units, as Heli_Shoot
	/// aims; with none it flies straight on.
	/// </summary>
	public void Fire_Start(int _shootSide, int _nPara0, int _nGunLevel)
	{
		if (_shootSide != g_nGunPosSide)
			return;

		Vector3 v3Pos = transform.position + (transform.root.forward * 2.0f);
		GameObject objTarget = null;
		float dist = 200.0f;
		for (int m = 0; m < gDat_Battle.g_lis_gameobj.Count; m++)
		{
			GameObject gobj = gDat_Battle.g_lis_gameobj[m];
			if (gobj && gobj.name.Contains("Car") && gobj.transform.root != transform.root)
			{
				float ang = Vector3.Angle(transform.root.forward, gobj.transform.position - v3Pos);
				float distance = Vector3.Magnitude(gobj.transform.position - v3Pos);
				if (ang < 60.0f && distance > 1.0f && distance < dist)
				{
					dist = distance;
					objTarget = gobj;
				}
			}
		}

		GameObject objClone = (GameObject)Instantiate(gobj_Bullet, v3Pos, Quaternion.LookRotation(transform.root.forward));
		objClone.name = "Bullet";
		if ((int)XML_DB.g_lis_GV_I[(int)gData.GV_I_LIST.SoundOption].nValue == 0 && objClone.audio)
			objClone.audio.Stop();

		bullet blt = objClone.GetComponent<bullet>();
		blt.g_v3InitDir = transform.root.forward;
		blt.g_nDestoryPower = g_nDestoryPower;
		blt.g_obj_Target = objTarget;
		objClone.rigidbody.velocity = objClone.transform.forward * 300.0f;
	}
}
