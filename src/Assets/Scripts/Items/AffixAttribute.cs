/*
 * Holds one affix's tuning and rolls its value for an item level by applying linear growth, an
 * optional cap, random spread and then rounding.
 */
using UnityEngine;

[System.Serializable]
public class AffixAttribute{
	public Affix affix;
	public float @base;
	public float scale;
	public float max;
	public float variation;
	public float rarity;
	public AffixAttribute(){
		affix = Affix.HackSpeed;
		@base = 1;
	}
	public AffixAttribute(Affix a, float b, float s, float m, float v, float r){
		affix = a;
		@base = b;
		scale = s;
		max = m;
		variation = v;
		rarity = r;
	}

	/// <summary>
	/// Example: base 1, scale 2 and level 10 give 3. A variation of .1 moves that to about 2.7 to
	/// 3.3. A max of 0 means no cap.
	/// </summary>
	public virtual float GetValue(int itemLevel){
		float result = @base + scale * (itemLevel * .1f);
		if(max != 0)
			result = Mathf.Min(max, result);
		result += Random.Range(-variation, variation) * result;
		if(max != 0)
			result = Mathf.Min(max, result);
		if(ItemGenerator.IsAffixWhole(affix))
			result = Mathf.Round(result);
		else
			result = Mathf.Round(result * 10) / 10;
		result = Mathf.Max(.1f, result);
		return result;
	}
}
