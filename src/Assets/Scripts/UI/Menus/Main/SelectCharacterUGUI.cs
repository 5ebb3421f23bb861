/*
 * Each time the character-select screen is enabled, sets its title and shows or hides the
 * advanced-options button based on the main menu's multiplayer flag. The same flag decides where
 * GoBack returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SelectCharacterUGUI : MonoBehaviour
{
    public MainMenuUGUI MainMenuGUI;

    public Text TitleText;

    public GameObject AdvancedOptionsButton;

    public virtual void OnEnable()
    {
        if (this.MainMenuGUI.GetMultiplayer())
        {
            TitleText.text = "Multiplayer";
            AdvancedOptionsButton.SetActive(false);
        }
        else
        {
            TitleText.text = "Single Player";
            AdvancedOptionsButton.SetActive(true);
        }
    }


    /// <summary>
    /// Returns to the multiplayer menu or the main menu, matching the path that led here.
    /// </summary>
    public virtual void GoBack()
    {
        if (this.MainMenuGUI.GetMultiplayer())
            MainMenuGUISelector.instance.setstate_Multiplayer();
        else
            MainMenuGUISelector.instance.setstate_main();
    }
    
    public virtual void Main()
    {
    }
}
