/*
 * Holds a static reference to the most recently awakened instance, returned by getInstance.
 */
using UnityEngine;
using iGUI;

public class iGUICode_CarViewHD105 : MonoBehaviour {
	[HideInInspector] public iGUIRoot root1;

	static iGUICode_CarViewHD105 instance;

	private void Awake()
	{
		instance = this;
	}
	public static iGUICode_CarViewHD105 getInstance()
	{
		return instance;
	}
}
