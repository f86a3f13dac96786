/*
 * Static tuning values and mission slots shared across scenes: five cooking times default to 10,
 * and the fixed arrays hold four value and three mission entries.
 */
using UnityEngine;

public class CommonVars : MonoBehaviour {
	public static int SteamTime = 10;
	public static int GrillTime = 10;
	public static int FryPanTime = 10;
	public static int DrinksTime = 10;
	public static int Decorime = 10;
	public static int[] FixedValues = new int[4];
	public static int[] TotalValues = new int[4];
	public static string[] Missions = new string[3];
	public static int[] MissionId = new int[3];
	public static int[] missionFinished = new int[3];
	public static bool isLevelReloading;
	public static int ReloadLevelID;
    public static bool isClaimed;
}
