/*
 * Defines a hold-to-zoom item that narrows the camera's field of view while held. The constructor
 * turns the payload's rolled value into a zoom amount kept in _effect. TryAbility takes RAM and
 * pushes a negative FOV offset to CameraOptions. Releasing the button calls Deactivate, which
 * resets the offset to 0 and returns the RAM. The _active flag pairs each RAM deduction with
 * exactly one refund.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using UnityScript.Lang;
using System;

// Scope Ability

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Scope : Item
{
		public Scope () : this (RarityType.Common, 1)
		{
		}

		public Scope (RarityType rarity, int itemLevel)
		{
				_itemLevel = itemLevel;
				_rarity = rarity;
				// The base cooldown is 0.1 seconds, which is scaled by speedRatio below.
				_cooldown = .1f;

				if (!ItemValuesManager.instance)
						return;

				// Get Payload List >.<
				object o = ItemValuesManager.instance.CustomAbilities ["Scope"];
				if (!(o is System.Collections.Generic.List<PayloadValues>))
						o = (Boo.Lang.Runtime.RuntimeServices.Coerce (o, typeof(System.Collections.Generic.List<PayloadValues>)));
				System.Collections.Generic.List<PayloadValues> payloadList = ((System.Collections.Generic.List<PayloadValues>)(o));

				// Choose Random valueSet from payloadList
				int selection = UnityEngine.Random.Range (0, payloadList.Count);
				PayloadValues valueSet = payloadList [selection];
				
				// Set UI Values
				_icon = valueSet.icon;
				_name = valueSet.names [Convert.ToInt32 (rarity)];
				
				// Set Base Effect Stat
				_effect = ItemGenerator.GetAverageDamage (valueSet, itemLevel, rarity);
				_effect = Mathf.Round (_effect);
				if (valueSet.variation != 0)
						_effect = Mathf.Min (_effect, valueSet.variation);

				// Min 10 effect, in this case its zoomamount
				_effect = Mathf.Max (10, 50 - _effect);

				// Set RAM Consumption
				_ramConsumed = ItemGenerator.GetRamConsumed (valueSet, itemLevel);
				
				// Set Special Effect
				_specialProperties = valueSet.specialProperties;
				
				// Set Affixes
				_affixes = new System.Collections.Generic.Dictionary<Affix, float> (valueSet.affixes.Count);	
				System.Collections.DictionaryEntry _val;
				for (System.Collections.IEnumerator enumerator = valueSet.affixes.GetEnumerator(); enumerator.MoveNext(); _affixes[((Affix)(_val.Key))] = ((System.IConvertible)(_val.Value)).ToSingle(System.Globalization.CultureInfo.InvariantCulture), UnityRuntimeServices.Update(enumerator, ((System.Object)(_val)))) {
						_val = ((System.Collections.DictionaryEntry)(enumerator.Current));
				}
				
				// Cooldown
				var speed = 1 / valueSet.speedRatio;
				_cooldown *= speed;
				
				// DetermineValue
				base.DetermineValue ();
		}

		public override void TryAbility ()
		{
				// The cooldown restarts on every accepted press, even if the method then returns
				// because zoom is already active or RAM is short.
				if (Time.time > _nextAttackTime)
						_nextAttackTime = Time.time + getCooldown ();
				else
						return;
				// While zoomed, further presses do nothing until Deactivate clears the flag.
				if (_active)
						return;

				if (!inventory.SubRAM (this.getRamConsumed ())) {
						SoundManager.Play (PrefabContainer.instance.getGUIErrorSound ());
						return;
				} else {
						this._active = true;

						CameraOptions camOptions = (CameraOptions)Camera.main.GetComponent (typeof(CameraOptions));
						// A negative target of -effect narrows the normal field of view by that
						// amount.
						camOptions.SetNormalFOVTarget (-1 * this._effect);
				}
		}

		public override void Deactivate ()
		{
				// The guard stops RAM from being returned twice when Deactivate is called while
				// inactive.
				if (this._active) {
						CameraOptions camOptions = (CameraOptions)Camera.main.GetComponent (typeof(CameraOptions));
						camOptions.SetNormalFOVTarget (0);

						inventory.AddRAM (this.getRamConsumed ());
						this._active = false;
				}
		}

		/// <summary>
		/// Releasing the button always ends the zoom, which makes the ability hold-to-use.
		/// </summary>
		public override void ButtonUp ()
		{
				Deactivate ();
		}

		public override string ToolTip ()
		{
				string uiText = _name + "\n" + _rarity + " Scope Ability\n";

				uiText += this.GetSpecialPropertiesTooltip ();
				uiText += "----------\n";

				// The displayed zoom is 125 minus the effect, floored at 0. An effect of 25 shows
				// as 100.
				float bonus = Mathf.Max (0, 125 - getEffect ());
				uiText += "Zoom: " + bonus + "\n";
				uiText += "Cooldown: " + this.getCooldown () + "\n";

				uiText += this.GetRAMToolTip ();
				uiText += this.GetAffixTooltip ();
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}
		
}
