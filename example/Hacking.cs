// The hack links the icebreakers spawn (by LinkIndex), the special buildings the city draws from
// (Dark, Swarm, Jump; the tutorial's building), climbable building parts, and the tutorial's hint window with its
// loot cube and the spawn platform that jacks the player in. Blank art.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void WorldHacking()
	{
		// a link: the two beams, the package that travels along them and the ring of the hack's range
		Func<string, Type, GameObject> link = (name, controller) =>
		{
			var go = Prefab(name, typeof(PhotonView), typeof(AudioSource), controller);
			Obj("Package", go.transform, typeof(MeshRenderer), typeof(AudioSource)).SetActive(false);
			foreach (var n in new[] { "Line1", "Line2", "RangeIndicator" })
				((LineRenderer)Obj(n, go.transform, typeof(LineRenderer)).GetComponent(typeof(LineRenderer))).sharedMaterial = new Material { name = n };
			return go;
		};
		link("IcebreakerLink", typeof(LinkController));
		((Renderer)Obj("DistortionBeam", link("LaserbreakerLink", typeof(LaserLinkController)).transform, typeof(MeshRenderer)).GetComponent(typeof(Renderer))).sharedMaterial = new Material { name = "Distortion" };
		link("HackOLanternLink", typeof(LinkController));

		// the special servers: the tutorial's easy target and the dark, swarm and jump servers the city mixes in
		var terminal = Host.GetPrefab("InfoTerminal");
		Building("TutorialBuilding", typeof(TutorialBuilding), terminal);
		Building("DarkBuilding", typeof(DarkBuildingManager), terminal);
		Building("SwarmBuilding", typeof(SwarmBuildingManager), terminal);
		// a jump server is built already: a tower with a loot cube on its roof and a stair of ledges up to it, which enemies climb
		var jump = Building("JumpBuilding", typeof(JumpBuildingManager), terminal).transform;
		// Part 0 is the tower. Parts 1 to 3 are 2x1x2 ledges at (3, 5i, 3 - 2i), that is (3,5,1),
		// (3,10,-1) and (3,15,-3), rising around its side.
		for (int i = 0; i < 4; i++)
		{
			var part = Block("BuildingComponent", jump, "Hackable").transform;
			part.gameObject.AddComponent(typeof(CreateClimableBox));
			part.localScale = i == 0 ? new Vector3(4, 23, 4) : new Vector3(2, 1, 2);
			// The tower is 23 high and centred at 11.5, so its base rests on the building's
			// origin.
			part.localPosition = i == 0 ? new Vector3(0, 11.5f, 0) : new Vector3(3, 5 * i, 3 - 2 * i);
		}
		((TerrainManager)GameObject.Find("TerrainManager").GetComponent(typeof(TerrainManager))).Buildings = new[] { "Building", "DarkBuilding", "SwarmBuilding", "JumpBuilding" };
		// the hum of a server under attack
		foreach (var name in new[] { "Building", "StoreBuilding", "EndBuilding", "TutorialBuilding", "DarkBuilding", "SwarmBuilding", "JumpBuilding" })
			((BuildingManager)Host.GetPrefab(name).GetComponent(typeof(BuildingManager))).AmbientSounds = new[] { new AudioClip("ServerHum", 1) };

		// the game won: a view the scripts' EnableChildIfGameState shows while Finality's fall holds the game in GameWon
		var won = Add<EnableChildIfGameState>(Obj("GameWon", GameObject.Find("GUIMain").transform, typeof(RectTransform)));
		won.State = GameState.GameWon;
		won.Child = Obj("Won", won.transform, typeof(RectTransform)).transform;
		Label(won.Child, "Title", "Finality, Incorporated has fallen. You won!");

		// the tutorial: a loot cube by the spawn (first, so that a skipped tutorial clears it away), its hint window, and the
		// spawn platform that jacks in once it is done
		var cube = (GameObject)UnityEngine.Object.Instantiate(Host.GetPrefab("LootCube"), new Vector3(1, 1, 8), Quaternion.identity);
		cube.name = "LootCube";
		// Parented under "Temporary Objects" rather than the tutorial.
		cube.transform.parent = GameObject.Find("Temporary Objects").transform;
		var tutorial = Obj("Tutorial", null, typeof(TutorialGUI));
		Obj("State1", tutorial.transform, typeof(MeshRenderer)).SetActive(false);
		var jackIn = Obj("JackIn", tutorial.transform, typeof(BoxCollider), typeof(SendMessageOnTrigger));
		jackIn.transform.position = new Vector3(1, 1.5f, 1);
		// The box is centred at (1, 1.5, 1) and sized 6x2x6, so it spans x and z from -2 to 4 and
		// height from 0.5 to 2.5.
		jackIn.transform.localScale = new Vector3(6, 2, 6);
		((Collider)jackIn.GetComponent(typeof(Collider))).isTrigger = true;
		var send = (SendMessageOnTrigger)jackIn.GetComponent(typeof(SendMessageOnTrigger));
		send.ObjectToCallOn = tutorial;
		send.FunctionToCall = "FinishTutorial";
		// Starts inactive, so the trigger cannot send FinishTutorial before the tutorial turns it
		// on.
		jackIn.SetActive(false);
	}
}
