/*
 * Holds the game's state and applies each requested change a frame late, pausing or resuming time
 * and input along the way. Each setstate_* call first pauses, or for Running resumes, time, mouse
 * look, camera shake and items, and then records _nextState. LateUpdate flags a pending change,
 * and the next Update commits it and asks GUISelector for the matching panel. OnGUI keeps cursor
 * lock and movement input in step with _nextState, not State. Awake publishes the singleton and
 * caches scene containers. Player components such as inventory, camera and mouse look stay null
 * until SetPlayer is called.
 */
using UnityEngine;
using System;

[Serializable]
public class GameStateMachine : Photon.MonoBehaviour
{
    [NonSerialized]
    public static GameStateMachine instance;
    /// <summary>
    /// setstate_running sets this to Time.time plus _inputDelay, which is 0.2 s by default.
    /// </summary>
    public float NextInputTime;
    public bool Rift;

    private MouseLook MouseLookScriptX;
    private MouseLook MouseLookScriptY;
    private CameraShakeManager CameraShakeScript;
    private Transform Player;
    private InventoryControl _inventory;
    private UnityStandardAssets.Characters.FirstPerson.FirstPersonController _fpsController;
    private Camera _uiCamera;
    private Transform _temporaryObjectsCategory;
    private Transform _buildingsCategory;
    private Transform _enemiesCategory;
    private float _inputDelay;
    /// <summary>
    /// State is the committed state that getstate reports, and _nextState is the latest request;
    /// they differ only while a change is pending.
    /// </summary>
    private GameState State;
    private GameState _nextState;
    private bool _changeNextFrame;

    /// <summary>
    /// Both states start at Loading, so no change is pending until a setstate call asks for a
    /// different state.
    /// </summary>
    public GameStateMachine()
    {
        _inputDelay = 0.2f;
        State = GameState.Loading;
        _nextState = GameState.Loading;
        Rift = true;
    }

    public virtual void OnApplicationQuit()
    {
        instance = null;
    }

    // Awake is called when the script instance is being loaded.
    private void Awake()
	{
        instance = this;
        if (instance == null)
			Debug.Log("Could not locate a GameStateMachine object. \n" + "You have to have exactly one GameStateMachine in the scene.");

        FindMouseLookScripts();
	    // The scene must contain objects named Temporary Objects, Buildings and Enemies, or
	    // reading .transform on the failed Find throws.
	    _temporaryObjectsCategory = GameObject.Find("Temporary Objects").transform;
	    _buildingsCategory = GameObject.Find("Buildings").transform;
	    _enemiesCategory = GameObject.Find("Enemies").transform;
        // If no player is set yet, pausing here freezes time when offline and leaves the
        // player-side parts alone.
        setstate_loading();
	}

    public virtual void SetPlayer(Transform player)
    {
        // The player hierarchy must have InventoryControl and FirstPersonController on its root
        // and a Camera at Head/Main Camera.
        Player = player;
        _inventory = (InventoryControl)player.GetComponent(typeof(InventoryControl));
        _uiCamera = (Camera) player.transform.Find("Head/Main Camera").GetComponent(typeof(Camera));
        _fpsController = (UnityStandardAssets.Characters.FirstPerson.FirstPersonController)player.GetComponent(typeof(UnityStandardAssets.Characters.FirstPerson.FirstPersonController));
        FindMouseLookScripts();
    }

    public virtual Transform GetPlayer()
    {
        return Player;
    }

    public virtual Camera GetUICamera()
    {
        return _uiCamera;
    }

    public virtual InventoryControl GetInventory()
    {
        return _inventory;
    }

    public virtual Transform GetTemporaryObjectsCategory()
    {
        return _temporaryObjectsCategory;
    }

    public virtual Transform GetBuildingsCategory()
    {
        return _buildingsCategory;
    }

    public virtual Transform GetEnemiesCategory()
    {
        return _enemiesCategory;
    }

    public virtual MouseLook GetMouseX()
    {
        return MouseLookScriptX;
    }

    public virtual MouseLook GetMouseY()
    {
        return MouseLookScriptY;
    }

    public virtual void OnGUI()
    {
        // Runs on every GUI event, so cursor and movement follow a request right away, a frame
        // before its panel opens.
        LockCursorAppropriately();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (_changeNextFrame)
        {
            // _nextState may have been set back to State since LateUpdate; in that case the change
            // commits without any panel call.
            if (State != _nextState && GUISelector.instance)
                GUISelector.instance.MoveToState(_nextState);

            State = _nextState;
            _changeNextFrame = false;
        }
    }

    public virtual void LateUpdate()
    {
        // A request made during this frame's Updates is flagged here and applied in the next
        // frame's Update. One made after this point, for example in OnGUI, waits one more frame.
        if (State != _nextState)
            _changeNextFrame = true;
    }

    public virtual GameState getstate()
    {
        return State;
    }

    public virtual void setstate_running()
    {
        // Running is the only state that resumes; every other setstate call pauses before it
        // records its state.
        resume();
        _nextState = GameState.Running;
        NextInputTime = Time.time + _inputDelay;
    }

    public virtual void setstate_escapemenu()
    {
        pause();
        _nextState = GameState.EscapeMenu;
    }

    public virtual void setstate_inventory()
    {
        pause();
        _nextState = GameState.Inventory;
    }

    public virtual void setstate_shopping()
    {
        pause();
        _nextState = GameState.Shopping;
    }

    public virtual void setstate_achievements()
    {
        pause();
        _nextState = GameState.Achievements;
    }

    public virtual void setstate_paused()
    {
        pause();
        _nextState = GameState.Paused;
    }

    public virtual void setstate_loading()
    {
        pause();
        _nextState = GameState.Loading;
    }

    public virtual void setstate_gamewon()
    {
        // The shark is reset before pausing on both win and loss.
        ResetShark();
        pause();
        _nextState = GameState.GameWon;
    }

    public virtual void setstate_gameover()
    {
        ResetShark();
        pause();

        // In hardcore mode the string saved under the key named by CurrentSave is overwritten with
        // an empty string, and GameOverUGUI hides Continue as well.
        if (PlayerPrefsX.GetBool("Hardcore", false))
        {
            var slot = PlayerPrefs.GetString("CurrentSave", string.Empty);
            PlayerPrefs.SetString(slot, string.Empty);
        }
        _nextState = GameState.GameOver;
    }

    public virtual void setstate_leveling()
    {
        pause();
        _nextState = GameState.Leveling;
    }

    public virtual void setstate_readme()
    {
        pause();
        _nextState = GameState.Readme;
    }

    public virtual void setstate_options()
    {
        pause();
        _nextState = GameState.Options;
    }

    public virtual void setstate_info()
    {
        pause();
        _nextState = GameState.Info;
    }

    public virtual void setstate_chat()
    {
        pause();
        // This lets Input keep reporting key presses while a text field has focus.
        Input.eatKeyPressOnTextFieldFocus = false;
        _nextState = GameState.Chat;
    }

    public virtual void setstate_playerlist()
    {
        pause();
        _nextState = GameState.PlayerList;
    }

    // Resets the shark to be in Finality's vicinity - single player only
    public virtual void ResetShark()
    {
        // The reset happens only in offline play and only when the named shark object exists.
        if (!PhotonNetwork.offlineMode)
            return;

        var shark = GameObject.Find("TF-147/J S.H.A.R.K.");

        if (!shark)
            return;

        // Places the shark 30 units out on x and z and 15 units up from the named object. For
        // example, with that object at (100,0,100), the shark goes to (130,15,130).
        shark.transform.position = GameObject.Find("Finality, Incorporated").transform.position + new Vector3(30, 15, 30);

        const int MIN_DISTANCE_FROM_FINALITY = 60;
        // The comparison uses squared distances from the world origin. At (130,15,130) the squared
        // length is 34025 and delta (70,15,70) gives 10025, so the shark stays. At (-70,15,-70)
        // the squared length is 10025 against 34025 for delta (-130,15,-130), so the shark moves
        // to delta.
        var delta = shark.transform.position - new Vector3(MIN_DISTANCE_FROM_FINALITY, 0, MIN_DISTANCE_FROM_FINALITY);
        if ( shark.transform.position.sqrMagnitude < delta.sqrMagnitude)
            shark.transform.position = delta;

        // SendMessage calls any Reset method on the shark object's components.
        shark.SendMessage("Reset");
    }

    public virtual void ResetTemporaryObjects()
    {
        // Destroy takes the old container's children with it, while the replacement is created at
        // once, so GetTemporaryObjectsCategory returns the new one straight away.
        Destroy(_temporaryObjectsCategory.gameObject);
        _temporaryObjectsCategory = new GameObject("Temporary Objects").transform;
        _temporaryObjectsCategory.gameObject.AddComponent(typeof(ParticleOff));
    }

    private void pause()
    {
        const bool OFFLINE = true;

        // Time freezes only offline; in networked play the world keeps running and only input is
        // paused.
        if (PhotonNetwork.offlineMode == OFFLINE)
            Time.timeScale = 0;

        // The lookups are retried because the player may have been set after the last attempt.
        if (!MouseLookScriptX || !MouseLookScriptY)
            FindMouseLookScripts();

        // Camera shake is paused only when both mouse-look scripts were found.
        if (MouseLookScriptX && MouseLookScriptY)
        {
            MouseLookScriptX.PauseInput = true;
            MouseLookScriptY.PauseInput = true;
            CameraShakeScript.Pause = true;
        }

        if (_inventory)
            _inventory.PauseItems();
    }

    private void resume()
    {
        // Normal time scale and a 0.016 s fixed step are restored even online, where pause left
        // time alone.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.016f;

        if (!MouseLookScriptX || !MouseLookScriptY)
            FindMouseLookScripts();

        if (MouseLookScriptX && MouseLookScriptY)
        {
            MouseLookScriptX.PauseInput = false;
            MouseLookScriptY.PauseInput = false;
            CameraShakeScript.Pause = false;
        }
    }

    public virtual void OnDestroy()
    {
        // Leaves normal time and a free, visible cursor behind when this object is destroyed.
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.016f;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    private void FindMouseLookScripts()
    {
        if (!Player)
            return;

        // The root's MouseLook is stored as X and the one on Head as Y.
        MouseLookScriptX = (MouseLook)Player.GetComponent(typeof(MouseLook));
        MouseLookScriptY = (MouseLook)Player.Find("Head").GetComponent(typeof(MouseLook));
        CameraShakeScript = (CameraShakeManager) Player.Find("Head/Main Camera").GetComponent(typeof(CameraShakeManager));
    }

    public virtual void LockCursorAppropriately()
    {
        if (_fpsController)
        {
            // Movement input is live only for Running and PlayerList; every other requested state
            // pauses it.
            switch (_nextState)
            {
                case GameState.Running:
                    _fpsController.PauseInput = false;
                    break;
                case GameState.PlayerList:
                    _fpsController.PauseInput = false;
                    break;
                default:
                    _fpsController.PauseInput = true;
                    break;
            }
        }

        if(InputSwitcher.UsingController)
        {
            // With a controller the cursor stays hidden and locked in every state.
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;            
        }
        else
        {
            // With a mouse, Running and Loading hide and lock the cursor, every other listed state
            // shows and frees it, and unlisted states leave it as it is.
            switch(_nextState)
            {
                case GameState.Running:
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
                    break;
                case GameState.EscapeMenu:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Paused:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Inventory:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.GameWon:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.GameOver:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Shopping:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Loading:
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
                    break;
                case GameState.Leveling:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Options:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Readme:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Info:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Chat:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.PlayerList:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                case GameState.Achievements:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
                default:
                    break;
            }
        }
    }
}
