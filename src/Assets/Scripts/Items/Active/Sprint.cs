/*
 * Defines a sprint item that adds a Sprinting buff while active. It works as hold-to-sprint or,
 * with the "Toggle Sprint" player preference, as a press-to-toggle. The parameterless constructor
 * builds a fixed basic sprint. The other constructor rolls stats from a random "Sprint" payload.
 * TryAbility takes RAM and adds the buff, keeping the buff so Deactivate can end it and return the
 * RAM. ButtonUp ends the sprint in hold mode and, in toggle mode, only arms the next press to
 * switch it off.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using UnityScript.Lang;
using System;

// Sprint Ability

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Sprint : Item
{
		/// <summary>
		/// Holds the buff returned by the BuffManager so Deactivate can end that exact buff.
		/// </summary>
		private Buff _sprintBuff;
		/// <summary>
		/// This flag is set on release and cleared on activation. In toggle mode, a press only
		/// turns sprint off after a release since it was turned on, so the press that started the
		/// sprint cannot end it.
		/// </summary>
		private bool _doneButtonUp;

		/// <summary>
		/// This constructor uses fixed stats with no payload lookup: a 20% speed effect, a cost of
		/// 5 RAM and a 0.25 second cooldown.
		/// </summary>
		public Sprint ()
		{
				// Set Type
				_itemLevel = 1;
				_rarity = RarityType.Common;
				_cooldown = .25f;
				
				// Set Base Effect Stat
				_effect = 20;
				
				// Set UI Values
				_icon = IconIndex.Sprint;
				_name = "Basic Sprint";
				
				// Set RAM Consumption
				_ramConsumed = 5;
				
				// Set Special Effect
				_specialProperties = "Hold to Sprint\n";

				// DetermineValue
				base.DetermineValue ();
		}

		public Sprint (RarityType rarity, int itemLevel)
		{
				_itemLevel = itemLevel;
				_rarity = rarity;
				_cooldown = .25f;
				
				if (!ItemValuesManager.instance)
						return;
				
				// Get Payload List >.<
				object o = ItemValuesManager.instance.CustomAbilities ["Sprint"];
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
				// The preference is read on every call, so changing it takes effect on the next
				// press.
				bool toggle = PlayerPrefsX.GetBool ("Toggle Sprint", false);

				// In hold mode, an active sprint returns before the cooldown check, so repeated
				// calls while held do not restart the cooldown.
				if (_active && !toggle)
						return;

				if (Time.time > _nextAttackTime)		
						_nextAttackTime = Time.time + getCooldown ();
				else
						return;

				if (_active && !toggle)
						return;
				else if (_active && toggle != false) {
						// A toggle-mode press while active only turns sprint off if the button has
						// been released since activation.
						if (_doneButtonUp)
								Deactivate ();
				} else {

						BuffManager bm = inventory.GetBuffManager ();
						// If any Sprinting buff is already present, no RAM is taken and no second
						// buff is added.
						if (bm.GetBuff (typeof(Sprinting)))
								return;

						if (!inventory.SubRAM (this.getRamConsumed ())) {
								SoundManager.Play (PrefabContainer.instance.getGUIErrorSound ());
								return;
						} else {
								this._active = true;
								this._doneButtonUp = false;
								// The buff strength is getEffect, and it carries a zero-damage
								// packet with view ID -1.
								BuffPacket bp = new BuffPacket (BuffEnum.Sprinting, new DamagePacket (0, -1), getEffect ());
								this._sprintBuff = bm.AddBuff (bp);
						}
				}
		}

		public override void Deactivate ()
		{

				// Only an active sprint returns RAM, so a repeated Deactivate cannot add RAM
				// twice.
				if (this._active) {
						inventory.AddRAM (this.getRamConsumed ());

						if (this._sprintBuff)
								this._sprintBuff.Die ();

						this._active = false;

				}
		}

		public override void ButtonUp ()
		{
				// The release is recorded in both modes. Only hold mode ends the sprint here.
				_doneButtonUp = true;
				if (!PlayerPrefsX.GetBool ("Toggle Sprint", false))
						Deactivate ();
		}

		public override string ToolTip ()
		{
				string uiText = _name + "\n" + _rarity + " Sprint Ability\n";
				
				// In toggle mode, a fixed "Toggle to Sprint" line replaces the special-properties
				// text.
				if (PlayerPrefsX.GetBool ("Toggle Sprint", false))
						uiText += "Toggle to Sprint\n";
				else 
						uiText += this.GetSpecialPropertiesTooltip ();
				uiText += "----------\n";

				uiText += "+" + this.getEffect () + "% Speed\n";
				uiText += "Cooldown: " + this.getCooldown () + "\n";
				uiText += this.GetRAMToolTip ();
				uiText += this.GetAffixTooltip ();
				uiText += "Fly, you fool!\n";
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}

}
