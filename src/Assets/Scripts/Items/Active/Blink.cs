/*
 * Defines a teleport item that moves the player a fixed distance along the camera's forward
 * direction. The constructor takes its stats from one randomly chosen payload entry for "Blink".
 * TryAbility rejects the jump if the item is on cooldown, if the landing spot would overlap
 * geometry, or if there is not enough RAM. Otherwise it moves the player through
 * NetworkSyncPosition, shows a short effect and plays a sound, then gives the RAM back at once.
 * ToolTip reports the distance, cooldown, RAM, special properties, affixes and value.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System;
using UnityScript.Lang;
using Object = UnityEngine.Object;

[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class Blink : Item
{
		public Blink () : this (RarityType.Common, 1)
		{
		}
		
		public Blink (RarityType rarity, int itemLevel)
		{
				_itemLevel = itemLevel;
				_rarity = rarity;
				_cooldown = 2.5f;
				
				// Without an ItemValuesManager, the item keeps only its level, rarity and the 2.5
				// second cooldown, and DetermineValue is never called.
				if (!ItemValuesManager.instance)
						return;
				
				// Get Payload List >.<
				object o = ItemValuesManager.instance.CustomAbilities ["Blink"];
				// The stored entry is coerced to a typed list when it is not one already, so the
				// cast below can succeed.
				if (!(o is System.Collections.Generic.List<PayloadValues>))
						o = (Boo.Lang.Runtime.RuntimeServices.Coerce (o, typeof(System.Collections.Generic.List<PayloadValues>)));
				System.Collections.Generic.List<PayloadValues> payloadList = ((System.Collections.Generic.List<PayloadValues>)(o));
				
				// Choose Random valueSet from payloadList
				int selection = UnityEngine.Random.Range (0, payloadList.Count);
				PayloadValues valueSet = payloadList [selection];
				
				// Set UI Values
				_icon = valueSet.icon;
				// The names array is indexed by the rarity's integer value, so it needs one entry
				// per rarity up to the highest used.
				_name = valueSet.names [Convert.ToInt32 (rarity)];
				
				// Set Base Effect Stat
				_effect = ItemGenerator.GetAverageDamage (valueSet, itemLevel, rarity);
				_effect = Mathf.Round (_effect);
				// A non-zero variation acts as a cap on the distance. For example, an average of
				// 14.6 rounds to 15, and a variation of 12 lowers it to 12.
				if (valueSet.variation != 0)
						_effect = Mathf.Min (_effect, valueSet.variation);
				
				// Set RAM Consumption
				_ramConsumed = ItemGenerator.GetRamConsumed (valueSet, itemLevel);
				
				// Set Special Effect
				_specialProperties = valueSet.specialProperties;
				
				// Set Affixes
				_affixes = new System.Collections.Generic.Dictionary<Affix, float> (valueSet.affixes.Count);	
				System.Collections.DictionaryEntry _val;
				// Each affix entry is copied into a typed dictionary, and its value is converted
				// to float using the invariant culture. The loop body reads the entry and the
				// iterator clause stores it.
				for (System.Collections.IEnumerator enumerator = valueSet.affixes.GetEnumerator(); enumerator.MoveNext(); _affixes[((Affix)(_val.Key))] = ((System.IConvertible)(_val.Value)).ToSingle(System.Globalization.CultureInfo.InvariantCulture), UnityRuntimeServices.Update(enumerator, ((System.Object)(_val)))) {
						_val = ((System.Collections.DictionaryEntry)(enumerator.Current));
				}
				
				
				// Cooldown
				var speed = 1 / valueSet.speedRatio;
				// The cooldown is divided by speedRatio. A ratio of 2 turns 2.5 seconds into 1.25.
				_cooldown *= speed;
				
				// DetermineValue
				base.DetermineValue ();
		}

		public override void TryAbility ()
		{
				if (Time.time < _nextAttackTime)
						return;

				Vector3 goalPos = this.Player.position +
						(Camera.main.transform.forward * _effect);
				
				// The target is kept at or above y = 0 and then lifted 0.15 so the capsule test
				// does not start inside the floor.
				goalPos.y = Mathf.Max (0, goalPos.y);
				goalPos.y = goalPos.y + 0.15f;


				CharacterController player = (CharacterController)this.Player.GetComponent (typeof(CharacterController));

				// These two points are the sphere centres of a capsule with the player
				// controller's shape, placed at the target, so CheckCapsule tests whether the
				// player would fit there.
				Vector3 center = goalPos + player.center - Vector3.up * (player.height * 0.5f - player.radius);
				Vector3 bottom = center + Vector3.up * (player.height - 2 * player.radius);

				// Sensor layers are excluded so that trigger volumes do not count as blocking the
				// landing spot.
				int mask = ~LayerMask.GetMask (new string[]{"Sensors", "EnemySensors"});

				// Because of short-circuit evaluation, RAM is only taken when the landing spot is
				// clear.
				if (Physics.CheckCapsule (center, bottom, player.radius, mask)
						|| !inventory.SubRAM (this.getRamConsumed ()))
						return;

				// The cooldown scales with the share of the full distance travelled. For an effect
				// of 10, a 10-unit jump gives 1.0 and a 1-unit jump gives 0.1, which is raised to
				// 0.25.
				float extraDelay = Vector3.Distance (Player.position, goalPos) / _effect;
				extraDelay = Mathf.Max (0.25f, extraDelay);

				_nextAttackTime = Time.time + getCooldown () * extraDelay;

				((NetworkSyncPosition)Player.GetComponent (typeof(NetworkSyncPosition))).TeleportMaster (goalPos);
				
				GameObject obj = (GameObject)Object.Instantiate (PrefabContainer.instance.getEndgameExplosion (), goalPos, Quaternion.identity);
				Object.Destroy (obj, 0.25f);
				
				SoundManager.Play (PrefabContainer.instance.getCoinSound (), UnityEngine.Random.Range (0.25f, 0.5f));

				// The RAM is returned in the same call, so SubRAM only checks that the RAM is
				// available at the moment of the jump.
				inventory.AddRAM (this.getRamConsumed ());
		}

		public override string ToolTip ()
		{
				
				string uiText = _name + "\n" + _rarity + " Teleport Ability";
				uiText += "\n----------\n";
				
				uiText += "Teleport Distance: " + getEffect () + "\n";
				uiText += "Cooldown: " + this.getCooldown () + "\n";

				uiText += this.GetRAMToolTip ();
				uiText += this.GetSpecialPropertiesTooltip ();
				uiText += this.GetAffixTooltip ();
				uiText += this.GetValueTooltip ();
				
				return uiText;
				
		}
}
