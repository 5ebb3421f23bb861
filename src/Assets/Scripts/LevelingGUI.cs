/*
 * Draws the leveling screen while the game state machine is in the Leveling state: a stats window,
 * a talent-spending window and a shortcuts window. Talent points are staged in TempTalentPoints
 * and each Talent's currentPoints. Inventory is touched only when the player confirms, through
 * AddTalent and SetTalentPoints. Leaving the screen by a button, key or pad control first runs
 * ExitGracefully. That drops staged points and forces the point count and allocations to be
 * re-read from the inventory on the next visible frame. Tooltips are caught inside the talent
 * window on Repaint and drawn afterwards from OnGUI.
 */
using UnityEngine;

[System.Serializable]
public class LevelingGUI : MonoBehaviour {
	/// <summary>
	/// Window ids must differ from each other so GUILayout.Window keeps separate state for each
	/// window. The rects are only starting positions; OnGUI stores back the rect each window
	/// returns.
	/// </summary>
	public LevelingGUI() {
		TALENT_WINDOW_ID = 1;
		_talentWindowRect = new Rect(10, 10, 450, 100);
		Talents = new UnityScript.Lang.Array();
		_spendTalents = true;

		AFFIX_WINDOW_ID = 2;
		_affixWindowRect = new Rect(520, 10, 250, 100);
		_maximizeAffixWindow = true;
		_affixScroll = Vector2.zero;

		ABILITY_WINDOW_ID = 3;
		_abilityWindowRect = new Rect(750,10,500,20);
		POINTS_WINDOW_ID=4;
		_pointsWindowRect=new Rect(10,10,500,100);

		RETURN_WINDOW_ID = 10;
		_returnWindowRect= new Rect(10,1200,10,10);
	}

	private InventoryControl inventory;
	/// <summary>
	/// Talents are built before linking so the list exists even if GameStateMachine is not ready
	/// yet. In that case inventory stays null and OnGUI keeps retrying SetupLinks.
	/// </summary>
	public virtual void  Awake() {
		CreateTalents();
		SetupLinks();
	}
	public virtual void SetupLinks() {
		if (!GameStateMachine.instance) return;
		inventory=GameStateMachine.instance.GetInventory();
	}
	private GUISkin skin;
	private string _toolTip = string.Empty;
	
	private int TALENT_WINDOW_ID;
	private Rect _talentWindowRect;
	private bool HaveReadTalentPoints = false;
	private int  TempTalentPoints;
	private UnityScript.Lang.Array Talents = new UnityScript.Lang.Array();
	private bool _needToConfirmTalents = false;
	private bool _spendTalents=true;
	
	private int ABILITY_WINDOW_ID;
	private Rect _abilityWindowRect;
	private bool HaveReadAbilityPoints = false;
	
	private int TempAbilityPoints;
	private int[] TempAssignedAbilities;

	private bool _needToConfirmAbilities = false;

	private int AFFIX_WINDOW_ID;
	private Rect _affixWindowRect;
	private bool _maximizeAffixWindow = true;
	private Vector2 _affixScroll = Vector2.zero;

	private int POINTS_WINDOW_ID;
	private Rect _pointsWindowRect;

	private int RETURN_WINDOW_ID;
	private Rect _returnWindowRect;

	private bool _haveDisplayedConfirmHint = false;
	private bool _haveDisplayedTalentHint = false;
	private bool _haveDisplayedAbilityHint = false;
	private bool _haveDisplayedNewAbilityHint = false;


	public virtual void OnGUI(){

		// Until an inventory is found, each GUI pass only retries the link and draws nothing.
		if (!inventory) {
			SetupLinks();
			return;
		}

		if (GameStateMachine.instance.getstate() != GameState.Leveling)
			return;

		var inputDevice = InControl.InputManager.ActiveDevice;

		if (!skin)
			skin = PrefabContainer.instance.getSolidSkin();
		if (skin)
			GUI.skin=skin;
	
		// Reading once per visit keeps the staged count from being overwritten every frame.
		// ExitGracefully and ConfirmTalents clear the flag so a later visit reads fresh values.
		if (!HaveReadTalentPoints) {
			TempTalentPoints = inventory.GetTalentPoints();
			HaveReadTalentPoints = true;
			GetSpentTalentPoints();
		}

		// Each of these inputs closes the screen and resumes play. Returning right after a state
		// change skips drawing windows for a screen that is being left.
		if (inputDevice.GetControl(InControl.InputControlType.RightTrigger).WasPressed ||
			Input.GetButtonDown("Menu") || 
			inputDevice.GetControl(InControl.InputControlType.LeftTrigger).WasPressed ||
			Input.GetButtonDown("Talents") || 
			inputDevice.GetControl(InControl.InputControlType.Action2).WasPressed ||
		 	Input.GetButtonDown("Jump")) {
			LeaveScreen();
			return;
		}
		else if (Input.GetButtonDown("Inventory") || inputDevice.GetControl(InControl.InputControlType.LeftBumper).WasPressed) {
			ExitGracefully();
			GameStateMachine.instance.setstate_inventory();
			return;
		}
		else if (Input.GetButtonDown("Achievements") || inputDevice.GetControl(InControl.InputControlType.RightBumper).WasPressed) {
			ExitGracefully();
			GameStateMachine.instance.setstate_achievements();
			return;
		}
	
		GUI.backgroundColor = Color.cyan;
		// Each window's returned rect is stored back so that dragging and resizing carry over to
		// the next frame.
		_affixWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(AFFIX_WINDOW_ID, _affixWindowRect, AffixWindow, "Total Stats"));
		_pointsWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(POINTS_WINDOW_ID, _pointsWindowRect, PointsWindow, "Spend Talent Points"));
		_returnWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(RETURN_WINDOW_ID,_returnWindowRect,ReturnWindow,"Shortcuts"));
	
		if (_toolTip!=string.Empty)
			DisplayToolTip();

		// Shown at most once per component lifetime, and only once the inventory actually holds
		// unspent talent points.
		if (!_haveDisplayedTalentHint && inventory.GetTalentPoints() != 0) {
			_haveDisplayedTalentHint = true;
			HintGUI.instance.NewHint("Protip:\nTalent points represent that you have become a better hacker.  To assign one, click the + next to a talent and then click confirm.");
		}
	}

	private void PointsWindow( int id) {
		TalentWindow(id);
	}

	/// <summary>
	/// Staged points are simply zeroed, not handed back to TempTalentPoints. Clearing
	/// HaveReadTalentPoints makes the next OnGUI reload the real count from the inventory instead.
	/// </summary>
	private void ExitGracefully() {
		// clear out talents that haven't been confirmed
		for(int i=0;i<Talents.length;i++) {
			var tlt = Talents[i] as Talent;
			tlt.currentPoints = 0;
			
		}
		// rearm ourselves in case we come back between leveling aparently.
		HaveReadTalentPoints = false;

	}

	private void LeaveScreen() {
		ExitGracefully();
		GUISelector.instance.CloseCurrent();
		GameStateMachine.instance.setstate_running();
	}

	private void ReturnWindow( int id) {
		if (skin)
			GUI.skin=skin;
		GUI.backgroundColor = Color.cyan;
		GUI.depth = RETURN_WINDOW_ID;
		GUILayout.BeginVertical();
		if (GUILayout.Button("Return"))
			LeaveScreen();
		if (GUILayout.Button("Inventory")) {
			ExitGracefully();
			GameStateMachine.instance.setstate_inventory();
		}
		if (GUILayout.Button("Menu")) {
			ExitGracefully();
			GameStateMachine.instance.setstate_escapemenu();
		}
			
		GUILayout.EndVertical();
		
		// The top 20 pixels across the whole window width act as the drag handle.
		GUI.DragWindow(new Rect(0,0,100000,20));

	}

	private void TalentWindow(int id){
		if (skin)
			GUI.skin=skin;

		GUI.backgroundColor = Color.cyan;
		GUI.depth = 5;
		GUILayout.Label("Talent points to spend: " + TempTalentPoints);
		GUILayout.Label("------------------------------------------------------------");
		// Recomputed each pass from the talents' staged points, so the confirm button turns red
		// whenever anything is staged.
		_needToConfirmTalents=false;
		for (var x =0;x< Talents.length;x++) {
			GUILayout.BeginHorizontal();
			var tlt = Talents[x] as Talent;
			GUILayout.Label(tlt.description);
			GUILayout.FlexibleSpace();
			// The button is evaluated first so it is always drawn; the point only moves back when
			// at least one is staged, keeping currentPoints from going below zero.
			if (GUILayout.Button(" - ")&& tlt.currentPoints >= 1)  {
				tlt.currentPoints = tlt.currentPoints -1;
				TempTalentPoints++;
			}
			GUILayout.Label("" + tlt.currentPoints);
			// Previews the affix total after confirming. With an amount of 5 and 2 staged points,
			// a current total of 10 shows 20.
			var totalAfterThesePoints = inventory.GetAffixTotal(tlt.affix) + tlt.currentPoints*tlt.amount;
			var tooltip = tlt.affix + "\nCurrent: " + inventory.GetAffixTotal(tlt.affix)+"\n";
				tooltip+="With Points: " + totalAfterThesePoints;
			if (GUILayout.Button(new GUIContent(" + ",tooltip) )&& TempTalentPoints >= 1)  {
				TempTalentPoints = TempTalentPoints -1;
				tlt.currentPoints = tlt.currentPoints +1;
			}
			GUILayout.Label("Points spent: " +tlt.allocated);
			GUILayout.EndHorizontal();
			if (tlt.currentPoints > 0)
				_needToConfirmTalents =true;
		}
		GUILayout.Label("------------------------------------------------------------");
		GUILayout.Label("Talent choices are permanent!");
		if (_needToConfirmTalents)
			GUI.backgroundColor = Color.red;
		else
			GUI.backgroundColor = Color.cyan;
		if (GUILayout.Button("Confirm Talents & Return")) {
			ConfirmTalents();
			LeaveScreen();
		}

		// Called inside the window so GUI.tooltip reflects the hovered button here.
		SetToolTip();
		
		GUI.DragWindow(new Rect(0,0,100000,20));
	}
	
	private void ConfirmTalents() {
		HaveReadTalentPoints = false;
		var used=0;
		// Every staged point becomes points times amount of that affix. For example, 3 points at
		// an amount of 5 adds 15, and 3 is added to both used and allocated.
		for (var x =0;x< Talents.length;x++) {
			var tlt = Talents[x] as Talent;
			inventory.AddTalent(tlt.affix , tlt.currentPoints * tlt.amount);
			used+=tlt.currentPoints;
			tlt.allocated += tlt.currentPoints;	
			tlt.currentPoints = 0;
		}	
		// Deducts from the inventory's own count, not from TempTalentPoints, which is only a
		// display copy.
		inventory.SetTalentPoints(inventory.GetTalentPoints() - used);
		HaveReadTalentPoints=false;
	}

	private void AffixWindow(int id){
		if (skin)
			GUI.skin=skin;
		
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 6;

		//Character menu
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (_maximizeAffixWindow) {
			if (GUILayout.Button(" - ")) {
				_maximizeAffixWindow = false;
				_affixWindowRect.height = 20;
			}
		}
		else {
			if (GUILayout.Button("Expand"))
				_maximizeAffixWindow = true;
		}
		GUILayout.EndHorizontal();


		// The character name is stored under a key built from the current save prefix. A prefix
		// "A" looks up "ASaveName", and an unset prefix looks up plain "SaveName".
		var prefix = PlayerPrefs.GetString("CurrentSave",string.Empty);
		var findname = prefix +"SaveName";
		var charactername = PlayerPrefs.GetString(findname,string.Empty);
		GUILayout.Label("Handle: " + charactername);

		if (inventory.IsCheater())
			GUILayout.Label("<color=red>[Cheater]</color>");

		if (_maximizeAffixWindow) {
			GUILayout.Label("Level: "+inventory.GetLevel());
			GUILayout.Label("Highest Server Hacked: "+inventory.GetHighestServerHacked());
			// Slot 0 is treated as the left-click item; with an item equipped, the stats below are
			// computed for that item.
			var it=inventory.Equipment[0] as Item;
			if (it!=null) {
				var dps = it.getDPSFinal();
				if (dps>0) {
					GUILayout.Label("Left Click DPS: "+dps);
					if (dps>9000)
						AchievementManager.instance.Achieve(AchievementIndex.Impossible);

				}
			}
			else
				GUILayout.Label("Equip an Item to Left Click to see stats here!");

			GUILayout.Label("Max RAM: "+inventory.GetMaxRAM());
			GUILayout.Label("RAM Regenerated Per Second: "+inventory.GetRAMPerSecond());
			GUILayout.Label("Servers remaining: "+BuildingStatistics.instance.GetBuildingsRemaining());
			GUILayout.Space(12);

			if (it!=null)
				GUILayout.Label("Left Click Item Stats:");
			else
				GUILayout.Label("Total Stats from Items & Talents:");
			_affixScroll = GUILayout.BeginScrollView(_affixScroll, GUILayout.Width(250), GUILayout.Height(360));
			// Walks every Affix value and lists only those with a nonzero total.
			foreach (Affix a in System.Enum.GetValues(typeof(Affix))) {
				var total=0f;
				if (it!=null)
					total = inventory.GetAffixTotal(a,it);
				else
					total = inventory.GetAffixTotal(a);
				if (total!=0f) {
					GUILayout.Label(ItemGenerator.GetAffixTooltip(a,total));
				}
			}
			GUILayout.EndScrollView();

		}
		
		GUI.DragWindow(new Rect(0,0,100000,20));
	}

	private void CreateTalents() {
		Talents = new UnityScript.Lang.Array();
		Talents.Add(new Talent(Affix.HackSpeed, 5.0f));
		Talents.Add(new Talent(Affix.WeaponDamagePercentage, 5.0f));		
		Talents.Add(new Talent(Affix.AttackSpeed, 6.0f));		
		Talents.Add(new Talent(Affix.WeaponRange, 5.0f));		
		Talents.Add(new Talent(Affix.CritChance, 1.0f));		
		Talents.Add(new Talent(Affix.CritMultiplier, 10.0f));		
		Talents.Add(new Talent(Affix.Accuracy, 1.0f));		
		Talents.Add(new Talent(Affix.LootFind, 15.0f));		
		Talents.Add(new Talent(Affix.MaxHealthPercentage, 5.0f));		
		Talents.Add(new Talent(Affix.PercentRAM, 5.0f));		
		Talents.Add(new Talent(Affix.RAMPerSecondPercentage, 5.0f));		
	}

	private void GetSpentTalentPoints() {
		if (!inventory)
			return;
		for(var x =0;x<Talents.length;x++) {
			var tlt = Talents[x] as Talent;
			// Derives spent points from the inventory's stored affix value. The int cast
			// truncates, so a stored 14 with an amount of 5 gives 2.
			tlt.allocated = (int)(inventory.GetTalent(tlt.affix) / tlt.amount);
		}
	}
	// TOOLTIP HELP METHODS
	private void SetToolTip() {
		// GUI.tooltip is compared only on Repaint events. It is stored in a field so OnGUI can
		// draw it outside the window.
		if ( Event.current.type != EventType.Repaint) 
			return;
		if ( GUI.tooltip == _toolTip ) 
			return;
		if ( _toolTip != string.Empty )  
			_toolTip = string.Empty;
		if ( GUI.tooltip != string.Empty)  
			_toolTip = GUI.tooltip;
	}
	
	private void DisplayToolTip()
    {
		if (skin)
			GUI.skin = skin;
        GUIHelper.DisplayToolTip(_toolTip);
    }
}
