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
		bool g_bFilled;

		internal override void initItems()
		{
			fill();
		}

		protected void OnGUI()
		{
			fill();
			drawTree();
		}

		internal void fill()
		{
			if (g_bFilled)
				return;
			g_bFilled = true;
			List<iGUIElement> lis = new List<iGUIElement>(GetComponentsInChildren<iGUIElement>());
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			{
				if (mb is iGUIElement)
					continue;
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
