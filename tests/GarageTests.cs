/*
 * Drives the garage menu of the World scene through Host clicks, slides and steps. It checks which
 * car is drawn, the texts and arrows, the daily counter reset, prompts that make the menu passive,
 * saves tied to a device, buying, and the Race button. Every test begins with Garage, which starts
 * a new process on a save folder, loads World, steps twice and returns the iGUICode_World screen.
 * Shown checks that a garage car model is drawn whole or hidden whole. All state sits in static
 * XML_DB lists, which the tests read and set directly: GV_I[33] is the selected car and GV_I[0]
 * the money.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using StandIn;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// A folder that is passed in reopens an earlier save, and null makes a new temporary one. The
	/// two steps run before the screen is looked up.
	/// </summary>
	static iGUICode_World Garage(string strFolder = null)
	{
		DataTests.NewProcess(strFolder ?? Directory.CreateTempSubdirectory("garage").FullName);
		Program.RegisterScenes();
		Host.LoadScene("World");
		Host.Step(2);
		return (iGUICode_World)UnityEngine.Object.FindObjectOfType(typeof(iGUICode_World));
	}

	// Whether every part of garage car model number `car` is drawn.
	static bool Shown(int car)
	{
		// The tag is the base string from BaseValue_S[78] with the car number added to its end.
		GameObject go = GameObject.FindWithTag(XML_DB.g_lis_BaseValue_S[78].sValue + car);
		Renderer[] parts = go.GetComponentsInChildren<Renderer>();
		// If a car has some parts drawn and some not, the test fails here, so the first part's
		// state can stand for the whole car.
		Assert.True(parts.All(r => r.enabled) || parts.All(r => !r.enabled), "car " + car + " half shown");
		return parts[0].enabled;
	}

	[Fact]
	public void MenuStartsWithOnlyTheSelectedCarAndItsTexts()
	{
		iGUICode_World w = Garage();
		// The selected index counts from zero, while the slider counts from one, hence the sel + 1
		// below.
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
		// From the first car it takes Count - 1 clicks on image143 to reach the last; with 4 cars
		// that is 3 clicks.
		for (int i = 0; i < last; i++)
			Host.Click(w.image143);
		Assert.Equal(last, (int)XML_DB.g_lis_GV_I[33].nValue);
		// At the last car the next arrow image143 turns off while the previous arrow image142
		// stays on.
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
		// Adding 24 * 3600 = 86400 to GV_LG[2] makes the next step count as a new day.
		XML_DB.g_lis_GV_LG[2].lValue += 24 * 3600;
		// Nine daily counters are each set to 3, so that a reset to 0 can be seen.
		foreach (int i in new[] { 26, 27, 28, 29, 30, 31, 41, 46, 68 })
			XML_DB.g_lis_GV_I[i].nValue = 3;
		// Printed is cleared so that the single "daily time reset" line checked below can only
		// come from these steps.
		Host.Printed.Clear();
		Host.Step();
		foreach (int i in new[] { 26, 27, 28, 29, 30, 31, 41, 46, 68 })
			Assert.Equal(0, (int)XML_DB.g_lis_GV_I[i].nValue);

		// A counter set to 2 after the reset must survive three more steps, and only one reset
		// line may be printed: the reset happens once per day, not on every step.
		XML_DB.g_lis_GV_I[27].nValue = 2;
		Host.Step(3);
		Assert.Equal(2, (int)XML_DB.g_lis_GV_I[27].nValue);
		Assert.Single(Host.Printed, "daily time reset");
	}

	[Fact]
	public void RankingPromptClosesBackToTheMenu()
	{
		iGUICode_World w = Garage();
		// GV_I[21] must rise by one when the prompt opens, and not again when it closes.
		int posts = XML_DB.g_lis_GV_I[21].nValue;
		// With g_n_storypost at 1, the next step opens container19 and leaves container11 passive.
		cdo_fb_work.g_n_storypost = 1;
		Host.Step();
		Assert.True(w.container19.enabled);
		Assert.True(w.container11.passive);
		Assert.StartsWith("Thanks for sharing.", w.label117.label.text);
		Assert.Equal(posts + 1, (int)XML_DB.g_lis_GV_I[21].nValue);

		Host.Click(w.image188);
		Host.Step();
		Assert.False(w.container19.enabled);
		Assert.False(w.container11.passive);
		Assert.Equal(posts + 1, (int)XML_DB.g_lis_GV_I[21].nValue);
	}

	[Fact]
	public void SliderAndSecondArrowsShowTheirCar()
	{
		iGUICode_World w = Garage();
		// Slider value 2 selects car index 1, because the slider counts from one.
		Host.Slide(w.intHorizontalSlider2, 2);
		Assert.Equal(1, (int)XML_DB.g_lis_GV_I[33].nValue);
		Assert.True(!Shown(0) && Shown(1));
		Assert.Equal(XML_DB.g_lis_Car[1].nam_eng, w.label101.label.text);
		Assert.True(w.image150.enabled);
		Assert.False(w.image288.enabled);
		Assert.True(w.image287.enabled);

		// image287 steps back to car 0 and the slider follows to 1; image288 then moves forward to
		// index 1 again.
		Host.Click(w.image287);
		Assert.True(Shown(0) && !Shown(1));
		Assert.Equal(1, w.intHorizontalSlider2.value);
		Host.Click(w.image288);
		Assert.Equal(1, (int)XML_DB.g_lis_GV_I[33].nValue);
	}

	[Fact]
	public void MessageBoxOkUnlocksTheMenu()
	{
		iGUICode_World w = Garage();
		// With the banner flag at 1, the next step opens the message box container24 and makes
		// container11 passive until button60 is released.
		cdo_adv_work.g_n_BannerLeaveApp = 1;
		Host.Step();
		Assert.True(w.container24.enabled);
		Assert.True(w.container11.passive);

		Host.ClickUp(w.button60);
		Assert.False(w.container24.enabled);
		Assert.False(w.container11.passive);
	}

	// A new save takes the device's id; a save from another device resets once, as the new
	// device's id is saved with the reset.
	[Fact]
	public void SaveFromAnotherDeviceResetsProgressOnce()
	{
		Garage();
		string strFolder = Host.SaveFolder;
		// The device id is saved under the key from BaseValue_S[2]. A new save holds the current
		// id.
		Assert.Equal(Host.DeviceUniqueIdentifier, ES2.Load<string>(XML_DB.g_lis_BaseValue_S[2].sValue));
		// The 500 in GV_I[0] marks progress that the reset must clear.
		XML_DB.g_lis_GV_I[0].nValue = 500;
		XML_DB.GV_Save();
		string strDevice = Host.DeviceUniqueIdentifier;
		// The device id is static Host state, so the finally block puts it back for the other
		// tests.
		try
		{
			Host.DeviceUniqueIdentifier = "cafe";
			// Reopening the same folder under the id "cafe" clears GV_I[0] to 0 and saves the new
			// id.
			Garage(strFolder);
			Assert.Equal(0, (int)XML_DB.g_lis_GV_I[0].nValue);
			XML_DB.g_lis_GV_I[0].nValue = 500;
			XML_DB.GV_Save();

			// A third start under the same new id keeps the 500, so the reset happened only once.
			Garage(strFolder);
			Assert.Equal(500, (int)XML_DB.g_lis_GV_I[0].nValue);
		}
		finally
		{
			Host.DeviceUniqueIdentifier = strDevice;
		}
	}

	[Fact]
	public void RaceButtonStartsTheSceneWithTheSelectedCarOnlyWhenUnlocked()
	{
		iGUICode_World w = Garage();
		// Car 1 starts locked, so releasing the Race button leaves World loaded.
		Host.Click(w.image143);
		Host.ClickUp(w.button103);
		Assert.Equal("World", Application.loadedLevelName);

		// Back on car 0, the engine 2 and colour 3 set in lis_CarData must reach the race car's
		// RCar2. The race scene is the one named in g_lis_Scene at index GV_I[51].
		XML_DB.lis_CarData[0].nL_Engine = 2;
		XML_DB.lis_CarData[0].nColor = 3;
		Host.Click(w.image142);
		Host.ClickUp(w.button103);
		Assert.Equal(XML_DB.g_lis_Scene[XML_DB.g_lis_GV_I[51].nValue].strLoadScene, Application.loadedLevelName);
		// One step lets the race scene build its cars before gobjs_Car is read.
		Host.Step();
		RCar2 car = ((iGUICode_Scence0)Object.FindObjectOfType(typeof(iGUICode_Scence0))).gobjs_Car[0].GetComponent<RCar2>();
		Assert.Equal(2, car.g_n_CS1_Engine);
		Assert.Equal(3, car.g_n_CS0_Color);
	}

	// button101 buys the shown car when the money covers its price; the Race button then takes it.
	[Fact]
	public void BuyButtonUnlocksTheCarOnlyWhenTheMoneyCoversItsPrice()
	{
		iGUICode_World w = Garage();
		int price = XML_DB.g_lis_Car[1].Price;
		// With money one short of the price, the buy must leave both the lock and the money as
		// they were.
		XML_DB.g_lis_GV_I[0].nValue = price - 1;
		Host.Click(w.image143);
		Host.ClickUp(w.button101);
		Assert.Equal(1, XML_DB.lis_CarData[1].nLock);
		Assert.Equal(price - 1, (int)XML_DB.g_lis_GV_I[0].nValue);

		XML_DB.g_lis_GV_I[0].nValue = price + 5;
		Host.Click(w.image142);
		Host.Click(w.image143);
		// With price + 5 the buy leaves 5, which label107 shows, and it hides button101, image150
		// and label106.
		Host.ClickUp(w.button101);
		Assert.Equal(0, XML_DB.lis_CarData[1].nLock);
		Assert.Equal("5", w.label107.label.text);
		Assert.False(w.button101.enabled || w.image150.enabled || w.label106.enabled);
		Host.ClickUp(w.button103);
		Host.Step();
		RCar2 car = ((iGUICode_Scence0)Object.FindObjectOfType(typeof(iGUICode_Scence0))).gobjs_Car[0].GetComponent<RCar2>();
		// g_n_Car_Sel of 1 shows that the bought car, not car 0, went into the race.
		Assert.Equal(1, car.g_n_Car_Sel);
	}
}
