using UnityEngine;
using iGUI;

/// <summary>
/// Simple tiled texture to demonstrate iGUICustomElement class usage.
/// </summary>
public class iGUIMyTile : iGUICustomElement {

	public Texture texture;

	public iGUIMyTile() {

	}

	protected override void customDraw() {
		if (texture != null) {
			// Tex coords of rect size over texture size keep one texel per pixel: 512 over 256
			// gives 2.
			GUI.DrawTextureWithTexCoords(rect, texture, new Rect(0,0, rect.width / texture.width, rect.height / texture.height));
		}
	}
}
