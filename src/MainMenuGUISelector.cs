/*
 * Switches the main menu between screens by driving three PanelManager groups: each setstate
 * method opens one Animator panel in the main or popup group and closes the current panel in the
 * other groups. Awake publishes the component through the static instance and starts on the main
 * menu panel. Popup states also hand their argument to a component on the opened panel.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuGUISelector : MonoBehaviour
{
	public new void Awake()
	{
		instance = this;
		setstate_main();
	}
	
	public new void setstate_main()
	{
		MainPanels.OpenPanel(MainMenu);
		LeftPanels.CloseCurrent();
		PopupPanels.CloseCurrent();
	}
	
	/// <summary>
	/// The save name is passed to DeleteConfirmUGUI after the popup has been opened.
	/// </summary>
	public new void setstate_deleteconfirm(string DeleteThisSave)
	{
		MainPanels.CloseCurrent();
		LeftPanels.CloseCurrent();
		PopupPanels.OpenPanel(DeleteConfirm);
		((DeleteConfirmUGUI)DeleteConfirm.GetComponent(typeof(DeleteConfirmUGUI))).SetSaveToDelete(DeleteThisSave);
	}
	
	public new void setstate_Multiplayer()
	{
		MainPanels.OpenPanel(Multiplayer);
		LeftPanels.CloseCurrent();
		PopupPanels.CloseCurrent();
	}
	
	public new void setstate_selectcharacter()
	{
		MainPanels.OpenPanel(SelectCharacter);
		LeftPanels.CloseCurrent();
		PopupPanels.CloseCurrent();
	}
	
	/// <summary>
	/// Unlike the delete popup, the password is given to PasswordCheck before its panel opens.
	/// </summary>
	public new void setstate_password(string password)
	{
		MainPanels.CloseCurrent();
		LeftPanels.CloseCurrent();
		((PasswordCheck)Password.transform.GetComponent(typeof(PasswordCheck))).SetPassword(password);
		PopupPanels.OpenPanel(Password);
	}
	
	public new void setstate_keybindings()
	{
		MainPanels.OpenPanel(KeyBindings);
		LeftPanels.CloseCurrent();
		PopupPanels.CloseCurrent();
	}
	
	public Animator MainMenu;
	
	public Animator DeleteConfirm;
	
	public Animator Multiplayer;
	
	public Animator SelectCharacter;
	
	public Animator Password;
	
	public Animator KeyBindings;
	
	[NonSerialized]
	public static MainMenuGUISelector instance;
	
	public PanelManager MainPanels;
	
	public PanelManager LeftPanels;
	
	
	public PanelManager PopupPanels;
}
