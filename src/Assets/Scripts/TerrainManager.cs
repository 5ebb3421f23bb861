using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using System.Collections.Generic;
public partial class TerrainManager : Photon.MonoBehaviour {

    public static TerrainManager instance;
    public bool CreateBuildings = true;

    public bool SpawnShark = true;
    public GameObject StartingTerrain;
    public string[] Buildings;
    public GameObject[] MainMenuObjectsToInstantiate;
    public static float TileSize = 64;

    private bool _useCoroutine;
    private int _citySize=1;
    private bool _readyToSpawnBuildings;

    private bool _waitForRoom;

    private bool _tutorialIsDone;

    private Transform Player;
    private GameObject BuildingsCategory;

    private Array AllMyTerrain = new Array();
    private List<int> TilesToSpawnBuildingsOn = new List<int>();

    private TileManager _tileManager;


    public virtual void Awake()
	{
            // FindObjectOfType returns the first TerrainManager it finds, which is not necessarily
            // this one.
            instance = (TerrainManager)FindObjectOfType(typeof(TerrainManager));

            if(instance == null)
                Debug.Log("Could not locate a TerrainManager object. \n" + "You have to have exactly" + " one TerrainManager in the scene.");

            BuildingsCategory = GameObject.Find("Buildings");
            SetupEnemySensorCollision();
        
            //We are in open game and the tutorial
            GameObject tutorialPlayer = GameObject.Find("Player");
            if(tutorialPlayer)
                Destroy(tutorialPlayer);

            _tileManager = (TileManager)GetComponent(typeof(TileManager));
	}

    private void SetupEnemySensorCollision()
    {
	    // Objects on the EnemySensors layer do not collide with any of these layers.
	    Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemySensors"), LayerMask.NameToLayer("Default"));
	    Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemySensors"), LayerMask.NameToLayer("Players"));
	    Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemySensors"), LayerMask.NameToLayer("Buildings"));
	    Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemySensors"), LayerMask.NameToLayer("Ground"));
	    Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemySensors"), LayerMask.NameToLayer("Sensors"));
	    Physics.IgnoreLayerCollision(LayerMask.NameToLayer("EnemySensors"), LayerMask.NameToLayer("Projectiles"));
    }

    public virtual void OnApplicationQuit()
    {
        PhotonNetwork.Disconnect();
        // Clearing the room name means the next launch takes the offline branch in Start.
        PlayerPrefs.SetString("RoomToJoin", string.Empty);
        instance = null;
    }

	public virtual void Start () 
    { 
        //TERRAIN MANAGER MAINTAINS: objects you need at the main menu
	    int i=0;
        for(; i< MainMenuObjectsToInstantiate.Length; i++)
            if(!GameObject.Find(MainMenuObjectsToInstantiate[i].name))
            {
                // A copy is made only if no object with that name exists. The name is then copied
                // over to drop the "(Clone)" suffix, so the Find check matches next time and no
                // duplicate is created.
                GameObject menuObject = (GameObject)Instantiate(MainMenuObjectsToInstantiate[i], Vector3.zero, Quaternion.identity);
                menuObject.name = MainMenuObjectsToInstantiate[i].name;
            }

        
        string save = PlayerPrefs.GetString("CurrentSave", string.Empty);
        // Save data is keyed by the current save name used as a prefix. An empty name falls back
        // to the default.
        string myName = PlayerPrefs.GetString(save + "SaveName", string.Empty);
        if(string.IsNullOrEmpty(myName))
            myName = "Mako";

        PhotonNetwork.player.name = myName;

        int TriIndex = AStar.instance.CreateTileGraph(StartingTerrain);

        string roomTojoin = PlayerPrefs.GetString("RoomToJoin", string.Empty);

        //Playing our starting level for the first time
        if(string.IsNullOrEmpty(roomTojoin))
        {
	        // Offline mode must be set before JoinRoom so the join completes locally and
	        // OnJoinedRoom still fires.
	        PhotonNetwork.offlineMode=true;
            
            // Update returns early while this is set; OnJoinedRoom clears it.
            _waitForRoom = true;
            PhotonNetwork.JoinRoom("Offline Room");
        }
        //MULTI/TRAIN
        else
        {
            if(TutorialGUI.instance)
                TutorialGUI.instance.SetStateDone();

           PhotonNetwork.isMessageQueueRunning = true;
            //must be in a connected room state to get into this function
            _waitForRoom = true;
            PhotonNetwork.JoinRoom(roomTojoin);
	    }
    }

    //If we can't join a room - we don't exist right?
    public virtual void OnPhotonJoinRoomFailed()
    {
        string roomTojoin = PlayerPrefs.GetString("RoomToJoin", string.Empty);
        Debug.Log("Creating a room " + roomTojoin);

        var roomProperties = new ExitGames.Client.Photon.Hashtable();
        roomProperties.Add("Password", PasswordCheck.Hash(roomTojoin, PlayerPrefs.GetString("Password", string.Empty)) );
        roomProperties.Add("HackDifficultyIncrease", PlayerPrefs.GetInt("HackDifficultyIncrease", 0));
        roomProperties.Add("PVP", PlayerPrefsX.GetBool("PVP", false));


        // These keys are the room properties listed for the lobby.
        string[] lobby = new string[]{"Password", "HackDifficultyIncrease", "PVP"};

        int newMaxPlayers = PlayerPrefs.GetInt("RoomSize", 5);

        //We had to create this because we couldn't join. Achievement time
        AchievementManager.instance.Achieve(AchievementIndex.JackingIn);

        PhotonNetwork.CreateRoom(roomTojoin,true,true, newMaxPlayers, roomProperties, lobby);
    }

    public virtual void OnPhotonCreateRoomFailed()
    {
        string roomTojoin = PlayerPrefs.GetString("RoomToJoin", string.Empty);
        Debug.Log("Oh crap, couldn't join or create");

        Application.LoadLevel("MainMenu");
    }

    //Once we join or create a room, we spawn in
    public virtual void OnJoinedRoom()
    {

        //Always clean up extra listeners
        Destroy(GameObject.Find("AudioListener"));

        SpawnPlayer();

        if(PlayerPrefsX.GetBool("Load", false))
            PlayerSaveManager.instance.LoadGame();
        
        //Who ever isn't me should not spawn shark. They should only do it for themselves
        if(!PhotonNetwork.offlineMode)
        {
            if(!PhotonNetwork.isMasterClient)
                SpawnShark = false;
            else{
                //Using a random seed to sync up buildings between all clients
                ExitGames.Client.Photon.Hashtable roomProperties = new ExitGames.Client.Photon.Hashtable();
                // The int overload of Random.Range excludes the maximum, so the seed falls between
                // 151 and 10008. Only the master client writes it.
                roomProperties.Add("RandomSeed", Random.Range(151, 10009));
                PhotonNetwork.room.SetCustomProperties(roomProperties);
            }

            _readyToSpawnBuildings = true;
        }
        //Offline, setup stuff
        else if(TutorialGUI.instance && PlayerPrefsX.GetBool("Skip Tutorial", false))
            TutorialGUI.instance.SetStateDone();
        else
            _readyToSpawnBuildings = false;

        ((BuildingNameGenerator)BuildingsCategory.GetComponent(typeof(BuildingNameGenerator))).InitializeNames();

        // This is cleared last so Update does nothing until the player, the save and the names are
        // set up.
        _waitForRoom = false;
    }

    public virtual void Update () 
    {
        if(_waitForRoom)
        	return;

        //Start Playing as soon as PhotonNetwork.offlineMode is set AND thee environment is done being created (!usecoroutine)
        if(!_readyToSpawnBuildings && PhotonNetwork.offlineMode && !_useCoroutine)
        {
	        //If we skipped the tutorial we are good to go!
	        if(!TutorialGUI.instance)
                _readyToSpawnBuildings = true;
            else
                CheckAndCreateTerrain_UnderPlayer();
        }
        //Skip the tutorial or done with the state is done the state is done
        else if(GameStateMachine.instance.getstate() == GameState.Loading && _readyToSpawnBuildings)
        {
            SpawnEndBuilding();
            SpawnInitialStore();

            //Setup the first terrain piece @idx 0
            AllMyTerrain.push(StartingTerrain); //idx 0
            CheckAndCreateTerrain_UnderPlayer();

            //We will always spawn buildings on the first tile. Including it in the list will effect the inventory because this runs twice
            if(!TilesToSpawnBuildingsOn.Contains(0))
                    TilesToSpawnBuildingsOn.Add(0);

            for(int i = 0; i<TilesToSpawnBuildingsOn.Count; i++)
            {
                if(CreateBuildings)
                    SpawnBuildingsOnTerrain((GameObject)AllMyTerrain[TilesToSpawnBuildingsOn[i]], false);
            }

            // The list is cleared and _useCoroutine is set so this branch and the offline tutorial
            // branch never run again. Later tiles then spawn buildings as they are created.
            TilesToSpawnBuildingsOn.Clear();
            _useCoroutine = true;           //read for generating more stuff when we move
            _readyToSpawnBuildings = false; //We are only done this because of a bug 
            ((InventoryControl)Player.GetComponent(typeof(InventoryControl))).SetupLoadedPlayer(); //We are now ready for this
            GameStateMachine.instance.setstate_running();
           
        }
        //Online
        else if(GameStateMachine.instance.getstate() == GameState.Loading && !_useCoroutine)
        {
            _useCoroutine = true;
            ((InventoryControl)Player.GetComponent(typeof(InventoryControl))).SetupLoadedPlayer();
            GameStateMachine.instance.setstate_running();
        }
        //Update loop
        else if(GameStateMachine.instance.getstate() == GameState.Running && _useCoroutine)
            CheckAndCreateTerrain_UnderPlayer();
    }

    private void CheckAndCreateTerrain_UnderPlayer()
    {
        Vector3 position = Vector3.zero;
        if(Player)
            position = Player.position;

	    //Corner positions (-1,-1)-ish
	    int intPosX = (int)(position.x / TileSize);
	    float x = (intPosX)*TileSize+0;
	            
	    int intPosZ = (int)(position.z / TileSize);
	    float z = (intPosZ)*TileSize+0;
	    
        Vector3 corner = new Vector3(x, StartingTerrain.transform.position.y, z);

        CheckAndCreateAdjacentTerrain(corner);
    }

    private void CheckAndCreateAdjacentTerrain(Vector3 position)
    {

	    //Using the Corner position (-1,-1)-ish of where we are standing 1,(1,1)-ish is adjacent
	    float xNext = TileSize;
	    float zNext = TileSize;

        // Covers a 5x5 block of 25 tile spots, from two tiles before the corner to two tiles after
        // it on each axis.
        for (int x = -2 ; x <= 2; x++)
        {
            for (int z = -2 ; z <= 2; z++)
            {
                Vector3 spot = new Vector3(position.x + (x * xNext), position.y, position.z + (z * zNext));
                
                //Don't create terrain on top of each other
                if(!TerrainExists(spot))
                    CreateTerrain(spot, _useCoroutine);
            }
        }
    }

	private bool TerrainExists(Vector3 pos)
	{
		for(int i=0; i<AllMyTerrain.length; i++)
		{
			GameObject t = (GameObject)AllMyTerrain[i];
			// Destroyed tiles evaluate false and are skipped, so their spot reads as empty and
			// gets a new tile.
			if(!t)
			{
				continue;
			}
			// Unity's Vector3 == allows a tiny tolerance. Spots are always built as whole
			// multiples of TileSize, so matching positions compare equal.
			if(pos == t.transform.position)
				return true;
		}
		
		return false;
	}

        public virtual void CreateTerrain(Vector3 position, bool useCoroutine)
        {
	    GameObject newTile = (GameObject)Instantiate(StartingTerrain, position, StartingTerrain.transform.rotation);
		
	    int TriIndex = AStar.instance.CreateTileGraph(newTile);
	    newTile.name += "(" + TriIndex + ")";
	    newTile.transform.parent = transform;
		
	    AllMyTerrain.push(newTile);

            ((ChunkManager)newTile.GetComponent(typeof(ChunkManager))).SetPlayer(Player);
            // The default City Size of 9 gives 36. Online the value 101 fails the cityEdge < 100
            // test, so the building cap never applies.
            int cityEdge = PlayerPrefs.GetInt("City Size", 9)*4;
            //Are we using extra computational time online?
            if(!PhotonNetwork.offlineMode)
                cityEdge = 101;

            if(!CreateBuildings)
                return;

            // _citySize starts at 1, so with a cap of 36 buildings go on 35 created tiles.
            if(cityEdge < 100 && _citySize >= cityEdge)
                return;

            SpawnBuildingsOnTerrain(newTile, useCoroutine);

            _citySize++;
        }


    	private void SpawnBuildingsOnTerrain(GameObject terrain, bool useCoroutine)
    	{
		    if(!TutorialGUI.instance)
		    {
			    _tileManager.SpawnBuildingsOnTerrain(terrain, useCoroutine);
		    }
		    else
			    TilesToSpawnBuildingsOn.Add(AllMyTerrain.length-1);
    	}

	private void SpawnEndBuilding()
	{
		BuildingManager end = TileManager.instance.SpawnEndBuilding();

		Rect rect = end.getRect();

        if(SpawnShark)
        {
	        Vector3 SpawnPos = new Vector3(rect.x, 15, rect.y);
	        
	        int safeSpawnDistance = 50;
	        // The spawn point moves 50 units along x and z when that puts it farther from the
	        // origin. For example, a rect at (10,20) gives (10,15,20), which becomes (60,15,70).
	        Vector3 safe = SpawnPos + new Vector3(safeSpawnDistance, 0, safeSpawnDistance);
	        
	        if(SpawnPos.sqrMagnitude < safe.sqrMagnitude)
	        	SpawnPos = safe;
	        
	        EnemySpawner.instance.SpawnThisEnemy(end.transform, SpawnPos, new EnemySpawn(EnemyIndex.Shark, 5), null);
	    }
	}

	private void SpawnInitialStore()
	{
		TileManager.instance.SpawnInitialStore();
	}
}
