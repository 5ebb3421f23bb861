/*
 * Lets the player spend talent points on ten fixed affix bonuses. Each time the panel is enabled,
 * the talents are rebuilt and the unspent points and current allocation are read from the
 * inventory. Increment and decrement move pending points between a temporary pool and a talent.
 * Every exit key commits the pending points to the inventory and saves before the panel closes.
 */
using System.Collections.Generic;
using UnityEngine;
using InControl;

public class Talent
{
	public string description = "Talent Description"; 
	public Affix affix = Affix.HackSpeed;
	public int currentPoints = 0;
	public float amount = 0;
	public int allocated = 0;
	private bool _defaultsSet;

	public Talent() { 
		if (_defaultsSet) return;
		description = "Talent Description";
		affix = Affix.HackSpeed;
		_defaultsSet = true;
	}

	/// <summary>
	/// Builds a talent worth value per point for affix a, using the affix tooltip text as its
	/// description.
	/// </summary>
	public Talent (Affix a, float value)
	{
		if (!_defaultsSet) {
			description = "Talent Description";
			affix = Affix.HackSpeed;
			_defaultsSet = true;
		}
		this.description = ItemGenerator.GetAffixTooltip(a, value);
		this.affix = a;
		this.amount = value;
	}
}

public class TalentsUGUI : MonoBehaviour
{
	private List<Talent> _talents = new List<Talent>();
	private InventoryControl _inventory;
	private bool _haveReadTalentPoints = false;

	/// <summary>
	/// Placeholder pool until ReadTalentPoints replaces it with the inventory's unspent talent
	/// points.
	/// </summary>
	private int _tempTalentPoints = 12;
	
	public  void  OnEnable (){
		_haveReadTalentPoints = false;
		CreateTalents();
		SetupLinks();
		ReadTalentPoints();
	}
	
	public  void  SetupLinks (){
		if (!GameStateMachine.instance)
			return;
		_inventory = GameStateMachine.instance.GetInventory();
	}

	public  void  Update (){
		// Waits until the inventory exists before reading points, so ConfirmTalents below always
		// has an inventory to write to.
		if (!_inventory)
			SetupLinks();
		else
		{
			if(!_haveReadTalentPoints)
				ReadTalentPoints();

			if (ControlManager.instance.actions.Back.WasPressed || ControlManager.instance.actions.Talents.WasPressed)
			{
				ConfirmTalents();
				LeaveScreenAndRun();
			}
			else if (ControlManager.instance.actions.Inventory.WasPressed)
			{
				ConfirmTalents();
				ExitGracefully();
				GameStateMachine.instance.setstate_inventory();
			}
			else if (ControlManager.instance.actions.Achievements.WasPressed)
			{
				ConfirmTalents();
				ExitGracefully();
				GameStateMachine.instance.setstate_achievements();
			}
			else if (ControlManager.instance.actions.ConfirmAndExit.WasPressed)
			{
				ConfirmTalents();
				LeaveScreenAndRun();
			}
		}
	}
	
	private  void  CreateTalents (){
		_talents = new List<Talent>();
		_talents.Add (new Talent(Affix.HackSpeed,              5.0f));
		_talents.Add (new Talent(Affix.WeaponDamagePercentage, 5.0f));
		_talents.Add (new Talent(Affix.AttackSpeed,            6.0f));
		_talents.Add (new Talent(Affix.WeaponRange,            5.0f));
		_talents.Add (new Talent(Affix.CritChance,             1.0f));
		_talents.Add (new Talent(Affix.CritMultiplier,         10.0f));
		_talents.Add (new Talent(Affix.LootFind,               15.0f));
		_talents.Add (new Talent(Affix.MaxHealthPercentage,    5.0f));
		_talents.Add (new Talent(Affix.PercentRAM,             5.0f));
		_talents.Add (new Talent(Affix.RAMPerSecondPercentage, 5.0f));
	}
	
	public  void  TryDecrementTalent (int i ){
		// Only pending, unconfirmed points can be taken back, and each one returns to the
		// temporary pool.
		if (_talents[i].currentPoints >= 1)
		{
			_talents[i].currentPoints--;
			_tempTalentPoints++;
		}
	}
	
	public  void  TryIncrementTalent (int i ){
		if (_tempTalentPoints >= 1)
		{
			_tempTalentPoints--;
			_talents[i].currentPoints++;
		}
	}

	public int GetTempTalentPoints ()
	{
		return _tempTalentPoints;
	}

	public Talent GetTalent (int i)
	{
		// Asking past the end of the list gives a fresh default Talent with placeholder text
		// instead of an exception.
		if(_talents.Count <= i)
			return new Talent();
		return _talents[i];
	}

	private void ReadTalentPoints()
	{
		if(!_inventory)
			return;

		_tempTalentPoints = _inventory.GetTalentPoints();
		foreach (Talent talent in _talents) {
			// Rebuilds the confirmed count from the inventory's total for the affix, e.g. a
			// HackSpeed total of 15 at 5 per point gives 3.
			talent.allocated = (int)(_inventory.GetTalent(talent.affix) / talent.amount);
		}
		_haveReadTalentPoints = true;
	}

	public  void  ConfirmTalents (){
		_haveReadTalentPoints = false;
		int usedPoints = 0;
		for (int k = 0; k < _talents.Count; k++)
		{
			var t = _talents[k];
			// Pending points become an affix bonus, e.g. 2 points in CritMultiplier add 20, and
			// then move into allocated.
			_inventory.AddTalent(t.affix, t.currentPoints * t.amount);
			usedPoints += t.currentPoints;
			t.allocated += t.currentPoints;
			t.currentPoints = 0;
		}
		
		if (usedPoints == 0)
			return;

		// The spent count is subtracted from the inventory's own total, and saving happens only
		// when at least one point was spent.
		_inventory.SetTalentPoints(_inventory.GetTalentPoints() - usedPoints);
		PlayerSaveManager.instance.SaveGameNoReset();
	}
	
	private  void  ExitGracefully (){
		_haveReadTalentPoints = false;
		GUISelector.instance.CloseCurrent();
	}
	
	public  void  LeaveScreenAndRun (){
		ExitGracefully();
		GameStateMachine.instance.setstate_running();
	}
}
