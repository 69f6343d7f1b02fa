/*
 * A MonoBehaviour holding one static iGUIRoot, root2, shared program-wide.
 */
using UnityEngine;
using iGUI;

public class iGUICode_ggs : MonoBehaviour {
	[HideInInspector] public static iGUIRoot root2;
}
