using UnityEngine;

public class GlobalParam : MonoBehaviour 
{
	public static	int	g_nWorldGUIStage = 0;

	void Awake ()
	{
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad(this);
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
