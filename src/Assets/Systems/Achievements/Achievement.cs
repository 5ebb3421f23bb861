/*
 * Serializable record of one achievement: its enum index and whether it is unlocked.
 */
using System;

[Serializable]
public class Achievement
{
    public bool achieved;
    public AchievementIndex index;

    public Achievement()
    {
        
    }

    public Achievement(AchievementIndex newIndex)
    {
        achieved = false;
        index = newIndex;
    }
}
