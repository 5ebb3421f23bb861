using UnityEngine;

[System.Serializable]
public class StoreBuilding : BuildingManager {
	private int MAX_STORE_ITEMS = 24;	//Maximum items this specific store can sell
	private int NUM_ITEMS;			//The actual items that the store has
	
	private float REFRESH_TIME = 300.0f; //Seconds until new item generation
	private float refreshCounter = 0.0f; //Measures time as the Update function is called
	private Item[] StoreInventory; //Array of potential items

	//The following bools are used to determine what item categories this shop may sell
	private bool SellPayloads;      //If true, this shop sells payloads
	private bool SellIcebreakers;   //If true, this shop sells icebreakers
	private bool SellMinions;       //If true, this shop sells minions
	private bool SellMods;          //If true, this shop sells mods
	
	[System.NonSerialized]
	public static StoreBuilding CurrentShop; //Currently viewed store
	
	private GameObject holo; //Store's hologram reference
	
	public StoreBuilding() {
		StoreInventory = new Item[MAX_STORE_ITEMS];
	}
	
	public override void Start() {
		base.Start();
		
		CreateItemList(); //Create the store inventory
	}
	
	public override void Update () {
		base.Update();
		if(GameStateMachine.instance.getstate() == GameState.Running) {
			if(State == BuildingState.BeingHacked)
				return;
			else {
				refreshCounter += Time.deltaTime;
				
				if(refreshCounter >= REFRESH_TIME) {
					CreateItemList();
					refreshCounter = 0;
				}
			}
		}
	}
	
	//Color logic is overriden to set the grid color of the building.
	public override void ApplyBuildingColor () {
		Color keyColor = getColor();
		if(PlayerPrefsX.GetBool("Photosensitive Mode", false))
			keyColor = new Color(BuildingColor.r * 0.2f, BuildingColor.g * 0.2f, BuildingColor.b * 0.2f, 1);
		
		CheckMaterialList();
		
		for (int i = 0; i < _childMaterials.Count; i++)
			_childMaterials[i].SetColor("_GridColor", keyColor);
	}
	
	public override Item[] getInventory() {
		return StoreInventory;
	}
	
	public override void CreateRectBuildingGeometryAfterSeed(Rect rect, CustomRandom rng) {
		base.CreateRectBuildingGeometryAfterSeed(rect, rng);
		SpawnHologram();
	}
	
	protected override void Randomize(CustomRandom rng) {
		_buildingType = (BuildingType)rng.Range(0, 6);
		ColorizeBuilding(rng);
		
		RandomNameAndType(rng);
	}
	
	//Create all of the items this shop will sell
	private void CreateItemList() {
		NUM_ITEMS = UnityEngine.Random.Range(20, MAX_STORE_ITEMS + 1);	//Item quantity
		
		for(int i = 0; i < MAX_STORE_ITEMS; i++) {
			if(i < NUM_ITEMS) {
				InventoryControl inventory = GameStateMachine.instance.GetInventory();
				
				int itemLevelMin = inventory.GetLevel();
				int itemLevelMax = Mathf.Min(LootLevel - 25, inventory.GetHighestServerHacked());
				
				//Make sure all items level aren't too high
				if(inventory.GetLevel() < 100)
					itemLevelMax = Mathf.Min(itemLevelMax, inventory.GetLevel() + 15);
				
				//Make sure that both level minimum and maximum aren't the same
				if(itemLevelMax < itemLevelMin)
					itemLevelMax = itemLevelMin;
				
				//Randomize the item level between the minimum and maximum.
				int itemLevel = Random.Range(itemLevelMin, itemLevelMax + 1);
				itemLevel = Mathf.Max(itemLevel, 1);
					
				StoreInventory[i] = ItemGenerator.CreateItem(SellPayloads, SellIcebreakers, SellMinions, SellMods,
					RarityType.NotUnique, 0.0f, itemLevel);
			} else
				StoreInventory[i] = null;
		}
		
		SortInventory();
	}
	
	//Sorts items in the inventory by pwoer and stars
	private void SortInventory() {
		System.Array.Sort(StoreInventory, Item.ItemComparison);
	}
	
	protected override void DropLoot() {
		AchievementManager.instance.Achieve(AchievementIndex.SmashTheState);
		for(int i = 0; i < MAX_STORE_ITEMS; i++) {
			if(StoreInventory[i] == null)
				continue;
			
			Vector3 powerupPos = transform.position;
			powerupPos.y = 1;
			
			GameObject item = SpawnManager.LocalSpawn(PrefabContainer.instance.getPowerup(0), powerupPos, Quaternion.identity);
			item.SendMessage("setItem", StoreInventory[i]);
		}
	}
	
	//Add item to the store if there's an empty slot, return true or false depending on success
	public override bool AddItem(Item item) {
		for(int i = 0; i < MAX_STORE_ITEMS; i++) {
			if(StoreInventory[i] == null) {
				StoreInventory[i] = item;
				SortInventory();
				return true;
			}
		}
		return false;
	}
	
	//Same as above but is used for storing a previously existing item in its original position
	public override bool AddItem(Item item, ItemPosition ItemLastPosition) {
		if(ItemLastPosition.Origin == ItemOrigin.Store && ItemLastPosition.Store == this)
		{
			if(StoreInventory[ItemLastPosition.Index] == null)
			{
				StoreInventory[ItemLastPosition.Index] = item;
				return true;
			}
		}
		return false;
	}

	public override Item PickUpItem(int index) {
		if (StoreInventory[index] == null)
			return null;
		else {
			Item i = StoreInventory[index];
			StoreInventory[index] = null;
			return i;
		}
	}

	public override void RemoveItemAtIndex (int index)
	{
		StoreInventory [index] = null;
	}
	
	public override void OpenStore() {
		if(State == BuildingState.BeingHacked)
			return;
		
		ShopGUI.instance.setStore(this);
		CurrentShop = this;
		GameStateMachine.instance.setstate_shopping();
	}
	
	//Randomizes store name and sellable item categories.
	protected override void RandomNameAndType(CustomRandom rng) {
		string[] sellable = {"Johnny's", "Finnish", "Zero's", "Barbarossa's", "Hiro's", 
			"Upgrayedd's", "Shaxwell's", "Geordi's", "Rankin's", "The Scottish Geek's"}; //Owner?
       
		string[] sellable2 = {" Munitions", " Silicon", " Software", " Hardware", " General",
			" Supplies", " Console Jockey", " Cowboy", " Daemon", " Icebreaker"}; //What they sell.
       	
		string[] sellable3 = {" Store", " Shop", " Exchange", " Market", " Surplus"}; //What is the corp?
		
		string _name = string.Empty; //Final name
        
		//Combine strings
		_name += sellable[rng.Range(0, sellable.Length)];
		_name += sellable2[rng.Range(0, sellable2.Length)];
		_name += sellable3[rng.Range(0, sellable3.Length)];
		
		//Figure out what categories this shop may sell based on the name
		if(_name.Contains("Munitions"))
        {
       		SellPayloads = true;
        }
       	else if(_name.Contains("Software"))
        {
        	SellPayloads = true;
        	SellIcebreakers = true;
        	SellMinions = true;
        }
        else if(_name.Contains("Hardware") || _name.Contains("Silicon"))
        {
        	SellMods = true;
        }
        else if(_name.Contains("Daemon"))
        {
        	SellMinions = true;
        }	
        else if(_name.Contains("Icebreaker"))
        {
        	SellIcebreakers = true;
        }
        else
        {
        	SellPayloads = true;
        	SellIcebreakers = true;
        	SellMinions = true;
        	SellMods = true;
        }
        
        //Special case, small chance of a named Item shop.
        int rand = rng.Range(0,25);
        switch(rand)
        {
        	case 0:
        		_name = "Nullbyte's Synaptic Overclock";
        		SellPayloads = false;
        		SellIcebreakers = false;
        		SellMinions = false;
        		SellMods = true;
        	break;
        	case 1:
        		_name = "Mister Armory";
        		SellPayloads = true;
        		SellIcebreakers = false;
        		SellMinions = false;
        		SellMods = false;
        	break;
        	case 2:
        		_name = "Drizzle's Wetwares";
        		SellPayloads = false;
        		SellIcebreakers = false;
        		SellMinions = false;
        		SellMods = true;
        	break;
        	case 3:
        		_name = "Kestrel's Hacking Supplies";
        		SellPayloads = false;
        		SellIcebreakers = true;
        		SellMinions = false;
        		SellMods = true;
        	break;
        	case 4:
        		_name = "Vanta Quill's Digital Health Shoppe";
        		SellPayloads = false;
        		SellIcebreakers = true;
        		SellMinions = false;
        		SellMods = true;
        	break;
        	default:
        	break;
        }
        
        //Name gameobject and set the final name.
        Name = _name;
        gameObject.name = Name;
	}
	
	//Spawn the store's dollar sign hologram
	public override void SpawnHologram() {
		if(holo) Destroy(holo);
		Vector3 holoPos = new Vector3(_boundingBox.center.x, _boundingBox.size.y, _boundingBox.center.z);
		holo = SpawnManager.LocalSpawn(PrefabContainer.instance.getHologram(HologramIndex.ShopDollarSign), 
				holoPos, Quaternion.identity);
		holo.transform.parent = transform;
	}
	
	protected override void LevelUp() {
	}	
}
