/*
 * Keeps the main menu's state with a plain getter and setter, starting from StartingState. Awake
 * resets time to scale 1 with a 0.016 s fixed step and publishes the instance.
 */
using UnityEngine;
using System;

[Serializable]
public class MainMenuGameStateMachine : MonoBehaviour
{
    [NonSerialized]
    public static MainMenuGameStateMachine instance;
    private MainMenuGameState state;
    public MainMenuGameState StartingState;

    public MainMenuGameStateMachine()
    {
        StartingState = MainMenuGameState.Main;
    }

    public virtual void Awake()
    {
        Time.timeScale = 1.0f;
        Time.fixedDeltaTime = 0.016f * Time.timeScale;
        state = StartingState;
        // The instance is whatever FindObjectOfType returns, which may be another object if
        // several exist.
        instance = (MainMenuGameStateMachine)FindObjectOfType(typeof(MainMenuGameStateMachine));

        if (instance == null)
            Debug.Log("Could not locate a MainMenuGameState object. \n" + "You have to have exactly one MainMenuGameState in the scene.");
    }

    public virtual MainMenuGameState getstate()
    {
        return state;
    }

    public virtual void setState(MainMenuGameState newState)
    {
        state = newState;
    }
}
