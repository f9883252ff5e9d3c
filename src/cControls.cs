/*
 * Global input flags shared through static fields; Reset clears all five at once.
 */
using UnityEngine;

public static class cControls {
	public static bool up;
	public static bool down;
	public static bool left;
	public static bool right;
	public static bool doubleTap;

	public static void Reset() {
		left = false;
		right = false;
		up = false;
		down = false;
		doubleTap = false;
	}
}
