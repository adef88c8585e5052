/*
 * Drives a Game through the menus into rooms on a simulated Photon server, then checks room
 * creation and listing, joining, spawning, the in-game menu, chat and footsteps. Named, Control
 * and Find come from MenuTests through the static import. OtherRoom opens rooms owned by players
 * the server plays, and TrackPrefabs wraps each prefab builder so that it records its key. The
 * tests read shared static state such as PhotonServer.rooms, GUI.screen, Engine.objects and
 * PlayerPrefs, so they depend on the assembly-wide serial run declared in MenuTests.
 */
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;
using static MenuTests;

// Creating and joining games and playing in them, with other players played by the server
public class MatchTests {
	/// <summary>
	/// The two property keys passed to OpenRoom as the room's lobby keys; these are the properties
	/// the server-list and listing checks read back.
	/// </summary>
	static readonly string[] lobby = { "MyString", "GameMode" };

	/// <summary>
	/// Map and mode default to Village and TDM; the server's Room is returned so tests can add
	/// players to it or read its player list.
	/// </summary>
	static Room OtherRoom(string owner, string roomName, int maxPlayers, string map = "Village", string mode = "TDM") {
		Hashtable properties = new Hashtable();
		properties["MyString"] = map;
		properties["GameMode"] = mode;
		return PhotonServer.OpenRoom(new PhotonPlayer(owner), roomName, true, maxPlayers, properties, lobby);
	}

	// Names the prefabs instantiated from now on
	static List<string> TrackPrefabs() {
		List<string> made = new List<string>();
		// The keys are snapshotted with ToList before their entries are replaced inside the loop.
		foreach (string key in Resources.prefabs.Keys.ToList()) {
			var build = Resources.prefabs[key];
			// key and build are declared inside the loop, so each wrapper logs its own key and
			// then calls the builder it replaced.
			Resources.prefabs[key] = () => { made.Add(key); return build(); };
		}
		// The list starts empty and fills as prefabs are built, so anything instantiated before
		// this call is not recorded.
		return made;
	}

	/// <summary>
	/// A non-null savedModel is stored as PlayerModel before the game is created; only TDM clicks
	/// 5, and any other mode keeps the create screen's default of Deathmatch at Desert.
	/// </summary>
	static Game InGame(string mode = "Deathmatch", string savedModel = null) {
		Game game = Named();
		if (savedModel != null)
			PlayerPrefs.SetString("PlayerModel", savedModel);
		game.Do("click Create");
		if (mode == "TDM")
			game.Do("click 5");
		game.Do("click Create Game");
		return game;
	}

	[Fact]
	public void CreateGameCyclersWrapAndTheRoomIsListedAndItsMapLoads() {
		Game game = Named();
		game.Do("click Create");
		game.Do("type 1 Alice's game");
		// Buttons 2 and 3 step the player count in opposite directions and wrap: 2 gives 16, 3
		// gives 2, and the second press of 3 gives the 4 that is listed below.
		Assert.Contains("box 16", game.Do("click 2"));
		Assert.Contains("box 2", game.Do("click 3"));
		game.Do("click 3");
		// 4 and 6 step the map between Village and Desert, and 5 and 7 step the mode between TDM
		// and Deathmatch; the final 4 and 7 give Village and TDM.
		Assert.Contains("box Village", game.Do("click 4"));
		Assert.Contains("box Desert", game.Do("click 6"));
		Assert.Contains("box TDM", game.Do("click 5"));
		Assert.Contains("box Deathmatch", game.Do("click 7"));
		game.Do("click 4");
		game.Do("click 7");
		Assert.StartsWith("== Village", game.Do("click Create Game"));
		RoomInfo listed = PhotonNetwork.GetRoomList().Single();
		Assert.Equal(("Alice's game", 4, 1), (listed.name, listed.maxPlayers, listed.playerCount));
		Assert.Equal("Village", listed.customProperties["MyString"]);
		Assert.Equal("TDM", listed.customProperties["GameMode"]);
		Assert.Equal("Alice", PhotonNetwork.room.players.Single().name);
	}

	[Fact]
	public void CreatingARoomWhoseNameIsTakenBringsTheMenuBack() {
		Game game = Named();
		OtherRoom("Bob", "Taken", 4);
		game.Do("click Create");
		game.Do("type 1 Taken");
		game.Do("click Create Game");
		// The failed create must leave Create Game visible and enabled, and the server must still
		// hold only Bob's room.
		Drawn create = Control("Create Game");
		Assert.False(create.hidden || create.disabled);
		Assert.Single(PhotonServer.rooms);
	}

	[Fact]
	public void ServerListShowsRoomsAndJoinsOneWithSpace() {
		Game game = Named();
		Assert.Contains("label No games found!!!", game.Do("click Play"));
		Room bobs = OtherRoom("Bob", "Bob's game", 2);
		OtherRoom("Carol", "Full game", 1, "Desert", "Deathmatch");
		string list = game.Do("click Refresh");
		// The trailing newline makes each check match a whole box, not a longer text that starts
		// with the same value.
		foreach (string box in new[] { "Bob's game", "Village", "TDM", "1/2", "Full game", "Desert", "Deathmatch", "1/1", "20" })
			Assert.Contains("box " + box + "\n", list);
		Assert.DoesNotContain("No games found", list);

		// Control 3 tries the one-slot room; the list stays up, the failure is logged, and no room
		// is joined.
		Assert.Contains("button Refresh", game.Do("click 3"));
		Assert.Equal("Room is full", Engine.log.Last());
		Assert.Null(PhotonNetwork.room);

		// Joining Bob's room loads Village, and Alice is appended after the owner.
		Assert.StartsWith("== Village", game.Do("click 2"));
		Assert.Equal(new[] { "Bob", "Alice" }, bobs.players.Select(p => p.name));
	}

	[Fact]
	public void JoiningARoomThatFilledSinceTheRefreshBringsTheListBack() {
		Game game = Named();
		Room bobs = OtherRoom("Bob", "Bob's game", 2);
		game.Do("click Play");
		// Dave fills Bob's two-slot room after the list was fetched, so the join that follows
		// fails.
		PhotonServer.Join(bobs, new PhotonPlayer("Dave"));
		game.Do("click Join Game");
		Drawn refresh = Control("Refresh");
		Assert.False(refresh.hidden || refresh.disabled);
		Assert.Equal("MainMenu", Engine.loadedLevel);
	}

	[Fact]
	public void GameManagerSpawnsTheSavedModelSetsUpTheAvatarAndLeaves() {
		Game game = InGame("Deathmatch", "SKIN3M9");
		// Tracking starts after InGame, so only the spawn's instantiation is recorded.
		List<string> made = TrackPrefabs();
		AU_GameManager manager = Find<AU_GameManager>();
		Assert.Equal(("Desert", "Deathmatch"), (manager.LevelName, manager.GameMode));
		game.Do("click Spawn");
		GameObject avatar = Find<PlayerConfig>().gameObject;
		Assert.Equal(new[] { "SKIN3M9" }, made);
		Assert.Equal("Alice", avatar.name);
		Assert.Contains(manager.allSpawnPoints, p => p.transform.position.Equals(avatar.transform.position));
		Assert.True(avatar.GetComponent<Camera>().enabled && avatar.GetComponent<AudioListener>().enabled);
		Assert.True(avatar.GetComponent<PlayerDamage>().localPlayer);
		// Spawning moves the camera and the listener to the avatar; the PlayerKilled broadcast
		// hands them back to the level.
		Assert.False(manager.levelCamera.enabled || manager.audioListener.enabled);

		Engine.Broadcast("PlayerKilled");
		Assert.True(manager.levelCamera.enabled && manager.audioListener.enabled);
		// Disconnecting returns to the name screen with the saved name, and the server drops the
		// now-empty room.
		Assert.Contains("[1] field Alice", game.Do("click Disconnect"));
		Assert.Empty(PhotonServer.rooms);
	}

	[Fact]
	public void TeamsSpawnTheirFixedModelsAndNoSavedModelSpawnsThePlayerPrefab() {
		Game game = InGame("TDM");
		List<string> made = TrackPrefabs();
		game.Do("click Team1");
		Engine.Broadcast("PlayerKilled");
		game.Do("click Team2");
		// Each team click builds that team's own skin prefab, in click order.
		Assert.Equal(new[] { "SKIN1AK47", "SKIN2AK47" }, made);

		game = InGame();
		made = TrackPrefabs();
		game.Do("click Spawn");
		Assert.Equal(new[] { "PlayerPrefab" }, made);
	}

	[Fact]
	public void InGameMenuOpensClosesListsPlayersAndAppliesSettings() {
		Game game = InGame();
		// The in-game menu is already open when the game starts.
		Assert.Contains("label Game Options Deathmatch @ Desert", game.Screen());
		PhotonServer.Join(PhotonNetwork.room, new PhotonPlayer("Bob"));
		Assert.Contains("label Bob", game.Do("click Players"));
		// Each of the three keys must reopen the menu after X has closed it.
		foreach (string key in new[] { "Escape", "M", "BackQuote" }) {
			Assert.DoesNotContain("Game Options", game.Do("click X"));
			Assert.Contains("Game Options", game.Do("key " + key));
		}
		game.Do("click Spawn");
		Assert.Contains("button Resume", game.Do("key Escape"));
		Assert.DoesNotContain("Game Options", game.Do("click Resume"));
		game.Do("key Escape");
		game.Do("click Settings");
		// The slider numbers are read from the screen; the first slider sets volume and the second
		// sets quality.
		int[] sliders = GUI.screen.Where(d => d.kind == "slider").Select(d => d.number).ToArray();
		game.Do("slide " + sliders[0] + " 0.5");
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Contains("box Good", game.Do("slide " + sliders[1] + " 3.5"));
		Assert.Equal(5, QualitySettings.GetQualityLevel());
		game.Do("click Apply");
		// The quality slider only stages its value: 3.5 shows Good, the level stays 5, and Apply
		// sets 3.
		Assert.Equal(3, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void ChatAnnouncesJoinsLeaversAndTheNewHostAndKeepsItsLimit() {
		Game game = Named();
		Room bobs = OtherRoom("Bob", "Bob's game", 4, "Desert", "Deathmatch");
		PhotonPlayer bob = bobs.master, ann = new PhotonPlayer("Ann");
		game.Do("click Play");
		game.Do("click Join Game");
		PhotonServer.Join(bobs, ann);
		PhotonServer.Leave(bobs, ann);
		game.Run(0.1f);
		PhotonServer.Leave(bobs, bob);
		game.Run(0.1f);
		AU_PhotonChat chat = Find<AU_PhotonChat>();
		string server = "<b><color=orange>[SERVER]</color></b>: ";
		// Ann's join and leave add no line of their own; Bob leaving as master makes Alice the
		// host.
		Assert.Equal(new object[] { server + "<b><b>Alice joined the game </b></b>", server + "<b>Bob left the game</b>", server + "<b>New Session Host - Alice</b>" }, chat.messages.ToArray());

		chat.maxMessages = 2;
		for (int i = 0; i < 3; i++)
			chat.photonView.RPC("Chat", PhotonTargets.All, "hi " + i, "Bob");
		// With the limit lowered to 2, three more messages leave 3 entries, with the newest at
		// index 2.
		Assert.Equal(3, chat.messages.Count);
		Assert.Equal("<b><color=lime>Bob</color></b>: <b>hi 2</b>", chat.messages[2]);
	}

	[Fact]
	public void FootstepsPlayTheBandsClipAtItsVolumeAndWaitItsStepLength() {
		Game game = InGame();
		game.Do("click Spawn");
		GameObject avatar = Find<PlayerConfig>().gameObject;
		NetworkFootSteps steps = avatar.GetComponent<NetworkFootSteps>();
		steps.controller.isGrounded = true;
		ControllerColliderHit ground = new ControllerColliderHit { gameObject = new GameObject("Ground"), normal = new Vector3(0, 1, 0) };
		// Returns the AudioSource of the object that the hit created, or null when the hit created
		// nothing.
		AudioSource Step(float speed) {
			int before = Engine.objects.Count;
			steps.controller.velocity = new Vector3(0, 0, speed);
			Engine.Broadcast("OnControllerColliderHit", ground);
			return Engine.objects.Count > before ? Engine.objects.Last().GetComponent<AudioSource>() : null;
		}
		// Speed 1 is too slow to make a step.
		Assert.Null(Step(1));
		// For each band, a repeat hit at length − 0.04 s is still blocked, and 0.06 s more (length
		// + 0.02 in all) ends the wait.
		foreach (var (speed, volume, length) in new[] { (2f, 0.2f, 0.7f), (5f, 0.8f, 0.45f), (10f, 1f, 0.25f) }) {
			AudioSource sound = Step(speed);
			Assert.Equal(volume, sound.volume);
			Assert.Contains(sound.clip, steps.concrete);
			Assert.True(sound.isPlaying);
			game.Run(length - 0.04f);
			Assert.Null(Step(speed));
			game.Run(0.06f);
		}
		Assert.NotNull(Step(10));
	}
}
