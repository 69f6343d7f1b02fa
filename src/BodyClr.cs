using UnityEngine;

/// <summary>
/// The car body's paint. Colours are the car detail rows with nT 0, level = colour id, content
/// "r_g_b" (0..255, divided by 256 as the garage swatches do).
/// </summary>
public class BodyClr : MonoBehaviour
{
	public void ChangeClr(int _nColor)
	{
		for (int i = 0; i < XML_DB.g_lis_cardetail.Count; i++)
		{
			if (XML_DB.g_lis_cardetail[i].nT == 0 && XML_DB.g_lis_cardetail[i].nLv == _nColor)
			{
				string[] words = ((string)XML_DB.g_lis_cardetail[i].strContent).Split('_');
				renderer.material.color = new Color(float.Parse(words[0]) / 256.0f, float.Parse(words[1]) / 256.0f, float.Parse(words[2]) / 256.0f, 1.0f);
			}
		}
	}
}
