using UnityEngine;

public class GUIImage_Ctrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		float fW = Screen.width;
		float fH = Screen.height;

		// Centres the inset on the transform; for example, 1280x720 gives (-640, -360, 1280, 720).
		float fLocX = -Screen.width /2;
		float fLocY = -Screen.height /2;

		guiTexture.pixelInset = new Rect(fLocX, fLocY, fW, fH);

	}
	
	// Update is called once per frame
	void Update () {
	}
}
