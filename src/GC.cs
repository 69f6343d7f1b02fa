namespace ngn
{
	/// <summary>
	/// Run stages and touch commands, with the codes RCar2 and JetAI use for the same actions.
	/// </summary>
	public class GC
	{
		public const int STAGE_NOT_RUN = 0;
		public const int STAGE_RUN = 1;

		public const int CST_NON_TOUCH = -1;
		public const int CST_LEFT = 0;
		public const int CST_RIGHT = 1;
		public const int CST_SHOT_GUN = 2;
		public const int CST_SHOT_MISSILE = 3;
		public const int CST_INSTALL_MINE = 4;
		public const int CST_SPEED_UP = 5;
		public const int CST_BRAKE_ON = 6;
		public const int CST_BRAKE_OFF = 7;
		public const int CST_MOBILE_HELI = 100;
	}
}
