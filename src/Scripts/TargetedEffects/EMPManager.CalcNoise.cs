/*
 * Fills pix row by row with Perlin noise spanning 8 noise units along each axis, then uploads it
 * to noiseTex.
 */
using UnityEngine;

public partial class EMPManager
{
	// Fills the distortion texture with grey Perlin noise
	void CalcNoise()
	{
		float scale = 8f;
		for (int y = 0; y < pixHeight; y++)
			for (int x = 0; x < pixWidth; x++)
			{
				float sample = Mathf.PerlinNoise((float)x / pixWidth * scale, (float)y / pixHeight * scale);
				pix[y * pixWidth + x] = new Color(sample, sample, sample);
			}
		noiseTex.SetPixels(pix);
		noiseTex.Apply();
	}
}
