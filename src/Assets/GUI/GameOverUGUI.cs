/*
 * Runs the game-over panel: Continue is hidden when the Hardcore preference is set, and continuing
 * saves, sets the player up again and resumes play.
 */
using System;
using UnityEngine;

[Serializable]
public class GameOverUGUI : MonoBehaviour
{
    public GameObject ContinueButton;

    public virtual void OnEnable()
    {
        if (PlayerPrefsX.GetBool("Hardcore", false))
            ContinueButton.SetActive(false);
        else
            ContinueButton.SetActive(true);
    }

    public virtual void ContinueGame()
    {
        PlayerSaveManager.instance.SaveGame();
        var player = GameStateMachine.instance.GetInventory();
        player.SetupLoadedPlayer();
        GameStateMachine.instance.setstate_running();
    }
}
