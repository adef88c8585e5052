// The host's scenes and prefabs, built in code with the values an inspector would set, and its commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class Game {
	/// <summary>
	/// Each name here is registered as a scene built by Map, and the same array is handed to the
	/// menu as cm.exampleCustomProps, so a name added here both appears in the menu and can be
	/// loaded.
	/// </summary>
	public static readonly string[] maps = { "Desert", "Village" };
	/// <summary>
	/// Set when the engine quits during Run or on the quit command; Program stops reading commands
	/// once it is true, and Screen then appends the quit note.
	/// </summary>
	public bool over;
	/// <summary>
	/// How many Engine.log entries Screen has already printed, so that each screen shows only the
	/// lines logged since the previous one.
	/// </summary>
	int logShown;

	// Builds the registry, loads MainMenu and runs its first two seconds
	public Game() {
		// The resets come first because Engine.Reset clears the scenes, folders and prefabs
		// registered below, and PhotonNetwork.Reset empties the server's rooms.
		Engine.Reset();
		PhotonNetwork.Reset();
		Engine.scenes["MainMenu"] = MainMenu;
		Engine.scenes["Customize"] = Customize;
		foreach (string map in maps)
			Engine.scenes[map] = Map;
		Resources.folders["MenuPictures"] = new[] { Asset<Texture>("Picture1"), Asset<Texture>("Picture2"), Asset<Texture>("Picture3") };
		Resources.prefabs["PlayerPrefab"] = () => Avatar("PlayerPrefab");
		// Registers nine avatar prefabs named skin then weapon, such as "SKIN2AK47"; each lambda
		// captures its own pair, because a foreach variable is new on every pass.
		foreach (string skin in new[] { "SKIN1", "SKIN2", "SKIN3" })
			foreach (string weapon in new[] { "M16", "AK47", "M9" })
				Resources.prefabs[skin + weapon] = () => Avatar(skin + weapon);
		// Load builds the menu at once, not at the end of a frame as Application.LoadLevel would,
		// so the first Run already starts its behaviours.
		Engine.Load("MainMenu");
		Run(2);
	}

	public void Run(float seconds) {
		// The frame count is the rounded quotient: 2 seconds / 0.02 gives 100 frames, while 0.01
		// gives 0.5, which Math.Round turns into 0 frames, and a negative time runs none.
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Engine.quit; i++)
			Engine.Frame();
		over = Engine.quit;
	}

	// One command; then two seconds of frames and the last frame's screen
	public string Do(string command) {
		// Splitting into at most three parts keeps the spaces in the typed text: "type 2 my name"
		// gives "type", "2" and "my name".
		string[] words = command.Trim().Split(' ', 3);
		// Filled by the key branch, whose parse ignores case, so "key escape" works; an unknown
		// key name, like any unknown or incomplete command, falls through to the help text.
		KeyCode key;
		// A click takes everything after "click " as its target, so a button's number or a label
		// with spaces such as "click Create Room" both match.
		if (words[0] == "click" && words.Length > 1)
			GUI.Input("button", command.Trim().Substring(6).Trim(), null);
		else if (words[0] == "type" && words.Length > 1)
			GUI.Input("field", words[1], words.Length > 2 ? words[2] : string.Empty);
		else if (words[0] == "slide" && words.Length > 2)
			GUI.Input("slider", words[1], words[2]);
		else if (words[0] == "key" && words.Length > 1 && Enum.TryParse(words[1], true, out key))
			Input.pressed.Add(key);
		else if (words[0] == "wait" && words.Length > 1)
			Run(float.Parse(words[1], CultureInfo.InvariantCulture));
		else if (words[0] == "quit") {
			// Quit runs no frames and prints nothing; setting over ends Program's loop.
			over = true;
			return string.Empty;
		} else
			return "commands: click N|LABEL, type N TEXT, slide N VALUE, key Escape|M|BackQuote, wait SECONDS, quit\n";
		// Every accepted command, wait included, is followed by two seconds of frames, so the GUI
		// input is used in the next pass and the network replies, served a frame later, have
		// arrived before the screen is printed.
		Run(2);
		return Screen();
	}

	// Scene name, controls, labels, boxes, textures, then the log lines not shown yet
	public string Screen() {
		// GUI.screen holds only the most recent OnGUI pass, so the text shows the final frame's
		// controls.
		string text = "== " + Engine.loadedLevel + "\n" + string.Concat(GUI.screen.Select(d => d + "\n"));
		text += string.Concat(Engine.log.Skip(logShown).Select(l => "log: " + l + "\n"));
		logShown = Engine.log.Count;
		return over ? text + "(the program has quit)\n" : text;
	}

	/// <summary>
	/// A blank asset that has only its name.
	/// </summary>
	static T Asset<T>(string name) where T : UnityEngine.Object, new() {
		return new T { name = name };
	}

	static AudioClip Clip(string name, float length) {
		return new AudioClip { name = name, length = length };
	}

	// 21 custom styles; the image buttons' styles are named after their pictures
	static GUISkin Skin() {
		string[] names = { "Window", "Button", "TextField", "QuitWindow", "QuitButton", "Play", "Create", "Customize", "Quit", "Back",
			"CreateWindow", "ListWindow", "JoinButton", "ListEntry", "Refresh", "ListHeader", "Style16", "Style17", "Style18", "Style19", "Status" };
		return new GUISkin { name = "MenuSkin", customStyles = names.Select(n => new GUIStyle(n)).ToArray() };
	}

	static void MainMenu() {
		GameObject menu = new GameObject("Menu");
		AU_ConnectionManager cm = menu.AddComponent<AU_ConnectionManager>();
		cm.conGUI = Skin();
		cm.loadingTexture = Asset<Texture>("LoadingSymbol");
		cm.clickSound = Clip("Click", 0.2f);
		cm.backSound = Clip("Back", 0.2f);
		cm.Logo = new GameObject("Logo").AddComponent<GUITexture>();
		cm.Loading = new GameObject("Loading").AddComponent<GUITexture>();
		cm.BG = new GameObject("BG").AddComponent<GUITexture>();
		cm.showConnectionStatus = true;
		cm.maxPlayers = new[] { 2, 4, 8, 16 };
		cm.exampleCustomProps = maps;
		cm.GameModes = new[] { "Deathmatch", "TDM" };
		// folderName matches the key registered in the constructor, so the picture lookup in the
		// MenuPictures folder finds the three blank textures.
		AU_GUI effects = menu.AddComponent<AU_GUI>();
		effects.folderName = "MenuPictures";
		effects.cm = cm;
		effects.BL = Asset<Texture>("CornerBL");
		effects.TR = Asset<Texture>("CornerTR");
		effects.loading = new[] { Asset<Texture>("LoadingPicture1"), Asset<Texture>("LoadingPicture2") };
	}

	static void Customize() {
		Customizer customizer = new GameObject("Customizer").AddComponent<Customizer>();
		customizer.Soldier = new GameObject("Soldier");
		customizer.Soldier.AddComponent<Renderer>();
		customizer.conGUI = Skin();
		customizer.Skin1 = Asset<Material>("Skin1");
		customizer.Skin2 = Asset<Material>("Skin2");
		customizer.Skin3 = Asset<Material>("Skin3");
		customizer.M16 = new GameObject("M16");
		customizer.M9 = new GameObject("M9");
		customizer.AK47 = new GameObject("AK47");
		customizer.clickSound = Clip("Click", 0.2f);
	}

	// Each map: level camera and listener, spawn points, game manager, in-game menu and chat
	static void Map() {
		GameObject level = new GameObject("LevelCamera");
		AU_GameManager manager = new GameObject("GameManager").AddComponent<AU_GameManager>();
		manager.levelCamera = level.AddComponent<Camera>();
		manager.audioListener = level.AddComponent<AudioListener>();
		// Four spawn points at i times (10, 0, -5): (10,0,-5), (20,0,-10), (30,0,-15) and
		// (40,0,-20).
		manager.allSpawnPoints = Enumerable.Range(1, 4).Select(i => new GameObject("SpawnPoint" + i) { transform = { position = new Vector3(i * 10, 0, -i * 5) } }).ToArray();
		manager.menu = manager.gameObject.AddComponent<AU_InGameMenu>();
		manager.menu.GM = manager;
		manager.menu.guiSKin = Skin();
		manager.menu.BGtexture = Asset<Texture>("MenuBackground");
		GameObject chat = new GameObject("Chat");
		// The PhotonView on the chat object is what lets RPC calls reach AU_PhotonChat's [RPC]
		// methods on that same object.
		chat.AddComponent<PhotonView>();
		chat.AddComponent<AU_PhotonChat>().Skin = Skin();
	}

	// An avatar: its own camera and listener off until it is the local player's
	static GameObject Avatar(string name) {
		GameObject avatar = new GameObject(name);
		avatar.AddComponent<PhotonView>();
		avatar.AddComponent<PlayerConfig>();
		avatar.AddComponent<PlayerDamage>();
		// PlayerConfig.LocalPlayer enables this camera and the listener below on the copy this
		// client owns.
		avatar.AddComponent<Camera>().enabled = false;
		avatar.AddComponent<AudioListener>().enabled = false;
		NetworkFootSteps steps = avatar.AddComponent<NetworkFootSteps>();
		steps.controller = avatar.AddComponent<CharacterController>();
		steps.concrete = new[] { Clip("Concrete1", 0.3f), Clip("Concrete2", 0.35f), Clip("Concrete3", 0.4f) };
		steps.soundsGO = avatar;
		// GetComponent finds the PhotonView added first on this object, the one
		// PhotonNetwork.Instantiate gives an owner.
		steps.pw = avatar.GetComponent<PhotonView>();
		return avatar;
	}
}
