using UnityEngine;

public class Hit000 : MonoBehaviour 
{
	private	float		g_falpha	=	1.0f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// g_falpha stays at 1 in this class, so the tint is opaque white on every frame.
		renderer.material.color = new Color(1.0f, 1.0f, 1.0f, this.g_falpha);
	}
}
