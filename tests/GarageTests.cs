using System.IO;
using System.Linq;
using UnityEngine;
using StandIn;
using Xunit;

public class GarageTests
{
	static iGUICode_World Garage()
	{
		DataTests.NewProcess(Directory.CreateTempSubdirectory("garage").FullName);
		Program.RegisterScenes();
		Host.LoadScene("World");
		Host.Step(2);
		return (iGUICode_World)UnityEngine.Object.FindObjectOfType(typeof(iGUICode_World));
	}

	// Whether every part of garage car model number `car` is drawn.
	static bool Shown(int car)
	{
		GameObject go = GameObject.FindWithTag(XML_DB.g_lis_BaseValue_S[78].sValue + car);
		Renderer[] parts = go.GetComponentsInChildren<Renderer>();
		Assert.True(parts.All(r => r.enabled) || parts.All(r => !r.enabled), "car " + car + " half shown");
		return parts[0].enabled;
	}

	[Fact]
	public void MenuStartsWithOnlyTheSelectedCarAndItsTexts()
	{
		iGUICode_World w = Garage();
		int sel = XML_DB.g_lis_GV_I[33].nValue;
		for (int i = 0; i < XML_DB.g_lis_Car.Count; i++)
			Assert.Equal(i == sel, Shown(i));
		Assert.Equal(XML_DB.g_lis_Car[sel].nam_eng, w.label101.label.text);
		Assert.Equal(sel + 1, w.intHorizontalSlider2.value);
		Assert.Equal("OK", w.button60.label.text);
		Assert.True(iGUICode_World.root1.enabled);
	}

	// The menu starts on the first car; next moves to the last one and prev back, each arrow
	// going off at its end.
	[Fact]
	public void ArrowsChangeTheCarAndStopAtTheEnds()
	{
		iGUICode_World w = Garage();
		int last = XML_DB.g_lis_Car.Count - 1;
		for (int i = 0; i < last; i++)
			Host.Click(w.image143);
		Assert.Equal(last, (int)XML_DB.g_lis_GV_I[33].nValue);
		Assert.False(w.image143.enabled);
		Assert.True(w.image142.enabled);
		Assert.True(!Shown(0) && Shown(last));
		Assert.Equal(last + 1, w.intHorizontalSlider2.value);
		Assert.Equal(XML_DB.g_lis_Car[last].nam_eng, w.label101.label.text);
		Assert.Equal(XML_DB.g_lis_Car[last].Speed.ToString(), w.label102.label.text);

		for (int i = 0; i < last; i++)
			Host.Click(w.image142);
		Assert.Equal(0, (int)XML_DB.g_lis_GV_I[33].nValue);
		Assert.False(w.image142.enabled);
		Assert.True(w.image143.enabled);
		Assert.True(Shown(0) && !Shown(last));
		Assert.Equal(1, w.intHorizontalSlider2.value);
	}

	[Fact]
	public void NewDayResetsTheDailyCountersOnce()
	{
		Garage();
		XML_DB.g_lis_GV_LG[2].lValue += 24 * 3600;
		foreach (int i in new[] { 26, 27, 28, 29, 30, 31, 41, 46, 68 })
			XML_DB.g_lis_GV_I[i].nValue = 3;
		Host.Printed.Clear();
		Host.Step();
		foreach (int i in new[] { 26, 27, 28, 29, 30, 31, 41, 46, 68 })
			Assert.Equal(0, (int)XML_DB.g_lis_GV_I[i].nValue);

		XML_DB.g_lis_GV_I[27].nValue = 2;
		Host.Step(3);
		Assert.Equal(2, (int)XML_DB.g_lis_GV_I[27].nValue);
		Assert.Single(Host.Printed, "daily time reset");
	}

	[Fact]
	public void RankingPromptClosesBackToTheMenu()
	{
		iGUICode_World w = Garage();
		int posts = XML_DB.g_lis_GV_I[21].nValue;
		cdo_fb_work.g_n_storypost = 1;
		Host.Step();
		Assert.True(w.container19.enabled);
		Assert.True(w.container11.passive);
		Assert.Equal(posts + 1, (int)XML_DB.g_lis_GV_I[21].nValue);

		Host.Click(w.image188);
		Host.Step();
		Assert.False(w.container19.enabled);
		Assert.False(w.container11.passive);
		Assert.Equal(posts + 1, (int)XML_DB.g_lis_GV_I[21].nValue);
	}
}
