/*
 * Holds shared enums; jumperStartPos names a jumper's starting side, left or right.
 */
using UnityEngine;

public static class Globals {
	
	public enum jumperStartPos {
		LEFT = 0,
		RIGHT = 1
	}
}
