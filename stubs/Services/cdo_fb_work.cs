// Stands in for the social sign-in adapter (cdo_fb_work). The service is absent on this host:
// nobody is ever signed in and no story is ever posted.
public static class cdo_fb_work
{
	// 1 when a posted story is to be rewarded; only the posting service sets it.
	public static int g_n_storypost;

	// No service to load the user from: still nobody signed in.
	public static void Act_LoadUserData()
	{
	}

	public static bool Act_Check_Valid_ID()
	{
		return false;
	}

	public static string Act_Get_ID()
	{
		return "";
	}

	public static void Act_Logout()
	{
	}

	// Nobody is signed in, so the picture is posted nowhere and no story is rewarded.
	public static void Act_Post_Image(byte[] png)
	{
	}
}
