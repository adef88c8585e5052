using UnityEngine;
using ExitGames.Client.Photon;

[System.Serializable]
public class AU_ConnectionManager : Photon.MonoBehaviour {
	int state; //0-name, 1-Main Menu, 2-server list, 3- create server
	string playerName; //variable to store player's name
	string hostName;
	public GUISkin conGUI; //GUI skin
	object GameMode; 
	public Texture loadingTexture; //Animated (rotating) texture for loading symbol
	float size = 50; //size of loading texture
	float rotAngle; //rotation angle variable
	float rotSpeed = 1000; //rotational speed of loading texture
	float effectTime = 0.3f; //time of transition (0.3 seconds)
	float alpha = 2; //alpha value (allow to play anytime)
	public AudioClip clickSound; //sound of button click
	public AudioClip backSound; //sound of button back
	AU_GUI effects; //link to menu effects (floating pictures)	
	public GUITexture Logo;
	bool LogoBOOL;
	public GUITexture Loading;
	bool LoadingBOOL;
	public GUITexture BG;
	public bool BGE;
	float sensitivity = 2;
	float soundVol = 1;
	int graphicsQual = 5;
	int res;
	int qual;	
	public Texture sliderBG;
	public Texture sliderThumb;
	public Texture settingsBG;
	
	//UPDATE 1.1
	public bool guiconnected;
	public bool showConnectionStatus;
	[HideInInspector]
	public bool connecting;
	[HideInInspector]
	public bool loading; //variable is "true" when loading effect is ON
	public RoomInfo[] roomList; //array of active room in selected lobby
	bool listRefreshed; //the variable is "true" when the server list is refreshed 
	Vector2 scroll;	
	public int[] maxPlayers; //max players allowed to join server (count of array - amount of variations)
	int maxPlayersIndex;
	public string MapSelected;
	public string LevelName;
	public string[] exampleCustomProps; //name of levels to create
	public string[] GameModes; //gamemodes		
	int mapIndex; //index of the selected level name
	int modeIndex; //index of the selected gamemode
	public string LevelDataName;
	
	public virtual void  Start (){
		
		hostName = "Session (" + UnityEngine.Random.Range(10, 999) + ")"; //set random name of host
		playerName = PlayerPrefs.GetString("PlayerName"); //get player name from PlayerPrefs
		
		if(playerName == string.Empty) //if player didn't set name, then
        playerName = "Player (" + UnityEngine.Random.Range(10, 999) + ")"; //set random name of player
		PhotonNetwork.isMessageQueueRunning = true;
		effects = GetComponent<AU_GUI>(); //menu effects sit beside the menu
        // Connects with the settings asset; the string is the game version, and only clients that
        // pass the same string see each other's rooms.
        PhotonNetwork.ConnectUsingSettings("g7smobileserver");
	}

	public virtual  void Update (){

		if(loading == true){ rotAngle += rotSpeed * UnityEngine.Time.deltaTime;}
		if(BGE == true){BG.enabled = true;}else{BG.enabled = false;}
		
		
		
		if(LogoBOOL == true){Logo.enabled = true;}else{Logo.enabled = false;
			if(LoadingBOOL == true){Loading.enabled = true;}else{Loading.enabled = false;}
		}
	}
	

	/// <summary>
	/// Switches to state newState at once and fades the menu in: alpha climbs from 0 to 2 in 0.6
	/// seconds at effectTime 0.3, and colors clamp at 1, so the menu is fully shown after 0.3
	/// seconds and controls stay locked for the rest.
	/// </summary>
	public virtual System.Collections.IEnumerator FadeGUI ( int newState  ){
		this.alpha = 0; //adjust alpha value to 0
		state = newState; //set state
		loading = true;
		effects.StartCoroutine_Auto(effects.ShowUp()); //pictures fade in with the menu
		while (alpha < 2){ //while variable is smaller than two then
			alpha += UnityEngine.Time.deltaTime / effectTime; //adjust alpha value
			yield return 0;
		}
		loading = false;
	}

	public virtual  void OnGUI (){
				
		GUI.skin = conGUI; //set GUI skin
		
			if(state == 0)
			UnityEngine.GUI.Label(new UnityEngine.Rect(UnityEngine.Screen.width - 100 ,20,100,30),"<b><size=14> Version 1.1 </size></b>");
 
		if(showConnectionStatus)
            GUI.Label(new Rect(0, 10, 500, 20), " <b> Status:  " + PhotonNetwork.connectionStateDetailed + "</b>", conGUI.customStyles[20]);

        // While a create or join is pending, alpha is pinned at 0 every frame, which hides the
        // menu until a failure callback clears connecting.
        if (connecting)
        {
            alpha = 0;
            loading = true;
        }	
// While a fade or connect is running, every control is disabled except on the name screen, so the
// player cannot send a second create or join request.
if (loading && state != 0)
            GUI.enabled = false;
        else
            GUI.enabled = true;
		
		// Every control drawn after this uses alpha for its transparency; LoadingEffect resets the
		// color to opaque afterwards.
		GUI.color = new Color(1,1,1,alpha); //adjust alpha value which is responsible for transition		
		
		if(state == 0) //if state is 0, then show screen where you have to enter name
		{ 
			EnterName(); //show name window
			LogoBOOL = false;
		}
		else if(state == 1){ //if state is 1, the show main menu
		
		MainMenu(); //shows main menu
		BGE = true;
		LogoBOOL = true;
		LoadingBOOL = false;
		}
		else if(state == 2){ //if state is 2, then show server (games) list
			
		ServerList();
		BGE = false;
		LogoBOOL = false;
		LoadingBOOL = false;
		}	
		else if(state == 3){ //if state is 3, then show create server menu			
			CreateServer();
		LogoBOOL = false;
		LoadingBOOL = false;
		}
		
		else if(state == 5){ //if state is 5, then show exit game window
			QuitGame();
		}
		
		// States 2 and 3 get a back button; 0, 1 and 5 have their own buttons to leave.
		if(state > 1 && state != 5) //if state is bigger then 1 and is not equal to 5 (quit) 
		ButtonBack(); //show back button
		
		LoadingEffect(); //loading effect (rotating symbol)
	}

	public virtual  void EnterName (){
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 175, UnityEngine.Screen.height / 2 - 57, 350, 115), string.Empty, conGUI.customStyles[0]); //start "Enter name" window
         UnityEngine.GUILayout.BeginVertical();
		UnityEngine.GUILayout.Space(20); //free space from top
		
		UnityEngine.GUILayout.BeginHorizontal(); //start horizontal group with window
		UnityEngine.GUILayout.Space(25); //free space from left
		UnityEngine.GUILayout.Label("<b><size=16>Name:</size></b>"); //show "Name" in label
        UnityEngine.GUILayout.Space(20); //free space before writing window
        UnityEngine.GUI.SetNextControlName("user");
				// Newlines are removed before the field is drawn, so an Enter key press never
				// stays in the stored name.
				playerName = playerName .Replace("\n", ""); //disable entering new line values on text field (pressing Enter key)
		playerName = UnityEngine.GUILayout.TextField(playerName ,20, conGUI.customStyles[2],UnityEngine.GUILayout.Width(223), UnityEngine.GUILayout.Height(25)); 
		UnityEngine.GUILayout.FlexibleSpace();
        UnityEngine.GUILayout.EndHorizontal(); //close horizontal group
		
		UnityEngine.GUILayout.Space(30);
		UnityEngine.GUILayout.BeginHorizontal();  //start horizontal group with buttons
		
        UnityEngine.GUILayout.Space(115); //free space from left before button
		// Both buttons react only once the name has at least 3 characters; the TextField caps it
		// at 20.
		if (UnityEngine.GUILayout.Button("Quit", conGUI.customStyles[1], UnityEngine.GUILayout.Width(110), UnityEngine.GUILayout.Height(32)) && playerName != string.Empty && playerName.Length >= 3){
		 //if button was clicked then
		PlayAudioClip(backSound, this.transform.position,1); //play "Back" sound
        UnityEngine.Application.Quit(); //quit game
       }
		UnityEngine.GUILayout.Space(5);
		if (UnityEngine.GUILayout.Button("Continue", conGUI.customStyles[1], UnityEngine.GUILayout.Width(110), UnityEngine.GUILayout.Height(32)) && playerName != string.Empty && playerName.Length >= 3){
		 //if button was clicked then
		PlayAudioClip(clickSound, this.transform.position,1); //play "Click" sound
        UnityEngine.PlayerPrefs.SetString("PlayerName", playerName); //set player name
		this.StartCoroutine_Auto(FadeGUI(1)); //Start transition	
		}
		
		UnityEngine.GUILayout.EndHorizontal(); //close horizontal group
        UnityEngine.GUILayout.EndVertical(); //close vertical group
        UnityEngine.GUILayout.EndArea(); //close "Enter name" window
	}

	public virtual void  MainMenu (){
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(5, UnityEngine.Screen.height - 235, 300, 300)); //start main menu buttons group

		// Goes straight to state 2 with no fade and starts a delayed fetch of the room list.
		if(UnityEngine.GUILayout.Button(string.Empty, conGUI.customStyles[5])) //button to play which show server list window
		{
        state = 2; //change state to 2
		this.StartCoroutine_Auto(RefreshingList()); //refresh server list
		PlayAudioClip(clickSound, this.transform.position,1); //play "Click" sound
		}
		
        if (UnityEngine.GUILayout.Button(string.Empty, conGUI.customStyles[6])) //button to create server which show window for creating server
		{
			state = 3; //change state to 3
			PlayAudioClip(clickSound, this.transform.position,1); //play "Click" sound
		}
		
        if (UnityEngine.GUILayout.Button(string.Empty, conGUI.customStyles[7])) //button to customize gun, ship and body
		{
			PlayAudioClip(clickSound, this.transform.position,1); //play "Click" sound
        UnityEngine.Application.LoadLevel("Customize"); //load level where you can customize
		}
		
        if (UnityEngine.GUILayout.Button(string.Empty, conGUI.customStyles[8])) //button to show quit game window
		{
			state = 5; //change state to 5
			PlayAudioClip(clickSound, this.transform.position,1); //play "Click" sound
		}
        UnityEngine.GUILayout.EndArea(); //close buttons group		
	}
	
	// Create Server 

	public virtual  void CreateServer (){
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 225, UnityEngine.Screen.height / 2 - 110, 450, 240), string.Empty, conGUI.customStyles[10]); //start "Create game" window
		
					UnityEngine.GUI.Box(new UnityEngine.Rect(30, 30, 150, 30), "Host Name: ");
					hostName = hostName.Replace("\n",""); //disable entering new line values on text field (pressing Enter key)
					hostName = UnityEngine.GUI.TextField(new UnityEngine.Rect(200, 30, 220, 30), hostName, 20, conGUI.customStyles[2]); 
					
					UnityEngine.GUI.Box(new UnityEngine.Rect(30, 70, 150, 30), "Max Players: ");
					//Max Players
					//max players allowed to join server -> you can adjust array below (set count of numbers to adjust count of max player variation)		
		if(GUI.Button(new Rect(200, 70, 40, 30), "<<", "Box")&& maxPlayersIndex < maxPlayers.Length){
			maxPlayersIndex--;

			if(maxPlayersIndex < 0)
			maxPlayersIndex = maxPlayers.Length - 1;
		}
		// Throws IndexOutOfRange if maxPlayers is empty; exampleCustomProps and GameModes below
		// have the same need.
		GUI.Box(new Rect(260, 70, 100 , 30), maxPlayers[maxPlayersIndex].ToString());
		
		if(GUI.Button(new Rect(380, 70, 40, 30), ">>", "Box")&& maxPlayersIndex < maxPlayers.Length){
			maxPlayersIndex++;

			if(maxPlayersIndex > maxPlayers.Length - 1)
			maxPlayersIndex = 0;
		}
		
		//select level (scenes) that will be played (adjust "exampleCustomProps" array to select what you want)		
		GUI.Box(new Rect(30, 110, 150, 30), "Map: ");
		
		//select level here
		//set the array as you want and as many level as you want
					if(GUI.Button(new Rect(200, 110, 40, 30), "<<", "Box")&& mapIndex < exampleCustomProps.Length){
			mapIndex--;
			
			if(mapIndex < 0)
			mapIndex = exampleCustomProps.Length - 1;
		}
		
		//select gamemode here
		GUI.Box(new Rect(30, 150, 150, 30), "Game Mode: ");
		
		if(GUI.Button(new Rect(200, 150, 40, 30), "<<", "Box")&& modeIndex < GameModes.Length){
			modeIndex--;
			
			if(modeIndex < 0)
			modeIndex = GameModes.Length - 1;
		}
		GUI.Box(new Rect(260, 110, 100 , 30), exampleCustomProps[mapIndex]);
		
		if(GUI.Button(new Rect(380, 110, 40, 30), ">>", "Box")&& mapIndex < exampleCustomProps.Length){
			mapIndex++;
			
			if(mapIndex > exampleCustomProps.Length - 1)
			mapIndex = 0;
		}
		GUI.Box(new Rect(260, 150, 100 , 30), GameModes[modeIndex]);
		
		if(GUI.Button(new Rect(380, 150, 40, 30), ">>", "Box")&& modeIndex < GameModes.Length){
			modeIndex++;
			
			if(modeIndex > GameModes.Length - 1)
			modeIndex = 0;
		}
		
		GUILayout.BeginHorizontal();	
			
			if(GUI.Button(new Rect(290, 196, 150, 35), "Create Game", conGUI.customStyles[1])){ //button to create room	
					//settings players	
					PhotonNetwork.player.name = playerName; //set player name						
					MapSelected = exampleCustomProps[mapIndex];
					
			// customProps is built but never passed on; the room uses only myCustomProperties.
			Hashtable customProps = new Hashtable();
		customProps.Add("MyString", LevelName); //Description -> Level name
		
			Hashtable myCustomProperties = new Hashtable();			
		// "MyString" holds the scene name that every client loads in OnJoinedRoom, so each
		// exampleCustomProps entry must name a scene in the build.
		myCustomProperties["MyString"] = exampleCustomProps[mapIndex]; //set level name property based on the array element number
		myCustomProperties["GameMode"] = GameModes[modeIndex]; //set GameMode property based on the array element number
					
		// Only properties listed here are sent to the lobby; ServerList reads both keys, so
		// removing either one breaks the list.
		string[] customPropsToExpose = new string[] { "MyString", "GameMode" }; //store (concatenate) cutom properties 
					
                    PhotonNetwork.CreateRoom( hostName, true, true, maxPlayers[maxPlayersIndex], myCustomProperties, customPropsToExpose ); //create room with properties we created above
					// Hides the menu until OnJoinedRoom loads the level or a failure callback
					// clears connecting.
					connecting = true;
			}			
		GUILayout.Space(20);
		
		GUILayout.EndHorizontal();
		GUILayout.EndArea(); //close "Create game" window
	}

	public virtual  void ServerList (){
		//lets make the scroll view
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 400, UnityEngine.Screen.height / 2 - 180, 800, 400), string.Empty, conGUI.customStyles[11]); //start game list window
		
		if(UnityEngine.GUI.Button(new UnityEngine.Rect(15, 10, 130, 35), "Refresh", conGUI.customStyles[14])) //button to refresh game list
		this.StartCoroutine_Auto(RefreshingList()); //run coroutine which refresh game list		
		
		UnityEngine.GUI.Box(new UnityEngine.Rect(145, 10, 140, 30), "Host Name", conGUI.customStyles[15]); //properties name on top of list
		UnityEngine.GUI.Box(new UnityEngine.Rect(295, 10, 140, 30), "Map Name", conGUI.customStyles[15]);
		UnityEngine.GUI.Box(new UnityEngine.Rect(445, 10, 130, 30), "Game Mode", conGUI.customStyles[15]);
		UnityEngine.GUI.Box(new UnityEngine.Rect(585, 10, 80, 30), "Players", conGUI.customStyles[15]);
		UnityEngine.GUI.Box(new UnityEngine.Rect(675, 10, 60, 30), "Ping", conGUI.customStyles[15]);		
		
        // The scroll content is a fixed 1000 pixels high, so at 30-pixel rows only about 30 rooms
        // can be reached.
        scroll = UnityEngine.GUI.BeginScrollView(new UnityEngine.Rect(15, 67, 765, 315), scroll, new UnityEngine.Rect(0, 0, 220, 1000), false, true); //start scroll view (scroll area)
		
		// Rooms are drawn only after a refresh has run, so roomList is not null here.
		if(listRefreshed && !loading){ //if server list was refreshed and loading effect is disabled then
			
		foreach (RoomInfo game in roomList) //loop through active rooms
		{
        UnityEngine.GUILayout.BeginHorizontal("Label"); //start horizontal group
		if(UnityEngine.GUILayout.Button("Join Game", conGUI.customStyles[12], UnityEngine.GUILayout.Width(120), UnityEngine.GUILayout.Height(30))) //button to join
		{
		    // Uses the player count from the last refresh; the server can still reject the join,
		    // which reaches OnPhotonJoinRoomFailed.
		    if(game.playerCount < game.maxPlayers) //if players in active room is smaller than max players allowed to join then
			{
				PhotonNetwork.JoinRoom(game.name); //join the room
				PhotonNetwork.playerName = playerName; //set our player name
				connecting = true;
			}
			
			else //else
			Debug.Log("Room is full"); //show that room is full									
		}
		
		//show in window the active rooms properties
		UnityEngine.GUILayout.Box(game.name, conGUI.customStyles[13], UnityEngine.GUILayout.Width(150), UnityEngine.GUILayout.Height(30));
		// Indexing throws if a room lacks these keys, so rooms made without them break the whole
		// list.
		UnityEngine.GUILayout.Box(game.customProperties["MyString"].ToString(), conGUI.customStyles[13], UnityEngine.GUILayout.Width(150), UnityEngine.GUILayout.Height(30));
		UnityEngine.GUILayout.Box(game.customProperties["GameMode"].ToString(), conGUI.customStyles[13], UnityEngine.GUILayout.Width(140), UnityEngine.GUILayout.Height(30));
				UnityEngine.GUILayout.Box(game.playerCount + "/" + game.maxPlayers, conGUI.customStyles[13], UnityEngine.GUILayout.Width(90), UnityEngine.GUILayout.Height(30));
		// Shows this client's ping to the server, so every row has the same value.
		UnityEngine.GUILayout.Box(PhotonNetwork.GetPing().ToString(), conGUI.customStyles[13], UnityEngine.GUILayout.Width(70), UnityEngine.GUILayout.Height(30));
		UnityEngine.GUILayout.EndHorizontal(); //close horizontal group
		}
		
		if(roomList.Length == 0 && !loading) //if there's no any active room then
		UnityEngine.GUI.Label(new UnityEngine.Rect(320,150,200,30),"<b>No games found!!!</b>"); //show "No games found"
		}
		
		UnityEngine.GUI.EndScrollView(); //close scroll view		
	UnityEngine.GUILayout.EndArea(); //close game list window
	}

	public virtual  void QuitGame (){
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 150, UnityEngine.Screen.height / 2 - 60, 300, 120), string.Empty, conGUI.customStyles[3]); //start quit game window
         UnityEngine.GUILayout.BeginVertical();

        UnityEngine.GUILayout.Space(20); //free space from left
				
		UnityEngine.GUILayout.BeginHorizontal(); //start horizontal group
		UnityEngine.GUILayout.Space(10); //free space from right (little bit)
        UnityEngine.GUILayout.Label("<b>Are you sure you want to exit?</b>"); //show message as Label
        UnityEngine.GUILayout.FlexibleSpace();
		UnityEngine.GUILayout.EndHorizontal(); //close horizontal group		
		UnityEngine.GUILayout.Space(30);		
		UnityEngine.GUILayout.BeginHorizontal(); //start horizontal group (nested)
		
        UnityEngine.GUILayout.Space(95); //free space from left 
		if(UnityEngine.GUILayout.Button("<b>Cancel</b>", conGUI.customStyles[4], UnityEngine.GUILayout.Width(90), UnityEngine.GUILayout.Height(35))) //cancel button
		{
			this.StartCoroutine_Auto(FadeGUI(1)); //start "move back to previous state" transition
			PlayAudioClip(backSound, this.transform.position,1); //play "Back" sound
		}
		UnityEngine.GUILayout.Space(10);			
        if (UnityEngine.GUILayout.Button("<b>Yes</b>", conGUI.customStyles[4], UnityEngine.GUILayout.Width(90), UnityEngine.GUILayout.Height(35))) //quit game after button pressed
		{
		 //if button was clicked then
		PlayAudioClip(clickSound, this.transform.position,1); //play "Click" sound
        UnityEngine.Application.Quit(); //quit game
        }
		
		UnityEngine.GUILayout.EndHorizontal(); //close horizontal group
		UnityEngine.GUILayout.EndVertical(); //close vertical group
		UnityEngine.GUILayout.EndArea(); //close quit game window
	}

	public virtual  void ButtonBack (){
		UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(10, UnityEngine.Screen.height - 80, 150, 400)); //start button back window
        if (UnityEngine.GUILayout.Button(string.Empty, conGUI.customStyles[9])) //button
		{
			PlayAudioClip(backSound, this.transform.position,1); //play "Back" sound
			// Clearing this makes the next visit to the list wait for a new refresh before showing
			// old rooms.
			listRefreshed = false;
			this.StartCoroutine_Auto(FadeGUI(1)); //start transition move back to previous state
		}
        UnityEngine.GUILayout.EndArea(); //close button back window	
	}

	public virtual  void LoadingEffect (){		
		GUI.color = new Color(1,1,1,1); //loading effect allows to play anytime even alpha value is 0
		
		if(loading && state > 0) //if loading effect was started(enabled) and state is bigger than 0 then
		{
		//show rotated (animated) rotating loading texture
		Vector2 pivot = new Vector2(Screen.width - 50,Screen.height - 50);
		// The rotation matrix set here is not reset, so any control drawn after this in the same
		// OnGUI call also rotates.
		GUIUtility.RotateAroundPivot(rotAngle % 360, pivot); //rotate around pivot point
		GUI.DrawTexture(new Rect(Screen.width - 50 - size/2,Screen.height - 50 - size/2, size ,size), loadingTexture); //draw rotating texture
		}
	}
	
	// UPDATE_1.1
	public virtual System.Collections.IEnumerator RefreshingList (){
		loading = true;
		
		// The one-second wait gives the lobby time to send its room list before it is read.
		yield return new UnityEngine.WaitForSeconds(1); //wait for a 1 second
		roomList = PhotonNetwork.GetRoomList(); //get active rooms list (game list) in selected lobby		
		loading = false;
		listRefreshed = true;
	}
	
	//other functions

	// PlayAudioClip -> play 3D audio clip in specified position (x,y,z)

	public virtual UnityEngine.AudioSource PlayAudioClip ( UnityEngine.AudioClip clip ,   UnityEngine.Vector3 position  ,   float volume  ){
	// One temporary object is made per sound and destroyed after clip.length seconds; a null clip
	// throws at that call.
	UnityEngine.GameObject go = new UnityEngine.GameObject( "One shot audio" ); //create empty game object called One shot audio
    go.transform.position = position; //set position of game object
        UnityEngine.AudioSource source = (UnityEngine.AudioSource) go.AddComponent( typeof( UnityEngine.AudioSource ) ); //add audio source component to the game object
        source.clip = clip; //assign clip to the audio source
        source.volume = volume; //adjust volume
        source.Play(); //play the audio on audioSource - game object's component (on game object)
        UnityEngine.Object.Destroy( go, clip.length ); //destoy the game object when clip finisned play (after play the clip)
        return source; //return the audio source
	}

	//Photon Functions

	public virtual void OnConnectedToPhoton()
	{
		Debug.Log("OnConnectedToPhoton()..... Called when the server is available and before client authenticates.");
		// Clears the pending flag so the menu is shown again once the server can be reached.
		connecting = false;
	}

	public virtual void OnJoinedLobby()
	{
		Debug.Log("OnJoinedLobby().... Use a GUI to show existing rooms available in PhotonNetwork.GetRoomList().");
		
	}

	public virtual void OnReceivedRoomListUpdate()
	{
		Debug.Log("OnReceivedRoomListUpdate()....");
	}

	public virtual void OnCreatedRoom()
	{
		Debug.Log("OnCreatedRoom()....");
	}

	/// <summary>
	/// Pausing the message queue keeps network messages from being handled until the new scene has
	/// loaded; the Start method of this menu turns it back on.
	/// </summary>
	public virtual System.Collections.IEnumerator OnJoinedRoom()
	{
		Debug.Log("Room: " + PhotonNetwork.room.name + "_   OnJoinedRoom() called by PUN. Now this client is in a room.");
		connecting = true;
		PhotonNetwork.isMessageQueueRunning = false;
		yield return new WaitForSeconds(1);	
		string current = (string)PhotonNetwork.room.customProperties["MyString"];

		// Loads the scene named by the room's "MyString" property; a missing or wrong name fails
		// here.
		Application.LoadLevel(current);	
	}

	public virtual void OnPhotonJoinRoomFailed()
	{
		Debug.Log("OnPhotonJoinRoomFailed()....     Called if a JoinRoom() call failed. Most likely because the room does not exist or the room is full.");
		alpha = 2; //show the menu again, which connecting held at 0
		// Each failure callback clears both flags, which brings the menu back and unlocks its
		// controls.
		connecting = false;
		loading = false;
	}
	
	public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.LogError("OnFailedToConnectToPhoton().....      Cause: " + cause);
		connecting = false;
		loading = false;
	}
	
	public virtual void OnPhotonCreateRoomFailed()
	{
		Debug.Log("OnPhotonCreateRoomFailed()...... Called if a CreateRoom() call failed. Most likely because the room name is already in use");
		alpha = 2; //show the menu again, which connecting held at 0
		connecting = false;
		loading = false;
	}
}
