using UnityEngine;

/// <summary>
/// Damage state of a networked avatar; localPlayer marks the copy this client controls.
/// </summary>
public class PlayerDamage : MonoBehaviour {

	public bool localPlayer;
}
