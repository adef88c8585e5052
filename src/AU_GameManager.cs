/*
 * Runs the local side of a networked match. Awake reads the level and mode from the room's custom
 * properties and picks the player prefab from the saved PlayerModel choice. The spawn methods
 * instantiate a networked player at a random spawn point and hand it control by switching the
 * level camera off. PlayerKilled switches the camera back on and clears playerInGame, so the next
 * spawn is set up again. Leaving the room or disconnecting loads MainMenu.
 */
using UnityEngine;

public class AU_GameManager : Photon.MonoBehaviour {

	public string LevelName;
	public string GameMode;
	public UnityScript.Lang.Array connectedPlayerList = new UnityScript.Lang.Array(new object[] { typeof(PhotonPlayer) });
	private string playerName;
	public Camera levelCamera;
	public AudioListener audioListener;
	public PhotonView pv;
	public GameObject[] allSpawnPoints;
	public AU_InGameMenu menu;
	public string PlayerNetworkModel;
	[HideInInspector]
	public bool playerInGame;

	public void Awake() {
		string savedModel = PlayerPrefs.GetString("PlayerModel");
		// Turns Photon message dispatch back on; LeftRoom turns it off before loading MainMenu.
		PhotonNetwork.isMessageQueueRunning = true;
		playerName = PhotonNetwork.player.name;
		LevelName = (string)PhotonNetwork.room.customProperties["MyString"];
		GameMode = (string)PhotonNetwork.room.customProperties["GameMode"];

		// A non-null saved value first selects PlayerPrefab. The checks below replace it only when
		// the value matches one of the nine names the Customizer Save button writes, e.g. SKIN2M9
		// selects the SKIN2M9 prefab.
		if (savedModel != null) {
			Debug.Log("No Player Entity Found");
			PlayerNetworkModel = "PlayerPrefab";
		}
		if (savedModel != null) {
			if (savedModel == "SKIN1M16") PlayerNetworkModel = "SKIN1M16";
			if (savedModel == "SKIN2M16") PlayerNetworkModel = "SKIN2M16";
			if (savedModel == "SKIN3M16") PlayerNetworkModel = "SKIN3M16";
			if (savedModel == "SKIN1AK47") PlayerNetworkModel = "SKIN1AK47";
			if (savedModel == "SKIN2AK47") PlayerNetworkModel = "SKIN2AK47";
			if (savedModel == "SKIN3AK47") PlayerNetworkModel = "SKIN3AK47";
			if (savedModel == "SKIN1M9") PlayerNetworkModel = "SKIN1M9";
			if (savedModel == "SKIN2M9") PlayerNetworkModel = "SKIN2M9";
			if (savedModel == "SKIN3M9") PlayerNetworkModel = "SKIN3M9";
		}
	}

	public void SpawnPlayer() {
		// Random.Range with int bounds excludes the maximum, so the index runs from 0 to Length-1;
		// an empty array gives index 0 and the lookup throws.
		GameObject spawnPoint = allSpawnPoints[Random.Range(0, allSpawnPoints.Length)];
		GameObject player = PhotonNetwork.Instantiate(PlayerNetworkModel, spawnPoint.transform.position, spawnPoint.transform.rotation, 0);
		// Only the first spawn after joining or after PlayerKilled gets local-player setup; a
		// spawn while playerInGame is true still creates the networked object.
		if (!playerInGame) {
			SetupLocalPlayer(player);
		}
	}

	public void SpawnPlayer1TDM() {
		GameObject spawnPoint = allSpawnPoints[Random.Range(0, allSpawnPoints.Length)];
		// Team 1 always spawns the SKIN1AK47 prefab, whatever model was saved.
		GameObject player = PhotonNetwork.Instantiate("SKIN1AK47", spawnPoint.transform.position, spawnPoint.transform.rotation, 0);
		if (!playerInGame) {
			SetupLocalPlayer(player);
		}
	}

	public void SpawnPlayer2TDM() {
		GameObject spawnPoint = allSpawnPoints[Random.Range(0, allSpawnPoints.Length)];
		GameObject player = PhotonNetwork.Instantiate("SKIN2AK47", spawnPoint.transform.position, spawnPoint.transform.rotation, 0);
		if (!playerInGame) {
			SetupLocalPlayer(player);
		}
	}

	private void SetupLocalPlayer(GameObject player) {
		player.GetComponent<PlayerConfig>().LocalPlayer();
		player.GetComponent<PlayerDamage>().localPlayer = true;
		player.name = playerName;
		LevelCamera(false);
		playerInGame = true;
	}

	public void LevelCamera(bool action) {
		levelCamera.enabled = action;
		audioListener.enabled = action;
	}

	public void PlayerKilled() {
		LevelCamera(true);
		playerInGame = false;
	}

	public void OnLeftRoom() {
		Debug.Log("*** OnLeftRoom ().....    Called once the local user left a room.");
		LeftRoom();
	}

	public void OnDisconnectedFromPhoton() {
		Debug.Log("*** OnDisconnectedFromPhoton ().... Called after disconnecting from the Photon server. In some cases, other events are sent before OnDisconnectedFromPhoton is called.");
		LeftRoom();
	}

	public void LeftRoom() {
		PhotonNetwork.isMessageQueueRunning = false;
		Application.LoadLevel("MainMenu");
	}

	public void OnPhotonPlayerConnected() {
		Debug.Log("***  OnPhotonPlayerConnected().....   Player Connected.");
	}
}
