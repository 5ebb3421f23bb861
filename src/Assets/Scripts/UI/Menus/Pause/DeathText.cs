/*
 * Shows a randomly chosen death message in the attached Text each time the object is enabled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class DeathText : MonoBehaviour
{
	public virtual void OnEnable()
	{
		((Text)transform.GetComponent(typeof(Text))).text = FlavorText();
	}

	public virtual string FlavorText()
	{
		string result = null;

		// Int Range excludes 5, so values 3 and 4 both reach the default branch, where the
		// Hardcore preference decides the text.
		int textOption = UnityEngine.Random.Range(0, 5);

		bool hardcore      = PlayerPrefsX.GetBool("Hardcore", false);

		switch(textOption)
		{
			case 0 :
				result = "It's game over man!\nGame over!";
				break;

			case 1 :
				result = "Cyberwar.\nCyberwar never changes.";
				break;

			case 2 :
				result = "MESS WITH THE BEST\nFRY LIKE THE REST";
				break;

			default :
				if(hardcore)
					result = "When you die in the game,\nyou die in real life.";
				else
					result = "You can stop clicking now.\nIt's over.";
				break;
		}


		return result;
	}
}
