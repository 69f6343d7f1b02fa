/*
 * Draws a box behind its child items, using a copy of a panel style taken at creation; the other
 * hooks do nothing.
 */
using UnityEngine;
using iGUI;

/// <summary>
/// Simple container to demonstrate iGUICustomContainer class usage.
/// </summary>
public class iGUIMyContainer : iGUICustomContainer {

	public GUIStyle style;

	public iGUIMyContainer() {

	}

	public override void onCreate() {
		base.onCreate();
		style = iGUIElement.getCopyStyle("panel", "window");
	}

	protected override void beforeInitItems() {

	}

	protected override void afterInitItems() {

	}

	/// <summary>
	/// Runs before the children draw, so the box sits beneath them.
	/// </summary>
	protected override void beforeDrawItems() {
		GUI.Box(rect, label, style);
	}

	protected override void afterDrawItems() {

	}
}
