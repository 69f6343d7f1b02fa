// Stands in for Unity's player services: Application (levels, URLs, dataPath, reachability), Time,
// Input, Screen, SystemInfo, Handheld, Debug and WWW (a real HTTP request through HttpClient).
using System;
using System.Net.Http;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public enum WrapMode { Once = 1, Loop = 2, Clamp = 1 }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// This is the program's base directory, not a Unity player's data folder.
		/// </summary>
		public static string dataPath = AppContext.BaseDirectory;
		public static NetworkReachability internetReachability { get { return Host.Reachability; } }
		public static void LoadLevel(int index) { Host.LoadScene(index); }
		public static void LoadLevel(string name) { Host.LoadScene(name); }
		// Recorded and printed; nothing is opened.
		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27, J = 106, K, L, M
	}

	public static class Input
	{
		public static Touch[] touches { get { return Host.Touches.ToArray(); } }
		public static Vector3 acceleration { get { return Host.Acceleration; } }
		public static bool GetKey(KeyCode key) { return Host.Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.Keys.Contains(key) && !Host.s_prevKeys.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Host.DeviceModel; } }
		public static string graphicsDeviceName { get { return Host.GraphicsDeviceName; } }
		public static string graphicsDeviceVendor { get { return Host.GraphicsDeviceVendor; } }
		public static string deviceUniqueIdentifier { get { return Host.DeviceUniqueIdentifier; } }
	}

	public static class Handheld
	{
		/// <summary>
		/// The call is only counted in Host.Vibrations; no device vibrates.
		/// </summary>
		public static void Vibrate() { Host.Vibrations++; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Host.Printed.Add(s);
			Console.WriteLine(s);
		}
		/// <summary>
		/// Draws nothing, while in the Unity editor the ray shows as a line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	// An HTTP request made when it is created; a coroutine that yields it resumes once it is done.
	public sealed class WWW
	{
		static readonly HttpClient s_http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task<byte[]> m_task;

		public WWW(string url)
		{
			m_task = Fetch(url);
		}

		static async Task<byte[]> Fetch(string url)
		{
			HttpResponseMessage r = await s_http.GetAsync(url);
			r.EnsureSuccessStatusCode();
			return await r.Content.ReadAsByteArrayAsync();
		}

		public bool isDone { get { return m_task.IsCompleted; } }
		public string error
		{
			get
			{
				try { m_task.Wait(); return null; }
				catch (AggregateException e) { return e.InnerException.Message; }
			}
		}
		public byte[] bytes { get { return error == null ? m_task.Result : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
	}
}
