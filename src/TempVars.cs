using UnityEngine;

public class TempVars : MonoBehaviour {
	/// <summary>
	/// The playground's state, kept in statics so it carries over when the scene is loaded again
	/// between its activities.
	/// </summary>
	public static int playgroundCount;
	public static int playgroundTemp;
	public static int[] playGroundValue = new int[3];
	public static bool Checkvars;
	public static bool BallHit;
	public static bool popvar;
}
