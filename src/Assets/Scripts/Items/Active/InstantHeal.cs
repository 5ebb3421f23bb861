/*
 * Defines an instant-heal item that restores health by applying negative damage to the owner. The
 * constructor rolls its stats from a random "InstantHeal" payload entry. getEffect scales the heal
 * by the inventory's AttackSpeed affix total. TryAbility does nothing at full health. It plays an
 * error sound if the item is on cooldown or RAM is short. Otherwise it heals, returns the RAM,
 * plays a sound and spawns a particle under "Temporary Objects". ToolTip shows the floored heal
 * amount and the usual item sections.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System;
using UnityScript.Lang;

// Healing Ability

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class InstantHeal : Item
{
		private GameObject _healObject;

		public InstantHeal () : this (RarityType.Common, 1)
		{
		}

		public InstantHeal (RarityType rarity, int itemLevel)
		{
				_itemLevel = itemLevel;
				_rarity = rarity;
				// This is the base cooldown of 15 seconds, which is later divided by the payload's
				// speedRatio.
				_cooldown = 15;

				if (!ItemValuesManager.instance)
						return;

				// Get Payload List >.<
				object o = ItemValuesManager.instance.CustomAbilities ["InstantHeal"];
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
				// A non-zero variation caps the rounded heal amount.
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

		/// <summary>
		/// Each AttackSpeed point adds 1% to the heal. An effect of 40 with a total of 25 gives 40
		/// * 1.25 = 50. With no inventory, the raw effect is used.
		/// </summary>
		public override float getEffect ()
		{
				float bonus;
				if (!inventory)
						bonus = _effect;
				else {
						bonus = 1 + inventory.GetAffixTotal (Affix.AttackSpeed, this) * .01f;
						bonus = _effect * bonus;
				}
				
				return bonus;
		}

		public override void TryAbility ()
		{
				// At full health the call returns silently, with no sound and no cooldown started.
				if (inventory.IsFullHealth ())
						return;

				// Short-circuit evaluation means RAM is only taken when the cooldown has passed.
				// Both failures play the same error sound.
				if (Time.time < _nextAttackTime || !inventory.SubRAM (this.getRamConsumed ())) {
						SoundManager.Play (PrefabContainer.instance.getGUIErrorSound ());
						return;
				}

				// The next allowed time uses getCooldownFinal, while the tooltip shows
				// getCooldown.
				_nextAttackTime = Time.time + getCooldownFinal ();

				// The heal is a DamagePacket with the negated effect, tagged with the owner's own
				// view ID.
				this.inventory.TakeDamage (new DamagePacket (-1 * getEffect (), inventory.GetViewID ()));
				inventory.AddRAM (this.getRamConsumed ());
				SoundManager.Play (PrefabContainer.instance.getCoinSound ());
				
				GameObject _healObject;
				// This local variable hides the field of the same name. Particle index 4 is
				// spawned at the player's position and parented under the object found by the name
				// "Temporary Objects".
				_healObject = SpawnManager.LocalSpawn (AbilityContainer.instance.getAbilityParticle (4), this.Player.transform.position, this.Player.transform.rotation);
				_healObject.transform.parent = GameObject.Find ("Temporary Objects").transform;
				
		}

		public override string ToolTip ()
		{
				string uiText = _name + "\n" + _rarity + " Instant Healing Ability\n";

				uiText += this.GetSpecialPropertiesTooltip ();
				uiText += "----------\n";

				// The heal amount is floored for display, so 49.8 shows as +49.
				float bonus = Mathf.Floor (getEffect ());
				uiText += "+" + bonus + " Health\n";
				
				uiText += "Cooldown: " + this.getCooldown () + "\n";
				uiText += this.GetRAMToolTip ();
				uiText += this.GetAffixTooltip ();
				uiText += "Now! It must be now!\n";
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}
}
