// Stands in for where ES2 keeps its saves on a device: the host part (not a Unity name) sets the folder.
using System;
using System.IO;

namespace StandIn
{
	public static partial class Host
	{
		public static string SaveFolder { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");
	}
}
