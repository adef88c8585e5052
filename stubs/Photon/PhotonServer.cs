// Stand-in for the Photon cloud: the game's server in process, with the calls that play other clients in tests and tries.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room : RoomInfo {
	public List<PhotonPlayer> players = new List<PhotonPlayer>();
	public PhotonPlayer master;
	public bool visible;
	public string[] propsToListInLobby;
	public override int playerCount { get { return players.Count; } }
}

public static class PhotonServer {
	public static List<Room> rooms = new List<Room>();

	// Opens a room with its creator as master
	public static Room OpenRoom(PhotonPlayer creator, string roomName, bool isVisible, int maxPlayers, Hashtable properties, string[] propsToListInLobby) {
		Room room = new Room { name = roomName, visible = isVisible, maxPlayers = maxPlayers, master = creator, propsToListInLobby = propsToListInLobby };
		foreach (var property in properties)
			room.customProperties[property.Key] = property.Value;
		room.players.Add(creator);
		rooms.Add(room);
		return room;
	}

	public static void Join(Room room, PhotonPlayer player) {
		room.players.Add(player);
		if (room == PhotonNetwork.room)
			PhotonNetwork.Callback("OnPhotonPlayerConnected", player);
	}

	// An empty room is removed; when the master leaves, the next player takes over
	public static void Leave(Room room, PhotonPlayer player) {
		room.players.Remove(player);
		if (room.players.Count == 0) {
			rooms.Remove(room);
			return;
		}
		bool switched = room.master == player;
		if (switched)
			room.master = room.players[0];
		if (room != PhotonNetwork.room || player == PhotonNetwork.player)
			return;
		PhotonNetwork.Callback("OnPhotonPlayerDisconnected", player);
		if (switched)
			PhotonNetwork.Callback("OnMasterClientSwitched", room.master);
	}
}
