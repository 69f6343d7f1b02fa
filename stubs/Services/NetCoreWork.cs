// Stands in for the real-time multiplayer adapter (NetCoreWork). No peer ever connects on this
// host: every message is counted in g_n_Sent and reaches nobody.
using UnityEngine;

public static class NetCoreWork
{
	public static int g_n_Stage;
	public static int g_n_OtherGameQuit;
	public static int g_n_Sent;

	public static void Send2All_Back2ChatRoom_UnfinishedGame()
	{
		g_n_Sent++;
	}

	public static void Send2O_Traps(int nType, Vector3 v3Pos, Quaternion qRot)
	{
		g_n_Sent++;
	}

	public static void Send2O_CarShoot(int nType, int nPara0, int nPara1, int nPara2)
	{
		g_n_Sent++;
	}

	public static void Send2O_CarInfo(int nSID, float fTorqueFL, float fTorqueFR, float fTorqueRL, float fTorqueRR, int nGear,
		Vector3 v3Velocity, Vector3 v3Pos, Vector3 v3Forward, Quaternion qRot, float fMotorInput, float fBoostInput,
		float fMaxSpeed, float fSteerAngle, int nWeaponOrient)
	{
		g_n_Sent++;
	}
}
