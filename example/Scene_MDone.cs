// The "MDone" scene (the results screen after a race) as the scene holds it: a camera, the
// XML_DB data object, and the iGUI screen with its root, script and background music.
using StandIn;
using UnityEngine;
using iGUI;

public static partial class Program
{
	static partial void RegisterMDone()
	{
		Host.RegisterScene(4, "MDone", () =>
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();

			GameObject db = new GameObject("XML_DB");
			db.AddComponent<XML_DB>().g_obj_camera = cam;

			GameObject screen = new GameObject("iGUI_MDone");
			screen.AddComponent<iGUIRoot>();
			AudioSource bgm = screen.AddComponent<AudioSource>();
			bgm.clip = new AudioClip { name = "BGM" };
			screen.AddComponent<iGUICode_MDone>().bgmMusic = bgm;
		});
	}
}
