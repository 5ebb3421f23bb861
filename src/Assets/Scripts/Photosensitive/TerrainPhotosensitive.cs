/*
 * Blends the active terrain between two texture layers. Layer 0 is weighted by the percentage and
 * layer 1 by the rest, using the same value everywhere. On Start, a saved "Photosensitive Mode"
 * sets it fully to layer 1 (0%); otherwise it is set fully to layer 0 (100%).
 */
using UnityEngine;

public class TerrainPhotosensitive : MonoBehaviour
{
    private float[,,] alphaData;
    private TerrainData tData;
    private float percentage;
    
    private int PHOTO = 0;
    private int NORMAL = 1;
    
    public TerrainPhotosensitive()
    {
        NORMAL = 1;
    }
	
	public virtual void Start()
	{
        tData = Terrain.activeTerrain.terrainData;
        alphaData = tData.GetAlphamaps(0, 0, tData.alphamapWidth, tData.alphamapHeight);
        
        if(PlayerPrefsX.GetBool("Photosensitive Mode", false))
            SetPercentage(0);
        else
            SetPercentage(100);
    }
    
    public virtual void SetPercentage(float perc)
    {
        // Takes a percentage from 0 to 100; for example, 25 gives weights of 0.25 on layer 0 and
        // 0.75 on layer 1.
        percentage = perc/100f;
        for (int y = 0; y < tData.alphamapHeight; y++)
        {
            for (int x = 0; x < tData.alphamapWidth; x++)
            {
                alphaData[x, y, NORMAL] = 1-percentage;
                alphaData[x, y, PHOTO] = percentage;
            }
        }
        tData.SetAlphamaps(0, 0, alphaData);
    }
}
