/*
 * Keeps the unlocked state of every achievement, saves it through AchievementSaveManager and
 * mirrors it to Steam. Start takes the saved list, adds an entry for each missing enum value and
 * caches the Steam stats object. Update then reconciles with Steam whenever a static flag on
 * StatsAndAchievements is raised. Achieve is the path for a new unlock. The list and
 * AchievementNames are both indexed by the enum cast to int, so both must stay in enum order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Steamworks;

[Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class AchievementManager : MonoBehaviour
{
    [JsonProperty("Achievements")]
    public List<Achievement> Achievements;
    public string[] AchievementNames;
    public string[] AchievementDescriptions;
    public Texture2D[] AchievementIcons; 

    [NonSerialized]
    public static AchievementManager instance;

    private StatsAndAchievements _steamStatsAndAchievements;

    public virtual void OnApplicationQuit()
    {
        // Clears the static reference so singleton checks fail during shutdown.
        instance = null;
    }

    public virtual void Awake()
    {
        // makes sure that there is only one of these in the game at any given time (singleton "pattern"?)
        if(instance)
            DestroyImmediate(gameObject);
        else
        {
            // Only the first copy reaches here, since later copies were destroyed above, and this
            // one survives scene loads.
            DontDestroyOnLoad(gameObject);
            instance = (AchievementManager)FindObjectOfType(typeof(AchievementManager));
        }
    }

    // Use this for initialization
    public virtual void Start()
    {
        if (!instance)
            instance = this;

        Achievements = AchievementSaveManager.instance.LoadedAchievements;
        ExpandAchievementList();
        _steamStatsAndAchievements = SteamManager.StatsAndAchievements;
    }
	
    // Update is called once per frame
    public virtual void Update()
	{
        if (StatsAndAchievements.TimeToLoadAchievements)
        {
            StatsAndAchievements.TimeToLoadAchievements = false;
            LoadAchievementProgressFromSteam();
        }
    }

    public virtual void LoadAchievementProgressFromSteam()
    {
        Debug.Log("We are loading achievement progress from steam");

        foreach (var achievement in Achievements)
        {
            var wasAchieved = achievement.achieved;
            var achieved = achievement.achieved;
            // Steam looks achievements up by the enum member's name, so those names must match the
            // Steam IDs. The out value replaces the local copy.
            SteamUserStats.GetAchievement(achievement.index.ToString(), out achieved);

            // If Steam has it but the local list doesn't, unlock it locally, which saves and shows
            // the toast. If the local list has it but Steam doesn't, push it to Steam.
            if (achieved && !wasAchieved)
                Achieve(achievement.index);
            else if (wasAchieved && !achieved)
                TrySteamAchievement(achievement.index);
        }
    }

    public static bool IsHidden(AchievementIndex index)
    {
        switch (index)
        {
            case AchievementIndex.JumpingTheShark:
            case AchievementIndex.SCRED:
            case AchievementIndex.HumbleBeginnings:
                return true;
            default:
                return false;
        }
    }

    public virtual void SaveAchievements()
    {
        AchievementSaveManager.instance.SaveAchievements();
    }

    public virtual void Achieve(AchievementIndex achievementIndex)
    {
        if (GameStateMachine.instance && GameStateMachine.instance.GetInventory())
        {
            var inventory = GameStateMachine.instance.GetInventory();
            // Cheaters never unlock anything. Without a game state or an inventory, this check is
            // skipped.
            if (inventory.IsCheater())
                return;
        }

        // Entries that are already unlocked are left alone, so repeated calls don't save or show
        // the toast again.
        if (!Achievements[(int)achievementIndex].achieved)
        {
            Achievements[(int)achievementIndex].achieved = true;
            SaveAchievements();
            AchievementToast(achievementIndex);
            TrySteamAchievement(achievementIndex);
        }
    }

    private void TrySteamAchievement(AchievementIndex achievementIndex)
    {
        if (!_steamStatsAndAchievements)
            return;

        _steamStatsAndAchievements.UnlockAchievement(achievementIndex.ToString());
    }

    private void AchievementToast(AchievementIndex achievementIndex)
    {
        Debug.Log("Achieved " + achievementIndex);

        if (PrefabContainer.instance)
            SoundManager.Play(PrefabContainer.instance.getAchievementUnlockedSound());

        // AchievementNames is indexed by the enum's int value, so it needs an entry for every
        // index.
        if (FloatingTextManager.instance)
            FloatingTextManager.instance.SpawnNotificationText("Achievement Unlocked: " + AchievementNames[(int) achievementIndex]);
    }

    private void PrintAchievements()
    {
        foreach (var achievement in Achievements)
            Debug.Log(achievement.index + " == " + achievement.achieved);
    }

    public virtual void ExpandAchievementList()
    {
        if(!instance)
        {
            Debug.Log("adding instance now...");
            instance = this;
        }

        var indexes = Enum.GetValues(typeof(AchievementIndex));

        if (Achievements == null)
            Achievements = new List<Achievement>();

        // For example, a save with 10 entries and a 12-value enum gets new, unachieved entries for
        // indices 10 and 11 and is then saved. A list that is already full is not saved again.
        if (Achievements.Count < indexes.Length)
        {
            for (var i = Achievements.Count; i < indexes.Length; i++)
                Achievements.Add(new Achievement((AchievementIndex)i));

            SaveAchievements();
        }
    }
}
