/*
 * Draws the in-game HUD with Unity's immediate-mode GUI. The HUD shows a location readout, RAM,
 * health and experience bars, hack progress and a level-up button. OnGUI is the entry point: it
 * exits when there is no state machine or the "Display GUI" preference is off, fetches the player
 * and inventory through SetupLinks until the player exists, and then picks panels by GameState.
 * Panel sizes are derived from UI_Scale, and panels are stacked up from the bottom-left corner in
 * multiples of spacer. DisplayRAM and DisplayHackTimer store their rectangles in fields that
 * GetEmptyRamRect and GetHackRect return. A static instance is set in Awake and cleared on quit.
 */
using System;
using UnityEngine;

[Serializable]
public class RamDisplay : MonoBehaviour
{

    private InventoryControl inventory;
    private Transform Player;
    public Texture2D RAM_Bar_Texture;
    public Texture2D HealthBarTexture;
    public Texture2D HackBarTexture;
    private LinkController link;
    public int UI_Scale = 2;
    private int box_width;
    private int box_height;
    private int spacer;
    private float bar_width;
    private int bar_height;
    private GUISkin skin;
    private Rect _hackRect = new Rect(0, 0, 0, 0);
    private Rect _emptyRamRect = new Rect(0, 0, 0, 0);

    private bool _demo;


    [NonSerialized]
    public static RamDisplay instance;

    public RamDisplay()
    {
        // With UI_Scale 2 this gives box_width 220, box_height 80, spacer 20, bar_width 220 - 50 =
        // 170 and bar_height 30.
        box_width = 110 * UI_Scale;
        box_height = 40 * UI_Scale;
        spacer = 10 * UI_Scale;
        bar_width = box_width - (2.5f) * (spacer);
        bar_height = 15 * UI_Scale;
    }
    
    public virtual void OnApplicationQuit()
    {
        instance = null;
    }

    public virtual void Awake()
    {
        // FindObjectOfType returns the first active RamDisplay it finds, which need not be this
        // component if several exist; null only logs a message.
        instance = (RamDisplay)FindObjectOfType(typeof(RamDisplay));
        if (instance == null)
        {
            Debug.Log((("Could not locate a RamDisplay object. \n" + "You must have exactly one RamDisplay in the scene.")));
        }
        // OnGUI calls SetupLinks again on every pass while Player is still unset or destroyed.
        SetupLinks();
        // Read once here; DisplayXP uses it to replace the experience text at level 4 and above.
        _demo = PlayerPrefsX.GetBool("Demo");
    }

    public virtual void Start()
    {
        // Start repeats the layout math so the sizes follow the UI_Scale value held at Start, not
        // only the field's initial 2.
        box_width = 110 * UI_Scale;
        box_height = 40 * UI_Scale;
        spacer = 10 * UI_Scale;
        bar_width = box_width - (2.5f) * (spacer);
        bar_height = 15 * UI_Scale;
        // The skin may be null, so every Display method checks it before assigning GUI.skin.
        skin = PrefabContainer.instance.getSolidSkin();
    }

    public virtual void SetupLinks()
    {
        Player = GameStateMachine.instance.GetPlayer();
        inventory = GameStateMachine.instance.GetInventory();
    }


    public virtual void OnGUI()
    {

        // The preference defaults to true, so the HUD shows unless "Display GUI" was explicitly
        // saved as false.
        if ((!(GameStateMachine.instance) || !(PlayerPrefsX.GetBool("Display GUI", true))))
        {
            return;
        }

        // Unity's null check also catches a destroyed player; that pass only re-fetches links and
        // draws nothing.
        if (!(Player))
        {
            SetupLinks();
        }
        else
        {
            // In Unity, OnGUI scripts with lower depth draw on top, so a depth of 10 lets
            // lower-depth GUIs cover this HUD.
            GUI.depth = 10;

            if ((skin))
            {
                GUI.skin = skin;
            }
            GUI.backgroundColor = Color.cyan;
            // Re-read on every pass (default 2). DisplayHackTimer's x position uses UI_Scale
            // directly, while the other sizes keep the values computed in Start.
            UI_Scale = UnityEngine.PlayerPrefs.GetInt("UI_Scale", 2);


            GameState state = GameStateMachine.instance.getstate();
            bool RunningOrChat = (((state == GameState.Running)
                        || (state == GameState.Chat)));

            // The location, RAM, XP and health panels appear only while the game is running or in
            // chat.
            if (RunningOrChat)
            {
                DisplayLocation();
                DisplayRAM();
                DisplayXP();
                DisplayHealth();
                GUI.backgroundColor = Color.cyan;
                // The hack panel is drawn only while the inventory reports an active hack.
                if (inventory.IsHacking())
                {
                    DisplayHackTimer();
                }
            }

            // The level-up badge also stays visible in the inventory and shopping screens, so
            // points can be spent from there.
            bool DisplayLevel = (RunningOrChat 
                || (state == GameState.Inventory) 
                || (state == GameState.Chat) 
                || (state == GameState.Shopping));


            if (DisplayLevel)
            {
                DisplayLevelUp();
            }


        }
        
    }

    public virtual void DisplayLocation()
    {
        // For example, on a 1080-pixel-high screen at scale 2: 1080 - 80 - 50 = 950, which sits
        // between the RAM and health panels.
        float start_y = (Screen.height - box_height - (2.5f) * (spacer));
        int start_x = spacer;

        // The int casts truncate toward zero, so -3.7 shows as -3.
        int x = ((int)(Player.position.x));
        int y = ((int)(Player.position.y));
        int z = ((int)(Player.position.z));

        GUI.Box(new Rect(start_x, start_y, box_width, spacer + 5), ("Location: (" + x + "," + y + "," + z + ")"));
    }

    public virtual void DisplayCredits()
    {
        if ((skin))
        {
            GUI.skin = skin;
        }
        GUI.backgroundColor = Color.cyan;

        // The panel is placed 5 spacers above the bottom row, between the location and health
        // slots.
        int start_y = (Screen.height - box_height - 5 * spacer);
        int start_x = spacer;

        GUI.Box(new Rect(start_x, start_y, box_width, spacer + 5), ("Bitcreds: " + inventory.GetCredits()));
    }

    public virtual void DisplayHealth()
    {
        if ((skin))
        {
            GUI.skin = skin;
        }
        GUI.backgroundColor = Color.cyan;

        // At 7 spacers up, health sits above the location readout and the RAM panel.
        int start_y = (Screen.height - box_height - 7 * spacer);
        int start_x = spacer;

        GUI.Box(new Rect(start_x, start_y, box_width, spacer + 5), "Health: " + inventory.GetHealth() + " / " + inventory.GetMaxHealth());

        int bar_start_x = start_x + spacer / 2;
        int bar_start_y = start_y + 2 * spacer;

        int current = inventory.GetHealth();
        int max = inventory.GetMaxHealth();

        // For example, 37 / 50 gives a fill of 0.74; values outside 0 to 1 are clamped.
        float texture_width_percent = Mathf.Clamp(((float)current) / (float)(max), 0, 1.0f);

		//Enforce minimum health bar size (so players won't die unexpectedly)
		if(current > 0)
			texture_width_percent = Mathf.Max(0.01f, texture_width_percent);

        // The full-height panel is drawn after the short one, so the bar and percent label sit
        // inside it.
        GUI.Box(new Rect(start_x, start_y, box_width, box_height), "Health: " + current + " / " + max);

        // The tex-coord width equals the fill fraction, so the texture is cropped to the filled
        // part rather than squeezed into it.
        GUI.DrawTextureWithTexCoords(new Rect(bar_start_x, bar_start_y, (bar_width) * (texture_width_percent), bar_height),
                                HealthBarTexture,
                                new Rect(bar_start_x, bar_start_y,
                                    texture_width_percent, 1));

        // The percent text starts 2 pixels to the right of the end of the filled bar.
        GUI.Label(new Rect(bar_start_x + bar_width * (texture_width_percent) + 2, bar_start_y + spacer / 4,
                            spacer * 2, bar_height), Mathf.Round(texture_width_percent * 100) + "%");
    }

    public virtual void DisplayRAM()
    {

        if ((skin))
        {
            GUI.skin = skin;
        }

        GUI.backgroundColor = Color.cyan;

        int start_x = spacer;
        // RAM is the bottom-most left panel, one spacer above the screen edge.
        int start_y = Screen.height - box_height - (spacer);

        int bar_start_x = start_x + spacer / 2;
        int bar_start_y = start_y + 2 * spacer;

        // These are read as floats so the ratio below keeps its fraction.
        float current = inventory.GetRAM();
        float max = inventory.GetMaxRAM();

        float texture_width_percent = Mathf.Clamp(current / max, 0, 1.0f);
        GUI.Box(new Rect(start_x, start_y, box_width, box_height), "RAM: " + current + " / " + max);

        GUI.DrawTextureWithTexCoords(
            new Rect(bar_start_x, bar_start_y,
                bar_width * (texture_width_percent), bar_height),
            RAM_Bar_Texture,
            new Rect(bar_start_x, bar_start_y,
                texture_width_percent, 1));
        // This rectangle starts at the bar's left edge, and its width is the unfilled share of the
        // bar: a 170-pixel bar at 0.6 full gives 68.
        _emptyRamRect = new Rect(bar_start_x, bar_start_y,
                bar_width * (1 - texture_width_percent), bar_height);
        GUI.Label(new Rect(bar_start_x + bar_width * (texture_width_percent) + 2, bar_start_y + spacer / 4,
                            spacer * 2, bar_height), Mathf.Round(texture_width_percent * 100) + "%");
    }

    public virtual void DisplayXP()
    {

        if ((skin))
        {
            GUI.skin = skin;
        }

        GUI.backgroundColor = Color.cyan;

        // The XP panel starts right of the left column (at scale 2: 40 + 220 = 260) and uses fixed
        // pixel sizes that ignore UI_Scale.
        int start_x = 2 * spacer + box_width;
        int start_y = (Screen.height - 3 * spacer - 80);

        float bar_start_x = start_x + spacer * 0.5f;
        int bar_start_y = start_y + spacer;

        int Total_bar_width = 500;
        // These locals hide the fields of the same names for the rest of this method.
        int box_height = 38;

        int bar_width = (Total_bar_width - spacer) ;
        int bar_height = 15;

        GUI.Box(new Rect(start_x, start_y, Total_bar_width, box_height), string.Empty);


        int current = inventory.GetXP();
        int max = inventory.GetNextLevelXP();
        string MessageOnBox = ("Level: " + inventory.GetLevel() + "    Experience: " + current + " / " + max);

        // In demo mode the level and XP text is replaced from level 4 upward.
        if (_demo && inventory.GetLevel() >= 4)
            MessageOnBox = "Level is capped to 4! Please consider purchasing the game.";

        GUI.Label(new Rect(start_x + spacer * 0.5f, start_y, Total_bar_width - spacer * 0.5f, 30), MessageOnBox);

        // For example, 150 / 600 gives 0.25, so the bar is 0.25 of (500 - spacer) wide.
        float texture_width_percent = (((float)current) / (float)(max));

        // Icon 0 fills the bar, and its UV width is scaled by 20, so a full bar spans twenty
        // texture widths.
        GUI.DrawTextureWithTexCoords(new Rect(bar_start_x, bar_start_y,
                                                bar_width * texture_width_percent, bar_height),
                                    PrefabContainer.instance.getIcon(0),
                                    new Rect(bar_start_x, bar_start_y,
                                        texture_width_percent * 20, 1));
    }

    public virtual void DisplayLevelUp()
    {
        if ((skin))
        {
            GUI.skin = skin;
        }

        GUI.backgroundColor = Color.red;

        // Talent and perk points are added together; with zero points nothing is drawn and the red
        // background is left set.
        int numPoints = (inventory.GetTalentPoints() + inventory.GetPerkPoints());

        if (!((numPoints > 0)))
        {
            return;
        }


        // These fixed 80-pixel locals hide the scaled fields.
        int box_width = 80;
        int box_height = 80;
        // Anchors the badge to the bottom-right corner, half a spacer from the right edge.
        float start_x = (Screen.width - spacer * 0.5f - box_width);
        int start_y = (Screen.height - box_height - spacer);

        var text = "Level Up!\nPress T";
        // The hint text switches to the controller binding when a controller is in use.
        if (InputSwitcher.UsingController)
            text = "Level Up!\nDpad Up!";

        GUI.Box(new Rect(start_x, start_y, box_width, box_height), text);

        // GUI.Button returns true on the click pass, which moves the game into the leveling state.
        if (GUI.Button(new Rect(start_x + 5, start_y + 40, 70, 30), numPoints.ToString()))
        {
            GameStateMachine.instance.setstate_leveling();
        }

    }

    public virtual void DisplayHackTimer()
    {
        if ((skin))
        {
            GUI.skin = skin;
        }
        GUI.backgroundColor = Color.cyan;

        // The link is fetched once and reused until the stored object is destroyed.
        if (!(link))
        {
            this.link = ((LinkController)(inventory.GetHackLink()));
        }
        int width = 500;
        int height = 40;
        // This uses the same x formula as the XP panel's left edge, but reads the current
        // UI_Scale.
        int start_x = 2 * spacer + 110 * UI_Scale;
        // This places the hack panel above the XP panel.
        int start_y = (Screen.height - 4 * spacer - 65 - height);
        // Stored every draw so GetHackRect reports where the hack panel last appeared.
        _hackRect = new Rect(start_x, start_y, width, height);

        int bar_start_y = start_y + spacer;

        float bar_start_x = start_x + spacer * 0.5f;

        int bar_width = width - 2 * spacer;
        int bar_height = 15;

        // The ratio of elapsed to total hack time is clamped to 0 to 1.
        float texture_width_percent = Mathf.Clamp(link.GetTimeElapsed() / link.GetHackLength(), 0, 1.0f);

        float time_remaining = this.link.GetTimeRemaining();
        // For example, 125 seconds gives minutes 2 and seconds 5, shown as "02:05".
        float minutes = Mathf.Floor(time_remaining / 60);
        float seconds = time_remaining % 60;
        string formatted_seconds = ((string.Format("{0:00}:{1:00}", minutes, seconds)));
        string formatted_percent = (Mathf.Round(texture_width_percent * 100)) + "%";

        string LabelToApply = "Hack Progress";
        // The percent suffix is dropped once progress reaches 100%.
        if (!(texture_width_percent >= 1))
            LabelToApply += (": " + formatted_percent);

        GUI.Box(new Rect(start_x, start_y, width, height), LabelToApply);

        // When paused, an out-of-range countdown is shown; while below 100%, the bar and remaining
        // time are shown; otherwise, the enemies left to kill are shown.
        if (link.IsPaused())
        {
            // The remaining seconds are truncated to a whole number for display.
            int number = ((int)(link.GetOutOfRangeTimeRemaining()));
            string text =
                ("<color=red>Get back in range before time runs out! Seconds Remaining: " + number + "</color>");
            GUI.Label(new Rect(bar_start_x, bar_start_y - 2, bar_width, 30), text);
        }
        else if ((!(texture_width_percent >= 1)))
        {
            GUI.DrawTextureWithTexCoords(new Rect(bar_start_x, bar_start_y,
                                                    bar_width * texture_width_percent, bar_height),
                                        HackBarTexture,
                                        new Rect(bar_start_x, bar_start_y,
                                            texture_width_percent, 1));

            GUI.Label(new Rect(bar_start_x + bar_width * (texture_width_percent) + 2, bar_start_y - 2,
                            spacer * 2, 30), formatted_seconds);
        }
        else
        {
            int enemiesLeft = (int)link.GetEnemiesRemaining();
            string text = ("Kill all enemies to finish the hack! Enemies remaining: " + enemiesLeft);

            GUI.Label(new Rect(bar_start_x, bar_start_y - 2, bar_width, 30), text);

        }
    }


    /// <summary>
    /// Returns the rectangle from the last DisplayHackTimer call, or a zero rect if none has run.
    /// </summary>
    public virtual Rect GetHackRect()
    {
        return _hackRect;
    }

    /// <summary>
    /// Returns the empty part of the RAM bar from the last DisplayRAM call, or a zero rect before
    /// the first draw.
    /// </summary>
    public virtual Rect GetEmptyRamRect()
    {
        return _emptyRamRect;
    }
    
    public virtual void Main()
    {
    }
}
