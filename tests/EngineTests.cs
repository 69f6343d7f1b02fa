using StandIn;
using UnityEngine;
using Xunit;

public class EngineTests
{
	// A pickup (ITM) spins where it lies until a moving car's box reaches it; the first
	// collision removes it at the end of that frame.
	[Fact]
	public void ItemStaysUntilACarRunsIntoIt()
	{
		Host.Reset();
		GameObject item = null;
		Host.RegisterScene(0, "Road", () =>
		{
			item = new GameObject("ITM");
			item.transform.position = new Vector3(0f, 0f, 10f);
			item.AddComponent<BoxCollider>();
			item.AddComponent<ITM>();
			GameObject car = new GameObject("car");
			car.AddComponent<BoxCollider>();
			car.AddComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
		});
		Host.LoadScene("Road");

		Host.Step(40);
		Assert.True(item);
		Host.Step(10);
		Assert.False(item);
		Assert.Null(GameObject.Find("ITM"));
	}
}
