/*
 * Draws the in-match menu with immediate-mode GUI. It is open at start, reopens on Escape, M or
 * backquote and when PlayerKilled is called, and closes through the X, Resume or spawn buttons.
 * While no player is in the game it offers Spawn in Deathmatch, or Team1 and Team2 in TDM, each
 * calling the matching AU_GameManager spawn method. The right-hand panel shows the player list or
 * the volume and graphics settings, chosen by settingsWindow (1 or 2). playerInGame here is kept
 * apart from the manager's own flag.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class AU_InGameMenu : Photon.MonoBehaviour {

	private float soundVol = 1f;
	private int qualityLevel = 1;
	private int settingsWindow;
	private bool showMenu = true;
	private object LevelName;
	private object GameMode;
	public Texture BGtexture;
	public GUISkin guiSKin;
	public AU_GameManager GM;
	private Vector2 scroll;
	[HideInInspector]
	public bool playerInGame;
	[HideInInspector]
	public float sensitivity = 2f;

	public void Start() {
		settingsWindow = 1;
		showMenu = true;
		LevelName = PhotonNetwork.room.customProperties["MyString"];
		GameMode = PhotonNetwork.room.customProperties["GameMode"];
	}

	public void Update() {
		if (Input.GetKeyDown(KeyCode.Escape) || CFInput.GetKey(KeyCode.Escape) || Input.GetKeyDown(KeyCode.M) || Input.GetKeyDown(KeyCode.BackQuote)) {
			showMenu = true;
		}
	}

	public void PlayerKilled() {
		playerInGame = false;
		showMenu = true;
	}

	public void OnGUI() {
		if (showMenu) {
			Settings();
		}
	}

	public void Settings() {
		GUI.skin = guiSKin;
		// The 615 by 260 box is centred; at 1920x1080 its corner lands at (653, 410).
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 307, Screen.height / 2 - 130, 615, 260), BGtexture);
		GUILayout.Space(5);
		GUILayout.BeginHorizontal();
		GUILayout.Space(10);
		GUILayout.Label("<size=18>Game Options</size> " + GameMode + " @ " + LevelName, GUILayout.Width(300), GUILayout.Height(40));
		GUILayout.Space(350);
		if (GUILayout.Button("X", GUILayout.Width(25), GUILayout.Height(25))) {
			settingsWindow = 1;
			showMenu = false;
		}
		GUILayout.EndHorizontal();

		GUILayout.BeginHorizontal();
		GUILayout.Space(10);
		GUILayout.BeginVertical();
		if (playerInGame) {
			if (GUILayout.Button("Resume", GUILayout.Width(120), GUILayout.Height(35))) {
				settingsWindow = 1;
				Screen.lockCursor = false;
				showMenu = false;
			}
		} else {
			// The && skips drawing the Spawn button unless the mode is Deathmatch; object.Equals
			// compares the string values, not references.
			if (object.Equals(GameMode, "Deathmatch") && GUILayout.Button("Spawn", GUILayout.Width(120), GUILayout.Height(35))) {
				settingsWindow = 1;
				Screen.lockCursor = false;
				showMenu = false;
				GM.SpawnPlayer();
				playerInGame = true;
			}
			if (object.Equals(GameMode, "TDM")) {
				if (GUILayout.Button("Team1", GUILayout.Width(120), GUILayout.Height(35))) {
					settingsWindow = 1;
					Screen.lockCursor = false;
					showMenu = false;
					GM.SpawnPlayer1TDM();
					playerInGame = true;
				}
				if (GUILayout.Button("Team2", GUILayout.Width(120), GUILayout.Height(35))) {
					settingsWindow = 1;
					Screen.lockCursor = false;
					showMenu = false;
					GM.SpawnPlayer2TDM();
					playerInGame = true;
				}
			}
		}
		if (GUILayout.Button("Players", GUILayout.Width(120), GUILayout.Height(35))) {
			settingsWindow = 1;
		}
		if (GUILayout.Button("Settings", GUILayout.Width(120), GUILayout.Height(35))) {
			settingsWindow = 2;
		}
		if (GUILayout.Button("Disconnect", GUILayout.Width(120), GUILayout.Height(35))) {
			PhotonNetwork.Disconnect();
		}
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();

		// This area is nested inside the outer one, so its rectangle is relative to the menu box;
		// the two EndArea calls at the end close both, in order.
		GUILayout.BeginArea(new Rect(145, 50, 460, 200), string.Empty);
		if (settingsWindow == 1) {
			scroll = GUILayout.BeginScrollView(scroll, false, false, GUILayout.Width(455), GUILayout.Height(190));
			foreach (PhotonPlayer player in PhotonNetwork.playerList) {
				GUILayout.Label(player.name, guiSKin.customStyles[0]);
			}
			GUILayout.EndScrollView();
		} else {
			GUI.Label(new Rect(10, 40, 100, 20), "Volume: ");
			soundVol = GUI.HorizontalSlider(new Rect(100, 45, 250, 30), soundVol, 0f, 1f);
			GUI.Box(new Rect(370, 40, 80, 20), soundVol.ToString("F1"));
			// Volume is applied on every frame the settings panel is drawn, not only when Apply is
			// pressed.
			AudioListener.volume = soundVol;

			string[] qualityNames = QualitySettings.names;
			GUI.Label(new Rect(10, 80, 100, 20), "Graphics: ");
			// The cast truncates, so a slider value of 3.9 gives level 3; the level takes effect
			// only on Apply, with expensive changes not applied.
			qualityLevel = (int)GUI.HorizontalSlider(new Rect(100, 80, 250, 30), qualityLevel, 0f, 4f);
			GUI.Box(new Rect(370, 80, 80, 20), qualityNames[qualityLevel]);
			if (GUI.Button(new Rect(240, 165, 120, 30), "Apply")) {
				QualitySettings.SetQualityLevel(qualityLevel, false);
			}
		}
		GUILayout.EndArea();
		GUILayout.EndArea();
	}
}
