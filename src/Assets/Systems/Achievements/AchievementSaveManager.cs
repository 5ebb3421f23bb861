/*
 * Saves the AchievementManager's list to PlayerPrefs as base64 of BinaryFormatter output, and
 * reads it into LoadedAchievements in Awake. The first instance persists across scene loads.
 * Reading accepts only the types listed in AchievementBinder. Any failure, from bad base64 to an
 * unknown type, is logged and leaves LoadedAchievements as it was.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class AchievementSaveManager : MonoBehaviour
{
    [NonSerialized]
    public static AchievementSaveManager instance;
    /// <summary>
    /// Stays null until a saved string is read; it is also null if the stored root object is not a
    /// List&lt;Achievement&gt;, since as returns null.
    /// </summary>
    public List<Achievement> LoadedAchievements;

    public virtual void OnApplicationQuit()
    {
        instance = null;
    }

    public virtual void Awake()
    {
        // makes sure that there is only one of these in the game at any given time (singleton "pattern"?)
        if (instance)
            DestroyImmediate(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }

        // loads all saved achievements
        LoadAchievements();
    }

    // Save all achievements available in the AchievementManager
    public virtual void SaveAchievements()
    {
        if (!AchievementManager.instance)
        {
            Debug.Log("Error, can't find achievementmanager to save.");
            return;
        }

        var savedAchievements = AchievementManager.instance.Achievements;

        // An empty list is not written, so any earlier save stays in place.
        if (savedAchievements.Count == 0)
        {
            Debug.Log("Error, can't find achievements to save.");
            return;
        }
        var bformatter = new BinaryFormatter();
        var memoryStream = new System.IO.MemoryStream();

        bformatter.Serialize(memoryStream, savedAchievements);
        var updateSavedAchievements = Convert.ToBase64String(memoryStream.GetBuffer());
        // Stored under the Achievements key, which LoadAchievements reads.
        PlayerPrefs.SetString("Achievements", updateSavedAchievements);
        PlayerPrefs.Save();
    }

    // Load all saved achievements (if any)
    private void LoadAchievements()
    {
        var s = PlayerPrefs.GetString("Achievements", string.Empty);

        // With nothing saved, LoadedAchievements keeps its current value.
        if (string.IsNullOrEmpty(s))
        {
            return;
        }

        try
        {
            var bformatter = new BinaryFormatter();
            // The binder rejects every type outside its list before any object of that type is
            // built.
            bformatter.Binder = new AchievementBinder();
            var memoryStream = new System.IO.MemoryStream(Convert.FromBase64String(s));
            LoadedAchievements = bformatter.Deserialize(memoryStream) as List<Achievement>;
        }
        catch (Exception)
        {
            Debug.Log("There was some error loading achievements, so we're not going to load any at all.");
        }
    }

    // Attempts to expand the savefile (if it exists) to incorporate any new
    // achievements added since the last save
    private void ExpandAchievementList()
    {
        AchievementManager.instance.ExpandAchievementList();
    }

    public virtual void Main()
    {
        // The instance becomes whatever FindObjectOfType returns.
        instance = (AchievementSaveManager)FindObjectOfType(typeof(AchievementSaveManager));

        // Singleton pattern
        if (instance == null)
            Debug.Log("Could not locate a AchievementSaveManager object. \n" + "You must have exactly one AchievementSaveManager in the scene.");
    }

    // Only lets the saved achievement types be read back
    private sealed class AchievementBinder : SerializationBinder
    {
        /// <summary>
        /// These are exactly the types a saved List&lt;Achievement&gt; may contain. A serialized
        /// field of any other type added to Achievement needs an entry here, or loading fails.
        /// </summary>
        private static readonly Type[] AllowedTypes =
        {
            typeof(List<Achievement>),
            typeof(Achievement),
            typeof(Achievement[]),
            typeof(AchievementIndex)
        };

        /// <summary>
        /// Matching uses only the full type name and ignores the assembly name. Any other type
        /// throws, which LoadAchievements catches.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            foreach (var type in AllowedTypes)
            {
                if (type.FullName == typeName)
                    return type;
            }

            throw new SerializationException("Unexpected type in saved achievements: " + typeName);
        }
    }
}
