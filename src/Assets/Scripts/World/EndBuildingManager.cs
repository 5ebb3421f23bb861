using UnityEngine;

[System.Serializable]
public class EndBuildingManager : BuildingManager {
	
	private GameObject cube;
	private GameObject holo;

	protected override void  Randomize ( CustomRandom rng  ){
		base.Randomize(rng);
		
		Name = "Finality, Incorporated";
		this.gameObject.name = Name;
		
		ColorizeBuilding(rng);
	}

	protected override void  ColorizeBuilding ( CustomRandom rng  ){
		// For example, grey 0.5 per channel drops to 0.3 in photosensitive mode.
		this.BuildingColor = Color.grey;
		
		//If we're photosensitive, adjust the color
		if(PlayerPrefsX.GetBool("Photosensitive Mode",false))this.BuildingColor -= new UnityEngine.Color(Mathf.Min(this.BuildingColor.r,0.2f),Mathf.Min(this.BuildingColor.g,0.2f),Mathf.Min(this.BuildingColor.b,0.2f),0);
		
		this.ApplyBuildingColor();
	}
	
	//Do some bullshit here to make sure early AI pathfinds around this building
	//(Maze makes them upset)
	public override void  CreateRectBuildingGeometryAfterSeed ( Rect rect , CustomRandom rng  ){
		base.CreateRectBuildingGeometryAfterSeed(rect,rng);
		
		Bounds tempbox = new Bounds(_boundingBox.center,_boundingBox.size);
		// Expand adds to the total size, so the box grows by 7.5 on each side.
		tempbox.Expand(15);
		AStar.instance.MakeUnwalkable(tempbox);
		
		//create loot cube powerup on roof
		SpawnRooftopLootCube();

		SetupAchievementTrigger();
	}

	public virtual void  SpawnRooftopLootCube (){
		// The roof height is the box height measured from world zero.
		Vector3 temppos = new Vector3(this.transform.position.x,this._boundingBox.size.y,this.transform.position.z);
		//create loot cube powerup on roof
		this.cube = SpawnManager.LocalSpawn(PrefabContainer.instance.getPowerup(RarityType.Common),temppos,Quaternion.identity);
		LootCubeManager lcm = (cube.GetComponent(typeof(LootCubeManager)) as LootCubeManager);
		
		lcm.SetRarity(RarityType .Epic ,100);
		
		lcm.DontDie();
		cube.transform.parent = this.transform;
		
		//add a hologram up there too
		holo = SpawnManager.LocalSpawn(PrefabContainer.instance.getHologram(HologramIndex.GreenSkull),temppos,Quaternion.identity);
		holo.transform.parent = this.transform;
	}

	public virtual void  SetupAchievementTrigger (){
		// The prefab must have an AchievementTrigger child, or the next line throws.
		Transform child = this.transform.FindChild("AchievementTrigger");
		
		child.position = new Vector3(this.transform.position.x,this._boundingBox.size.y + 1,this.transform.position.z);
		
		child.localScale = new Vector3(this._boundingBox.size.x,10,this._boundingBox.size.z);
	}
	
	
	//End building takes ages
	public override float getMinHackTime (){
		return 60;
	}
	
	//Won game
	public override void  Die (){
		// The hologram is removed before the base death runs.
		GameObject.Destroy(this.holo);
		base.Die();
		AchievementManager.instance.Achieve(AchievementIndex.Fin);
		//Bonus achievement for a ridiculous amount of loot
		
		if(LootLevel >= 650) AchievementManager.instance.Achieve(AchievementIndex.FinFin);
		// Achievements are granted before the state switches to game won.
		GameStateMachine.instance.setstate_gamewon();
	}

	protected override void  LevelUp (){
		// The end building never levels up.
		return;
	}
}
