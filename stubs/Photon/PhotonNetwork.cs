// Stand-in for PUN classic's client: the calls reach the in-process server (PhotonServer) and answer on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;

public enum PhotonTargets { All }

public enum DisconnectCause { ExceptionOnConnect }

public enum PeerState { PeerCreated, Connecting, JoinedLobby, Joining, Joined, Disconnected }

public class PhotonPlayer {
	public string name;

	public PhotonPlayer(string name) {
		this.name = name;
	}

	public override string ToString() {
		return name;
	}
}

public class RoomInfo {
	public string name;
	public int maxPlayers;
	public Hashtable customProperties = new Hashtable();
	public virtual int playerCount { get; set; }
}

public class PhotonView : Component {
	public PhotonPlayer owner;

	// Runs the [RPC] method of that name on this object at once; the only client is this one
	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		foreach (UnityEngine.MonoBehaviour b in gameObject.components.OfType<UnityEngine.MonoBehaviour>().ToList()) {
			// GetMethod finds only public methods here, so a non-public [RPC] method is not run,
			// while PUN also calls non-public ones.
			MethodInfo m = b.GetType().GetMethod(methodName);
			if (m != null && m.IsDefined(typeof(UnityEngine.RPC), true))
				Engine.Call(b, m, parameters);
		}
	}
}

namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

namespace ExitGames.Client.Photon {
	// a missing key gives null
	public class Hashtable : Dictionary<object, object> {
		public new object this[object key] {
			get { object value; TryGetValue(key, out value); return value; }
			set { base[key] = value; }
		}
	}
}

public static class PhotonNetwork {
	public static bool isMessageQueueRunning = true;
	public static PhotonPlayer player;
	public static Room room;
	public static PeerState connectionStateDetailed;
	static int ping;
	static List<(int frame, float sent, Action serve)> requests = new List<(int, float, Action)>();
	static List<Action> inbox = new List<Action>();

	public static string playerName {
		get { return player.name; }
		set { player.name = value; }
	}

	public static bool connected { get { return connectionStateDetailed >= PeerState.JoinedLobby && connectionStateDetailed != PeerState.Disconnected; } }
	public static bool isMasterClient { get { return room != null && room.master == player; } }
	public static PhotonPlayer[] playerList { get { return room != null ? room.players.ToArray() : new[] { player }; } }

	public static void Reset() {
		player = new PhotonPlayer(string.Empty);
		room = null;
		connectionStateDetailed = PeerState.PeerCreated;
		isMessageQueueRunning = true;
		ping = 0;
		requests.Clear();
		inbox.Clear();
		PhotonServer.rooms.Clear();
	}

	// The server serves a request on the next frame; its callbacks wait while the queue is paused
	static void Request(Action serve) {
		requests.Add((Engine.frame, Time.time, serve));
	}

	internal static void Callback(string methodName, params object[] args) {
		inbox.Add(() => Engine.Broadcast(methodName, args));
	}

	internal static void Pump() {
		foreach (var r in requests.Where(r => r.frame < Engine.frame).ToList()) {
			requests.Remove(r);
			ping = (int)Math.Round((Time.time - r.sent) * 1000);
			r.serve();
		}
		while (isMessageQueueRunning && inbox.Count > 0) {
			Action callback = inbox[0];
			inbox.RemoveAt(0);
			callback();
		}
	}

	/// <summary>
	/// The gameVersion is ignored and the call always returns true, whereas PUN keeps clients of
	/// different versions apart.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion) {
		connectionStateDetailed = PeerState.Connecting;
		Request(() => {
			connectionStateDetailed = PeerState.JoinedLobby;
			Callback("OnConnectedToPhoton");
			Callback("OnJoinedLobby");
		});
		return true;
	}

	/// <summary>
	/// isOpen is not stored, so a closed room can still be joined here, while PUN refuses joins to
	/// a closed room.
	/// </summary>
	public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby) {
		connectionStateDetailed = PeerState.Joining;
		Request(() => {
			if (PhotonServer.rooms.Any(r => r.name == roomName)) {
				connectionStateDetailed = PeerState.JoinedLobby;
				Callback("OnPhotonCreateRoomFailed");
				return;
			}
			Enter(PhotonServer.OpenRoom(player, roomName, isVisible, maxPlayers, customRoomProperties, propsToListInLobby));
			Callback("OnCreatedRoom");
			Callback("OnJoinedRoom");
		});
	}

	public static void JoinRoom(string roomName) {
		connectionStateDetailed = PeerState.Joining;
		Request(() => {
			Room found = PhotonServer.rooms.FirstOrDefault(r => r.name == roomName);
			if (found == null || found.playerCount >= found.maxPlayers) {
				connectionStateDetailed = PeerState.JoinedLobby;
				Callback("OnPhotonJoinRoomFailed");
				return;
			}
			PhotonServer.Join(found, player);
			Enter(found);
			Callback("OnJoinedRoom");
		});
	}

	static void Enter(Room joined) {
		room = joined;
		connectionStateDetailed = PeerState.Joined;
	}

	// The lobby shows each visible room with only its listed properties
	public static RoomInfo[] GetRoomList() {
		return PhotonServer.rooms.Where(r => r.visible).Select(r => new RoomInfo {
			name = r.name, maxPlayers = r.maxPlayers, playerCount = r.playerCount,
			customProperties = Listed(r)
		}).ToArray();
	}

	static Hashtable Listed(Room r) {
		Hashtable listed = new Hashtable();
		foreach (string key in r.propsToListInLobby.Where(r.customProperties.ContainsKey))
			listed[key] = r.customProperties[key];
		return listed;
	}

	public static int GetPing() {
		return ping;
	}

	public static void Disconnect() {
		Request(() => {
			if (room != null) {
				PhotonServer.Leave(room, player);
				room = null;
				Callback("OnLeftRoom");
			}
			connectionStateDetailed = PeerState.Disconnected;
			Callback("OnDisconnectedFromPhoton");
		});
	}

	// Builds the host's prefab, placed and owned by this player; an unknown name gives null
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group) {
		Func<GameObject> build;
		if (!Resources.prefabs.TryGetValue(prefabName, out build)) {
			Debug.LogError("PhotonNetwork.Instantiate: no prefab named " + prefabName + " in Resources");
			return null;
		}
		GameObject go = build();
		go.transform.position = position;
		go.transform.rotation = rotation;
		go.GetComponent<PhotonView>().owner = player;
		return go;
	}
}
