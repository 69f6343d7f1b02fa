// Stands in for iGUI's iGUIRoot (the UI asset's root element) with the part of its saved layout
// the game relies on: the screen classes on the root's GameObject get their public element fields
// (instance and static) set to the elements whose variableName is the field's name. An element
// the layout holds but the scene did not build is made as a child GameObject of the root.
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

namespace iGUI
{
	public class iGUIRoot : iGUIContainer
	{
		List<MonoBehaviour> g_lis_Filled = new List<MonoBehaviour>();

		internal override void initItems()
		{
			fill();
		}

		protected void OnGUI()
		{
			fill();
			drawTree();
		}

		// Each screen is filled once: on the root's Awake, or on the first draw or click after the
		// screen was added.
		internal void fill()
		{
			List<iGUIElement> lis = null;
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				if (mb is iGUIElement || g_lis_Filled.Contains(mb))
					continue;
				g_lis_Filled.Add(mb);
				if (lis == null)
					lis = new List<iGUIElement>(GetComponentsInChildren<iGUIElement>());
				foreach (FieldInfo f in mb.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				{
					if (!typeof(iGUIElement).IsAssignableFrom(f.FieldType))
						continue;
					iGUIElement found = null;
					if (f.FieldType == typeof(iGUIRoot))
					{
						found = this;
						if (variableName == "")
							variableName = f.Name;
					}
					foreach (iGUIElement e in lis)
					{
						if (!found && e.variableName == f.Name && f.FieldType.IsInstanceOfType(e))
							found = e;
					}
					if (!found)
					{
						GameObject go = new GameObject(f.Name);
						go.transform.parent = transform;
						found = (iGUIElement)go.AddComponent(f.FieldType);
						found.variableName = f.Name;
						lis.Add(found);
					}
					f.SetValue(f.IsStatic ? null : mb, found);
				}
			}
		}
	}
}
