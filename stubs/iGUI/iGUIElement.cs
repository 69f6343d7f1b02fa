// Stands in for iGUI's iGUIElement (the UI asset's base element): one element per GameObject, its
// container being the element on the parent GameObject. It keeps the state the game sets, draws
// through UnityEngine.GUI when its iGUIRoot draws, and sends its clicks to the screen by name.
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

namespace iGUI
{
	public class iGUIElement : MonoBehaviour
	{
		public string variableName = "";
		public Rect rect;
		public GUIContent label = new GUIContent();
		public GUIStyle style = new GUIStyle();
		public bool passive;
		public float opacity = 1f;
		public float scale = 1f;
		public float rotation;
		public float dynamicFontSize;
		public Color color = Color.white;

		Rect g_rMoveFrom;
		Rect g_rMoveTo;
		float g_fMoveDelay;
		float g_fMoveTime;
		float g_fMoveElapsed = -1f;

		protected void Awake()
		{
			onCreate();
			initItems();
		}

		public virtual void onCreate()
		{
		}

		internal virtual void initItems()
		{
		}

		public static GUIStyle getCopyStyle(string styleName, string defaultStyleName)
		{
			return new GUIStyle();
		}

		public void setEnabled(bool bEnabled)
		{
			enabled = bEnabled;
		}

		public void setPosition(Vector2 v2Pos)
		{
			rect.x = v2Pos.x;
			rect.y = v2Pos.y;
		}

		public void setScale(float fScale)
		{
			scale = fScale;
		}

		public void setRotation(float fRotation)
		{
			rotation = fRotation;
		}

		public void setColor(Color cColor)
		{
			color = cColor;
		}

		public void setDynamicFontSize(float fSize)
		{
			dynamicFontSize = fSize;
		}

		// Slides the element from rFrom to rTo over fTime seconds, starting after fDelay.
		public void moveTo(Rect rFrom, Rect rTo, float fDelay, float fTime)
		{
			rect = rFrom;
			g_rMoveFrom = rFrom;
			g_rMoveTo = rTo;
			g_fMoveDelay = fDelay;
			g_fMoveTime = fTime;
			g_fMoveElapsed = 0f;
		}

		protected void Update()
		{
			if (g_fMoveElapsed < 0f)
				return;
			g_fMoveElapsed += Time.deltaTime;
			float t = g_fMoveTime > 0f ? Mathf.Clamp((g_fMoveElapsed - g_fMoveDelay) / g_fMoveTime, 0f, 1f) : 1f;
			rect = new Rect(Mathf.Lerp(g_rMoveFrom.x, g_rMoveTo.x, t), Mathf.Lerp(g_rMoveFrom.y, g_rMoveTo.y, t),
				Mathf.Lerp(g_rMoveFrom.width, g_rMoveTo.width, t), Mathf.Lerp(g_rMoveFrom.height, g_rMoveTo.height, t));
			if (t >= 1f)
				g_fMoveElapsed = -1f;
		}

		public iGUIElement container
		{
			get { return transform.parent ? transform.parent.GetComponent<iGUIElement>() : null; }
		}

		// rect is relative to the container; this adds the containers' positions.
		public Rect getAbsoluteRect()
		{
			Rect r = rect;
			for (iGUIElement c = container; c; c = c.container)
			{
				r.x += c.rect.x;
				r.y += c.rect.y;
			}
			return r;
		}

		internal void drawTree()
		{
			if (enabled)
				draw();
		}

		internal virtual void draw()
		{
			if (!string.IsNullOrEmpty(label.text))
				GUI.Label(getAbsoluteRect(), label.text, style);
		}

		// The elements on the child GameObjects, in order.
		internal List<iGUIElement> items()
		{
			List<iGUIElement> lis = new List<iGUIElement>();
			foreach (Transform t in transform)
			{
				iGUIElement e = t.GetComponent<iGUIElement>();
				if (e)
					lis.Add(e);
			}
			return lis;
		}

		// Calls <variableName><suffix>(this) on the screen behind the root, as iGUI does on a
		// click; nothing happens while this element or a container is disabled or passive.
		internal void send(string suffix)
		{
			iGUIRoot root = null;
			for (iGUIElement e = this; e; e = e.container)
			{
				if (!e.enabled || e.passive)
					return;
				if (e is iGUIRoot)
					root = (iGUIRoot)e;
			}
			if (!root)
				return;
			root.fill();
			foreach (MonoBehaviour mb in root.GetComponents<MonoBehaviour>())
			{
				if (mb is iGUIElement)
					continue;
				MethodInfo m = mb.GetType().GetMethod(variableName + suffix, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
					m.Invoke(mb, new object[] { this });
			}
		}
	}
}
