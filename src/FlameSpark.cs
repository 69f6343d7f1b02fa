using UnityEngine;

public class FlameSpark : MonoBehaviour {

	private int g_nShowCount;
	// Use this for initialization
	void Start () {
		renderer.enabled = false;
	}
	
	/// <summary>
	/// The renderer stays on for three Updates (count 1 to 4), then -1 stops the count until the
	/// next call.
	/// </summary>
	public	void		ShowSpark()
	{
		renderer.enabled = true;
		g_nShowCount = 1;
	}

	// Update is called once per frame
	void Update () {
		if(g_nShowCount > 0)
		{
			g_nShowCount++;
			if(g_nShowCount > 3)
			{
				renderer.enabled = false;
				g_nShowCount = -1;
			}
		}
	}
}
