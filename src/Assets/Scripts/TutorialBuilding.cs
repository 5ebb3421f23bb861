using UnityEngine;

[System.Serializable]
public class TutorialBuilding : BuildingManager {
	
	public override void Awake () {
		base.Awake ();
		
		Name = "Easy Target Manufacturers";
	}
	
	public override void Start () {
		base.Start();

		CustomRandom rng = new CustomRandom(Random.Range(-30000, 30000));
		Randomize(rng);
	}
	
	//Sets the building type and colors this building.
	protected override void Randomize (CustomRandom rng) {
		_buildingType = (BuildingType)(-1);
		ColorizeBuilding(rng);
	}
	
	//Colors the building green because it's the highest level
	public override Color getColor () {
		return Color.green;
	}
	
	//Call up the ending sequence of the tutorial when it's dead
	public override void Die () {
		base.Die ();
		TutorialGUI.instance.SetState4();
	}
	
	public override void KilledPlayer(Transform player) {
	}
}
