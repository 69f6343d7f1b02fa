// Stands in for iGUI's element types (the UI asset): button, label, image, containers, slider,
// scroll view and the custom element/container base classes the game derives from.
using UnityEngine;

namespace iGUI
{
	public class iGUIButton : iGUIElement
	{
	}

	public class iGUILabel : iGUIElement
	{
	}

	public class iGUIImage : iGUIElement
	{
		public Texture image;

		internal override void draw()
		{
			if (image)
				GUI.DrawTextureWithTexCoords(getAbsoluteRect(), image, new Rect(0, 0, 1, 1));
			base.draw();
		}
	}

	public class iGUIContainer : iGUIElement
	{
		internal override void draw()
		{
			base.draw();
			drawItems();
		}

		internal void drawItems()
		{
			foreach (iGUIElement e in items())
				e.drawTree();
		}
	}

	public class iGUIScrollView : iGUIContainer
	{
	}

	public class iGUIIntHorizontalSlider : iGUIElement
	{
		int g_nValue;

		public int value
		{
			get { return g_nValue; }
		}

		public void setValueSilent(int nValue)
		{
			g_nValue = nValue;
		}
	}

	public class iGUICustomElement : iGUIElement
	{
		internal override void draw()
		{
			customDraw();
		}

		protected virtual void customDraw()
		{
		}
	}

	public class iGUICustomContainer : iGUIContainer
	{
		internal override void initItems()
		{
			beforeInitItems();
			afterInitItems();
		}

		internal override void draw()
		{
			beforeDrawItems();
			drawItems();
			afterDrawItems();
		}

		protected virtual void beforeInitItems()
		{
		}

		protected virtual void afterInitItems()
		{
		}

		protected virtual void beforeDrawItems()
		{
		}

		protected virtual void afterDrawItems()
		{
		}
	}
}
