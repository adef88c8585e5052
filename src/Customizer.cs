/*
 * Runs the character customization screen. Skin buttons swap the soldier's material and set one of
 * three skin flags, and weapon buttons set one of three weapon flags. Update turns those flags
 * into the visible weapon model each frame. Save combines the chosen skin and weapon into a name
 * such as SKIN2AK47 and stores it under PlayerPrefs key PlayerModel, which AU_GameManager.Awake
 * reads to choose the networked prefab. Menu returns to MainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class Customizer : MonoBehaviour {

	public GameObject Soldier;
	public GUISkin conGUI;
	public Material Skin1;
	public Material Skin2;
	public Material Skin3;
	public GameObject M16;
	public GameObject M9;
	public GameObject AK47;
	public bool M16BOOL;
	public bool M9BOOL;
	public bool AK47BOOL;
	public bool SKIN1;
	public bool SKIN2;
	public bool SKIN3;
	public string save;
	public AudioClip clickSound;

	public void Start() {
		M9BOOL = false;
		// The M16 and Skin1 start selected, so Save always stores a model.
		M16BOOL = true;
		SKIN1 = true;
		AK47BOOL = false;
		save = "Save";
	}

	/// <summary>
	/// If more than one weapon flag is set, the M9 block runs first and clears the other two, so M9
	/// wins; the GameObjects are toggled every frame even when nothing changed.
	/// </summary>
	public void Update() {
		if (M9BOOL) {
			M16BOOL = false;
			AK47BOOL = false;
			M9.SetActive(true);
			AK47.SetActive(false);
			M16.SetActive(false);
		}
		if (AK47BOOL) {
			M9BOOL = false;
			M16BOOL = false;
			M9.SetActive(false);
			AK47.SetActive(true);
			M16.SetActive(false);
		}
		if (M16BOOL) {
			M9BOOL = false;
			AK47BOOL = false;
			M9.SetActive(false);
			AK47.SetActive(false);
			M16.SetActive(true);
		}
	}

	/// <summary>
	/// Plays a one-shot clip from a temporary GameObject at position, which is destroyed after
	/// clip.length seconds, so the returned source is only usable until then.
	/// </summary>
	public AudioSource PlayAudioClip(AudioClip clip, Vector3 position, float volume) {
		GameObject audioObject = new GameObject("Audio Sent");
		audioObject.transform.position = position;
		AudioSource source = audioObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.Play();
		Destroy(audioObject, clip.length);
		return source;
	}

	public void OnGUI() {
		// Panels are anchored to the bottom-right corner; at 1920x1080 the skin panel starts at
		// (1470, 680), weapons at (1470, 830), Save at (1530, 960) and Menu at (1650, 960).
		GUILayout.BeginArea(new Rect(Screen.width - 450, Screen.height - 400, 350, 115), string.Empty, conGUI.customStyles[0]);
		GUILayout.BeginVertical();
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		GUILayout.Space(25);
		GUILayout.Label("<b><size=16>Customize your character below!</size></b>");
		GUILayout.Space(20);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(30);
		GUILayout.BeginHorizontal();
		GUILayout.Space(5);
		if (GUILayout.Button("Skin1", conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			PlayAudioClip(clickSound, transform.position, 1f);
			// Only the material changes; the weapon flags are left as they were.
			Soldier.renderer.material = Skin1;
			SKIN1 = true;
			SKIN2 = false;
			SKIN3 = false;
		}
		GUILayout.Space(5);
		if (GUILayout.Button("Skin2", conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			PlayAudioClip(clickSound, transform.position, 1f);
			Soldier.renderer.material = Skin2;
			SKIN1 = false;
			SKIN2 = true;
			SKIN3 = false;
		}
		GUILayout.Space(5);
		if (GUILayout.Button("Skin3", conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			PlayAudioClip(clickSound, transform.position, 1f);
			Soldier.renderer.material = Skin3;
			SKIN1 = false;
			SKIN2 = false;
			SKIN3 = true;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		GUILayout.BeginArea(new Rect(Screen.width - 450, Screen.height - 250, 350, 115), string.Empty, conGUI.customStyles[0]);
		GUILayout.BeginVertical();
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		GUILayout.Space(25);
		GUILayout.Label("<b><size=16>Weapons</size></b>");
		GUILayout.Space(20);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(30);
		GUILayout.BeginHorizontal();
		GUILayout.Space(5);
		// Pressing AK47 reapplies the material by checking SKIN3 first, then SKIN2, and falling
		// back to Skin1.
		if (GUILayout.Button("AK47", conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			// Choosing the AK47 shows the soldier again in the chosen skin.
			Soldier.renderer.material = SKIN3 ? Skin3 : SKIN2 ? Skin2 : Skin1;
			PlayAudioClip(clickSound, transform.position, 1f);
			AK47BOOL = true;
			M9BOOL = false;
			M16BOOL = false;
		}
		GUILayout.Space(5);
		if (GUILayout.Button("M9", conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			PlayAudioClip(clickSound, transform.position, 1f);
			M9BOOL = true;
			AK47BOOL = false;
			M16BOOL = false;
		}
		GUILayout.Space(5);
		if (GUILayout.Button("M16", conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			PlayAudioClip(clickSound, transform.position, 1f);
			M16BOOL = true;
			AK47BOOL = false;
			M9BOOL = false;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		GUILayout.BeginArea(new Rect(Screen.width - 390, Screen.height - 120, 110, 32), string.Empty, conGUI.customStyles[0]);
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		// The label changes to Saved on the first click and stays so. Each write pairs one skin
		// flag with one weapon flag; with SKIN2 and M9 set it stores SKIN2M9, the name
		// AU_GameManager maps to that prefab. If several pairs match, the later write in this list
		// wins.
		if (GUILayout.Button(save, conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			PlayAudioClip(clickSound, transform.position, 1f);
			if (SKIN1 && AK47BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN1AK47");
			save = "Saved";
			if (SKIN2 && AK47BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN2AK47");
			if (SKIN3 && AK47BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN3AK47");
			if (SKIN1 && M16BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN1M16");
			if (SKIN2 && M16BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN2M16");
			if (SKIN3 && M16BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN3M16");
			if (SKIN1 && M9BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN1M9");
			if (SKIN2 && M9BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN2M9");
			if (SKIN3 && M9BOOL) PlayerPrefs.SetString("PlayerModel", "SKIN3M9");
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();

		GUILayout.BeginArea(new Rect(Screen.width - 270, Screen.height - 120, 110, 32), string.Empty, conGUI.customStyles[0]);
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		if (GUILayout.Button("Menu", conGUI.customStyles[1], GUILayout.Width(110), GUILayout.Height(32))) {
			// Leaves without saving, so an unsaved choice is not written to PlayerPrefs.
			Application.LoadLevel("MainMenu");
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
}
