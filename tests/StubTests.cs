using System;
using System.Collections.Generic;
using System.IO;
using iGUI;
using StandIn;
using UnityEngine;
using Xunit;

public class StubTests
{
	// An AI car on a round track (radius 50, clockwise seen from above) steers at the spline
	// point nearest its look-ahead spot 30 ahead, moved 3 (its racing line) towards the inside.
	[Fact]
	public void SplineGivesTheCarAPointAheadOnTheTrack()
	{
		DataTests.StartGame(Directory.CreateTempSubdirectory("ring").FullName);
		Program.RegisterScenes();
		gDat_Battle.lis_WayPoint = new List<gDat_Battle.clsWayPoint>();
		RCar2 car = null;
		Host.RegisterScene(0, "Ring", () =>
		{
			GameObject wp1 = new GameObject("WP1");
			wp1.AddComponent<Spline>();
			for (int i = 0; i < 12; i++)
			{
				GameObject node = Child(wp1, "Node_" + i);
				node.transform.position = Ring(50f, i * 30f);
				gDat_Battle.clsWayPoint wp = new gDat_Battle.clsWayPoint();
				wp.v3Centre = node.transform.position;
				gDat_Battle.lis_WayPoint.Add(wp);
			}
			car = Program.NewRCar2("Car", Ring(50f, 0f), Quaternion.Euler(0f, 90f, 0f), false).GetComponent<RCar2>();
			car.g_nRunStage = 1;
			car.g_nTotalCar = 1;
		});
		Host.LoadScene("Ring");
		Host.Step();

		Vector3 target = Ring(47f, (float)(Math.Atan2(30, 50) * 180 / Math.PI));
		float expected = Vector3.Angle(Vector3.right, target - Ring(50f, 0f));
		Assert.InRange(car.g_CarCtrl.FrontLeftWheelCollider.steerAngle, expected - 1f, expected + 1f);
	}

	static Vector3 Ring(float r, float deg)
	{
		double a = deg * Math.PI / 180;
		return new Vector3((float)(r * Math.Sin(a)), 0f, (float)(r * Math.Cos(a)));
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// iGUI's custom classes draw on the root's screen: the container's box first, then the tile
	// it holds, one texel per pixel (512x256 over a 256x256 texture: coordinates 2 by 1).
	[Fact]
	public void MyContainerDrawsItsBoxThenItsTile()
	{
		Host.Reset();
		Host.RegisterScene(0, "Panel", () =>
		{
			GameObject root = new GameObject("root");
			root.AddComponent<iGUIRoot>();
			GameObject panel = Child(root, "panel");
			iGUIMyContainer box = panel.AddComponent<iGUIMyContainer>();
			box.rect = new Rect(10, 20, 600, 300);
			box.label.text = "Panel";
			iGUIMyTile tile = Child(panel, "tile").AddComponent<iGUIMyTile>();
			tile.rect = new Rect(0, 0, 512, 256);
			tile.texture = new Texture2D(256, 256);
			tile.texture.name = "tex";
		});
		Host.LoadScene("Panel");
		Host.Step();

		Assert.Equal(new[] { "Box (10, 20, 600, 300) \"Panel\"", "Texture (0, 0, 512, 256) tex uv (0, 0, 2, 1)" }, Host.Drawn);
	}
}
