using UnityEngine;

/// <summary>
/// A mine mount. Fire_Start drops one Mine 2 units behind the mount and lists it with the
/// targets missiles look for; the car has spent the ammunition.
/// </summary>
public class Shoot_Mine : MonoBehaviour
{
	public int g_nModel_ID;
	public GameObject gobj_Mine;
	public int g_nDestoryPower = 100;

	public void BodyShow(int _nModel_ID)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>())
		{
			r.enabled = (_nModel_ID == g_nModel_ID);
		}
	}

	public void Fire_Start()
	{
		Vector3 v3Pos = transform.position - (transform.root.forward * 2.0f);
		GameObject objClone = (GameObject)Instantiate(gobj_Mine, v3Pos, transform.root.rotation);
		objClone.name = "Mine";
		objClone.GetComponent<Mine>().g_nDestoryPower = g_nDestoryPower;
		gDat_Battle.g_lis_gameobj.Add(objClone);
	}
}
