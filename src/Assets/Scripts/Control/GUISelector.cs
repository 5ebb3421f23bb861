/*
 * Maps game states to UI panels and hands every open and close to the PanelManager on the same
 * object. Awake publishes the instance and caches that manager, so it must run before any other
 * call here. MoveToState is called by the game state machine when a state change is committed.
 * SwitchInput picks the inventory or shop view again from InputSwitcher.UsingController for the
 * current state.
 */
using System;
using UnityEngine;

[Serializable]
public class GUISelector : MonoBehaviour
{
    [NonSerialized]
    public static GUISelector instance;
    public Animator ControllerInventory;
    public Animator GameOverGUI;
    public Animator TalentsGUI;
    public Animator EscapeMenuGUI;
    public Animator ShopMenuGUI;
    public Animator OptionsMenuGUI;
    public Animator AchievementsGUI;
    public Animator PerkConfirmationGUI;
    private PanelManager _panelManager;

    public virtual void Awake()
    {
        instance = this;
        _panelManager = (PanelManager) transform.GetComponent(typeof(PanelManager));
    }

    /// <summary>
    /// States with no case here, such as Running or Paused, leave whatever panel is open untouched.
    /// </summary>
    public virtual void MoveToState(GameState state)
    {
        switch (state)
        {
            case GameState.Inventory:
                OpenInventory();
                break;
            case GameState.GameOver:
                _panelManager.OpenPanel(GameOverGUI);
                break;
            case GameState.Leveling:
                _panelManager.OpenPanel(TalentsGUI);
                break;
            case GameState.EscapeMenu:
                _panelManager.OpenPanel(EscapeMenuGUI);
                break;
            case GameState.Options:
                _panelManager.OpenPanel(OptionsMenuGUI);
                break;
            case GameState.Achievements:
                _panelManager.OpenPanel(AchievementsGUI);
                break;
            case GameState.Shopping:
                OpenUpShop();
                break;
        }
    }

    public virtual void CloseCurrent()
    {
        _panelManager.CloseCurrent();
    }

    public virtual void OpenPanel(Animator panel)
    {
        _panelManager.OpenPanel(panel);
    }

    public virtual void SwitchInput()
    {
        var state = GameStateMachine.instance.getstate();
        if (state == GameState.Inventory)
            OpenInventory();
        else if (state == GameState.Shopping)
            OpenUpShop();
    }

    /// <summary>
    /// With a controller the inventory panel opens; otherwise any open panel is closed and no panel
    /// is shown for this state.
    /// </summary>
    public virtual void OpenInventory()
    {
        if (InputSwitcher.UsingController)
            _panelManager.OpenPanel(ControllerInventory);
        else
            _panelManager.CloseCurrent();
    }

    /// <summary>
    /// Follows the same rule as OpenInventory, using the shop panel.
    /// </summary>
    public virtual void OpenUpShop()
    {
        if(InputSwitcher.UsingController)
            _panelManager.OpenPanel(ShopMenuGUI);
        else
            _panelManager.CloseCurrent();
    }

    public virtual void OpenPerkConfirmation()
    {
        _panelManager.OpenPanel(PerkConfirmationGUI);
    }
}
