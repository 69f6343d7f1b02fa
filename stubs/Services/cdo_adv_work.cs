// Stands in for the ad adapter (cdo_adv_work). The ad service is absent on this host: no ad is
// ever shown, clicked or rewarded, so nothing here changes the fields the game reads.
public static class cdo_adv_work
{
	public static int g_n_InterLeaveApp;
	public static long g_l_time_app_resume;
	public static long g_l_time_app_pause;
	public static float g_f_Time2ReloadInterAdv;
	public static int g_n_InterPresentScreen;
	public static int g_n_BannerLeaveApp;

	public static void Act_Show_Banner()
	{
	}

	public static void Act_Hide_Banner()
	{
	}
}
