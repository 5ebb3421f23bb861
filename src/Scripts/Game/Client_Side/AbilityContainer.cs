/*
 * Keeps the scene's ability icon textures and ability particle names in two arrays and exposes
 * them through a static instance, which Awake sets from a scene search and OnApplicationQuit
 * clears. Lookups by index fall back to the first entry when the index is past the end.
 */
using System;
using UnityEngine;

[Serializable]
public class AbilityContainer : MonoBehaviour {
	[NonSerialized]
	public static AbilityContainer instance;
    public Texture2D[] AbilityIcons;
    public String[] AbilityParticles;

    public virtual void Awake () {
        // Takes whichever AbilityContainer the scene search returns, so other scripts reach the
        // arrays through instance only after some Awake has run.
        AbilityContainer.instance = UnityEngine.Object.FindObjectOfType(typeof(AbilityContainer)) as AbilityContainer;
        if (AbilityContainer.instance == null)
            Debug.Log("Could not locate a AbilityContainer object.\n" +
                      "You must have exactly one AbilityContainer in the scene.");
    }

    public virtual void OnApplicationQuit () {
        AbilityContainer.instance = null;
    }

    public virtual Texture2D getAbilityIcon (int index) {
        // An index at or past the end logs and returns the first icon; for example, index 5 on a
        // three-icon array yields element 0.
        if (AbilityIcons.Length <= index) {
            Debug.Log("Ability icon index " + index + " out of range!");
            return AbilityIcons[0];
        }else{
            return AbilityIcons[index];
        }
    }

    public virtual String getAbilityParticle (int index) {
        // Uses the same first-entry fallback as getAbilityIcon.
        if (AbilityParticles.Length <= index) {
            Debug.Log("Ability particle index " + index + " out of range!");
            return AbilityParticles[0];
        }else{
            return AbilityParticles[index];
        }
    }
}
