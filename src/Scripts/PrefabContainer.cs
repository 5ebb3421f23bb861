/*
 * Holds inspector-assigned prefabs, prefab name strings, materials, sounds and textures in one
 * scene component and publishes it through the static instance set in Awake. Other code reaches
 * assets through the getter methods rather than the fields. Enum-indexed getters cast the enum to
 * an array index; when that slot is null they log the name and return element 0. Int-indexed
 * getters do the same for indices at or past the array's length.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
//that's right, we singleton!
[Serializable]
public class PrefabContainer : MonoBehaviour 
{
	/// <summary>
	/// Shared handle to the container. It is null until some PrefabContainer's Awake runs and again
	/// after quit, so code in other Awake methods may see null, depending on script order.
	/// </summary>
	[NonSerialized]public static PrefabContainer instance;		
	
	/// <summary>
	/// Name tables read by position through getBuilding, getPayload, getPowerup and getHackLink.
	/// Element 0 doubles as the fallback entry.
	/// </summary>
	public string[] Buildings;
	public string[] Payloads;
	public string[] Powerups;
	public string[] HackLink;
	public GameObject EndGameExplosionEffect;
	public GameObject FloatingText;
	public GameObject LevelUpParticle;
	public GameObject SpiderEnemy;
	public GameObject[] BulletHoles;
	public GameObject PixelHole;
	public GameObject Heal;
	public GameObject[] Holograms;
	public GameObject ShatterCubes;
	public GameObject ExplosionWindzone;
	public GameObject Sparks;
	public GameObject OneShotAudio;
	public Material HackedBuildingMaterial;
	public Material[] MinionMaterials;
	
	public AudioClip[] PremiumLaserSounds;
	public AudioClip BuildingHackedSound;
	public AudioClip InventoryMoveSound;
	public AudioClip GUIErrorSound;
	public AudioClip CoinSound;
	public AudioClip LevelUpSound;
	public AudioClip PlayerDamagedSound;
	public AudioClip PackageSound;
	public AudioClip ExplosionSound;
	public AudioClip ClickSound;	
	public AudioClip DeleteSound;	
	public AudioClip EnemySpawnSound;	
	public AudioClip AchievementUnlockedSound;		
	public AudioClip EMPSound;
	public AudioClip[] Sounds;
	
	public Texture2D[] Icons;
	
	public Texture2D DamageFlashTexture;
	public Texture2D CooldownOverlayTexture;
	public GUISkin SolidSkin;
	public GameObject[] Particles;
	
	void Awake()
	{
		// Searches the scene instead of assigning this, so with several containers each Awake
		// stores whichever object the search returns. If none is found, only a log is written and
		// instance stays null.
		instance = FindObjectOfType(typeof(PrefabContainer)) as PrefabContainer;	
		if(instance == null) Debug.Log("Could not locate a PrefabContainer object. \n" + "You have to have exactly one PrefabContainer in the scene.");
	}
	
	void OnApplicationQuit()
	{
		// Clears the static so no reference to this scene's object is kept once the application
		// quits.
		instance = null;
	}
	
	public virtual string getHackLink(LinkIndex i)
	{
		// Only a null slot triggers the fallback. For example, if Payloads[2] is null, asking for
		// the payload with value 2 logs it and returns Payloads[0].
		if(HackLink[(int)i] == null)
		{
			Debug.Log("Couldn't find HackLink: " + i);
			return HackLink[0];
		}
		return HackLink[(int)i];
	}
	
	public virtual string getPayload(PayloadIndex i)
	{
		if(Payloads[(int)i] == null)
		{
			Debug.Log("Couldn't find PayloadIndex: " + i);
			return Payloads[0];
		}
		return Payloads[(int)i];
	}
	
	public virtual string getBuilding(BuildingIndex i)
	{
		if(Buildings[(int)i] == null)
		{
			Debug.Log("Couldn't find BuildingIndex: " + i);
			return Buildings[0];
		}
		return Buildings[(int)i];
	}
	
	/// <summary>
	/// The parameterless form returns the first premium laser clip.
	/// </summary>
	public virtual AudioClip getLaserSound()
	{
		return PremiumLaserSounds[0];
	}
	
	public virtual AudioClip getLaserSound(LaserSoundIndex i)
	{
		// Checks the array itself, not the chosen slot, so an unassigned entry comes back as null.
		if(PremiumLaserSounds == null)
		{
			Debug.Log("Couldn't find a Premium Laser Sound!");
			return null;	
		}
		return PremiumLaserSounds[(int)i];
	}
	
	public virtual GameObject getEndgameExplosion()
	{
		// Logs when unassigned but still returns the null reference.
		if(EndGameExplosionEffect == null) Debug.Log("Couldn't find EndGameExplosionEffect!");
		return EndGameExplosionEffect;
	}
	
	public virtual AudioClip getInventoryMoveSound()
	{
		return InventoryMoveSound;
	}
	
	public virtual AudioClip getGUIErrorSound()
	{
		return GUIErrorSound;
	}
	
	public virtual AudioClip getPackageSound()
	{
		return PackageSound;
	}
	
	public virtual AudioClip getCoinSound()
	{
		return CoinSound;
	}
	
	public virtual AudioClip getEMPSound()
	{
		return EMPSound;
	}
	
	public virtual AudioClip getBuildingHackedSound()
	{
		return BuildingHackedSound;
	}
	
	public virtual GUISkin getSolidSkin()
	{
		return SolidSkin;
	}
	
	public virtual Texture2D getIcon(int index)
	{
		// Only the upper bound is checked. For example, index 5 with three icons logs and returns
		// Icons[0].
		if(index >= Icons.Length)
		{
			Debug.Log("Index: " + index + " out of bounds for getIcon.");
			return Icons[0];
		}
		return Icons[index];
	}

	public virtual GameObject getFloatingText()
	{
		return this.FloatingText;
	}

	public virtual GameObject getLevelUpParticle()
	{
		return LevelUpParticle;
	}

	public virtual AudioClip getLevelUpSound()
	{
		return LevelUpSound;
	}
	
	public virtual GameObject getSpiderEnemy()
	{
		return SpiderEnemy;
	}
	
	public virtual Material getHackedBuildingMaterial()
	{
		return HackedBuildingMaterial;
	}
	
	public virtual AudioClip getPlayerDamagedSound()
	{
		return PlayerDamagedSound;
	}
	
	public virtual Texture2D getDamageFlashTexture()
	{
		return DamageFlashTexture;
	}
	
	public virtual Texture2D getCooldownOverlayTexture()
	{
		return CooldownOverlayTexture;
	}
	
	public virtual GameObject getSparks()
	{
		return Sparks;
	}
	
	public virtual GameObject getOneShotAudio()
	{
		return OneShotAudio;
	}
	
	public virtual AudioClip getExplosionSound()
	{
		return ExplosionSound;
	}
	
	public virtual AudioClip getClickSound()
	{
		return ClickSound;
	}
	
	public virtual AudioClip getEnemySpawnSound()
	{
		return EnemySpawnSound;
	}
	
	public virtual AudioClip getAchievementUnlockedSound()
	{
		return AchievementUnlockedSound;
	}
	
	public virtual string getPowerup(int index)
	{
		// Same upper-bound fallback as getIcon, returning the first powerup name.
		if(index >= Powerups.Length)
		{
			Debug.Log("Index: " + index + " out of bounds for getPowerup.");
			return Powerups[0];
		}
		return Powerups[index];
	}
	
	/// <summary>
	/// Casts the rarity to its integer value, so the order of the rarity values must match
	/// positions in Powerups.
	/// </summary>
	public virtual string getPowerup(RarityType index) { return getPowerup((int)index); }

	/// <summary>
	/// Returns BulletHoles[0], the same object the enum overload falls back to.
	/// </summary>
	public virtual GameObject getBulletHole()
	{
		return BulletHoles[0];
	}
	
	/// <summary>
	/// Returns the third BulletHoles entry, not the PixelHole field.
	/// </summary>
	public virtual GameObject getPixelHole()
	{
		return BulletHoles[2];
	}
	
	public virtual GameObject getBulletHole(BulletHoleIndex i)
	{
		if(BulletHoles[(int)i] == null)
		{
			Debug.Log("Couldn't find BulletHoleIndex: " + i);
			return BulletHoles[0];
		}
		return BulletHoles[(int)i];
	}
	
	public virtual AudioClip getDeleteSound()
	{
		return DeleteSound;
	}	
	
	public virtual GameObject getHeal()
	{
		return Heal;
	}
	
	public virtual GameObject getParticle(ParticleIndex i)
	{
		if(Particles[(int)i] == null)
		{
			Debug.Log("Couldn't find ParticleIndex: " + i);
			return Particles[0];
		}
		return Particles[(int)i];
	}
	
	public virtual AudioClip getSound(SoundIndex i)
	{
		if(Sounds[(int)i] == null)
		{
			Debug.Log("Couldn't find SoundIndex: " + i);
			return Sounds[0];
		}
		return Sounds[(int)i];
	}
	
	public virtual GameObject getHologram(HologramIndex i)
	{
		if(Holograms[(int)i] == null)
		{
			Debug.Log("Couldn't find Hologram: " + i);
			return Holograms[0];
		}
		return Holograms[(int)i];
	}

	public virtual GameObject getShatterCubes()
	{
		return this.ShatterCubes;
	}

	public virtual GameObject getExplosionWindzone()
	{
		return ExplosionWindzone;
	}
	
	/// <summary>
	/// Indexed by enemy type; a null slot falls back to the first minion material.
	/// </summary>
	public virtual Material getMinionMaterial(EnemyIndex i)
	{
		if(MinionMaterials[(int)i] == null)
		{
			Debug.Log("Couldn't find MinionMaterials: " + i);
			return MinionMaterials[0];
		}
		return MinionMaterials[(int)i];
	}
}
