/*
 * Divides a terrain's area into building lots. CreateLotsOnTerrain turns the terrain's position
 * and size into a rect and hands it to CreateLotsFromRoads, which halves it recursively across its
 * longer side until a piece is too small, then trims a road gap from that piece and stores it. The
 * collected rects are returned as the shared lots array, which each call replaces.
 */
using UnityEngine;

[System.Serializable]
public class LotMaker : MonoBehaviour {
private UnityScript.Lang.Array lots ;

public virtual void  Start (){
	lots = new UnityScript.Lang.Array();
}

public virtual UnityScript.Lang.Array  CreateLotsOnTerrain ( Terrain terrain  ){
	// Starts a new array each call, so rects from an earlier terrain are not mixed in.
	lots = new UnityScript.Lang.Array();
	
	float tX = terrain.transform.position.x;
	float tZ = terrain.transform.position.z;
	float tSizeX = terrain.terrainData.size.x;
	float tSizeZ = terrain.terrainData.size.z;
	
	Rect terrainRect = new Rect(tX,tZ,tSizeX,tSizeZ);
	
	
	CreateLotsFromRoads(terrainRect);
	
	return lots;
}

private void  CreateLotsOnRect ( Rect rect  ){
	int minHeight = 30; //restrict width and height of parcels
	if(rect.width < minHeight || rect.height < minHeight){
		rect.width -= 4;
		rect.height -= 4;
		lots.Add(rect);
		return;
	}
	
	int splitType = UnityEngine.Random.Range(0,2);
	if(rect.width > rect.height){
		splitType = 0;
	}
	else if(rect.height > rect.width){
		splitType = 1;
	}
	
	int range = 5;
	
	int split;
	Rect rect1;
	Rect rect2;
	
	if(splitType==0){
		split = (int)(rect.width * 0.5f);
		int pointsplit = UnityEngine.Random.Range(split-range,split+range);
		rect1 = new Rect(rect.x,rect.y,pointsplit,rect.height);
		rect2 = new Rect(rect.x + pointsplit,rect.y,rect.width - pointsplit,rect.height);
		CreateLotsOnRect(rect1);
		CreateLotsOnRect(rect2);
	}
	else if(splitType==1){
		split = (int)(rect.height * 0.5f);
		int pointsplit = UnityEngine.Random.Range(split-range,split+range);
		rect1 = new Rect(rect.x,rect.y,rect.width,pointsplit);
		rect2 = new Rect(rect.x,rect.y + pointsplit,rect.width,rect.height - pointsplit);
		CreateLotsOnRect(rect1);
		CreateLotsOnRect(rect2);
	}
}//end function

/// <summary>
/// Recursive split; every rect that reaches the leaf branch below is trimmed and either stored or
/// dropped.
/// </summary>
private void  CreateLotsFromRoads ( Rect rect  ){
	int spaceSize = 10; //the actual width of roads we're splitting along
	
	int minHeight = 33; //minimum parcel width
	int minSize = 5; //minimum allowable pixel size of any given lot
	//if we're close to spawn, make the buildingsSmaller
	if(Mathf.Abs(rect.x) < 30 && Mathf.Abs(rect.y) < 30) minHeight = 20;
	// A piece narrower than the limit on either side becomes a lot after losing the 10-unit road
	// width from its far x and z edges; e.g. 40 by 40 away from spawn splits into two 20 by 40
	// halves, each becoming a 10 by 30 lot, and pieces under 5 after trimming are dropped.
	if(rect.width < minHeight || rect.height < minHeight){
		rect.width -= spaceSize;
		rect.height -= spaceSize;
		if(rect.width < minSize || rect.height < minSize)return;
		lots.Add(rect);
		return;
	}
	
	
	// The coin flip only matters for square rects; otherwise the longer side is the one cut.
	int splitType = UnityEngine.Random.Range(0,2);
	if(rect.width > rect.height){
		splitType = 0;
	}
	else if(rect.height > rect.width){
		splitType = 1;
	}
	
	int split; //Actual point we split at
	Rect rect1;
	Rect rect2;
	
	//x axis split
	if(splitType==0){
		// The first half is truncated to an int and the second takes the remainder, so the two
		// halves cover the rect with no gap or overlap.
		split = (int)(rect.width * 0.5f);
		rect1 = new Rect(rect.x,rect.y,split,rect.height);
		rect2 = new Rect(rect.x + split,rect.y,rect.width - split,rect.height);
		CreateLotsFromRoads(rect1);
		CreateLotsFromRoads(rect2);
	}
	//z axis split
	else if(splitType==1){
		split = (int)(rect.height * 0.5f);
		rect1 = new Rect(rect.x,rect.y,rect.width,split);
		rect2 = new Rect(rect.x,rect.y + split,rect.width,rect.height - split);
		CreateLotsFromRoads(rect1);
		CreateLotsFromRoads(rect2);
	}
}//end function

//visual assert
private void  VisualizeLots (){
	for(int i=0;i<lots.length;i++){
		Rect rect = (Rect)lots[i];
		CreateLineRenderer(rect);
	}
	
}

private void  CreateLineRenderer ( Rect rect  ){
	int numPoints = 4;
	GameObject childRect = new GameObject("rect");
	LineRenderer lr = (childRect.AddComponent(typeof(LineRenderer)) as LineRenderer);
	lr.SetVertexCount(numPoints+1);
	
	lr.SetPosition(0,new Vector3(rect.x,.25f,rect.y));
	lr.SetPosition(1,new Vector3(rect.x+rect.width,.25f,rect.y));
	lr.SetPosition(2,new Vector3(rect.x+rect.width,.25f,rect.y+rect.height));
	lr.SetPosition(3,new Vector3(rect.x,.25f,rect.y+rect.height));
	lr.SetPosition(4,new Vector3(rect.x,.25f,rect.y));
	lr.transform.parent = GameObject.Find("Temporary Objects").transform;
}
}
