using UnityEngine;

/// <summary>
/// Building that spawns a loot cube on its roof at height 24 and removes it when the building dies.
/// </summary>
[System.Serializable]
public class JumpBuildingManager : BuildingManager {
	public GameObject cube;

	public override void  Start (){
		//create loot cube powerup on roof
		Vector3 temppos = new Vector3(this.transform.position.x,24,this.transform.position.z);
		this.cube = SpawnManager.LocalSpawn(PrefabContainer.instance.getPowerup(RarityType.Common),temppos,Quaternion.identity);
		LootCubeManager lcm = (cube.GetComponent(typeof(LootCubeManager)) as LootCubeManager);
		
		//At rarity 25 we have a pretty good chance to get uncommon powerup
		lcm.SetRarity(RarityType.Uncommon,25);
		// Parenting keeps the cube with the building, but Die still destroys it explicitly.
		lcm.DontDie();
		cube.transform.parent = this.transform;
		
		// The base setup runs after the cube exists.
		base.Start();
	}

	//Special positioning
	public override void  CreateRectBuildingGeometry ( Rect rect , CustomRandom rng  ){
		//MAKE SURE BUILDING FITS PERFECTLY
		//This is important for the building components placement because we
		//screwed around a bit to enure it lines up with the road and isn't actually
		//at an x,z grid intersection
		this.transform.position = new Vector3(rect.center.x,0.001f,rect.center.y);
		
		//Make sure we're actually starting on a unit vector
		if(this.transform.position.x %2 == 0){
			// Only an x that is an exact even number is nudged. For example, 10 becomes 10.5,
			// while 11 or 10.3 stay as they are. The same rule applies to z below.
			float tempposx = this.transform.position.x + .5f;
			Vector3 temppos = this.transform.position;
			temppos.x = tempposx;
			this.transform.position = temppos;
		}
		if(this.transform.position.z %2 == 0){
			float tempposz = this.transform.position.z + .5f;
			Vector3 temppos = this.transform.position;
			temppos.z = tempposz;
			this.transform.position = temppos;
		}
		
		this._plotRect = rect;
		// The seed is stored so the same geometry can be rebuilt through
		// CreateRectBuildingGeometryAfterSeed.
		this._seed = rng.Range(-100000,100000);
		this._rng = new CustomRandom(_seed);
		CreateRectBuildingGeometryAfterSeed(_plotRect,rng);
	}

	public override void  CreateRectBuildingGeometryAfterSeed ( Rect rect , CustomRandom rng  ){
		//Randomize with a known seed at start
		base.Randomize(rng);
		
		this.transform.position = new Vector3(rect.center.x,0.001f,rect.center.y);
		
		
		
		// The bounds start at the building's position with zero size, so that point is always
		// inside the result.
		Bounds childrenBounds = new Bounds(this.transform.position,Vector3.zero);
		Component[] kids = this.GetComponentsInChildren(typeof(Transform));
		
		int i;
		for(i=0;i<kids.Length;i++){
			Component tcomp = kids[i];
			Renderer tren  = (tcomp.GetComponent(typeof(Renderer)) as Renderer);
			if(tren){
				// Each renderer gets its own copy of its material, so colorizing this building
				// leaves other objects that share the material unchanged.
				Material instance = (GameObject.Instantiate(tren.sharedMaterial) as Material);
				tren.sharedMaterial = instance;
				_childMaterials.Add(tren.sharedMaterial);
				_childRenderers.Add(tren);
			}
			
			// Materials are collected from every renderer, the root included. The bounds take only
			// children named exactly "BuildingComponent".
			if(tcomp == transform) continue;		//we're a transform, skip it
			if(tcomp.name != "BuildingComponent") continue;	//if we're not a bcomp, skip it
			if(tren){
				childrenBounds.Encapsulate(tren.bounds);
			}
		}	//end for
		
		_boundingBox = childrenBounds;
		// The building's bounds become unwalkable for pathfinding.
		AStar.instance.MakeUnwalkable(_boundingBox);
		
		
		// Loot starts at 50 and rises with hack difficulty.
		LootLevel = 50 + DifficultyManager.instance.GetHackDifficultyIncrease();
		
		this._plotRect = rect;
		ColorizeBuilding(rng);
		
		MeshMerger mm = (this.transform.GetComponent(typeof(MeshMerger)) as MeshMerger);
		if(mm)mm.MergeMeshes();
	}

	public override void  Die (){
		if(cube)Destroy(cube.gameObject);
		base.Die();
	}
}
