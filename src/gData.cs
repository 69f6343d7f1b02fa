using UnityEngine;

public class gData
{
	/// <summary>
	/// Names of slots in XML_DB.g_lis_GV_I. SightDist, Fog and CAM_VIEW_TYPE take slots no
	/// literal index uses.
	/// </summary>
	public enum GV_I_LIST
	{
		SightDist = 8,
		Fog = 9,
		CAM_VIEW_TYPE = 10,
		SoundOption = 13,
	}
}
