/*
 * Writes the inventory's stats text into its UI Text every frame. Until an inventory is linked,
 * each frame retries SetupLinks, which quietly waits while no GameStateMachine instance exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsTextController : MonoBehaviour
{
	private InventoryControl _inventory;
	private Text _text;
	
    
	public StatsTextController()
	{
	
	}
	
	public virtual void Awake()
	{
		_text = transform.GetComponent(typeof(Text)) as Text;
	}
	
	public virtual void OnEnable()
	{
		SetupLinks();
	}
	
	public virtual void Update()
	{
		if(!_inventory)
		{
			SetupLinks();
		} else {
			_text.text = GUIHelper.GetStatsText(_inventory);
		}
	}
	
	public virtual void SetupLinks()
	{
		if(!_inventory)
		{
			if(!GameStateMachine.instance)
				return;
				
			_inventory = GameStateMachine.instance.GetInventory();
		}
	}
}
