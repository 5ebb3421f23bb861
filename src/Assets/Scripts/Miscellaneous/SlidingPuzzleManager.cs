/*
 * Checks a 4×4 sliding puzzle once per second and, when solved, spawns a common loot cube carrying
 * a text item and grants an achievement. Winning positions run from (3,.5,3) down to (0,.5,1),
 * fifteen in all, so tiles[0] must sit at (3,.5,3), tiles[1] at (3,.5,2), and so on. The (0,.5,0)
 * cell is left empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlidingPuzzleManager : MonoBehaviour
{
    public Transform[] tiles;
    
    List<Vector3> _winningPositions;
    bool _haveWon = false;
    
    public SlidingPuzzleManager()
    {
    }
    
    public virtual void Awake()
    {
        GenerateWinningPositions();
        // The first check runs after one second, then repeats every second until CheckForWin
        // cancels it.
        InvokeRepeating("CheckForWin", 1f, 1f);
    
    }
    
    public virtual void GenerateWinningPositions()
    {
        _winningPositions = new List<Vector3>();
        for(int i = 3; i >= 0; i--)
        {
            for(int j = 3; j >= 0; j--)
            {
                if(i == 0 && j == 0)
                    continue;
                    
                _winningPositions.Add(new Vector3(i, .5f, j));
            }
        }
    }
    
    public virtual void CheckForWin()
    {
        for(int i = 0; i < tiles.Length; i++)
            if(tiles[i].localPosition != _winningPositions[i])
                return;
                
        _haveWon = true;
        DropLoot();
        AchievementManager.instance.Achieve(AchievementIndex.HumbleBeginnings);
        
        // Stopping the repeat after the first win means the loot and the achievement are granted
        // only once.
        CancelInvoke("CheckForWin");
    }
    
    void DropLoot()
    {
        Vector3 puzzleReward = transform.position + Vector3.up*2f;
        GameObject lootCube = SpawnManager.LocalSpawn(PrefabContainer.instance.getPowerup(RarityType.Common), 
                                                                  puzzleReward, Quaternion.identity);
        LootCubeManager lootCubeMgr = lootCube.GetComponent(typeof(LootCubeManager)) as LootCubeManager;
        
        string message = 
        "This puzzle was once\n"+
        "all the Supermesh was.\n\n"+

        "So, from humble beginnings\n"+
        " came I.\n"+

        "So, from humble beginnings\n"+
        " can you.\n"+
        
        "\n-RENSAVO, Creator";

        lootCubeMgr.setItem(new TextItem("Humble Beginnings", message));
        // Keeps the reward cube from expiring.
        lootCubeMgr.DontDie();
    }
}
