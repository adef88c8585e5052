// Stand-in for the Control Freak touch input: keys answer from Unity's Input.
using UnityEngine;

public static class CFInput {
	public static bool GetKey(KeyCode key) {
		return Input.GetKey(key);
	}
}
