using UnityEngine;

public class MainCoreUI : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        // Shows the start-up screen and hides the other iGUI root.
        iGUICode_World.root1.setEnabled(true);
        iGUICode_ggs.root2.setEnabled(false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
