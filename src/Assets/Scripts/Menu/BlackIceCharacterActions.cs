/*
 * The constructor only creates the actions by name, with no bindings; CreateWithDefaultBindings
 * adds the default keys, mouse inputs and controller controls. ControlManager builds the set that
 * way and then loads saved bindings over it, so these defaults apply only to actions the save
 * leaves unchanged. MenuMovement is built from the four Menu direction actions, so rebinding one
 * of them also changes the stick-style vector the menus read.
 */
using System;
using InControl;

// The game's input actions: the menus, the panels' shortcuts and menu movement, with key, mouse and controller bindings.
// Action names are what RebindKey.ActionName matches and what the key-bindings screen shows.
[Serializable]
public class BlackIceCharacterActions : PlayerActionSet
{
	public PlayerAction Achievements;
	public PlayerAction Back;
	public PlayerAction Compare;
	public PlayerAction Confirm;
	public PlayerAction ConfirmAndExit;
	public PlayerAction Inventory;
	public PlayerAction Menu;
	public PlayerAction TabLeft;
	public PlayerAction TabRight;
	public PlayerAction Talents;
	public PlayerAction MenuLeft;
	public PlayerAction MenuRight;
	public PlayerAction MenuUp;
	public PlayerAction MenuDown;
	/// <summary>
	/// Its value comes from MenuLeft, MenuRight, MenuDown and MenuUp, not from bindings of its own.
	/// </summary>
	public PlayerTwoAxisAction MenuMovement;

	public BlackIceCharacterActions()
	{
		Achievements = CreatePlayerAction("Achievements");
		Back = CreatePlayerAction("Back");
		Compare = CreatePlayerAction("Compare");
		Confirm = CreatePlayerAction("Confirm");
		// The spaced string, not the field name, is what rebinding and saved bindings match.
		ConfirmAndExit = CreatePlayerAction("Confirm And Exit");
		Inventory = CreatePlayerAction("Inventory");
		Menu = CreatePlayerAction("Menu");
		TabLeft = CreatePlayerAction("Tab Left");
		TabRight = CreatePlayerAction("Tab Right");
		Talents = CreatePlayerAction("Talents");
		MenuLeft = CreatePlayerAction("Menu Left");
		MenuRight = CreatePlayerAction("Menu Right");
		MenuUp = CreatePlayerAction("Menu Up");
		MenuDown = CreatePlayerAction("Menu Down");
		// InControl takes negative X, positive X, negative Y, positive Y, so MenuUp gives +1 on
		// the y axis and MenuLeft gives -1 on x.
		MenuMovement = CreateTwoAxisPlayerAction(MenuLeft, MenuRight, MenuDown, MenuUp);
	}

	// The defaults that Reset() returns to
	public static BlackIceCharacterActions CreateWithDefaultBindings()
	{
		var actions = new BlackIceCharacterActions();

		// Each action gets at least one keyboard key and one controller control; Compare and the
		// Menu Up and Menu Down actions also get a mouse input.
		actions.Achievements.AddDefaultBinding(Key.J);
		actions.Achievements.AddDefaultBinding(InputControlType.DPadRight);
		actions.Back.AddDefaultBinding(Key.Backspace);
		actions.Back.AddDefaultBinding(InputControlType.Action2);
		actions.Compare.AddDefaultBinding(Key.LeftShift);
		actions.Compare.AddDefaultBinding(Mouse.MiddleButton);
		actions.Compare.AddDefaultBinding(InputControlType.LeftBumper);
		actions.Confirm.AddDefaultBinding(Key.Return);
		actions.Confirm.AddDefaultBinding(InputControlType.Action1);
		actions.ConfirmAndExit.AddDefaultBinding(Key.Space);
		actions.ConfirmAndExit.AddDefaultBinding(InputControlType.Action4);
		actions.Inventory.AddDefaultBinding(Key.I);
		// Inventory and Talents each answer to two keys as well as a D-pad direction.
		actions.Inventory.AddDefaultBinding(Key.E);
		actions.Inventory.AddDefaultBinding(InputControlType.DPadLeft);
		actions.Menu.AddDefaultBinding(Key.Escape);
		actions.Menu.AddDefaultBinding(InputControlType.Command);
		actions.TabLeft.AddDefaultBinding(Key.Q);
		actions.TabLeft.AddDefaultBinding(InputControlType.LeftTrigger);
		actions.TabRight.AddDefaultBinding(Key.R);
		actions.TabRight.AddDefaultBinding(InputControlType.RightTrigger);
		actions.Talents.AddDefaultBinding(Key.T);
		actions.Talents.AddDefaultBinding(Key.C);
		actions.Talents.AddDefaultBinding(InputControlType.DPadUp);

		actions.MenuLeft.AddDefaultBinding(Key.LeftArrow);
		actions.MenuLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
		actions.MenuRight.AddDefaultBinding(Key.RightArrow);
		actions.MenuRight.AddDefaultBinding(InputControlType.LeftStickRight);
		actions.MenuUp.AddDefaultBinding(Key.UpArrow);
		// The mouse wheel drives MenuUp and MenuDown, so it scrolls lists the way the arrow keys
		// and left stick do.
		actions.MenuUp.AddDefaultBinding(Mouse.PositiveScrollWheel);
		actions.MenuUp.AddDefaultBinding(InputControlType.LeftStickUp);
		actions.MenuDown.AddDefaultBinding(Key.DownArrow);
		actions.MenuDown.AddDefaultBinding(Mouse.NegativeScrollWheel);
		actions.MenuDown.AddDefaultBinding(InputControlType.LeftStickDown);

		return actions;
	}
}
