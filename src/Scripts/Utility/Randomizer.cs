using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


//That's right, I've implemented my own random number generator
//Turns out, when you release a game for PC/Mac, it just wants to generate the same shit every time you start up!
//Shameful, Unity, shameful.
public static class Randomizer 
{
	[NonSerialized]private static int _handleIndex = -1;
	
	//Returns the index of one of the affixes with weight specified by the float.
	public static int Choose(float[] probs)
	{		
		CustomRandom rng = new CustomRandom((long)UnityEngine.Random.Range(-1000000, 100000));
		return Choose(probs, rng);
	}
	public static int Choose(float[] probs, CustomRandom rng)
	{						
		float total = 0;
		foreach (float elem in probs) {
		    total += elem;
		}
		float randomPoint = (float)(rng.NextDouble() * total);
		for (var i = 0; i < probs.Length; i++) {
		    if (randomPoint < probs[i]) {
		        return i;
		    }
		    else {
		        randomPoint -= probs[i];
		    }
		}
		return (probs.Length - 1);
	}	
	
	
	public static int Choose(List<AffixAttribute> affixAttributes)
	{
		float[] probs = new float[affixAttributes.Count];		
		for(int i= 0; i < affixAttributes.Count; i++)		
		{			
			probs[i] = affixAttributes[i].rarity;
		}
		return Choose(probs);
	}
	
	public static double RadiusWithDeadzone(float range, float deadzone, CustomRandom rng)
	{
		//Swap values if they are in opposite order
		if (deadzone > range)
		{
			float temp;
			temp = deadzone;
			deadzone = range;
			range = temp;
		}
		
		bool negative = rng.Range(0,2) == 1;
		double result = rng.Range((double)deadzone, (double)range);
		
		if(negative)
		result *= -1;							
			
		return result;
	}
	
	//Gets a shuffled array of integers represented by the first and second values in the specified Vector 2
	public static int[] CreateShuffledListFromVector2(Vector2 vec, CustomRandom rng)
	{
		//Swap values if they are in opposite order
		if(vec.x > vec.y)
		{
			float temp = vec.x;
			vec.x = vec.y;
			vec.y = temp;
		}
		
		int[] list = new int[(int)(vec.y - vec.x + 1)];
		int j = 0;
		for(int i = (int)vec.x; i <= vec.y; i++)
		{
			list[j] = i;
			j++;
		}		
		Shuffle(list, rng);
		return list;
	} 
	
	//Swaps each value in a list with a random other value in the same list 
	public static void Shuffle(int[] list, CustomRandom rng)
	{		
		for(int i = 0; i<list.Length; i++)
		{
			int temp = list[i];
			int randomIndex = rng.Range(0, list.Length);
			list[i] = list[randomIndex];
			list[randomIndex] = temp;
		}
	}  	
	
	public static void Shuffle(int[] list)
	{
		CustomRandom rng = new CustomRandom((long)UnityEngine.Random.Range(-10000, 100000));
		Shuffle(list, rng);
	}
	
	public static List<Affix> Shuffle(List<Affix> list)
	{
		//Clone the list so you don't actually change the order of the affixes
		List<Affix> l= new List<Affix>(list);
		
		for(int i = 0; i < l.Count; i++)
		{
			Affix temp = l[i];
			int randomIndex = UnityEngine.Random.Range(0, l.Count);			
			l[i] = l[randomIndex];
			l[randomIndex] = temp;
		}
		
		return l;
	}	
	
	public static List<Affix> RemoveAccordingToRarity(List<Affix> list)
	{
		List<Affix> l= new List<Affix>(list);

		for(int i = 0; i < l.Count; i++)
		{
			AffixAttribute attr = (AffixAttribute)ItemValuesManager.instance.CustomAffixes[l[i]];
			float rand = UnityEngine.Random.Range(0f,1f);
			if(!(rand <= attr.rarity))
			{
			    l.RemoveAt(i);
			    i--;
			}
		    
		}
		
		return l;
	}
	
	
	//Randomize from the list of hacker handles
	public static System.Object RandomHandle()
	{
		var handles = new UnityScript.Lang.Array();
		handles.Add("ZeroCruel");
		handles.Add("Hiro");
		handles.Add("Xer0");
		handles.Add("Fortunev Oyager");
		handles.Add("Barbarossa");
		handles.Add("Nio");
		handles.Add("ghostinthe.sh");
		handles.Add("Bobby Tables");
		handles.Add("Odysseus");
		handles.Add("S3GF4UL7");
		handles.Add("sigkill");
		handles.Add("nonadecimal");
		handles.Add("Lurth4w");
		handles.Add("Copyleft");
		handles.Add("rmrfslash");
		handles.Add("iddqt");
		handles.Add("Poor Impulse Control");
		handles.Add("Jonny Pneumatic");
		handles.Add("Orpheus");
		handles.Add("0r1g1na1_S1umd09");
		handles.Add("Tekkid-001");
		handles.Add("PH03N1X");
		handles.Add("Psiblade");
		handles.Add("Lord Eunix");
		handles.Add("Trip Hazard");
		handles.Add("Dagonfly");
		_handleIndex = (_handleIndex + UnityEngine.Random.Range(1, 50)) % handles.length;
		return handles[_handleIndex];
	}

	public static bool DoesX(float affix)
	{
		float c = affix / 100;
		float rand = UnityEngine.Random.value;
		return (rand < c);

	}
}
