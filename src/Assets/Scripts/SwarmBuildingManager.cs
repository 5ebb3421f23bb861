using UnityEngine;

[System.Serializable]
public class SwarmBuildingManager : BuildingManager {

	private Color _targetColor = Color.red;
	private float _colorCounter = 0;
	private bool _photosensitive;
	private Renderer _renderer;
	
	public override void Start() {
		base.Start();
		_photosensitive = PlayerPrefsX.GetBool("Photosensitive Mode", false);
	}
	
	public override void Update() {
		ColorTween();
		base.Update();
	}
	
	//Subroutines for this building are different.
	override protected float[] BuildingComponentChances()
	{
		return new float[2] { 5.00f, 0};
	}
	
	//Creates the spawning points for the swarm, the buildings that
	//may be spawned with P2W.
	override protected void CreateSpawnPoints() {
		//Check a grid over the building and attempt a 
		//raycast in each direction, if it's on a bulding
		//put a spawnPoint.
		for(float x = _boundingBox.min.x + 1; x < _boundingBox.max.x - 1; x += Mathf.Max(2, _boundingBox.size.x * 0.25f)) {
			for(float z = _boundingBox.min.z + 1; z < _boundingBox.max.z - 1; z += Mathf.Max(2, _boundingBox.size.z * 0.25f)) {
				Vector3 pos = new Vector3(Mathf.Round(x)+0.5f, _boundingBox.size.y+0.01f, Mathf.Round(z)+0.5f);			
				RaycastHit hit = new RaycastHit();
				int mask = LayerMask.GetMask("Buildings", "Ground");
				
				if(Physics.Raycast(pos, Vector3.down, out hit, pos.y+5, mask)) {
					pos.y = hit.point.y+0.01f;
				}
				
				GameObject point = SpawnManager.LocalSpawn(SpawnPoint, pos, Quaternion.identity);
				SpawnPoints.Add(point);
				
				//Make sure we dont go over the max
				if(SpawnPoints.length >= 16) {
					break;
				}
			}
			//Make sure we dont go over the max
			if(SpawnPoints.length >= 16) {
				break;
			}
		}
		
		//Set materials and colors for enemy spawn spots.
		for(int i = 0; i < SpawnPoints.length; i++) {
			GameObject point = (GameObject)SpawnPoints[i];
			point.transform.parent = transform;
			Renderer _renderer = point.transform.Find("Quad").GetComponent(typeof(Renderer)) as Renderer;
			// Each point gets its own material copy so its colour does not change the shared one.
			Material newMaterial = Object.Instantiate(_renderer.sharedMaterial) as Material;
			
			_renderer.sharedMaterial = newMaterial;
			
			_renderer.sharedMaterial.SetColor("_DiffuseColor", getColor());
			_renderer.sharedMaterial.SetColor("_EmissionColor", getColor());
		}
	}
	
	//Randomizes the building name and type
	protected override void Randomize (CustomRandom rng) {
		_buildingType = BuildingType.Swarm;
        
		//Create a buildingnamepacket and set values accordingly.
		BuildingNamePacket namePacket =
            ((BuildingNameGenerator)transform.parent.GetComponent(typeof(BuildingNameGenerator))).GetName(_seed);
		_nameMeanings = namePacket.meanings;
		Name = namePacket.name;
		gameObject.name = Name;
		_nameIsPlural = namePacket.plural;
	}
	
	//Overriden to add achievement, other than that is the same.
	public override void Die () {
		AchievementManager.instance.Achieve(AchievementIndex.Spam);
		base.Die ();
	}
	
	protected virtual void ColorTween () {
		if(!GameStateMachine.instance)
			return;
		
		if(GameStateMachine.instance.getstate() != GameState.Running)
			return;
		
		if(!_renderer)
			_renderer = (Renderer)GetComponent(typeof(Renderer));
		
		// Off-screen buildings skip the tween, so their colour pauses.
		if(!_renderer || !_renderer.isVisible)
			return;
		
		if (BuildingColor != _targetColor) {
			// The counter is the Lerp factor from the current colour, so the step speeds up. Lerp
			// clamps t at 1, so the target is reached within 334 frames at 0.003, or 2000 frames
			// at 0.0005.
			if(_photosensitive)
				_colorCounter += 0.0005f;
			else
				_colorCounter += 0.003f	;
			BuildingColor = Color.Lerp(BuildingColor, _targetColor, _colorCounter);
		} else {
			// The photosensitive setting is re-read only when a tween finishes, so a change takes
			// effect with the next target colour.
			_photosensitive = PlayerPrefsX.GetBool("Photosensitive Mode", false);
		
			_colorCounter = 0;
			int rand = Random.Range(0,6);
			switch(rand) {
				case 0:
					_targetColor = new Color(1f, Random.Range(0f, 0.85f), 0f, 1f);
					break;
				case 1:
					_targetColor = new Color(Random.Range(0f, 0.85f), 1f, 0f, 1f);
					break;
				case 2:
					_targetColor = new Color(1f, 0f, Random.Range(0f, 0.85f), 1f);
					break;
				case 3:
					_targetColor = new Color(Random.Range(0.5f, 0.85f), 0f, 1f, 1f);
					break;
				case 4:
					_targetColor = new Color(0f, 1f, Random.Range(0f, 0.85f), 1f);
					break;
				default:
					_targetColor = new Color(0f, Random.Range(0.5f, 0.85f), 1f, 1f);
					break;
			}
			
			if (_photosensitive)
				_targetColor = new Color(_targetColor.r * 0.2f, _targetColor.g * 0.2f, _targetColor.b * 0.2f, 1);
		}

		CheckMaterialList();
		
		for (int i = 0; i < _childMaterials.Count; i++)
			_childMaterials[i].SetColor("_LineColor", BuildingColor);
	}
}
