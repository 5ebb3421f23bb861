/*
 * Draws an immediate-mode HUD on each GUI pass. It casts a ray along the inventory's aim and picks
 * a crosshair type from what the ray hits. For enemies, hackable buildings, players, effects and
 * powerups it also draws an info box at the top centre of the screen, then draws the crosshair.
 * OnGUI fetches the inventory and player from GameStateMachine on demand, and draws only in the
 * Running or Chat state when the "Display GUI" preference is true. Mouseover must run before
 * DisplayCrosshair in the same pass, because it resets and then sets _crosshair. The hint flags
 * make each protip appear once per component instance.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MouseoverGUI : MonoBehaviour
{
	/// <summary>
	/// The default of -1 sets every bit, so the raycast considers all layers unless the inspector
	/// narrows the mask.
	/// </summary>
	public LayerMask mask = -1;
	
	private int UI_Scale = 2;
	
	private int box_width;
	private int box_height;
	private int spacer;
	
	private int bar_width;
	private int bar_height;
	
	private float box_left_bound;
	private int box_top_bound;
	private float bar_left_bound;
	private int bar_top_bound;
	
	private GUISkin skin = null;
	
	public Texture2D[] CrosshairTexture;
	/// <summary>
	/// The crosshair is drawn at this fixed 64x64 size, centred on the screen.
	/// </summary>
	private int _crosshairHeight = 64;
	private int _crosshairWidth = 64;
	
	private CrosshairType _crosshair = CrosshairType.Normal;
	/// <summary>
	/// Compared against the raycast hit distance, not the flat distance, to decide the Store and
	/// Info crosshairs.
	/// </summary>
	private float _clickDistance = 5;
	
	/// <summary>
	/// Each flag is set the first time its hint is shown, so that hint is never queued again by
	/// this instance.
	/// </summary>
	private bool _haveDisplayedHackableHint;
	private bool _haveDisplayedEnemyHint;
	private bool _haveDisplayedEndBuildingHint;
	private bool _haveDisplayedStoreHint;
		
	private InventoryControl inventory = null;
	private Transform Player = null;
	
	/// <summary>
	/// With UI_Scale 2, the box is 260x70, the spacer 20 and the bar 240x30. The bar sits 10 px
	/// inside the box's left edge and 20 px below its top. The box left bound is centred on the
	/// current Screen.width.
	/// </summary>
	public MouseoverGUI()
	{
		box_width = 130 * UI_Scale;
		box_height = 35 * UI_Scale;
		spacer = 10 * UI_Scale;
		bar_width = box_width - spacer;
		bar_height = 15 * UI_Scale;
		box_left_bound = Screen.width * 0.5f - box_width * 0.5f;
		box_top_bound = spacer;
		bar_left_bound = box_left_bound + spacer * 0.5f;
		bar_top_bound = box_top_bound + spacer;
	}

	public virtual void Start()
	{
		skin = PrefabContainer.instance.getSolidSkin();
	}

	public virtual void OnGUI()
	{
		// Until GameStateMachine can supply an inventory, nothing is drawn, and the lookup is
		// retried on the next pass; Player is fetched in the same step.
		if (!inventory) {
			inventory = GameStateMachine.instance.GetInventory();
			Player = GameStateMachine.instance.GetPlayer();
			if (!inventory)
				return;
		}
		// The skin stays null if Start has not run yet, in which case the current GUI skin is
		// used.
		if (skin) GUI.skin = skin;
		GUI.backgroundColor = Color.cyan;
		GameState state = GameStateMachine.instance.getstate();
		if ((state == GameState.Running || state == GameState.Chat)) {
			if (PlayerPrefsX.GetBool("Display GUI", true)) {
				Mouseover();
				DisplayCrosshair();
			}
		}
	}

	private void Mouseover()
	{
		if (skin) GUI.skin = skin;
		
		// The left bounds are recomputed every pass so the box stays centred if the screen width
		// changes after construction.
		box_left_bound = Screen.width * 0.5f - box_width * 0.5f;
		bar_left_bound = box_left_bound + spacer * 0.5f;
	
		Ray	ray = inventory.GetAim();
		RaycastHit mouseHit = new RaycastHit();
		
		// Reset before the raycast so that a miss, or a hit on nothing recognised, leaves the
		// plain crosshair.
		_crosshair = CrosshairType.Normal;
		
		// The raycast reaches out to 1000 units and is filtered by the mask; every branch below
		// keys off the object that was hit.
		if (Physics.Raycast(ray, out mouseHit, 1000, mask.value)) {
			bool isFriend = FactionManager.instance.isFriendly(mouseHit.transform, GameStateMachine.instance.GetPlayer());
			
			if (mouseHit.transform.CompareTag ( "Enemy" )) {
				if (isFriend)
					_crosshair = CrosshairType.Friendly;
				else
					_crosshair = CrosshairType.Enemy;
				EnemyAI enemy = (EnemyAI)mouseHit.transform.GetComponent(typeof(EnemyAI));
				// Returning here keeps the Friendly or Enemy crosshair already chosen but draws no
				// box.
				if (!enemy)
					return;
				GUI.backgroundColor = enemy.GetColor();
				float alpha = 1;
				Color box_color = GUI.backgroundColor;
				box_color.a = alpha;
				GUI.backgroundColor = box_color;
				DisplayEnemyHealth(mouseHit.transform);
				if (!_haveDisplayedEnemyHint) {
					_haveDisplayedEnemyHint = true;
					HintGUI.instance.NewHint ("Protip:\nThe server is launching Black Ice to defend itself! Shoot at them to disable them.");
				}
			}
			
			else if (mouseHit.transform.CompareTag ( "Hackable" )) {
				// The building component is looked for on the hit object's parent first, then on
				// the grandparent.
				if (!mouseHit.transform.parent)
					return;
				BuildingManager building = (BuildingManager)mouseHit.transform.parent.GetComponent(typeof(BuildingManager));
				if (building == null)
				{
					building = (BuildingManager)mouseHit.transform.parent.parent.GetComponent(typeof(BuildingManager));
					if (building == null)
					{
						Debug.Log("Couldn't find building for hackable object: " + mouseHit.transform);
						return;
					}
				}
				GUI.backgroundColor = building.getColor();
				float alpha = 1;
				Color box_color = GUI.backgroundColor;
				box_color.a = alpha;
				GUI.backgroundColor = box_color;
				DisplayBuildingDifficulty(building);
				if (!_haveDisplayedHackableHint) {
					_haveDisplayedHackableHint = true;
					if (HintGUI.instance) HintGUI.instance.NewHint("Protip:\nAll around you are servers that you can hack. The bigger, the higher security - so try to find a small one, get close, and use your icebreaker (Q or H or (X)).");
				}
				// An exact type comparison, so subclasses of these building types do not trigger
				// these hints.
				if (building.GetType () == typeof(EndBuildingManager) && !_haveDisplayedEndBuildingHint)
				{
					_haveDisplayedEndBuildingHint = true;
					HintGUI.instance.NewHint("Protip:\nYou found it - the goal of your quest, the end of the line.  Hack this server - Finality, Inc. - to win.");
				}
				if (building.GetType () == typeof(StoreBuilding) && !_haveDisplayedStoreHint)
				{
					_haveDisplayedStoreHint = true;
					HintGUI.instance.NewHint("Protip:\nYou found a store.  Go up to it and left click it to buy and sell items.");
				}
				
				Icebreaker icebreaker = inventory.GetIcebreaker();
				
				// The Y components are zeroed so that icebreaker range is checked on the
				// horizontal plane only, regardless of height differences.
				Vector3 mouseoverPosition = mouseHit.point;
				mouseoverPosition.y = 0;
				Vector3 playerPosition = Player.position;
				playerPosition.y = 0;
				float playerBuildingDistance = (mouseoverPosition - playerPosition).magnitude;
				
				
				// Store wins over Info, which wins over Hack; if none applies, the crosshair stays
				// Normal.
				if (building.GetType () == typeof(StoreBuilding) && mouseHit.distance <= _clickDistance)
					_crosshair = CrosshairType.Store;
				else if (mouseHit.transform.GetComponent(typeof(InfoTerminalManager)) && mouseHit.distance <= _clickDistance)
					_crosshair = CrosshairType.Info;
				else if (icebreaker != null && icebreaker.getRange() >= playerBuildingDistance)
					_crosshair = CrosshairType.Hack;
			}
			
			else if (mouseHit.transform.CompareTag ( "Player" )) {
				if (isFriend)
					_crosshair = CrosshairType.Friendly;
				else
					_crosshair = CrosshairType.Enemy;
				DisplayPlayer(mouseHit.transform);
			}
			
			else if (mouseHit.transform.GetComponent(typeof(Effect))) {
				if (isFriend)
					_crosshair = CrosshairType.Friendly;
				else
					_crosshair = CrosshairType.Enemy;
				DisplayEffect(mouseHit.transform);
			}
			
			else if (mouseHit.transform.GetComponent(typeof(Powerup))) {
				_crosshair = CrosshairType.Friendly;
				DisplayPowerup(mouseHit.transform);
			}
		}
	}

	/// <summary>
	/// Both fractions share the denominator max health + max shield, so the health and shield bars
	/// together fit in bar_width. Example: health 60/100 and shield 25/50 give 60/150 = 0.4 and
	/// 25/150 ≈ 0.167. That is a 96 px health bar followed by a 40 px shield bar starting at
	/// bar_left_bound + 96.
	/// </summary>
	private void DisplayEnemyHealth(Transform enemyTransform)
	{
		EnemyAI enemy = (EnemyAI)enemyTransform.GetComponent(typeof(EnemyAI));
		Color box_color = enemy.GetColor();
		box_color.a = 1;
		String enemyName = enemy.GetName();
		int enemyCurrentHealth = enemy.GetCurrentHealth();
		int enemyMaxHealth = enemy.GetMaxHealth();
		int shieldCurrentHealth = 0;
		int shieldMaxHealth = 0;
		
		ShieldManager shield = (ShieldManager)enemy.GetComponent(typeof(ShieldManager));
		if (shield) {
			shieldCurrentHealth = (int)shield.getCurrentShield();
			shieldMaxHealth = shield.getMaxShield();
		}
		
		float healthFraction = enemyCurrentHealth/(float)(enemyMaxHealth + shieldMaxHealth);
		float shieldFraction = shieldCurrentHealth/(float)(enemyMaxHealth + shieldMaxHealth);
		
		GUI.color = box_color;
		GUI.Box(new Rect(box_left_bound,box_top_bound,box_width,box_height),enemyName);
		
		GUI.color = Color.red;
		// The negated test is true for a negative fraction and also for NaN, which 0/0 produces,
		// and shows DEREZZED instead of a bar.
		if (!(healthFraction >= 0)) {
			GUI.Label(new Rect(bar_left_bound + 2 * spacer,bar_top_bound + (spacer * 0.5f),bar_width,bar_height),
				"DEREZZED");
		} else {
			String label = enemyCurrentHealth + " / " + enemyMaxHealth;
			// Below 30% the bar is narrow, so only the current value is shown.
			if (healthFraction < 0.3f) label = enemyCurrentHealth.ToString();
			GUI.Box(new Rect(bar_left_bound,bar_top_bound,bar_width * healthFraction,bar_height),label);
		}
	
		// Skipped when the enemy has no shield or the shield is empty; the shield bar starts where
		// the health bar ends.
		if (!(shieldFraction <= 0)) {
		GUI.color = Color.cyan;
			String label = shieldCurrentHealth + " / " + shieldMaxHealth;
			if (!(shieldFraction >= 0.3f)) label = shieldCurrentHealth.ToString();
			GUI.Box(new Rect(bar_left_bound + bar_width * healthFraction,bar_top_bound
				,bar_width * shieldFraction,bar_height),label);
		}
		
		String enemyLabel = "";
		EnemyAffix affix = (EnemyAffix)enemyTransform.GetComponentInChildren(typeof(EnemyAffix));
		if (affix)
			enemyLabel += affix.GetDescription() + " ";
	
		// GUI.skin is shared, so the alignment is put back to UpperLeft afterwards to avoid
		// affecting other labels.
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(bar_left_bound, bar_top_bound + 27
			,bar_width,bar_height),enemyLabel);
		GUI.skin.label.alignment = TextAnchor.UpperLeft;

	}

	/// <summary>
	/// Uses the same layout as the enemy view, but the shield values stay 0. Health is therefore
	/// current/max, and the shield bar is never drawn because its fraction is 0.
	/// </summary>
	private void DisplayPlayer(Transform playerTransform)
	{
		InventoryControl player = (InventoryControl)playerTransform.GetComponent(typeof(InventoryControl));
		Color box_color = Color.cyan;
		String playerName = player.GetName();
		int playerCurrentHealth = player.GetHealth();
		int playerMaxHealth = player.GetMaxHealth();
		int shieldCurrentHealth = 0;
		int shieldMaxHealth = 0;
		
		// We don't display shield health for the player
		
		float healthFraction = playerCurrentHealth/(float)(playerMaxHealth + shieldMaxHealth);
		float shieldFraction = shieldCurrentHealth/(float)(playerMaxHealth + shieldMaxHealth);
		
		GUI.color = box_color;
		GUI.Box(new Rect(box_left_bound,box_top_bound,box_width,box_height),playerName);
		
		GUI.color = Color.red;
		if (!(healthFraction >= 0)) {
			GUI.Label(new Rect(bar_left_bound + 2 * spacer,bar_top_bound + (spacer * 0.5f),bar_width,bar_height),
				"DEREZZED");
		} else {
			String label = playerCurrentHealth + " / " + playerMaxHealth;
			if (healthFraction < 0.3f) label = playerCurrentHealth.ToString();
			GUI.Box(new Rect(bar_left_bound,bar_top_bound,bar_width * healthFraction,bar_height),label);
		}
	
		if (!(shieldFraction <= 0)) {
		GUI.color = Color.cyan;
			String label = shieldCurrentHealth + " / " + shieldMaxHealth;
			if (!(shieldFraction >= 0.3f)) label = shieldCurrentHealth.ToString();
			GUI.Box(new Rect(bar_left_bound + bar_width * healthFraction,bar_top_bound
				,bar_width * shieldFraction,bar_height),label);
		}
		
		GUI.skin.label.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect(bar_left_bound, bar_top_bound + 27
			,bar_width,bar_height), "Human Hacker");
		GUI.skin.label.alignment = TextAnchor.UpperLeft;
		
	}

	private void DisplayBuildingDifficulty(BuildingManager building)
	{
		String name = building.getName();
		if (building is StoreBuilding) name += "\nLeft click to shop!";
		GUI.Box(new Rect(box_left_bound,box_top_bound,box_width,box_height),name);
		
		String difficulty = building.getLootLevel().ToString();
		// This name test runs after the store suffix is appended; a server with exactly this name
		// shows "?" as its difficulty.
		if (name == "Dark Server") difficulty = "?";
		GUI.Label(new Rect(bar_left_bound + 3 * spacer,bar_top_bound + (spacer * 0.5f),bar_width,bar_height),
			"Hack Difficulty: " + difficulty);
		
		Hashtable killedPlayers = building.GetKilledPlayers();
		String killedPlayersList = "Iced hackers: ";
		int i = 0;
		// A comma follows every key but the last. Keys A and B give "Iced hackers: A, B";
		// Hashtable key order is not defined.
		foreach (object killer in killedPlayers.Keys)
		{
			killedPlayersList += killer;
			if (i < killedPlayers.Count - 1)
				killedPlayersList += ", "; 
					
			i++;
		}
		// The line is only drawn when at least one killer is recorded.
		if (killedPlayers.Count > 0)
			GUI.Label(new Rect(bar_left_bound + 3 * spacer,bar_top_bound + 15 + (spacer * 0.5f),bar_width,bar_height),
				killedPlayersList);
				
	}	
	
	private void DisplayEffect(Transform tform)
	{
		Effect eff = (Effect)tform.GetComponent(typeof(Effect));
		GUI.backgroundColor = eff.GetColor();
		float alpha = 1;
		Color box_color = GUI.backgroundColor;
		box_color.a = alpha;
		GUI.backgroundColor = box_color;
		// Effect and powerup boxes are spacer*2 = 40 px tall, shorter than the 70 px box used for
		// units and buildings.
		GUI.Box(new Rect(box_left_bound,box_top_bound,box_width,spacer*2),eff.Description());
	}
	
	private void DisplayPowerup(Transform tform)
	{
		Powerup p = (Powerup)tform.GetComponent(typeof(Powerup));
		GUI.backgroundColor = Color.cyan;
		GUI.Box(new Rect(box_left_bound,box_top_bound,box_width,spacer*2),p.GetName());
	}				

	
	/// <summary>
	/// Texture slots: 0 for Normal, Enemy and Friendly (tinted red or green), 1 for Hack, 2 for
	/// Store (tinted green), 3 for Info. The array needs at least four entries. The rect is shifted
	/// 1 px right of centre.
	/// </summary>
	public virtual void DisplayCrosshair()
	{
		GUI.color = Color.white;
		Rect position = new Rect(Screen.width * 0.5f - _crosshairWidth * 0.5f + 1,
		                          Screen.height * 0.5f - _crosshairHeight * 0.5f,
                                  _crosshairWidth,
		                          _crosshairHeight);
		if (_crosshair == CrosshairType.Hack) {
			GUI.Label(position, CrosshairTexture[1]);
		} else if (_crosshair == CrosshairType.Enemy) {
			// The tint is saved and restored so later GUI calls in the pass are not coloured.
			Color oldColor = GUI.color;
			GUI.color = Color.red;
        	GUI.Label(position, CrosshairTexture[0]);
			GUI.color = oldColor;
		} else if (_crosshair == CrosshairType.Friendly) {
			Color oldColor = GUI.color;
			GUI.color = Color.green;
        	GUI.Label(position, CrosshairTexture[0]);
			GUI.color = oldColor;
		} else if (_crosshair == CrosshairType.Store) {
			Color oldColor = GUI.color;
			GUI.color = Color.green;
        	GUI.Label(position, CrosshairTexture[2]);
			GUI.color = oldColor;
		} else if (_crosshair == CrosshairType.Info) {
			GUI.Label(position, CrosshairTexture[3]);
    	} else {
			GUI.Label(position, CrosshairTexture[0]);
    	}
	}
}
