using UnityEngine;
using Boo.Lang;
using System;
using UnityScript.Lang;

using Array = UnityScript.Lang.Array;

public static class LotCreator {

	[NonSerialized]
	private static int TERRAIN_SIZE = 256;
	[NonSerialized]
	private static int MIN_SIDE_LENGTH = 25;//Each side of the building wont be smaller than this
	[NonSerialized]
	private static int MAX_SIDE_LENGTH = 60;//Each side of the building wont be greater than this
	[NonSerialized]
	private static int SMALL_BUILDING_RADIUS = 40;//Rect smaller than this value will choose ReduceRectToLevel or the default rect(split probability is also 0)
	[NonSerialized]
	private static int SMALL_MIN_SIDE_LENGTH = 15;//Rect will be divided until all sides fall in to MIN/MAX_SIDE_LENGTH
	
	//Creates lots
	public static Array CreateLots(Vector3 TerrainCenter, CustomRandom rng)
	{
		// This overwrites the static on every call, so the initializer is only a fallback.
		TERRAIN_SIZE = (int)TerrainManager.TileSize;
		
		// This insets the tile by 1 on each side. With size 256 and centre (0,0), the rect is
		// x=-127, width 254.
		return SplitLotWithRadius(new Rect(TerrainCenter.x - TERRAIN_SIZE * 0.5f + 1, TerrainCenter.z - TERRAIN_SIZE * 0.5f + 1, TERRAIN_SIZE - 2, TERRAIN_SIZE - 2),rng);
	}
	
	//Divides Rect Recursively into four pieces based on squareness values(level) and min max values and other variables, then returns them
	private static Array SplitLotWithRadius(Rect rect, CustomRandom rng)
	{
		
		
		Array newLots = new Array();
		
		float originDistance = rect.center.magnitude;
		//lvlToReach defines how flat the farthest lot should be
		float lvlToReach = originDistance * 100 / 768;
		
		//If first conditions are not satisfied leaf is created
		if (Rect2Level( rect ) <= lvlToReach || rect.width <= SMALL_MIN_SIDE_LENGTH || rect.height <= SMALL_MIN_SIDE_LENGTH)
		{
			//Padding
			rect.width = rect.width - 3;
			// Only width and height shrink, so the 3-unit gap falls on the far x and y edges. A
			// rect of 3 or less goes negative here.
			rect.height = rect.height - 3;
			
			//There is a chance of creating a lot that does not have the target lvl(level)
			//if rect is greater then SMALL_BUILDING_RADIUS
			
			if (Rect2Level( rect ) > lvlToReach && originDistance < SMALL_BUILDING_RADIUS)
				rect = ReduceRectToLevel( rect , lvlToReach, rng);
			
			if (rect.width < 0 || rect.height < 0)
				Debug.Log("Oops");
				
			//Also there is a 25% chance not creating a lot
			int decider = rng.Range(0,4);
			
		
			// Only decider 0 drops the lot.
			if (decider != 0)
				newLots.Add( rect );
		}
		//If third condition is satisfied then it wont devide anymore
		//if first condition is not satisfied then it means either min or max lenght has violated
		//in those cases type of the rect will be evaluated
		else if ( Rect2Level(rect)*0.5f  <= lvlToReach)
		{
			rect = ReduceRectToLevel(rect , lvlToReach, rng);
			newLots.Add(rect);
		}
		else
		{
		//Rects will be devided into 4 pieces
			//0(false): vertical split
			//1(true): horizontal split
			int decider = rng.Range(0,2);
			//In case of rect(height > width) only vertical split is possible
			if ( rect.height >  rect.width)
				decider = 0;
			//In case of rect(width > height) only horizontal split is possible
			else if ( rect.width >  rect.height)
				decider = 1;
			
			
			Rect tempRect1 = new Rect(0,0,0,0);
			Rect tempRect2 = new Rect(0,0,0,0);
			
			//Size of a new rect
			float intervalRatio = (float)rng.Range(0.3f,0.7f);
			
			
			
			
			
			//Current rect is devided into two pieces
			switch(decider)
			{
				//Vertical split
				case 0:
					// Rounding keeps the cut on whole units, and the two pieces still sum exactly
					// to the original height.
					float currentHeight = Mathf.Round(rect.height*intervalRatio);
					tempRect1 = new Rect(rect.x,rect.y,rect.width,currentHeight);
					tempRect2 = new Rect(rect.x,rect.y+currentHeight,rect.width,rect.height-currentHeight);
					break;
				//Horizontal split
				case 1:
					float currentWidth = Mathf.Round(rect.width*intervalRatio);
					tempRect1 = new Rect(rect.x,rect.y,currentWidth,rect.height);
					tempRect2 = new Rect(rect.x+currentWidth,rect.y,rect.width-currentWidth,rect.height);
					break;
			}
			Array tempArray1 = SplitLotWithRadius(tempRect1,rng);
			Array tempArray2 = SplitLotWithRadius(tempRect2, rng);
			newLots = tempArray1.Concat(tempArray2);
		}
		
		return newLots;
	}
	
	
	//Converts Rect into distance(radius to origin)
	private static float Rect2Level(Rect rect)
	{
		// This is the area divided by 10. A 40×50 rect gives 200.
		return (( (rect.width*rect.height) / 10)) ;
	}
	
	//Reduces rect's width and height until it's level reaches targetLevel value.
	private static Rect ReduceRectToLevel(Rect rect, float targetLevel, CustomRandom rng)
	{
		// Each pass removes one unit from one side. A side of 6 or less is spared while the other
		// side is at least 7. The loop stops once both sides are 6 or less, even if the level is
		// still above the target.
		while (Rect2Level(rect) > targetLevel)
		{
			int decider = rng.Range(0,2);
			
			//0(false): vertical split
			//1(true): horizontal split
			if (rect.height <= 6) //If rect.height is at most 6 it will choose the second option
				decider = 1;
			else if (rect.width <= 6) //else if rect.width is at most 6 it will choose the first option
				decider = 0;
			
			switch(decider)
			{
				//Vertical split
				case 0:
					rect.height = rect.height - 1;
					break;
				//Horizontal split
				case 1:
					rect.width = rect.width - 1;
					break;
			}
			
			
			if (rect.height <= 6 && rect.width <=6)
				return rect;
		}	
		return rect;
	}
}
