using UnityEngine;

/// <summary>
/// Set-up of a networked avatar; the game manager calls LocalPlayer on the copy this client owns.
/// </summary>
public class PlayerConfig : MonoBehaviour {

	// The avatar's own camera and listener take over from the level camera.
	public void LocalPlayer() {
		GetComponent<Camera>().enabled = true;
		GetComponent<AudioListener>().enabled = true;
	}
}
