/*
 * Shows one lobby room as a line of text and joins it when clicked. Start builds the label from
 * the room's name, player count and the custom properties Password, PVP and
 * HackDifficultyIncrease, keeping the password for later. JoinServer saves the room name to
 * PlayerPrefs as "RoomToJoin". It then sends the menu to the password prompt or straight to
 * character selection.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ServerSlotUGUI : MonoBehaviour
{
    public RoomInfo Server;
    public Text NameText;

    private String _passwordToMatch;
    private bool _pvp;
    private int _difficulty;

    public ServerSlotUGUI()
    {
        _passwordToMatch = String.Empty;
    }

    public virtual void Start()
    {
        // With no room assigned, the label text is left as it is.
        if (Server == null)
            return;

        if (!(NameText))
        {
            Debug.Log("error, NameText is unassigned");
        }
        else
        {

            // For example, a room named "Arena" holding 3 of 8 players reads "Arena 3/8".
            String text = Server.name + " " + Server.playerCount + "/" + Server.maxPlayers;

            var hash = Server.customProperties;

            if ((((hash).ContainsKey("Password"))))
            {
                _passwordToMatch = ((string)(hash["Password"]));

                // An empty password counts as public, so no tag is shown and JoinServer skips the
                // password prompt.
                if (_passwordToMatch != string.Empty)
                {
                    text += " <PRIVATE>";
                }
            }

            if ((((hash).ContainsKey("PVP"))))
            {
                _pvp = ((bool)(hash["PVP"]));
                if (_pvp)
                    text += " <color=red>[PVP]</color>";
            }

            if ((((hash).ContainsKey("HackDifficultyIncrease"))))
            {
                // The property must hold an int for this cast; a value of 2 appends a cyan "[+2]".
                _difficulty = ((int)(hash["HackDifficultyIncrease"]));
                if (_difficulty > 0)
                    text += (" <color=cyan>[+" + _difficulty + "]</color>");
            }
            NameText.text = text;
            
        }


    }

    public virtual void JoinServer() {
        // The room name is saved before the menu changes, so the following screen can read it from
        // PlayerPrefs.
        UnityEngine.PlayerPrefs.SetString("RoomToJoin", Server.name);

        if (_passwordToMatch != string.Empty)
            MainMenuGUISelector.instance.setstate_password(_passwordToMatch);
        else
        {
            Debug.Log("Joining this server: " + Server.name);
            MainMenuGUISelector.instance.setstate_selectcharacter();
        }
    }

    public virtual void Main()
    {
    }
}
