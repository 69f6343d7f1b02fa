// The results screen (scene MDone) as the race's end loads it.
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

public class MDoneTests
{
	[Fact]
	public void ResultsScreenShowsItsTextsAndGoesBackToTheGarage()
	{
		// Resets the engine and XML_DB's once-per-process table flag on a new empty save folder,
		// so the screen loads its texts fresh.
		DataTests.NewProcess(Directory.CreateTempSubdirectory("mdone").FullName);
		Program.RegisterScenes();
		Host.LoadScene("MDone");
		Host.Step(2);

		// Resources/xml/Language_mdone_ENG, '~' a line break.
		foreach (string s in new[] { "Mission complete", "You have won on every track.",
			"Upgrade your car in the garage\nand race them again.", "Thank you for playing.", "OK", "Garage" })
			Assert.Contains(Host.Drawn, d => d.EndsWith("\"" + s + "\""));

		iGUICode_MDone scr = (iGUICode_MDone)Object.FindObjectOfType(typeof(iGUICode_MDone));
		// Reaches the screen's button2_ClickUp handler only while the button and its containers
		// are enabled and not passive.
		Host.ClickUp(scr.button2);
		Assert.Equal(1, Application.loadedLevel);
	}
}
