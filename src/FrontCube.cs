using UnityEngine;

public class FrontCube : MonoBehaviour {
	public	int	g_n_FrontBlockCount;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Adds one per physics step for each overlapping side-out, pillar or tree collider. The count
	/// only grows in this class.
	/// </summary>
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.name.Contains("SIDE_OUT") ||
			other.gameObject.name.Contains("Pillar") ||
			other.gameObject.name.Contains("Tree"))
		{
			g_n_FrontBlockCount++;
		}
	}

	void OnTriggerEnter(Collider other) 
	{

	}
}
