// Stands in for a user's touch on an iGUI element (the UI asset): the host's click calls the
// screen's <variableName>_Click / <variableName>_ClickUp handler with the element, as iGUI does; a
// drag of a slider sets its value and calls <variableName>_ValueChange.
using iGUI;

namespace StandIn
{
	public static partial class Host
	{
		public static void Click(iGUIElement e)
		{
			e.send("_Click");
		}

		public static void ClickUp(iGUIElement e)
		{
			e.send("_ClickUp");
		}

		public static void Slide(iGUIIntHorizontalSlider e, int nValue)
		{
			e.setValueSilent(nValue);
			e.send("_ValueChange");
		}
	}
}
