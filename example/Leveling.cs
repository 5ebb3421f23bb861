// Leveling and abilities: the Talents panel (a row per talent with - and +, the points counters, a frame per
// perk) and the perk confirmation popup; the objects abilities spawn (heal aura, instant heal burst, EMP blast, blink
// flash, level-up burst); and a host hand, "Leveling", that grants XP or a hit at will and reads the player back.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Row i's index is its position here, so this order must match TalentsUGUI's own order of
	/// talents.
	/// </summary>
	static readonly Affix[] TalentRows = { Affix.HackSpeed, Affix.WeaponDamagePercentage, Affix.AttackSpeed, Affix.WeaponRange, Affix.CritChance,
		Affix.CritMultiplier, Affix.LootFind, Affix.MaxHealthPercentage, Affix.PercentRAM, Affix.RAMPerSecondPercentage };

	static partial void WorldLeveling()
	{
		var sel = (GUISelector)UnityEngine.Object.FindObjectOfType(typeof(GUISelector)); // the scene's own, not the last world's instance
		// the talents screen (TalentsUGUI's order of talents)
		var t = sel.TalentsGUI.transform;
		var talents = Add<TalentsUGUI>(t.gameObject);
		Add<TempTalentPointsController>(Label(t, "TalentPoints", "").gameObject).TalentsController = talents;
		Add<TempPerkPointsController>(Label(t, "PerkPoints", "").gameObject);
		for (int i = 0; i < TalentRows.Length; i++)
		{
			// A copy per pass, so each button's lambda keeps its own row. Capturing i would give
			// every button the final value, 10.
			int k = i;
			var row = Add<TalentFrameController>(Obj(TalentRows[i].ToString(), t, typeof(RectTransform)));
			row.index = i;
			row.TalentsController = talents;
			row.DescriptionText = Label(row.transform, "Description", "");
			Button(row.transform, "-", () => talents.TryDecrementTalent(k));
			row.CurrentPointsText = Label(row.transform, "Points", "");
			Button(row.transform, "+", () => talents.TryIncrementTalent(k));
			row.AllocatedText = Label(row.transform, "Spent", "");
		}
		var perks = Obj("Perks", t, typeof(RectTransform)).transform;
		foreach (Affix a in Enum.GetValues(typeof(Affix)))
		{
			// Only Affix names starting with "Perk" get a perk frame.
			if (!a.ToString().StartsWith("Perk")) continue;
			var go = Obj(a.ToString(), perks, typeof(RectTransform), typeof(Image));
			var frame = Add<PerkFrameController>(go);
			frame.ThisPerk = a;
			frame.NameText = Label(go.transform, "Name", "");
			frame.DescriptionText = Label(go.transform, "Description", "");
			frame.ActiveFrame = Label(go.transform, "Active", "[owned]").gameObject;
			Button(go.transform, "Buy", () => frame.TryBuyPerk());
		}
		Button(t, "Confirm Talents", () => talents.ConfirmTalents());
		Button(t, "Back", () => talents.LeaveScreenAndRun());

		// the perk confirmation popup
		var p = sel.PerkConfirmationGUI.transform;
		var confirm = Add<PerkConfirmationUGUI>(p.gameObject);
		confirm.NameText = Label(p, "Name", "");
		confirm.DescriptionText = Label(p, "Description", "");
		Button(p, "Buy Perk", () => confirm.Confirm());
		Button(p, "Cancel", () => confirm.Cancel());

		// shared XP goes to the friendly players under "Players"
		Add<PlayerListManager>(GameObject.Find("Players"));

		// what abilities and levelling spawn
		var pc = (PrefabContainer)UnityEngine.Object.FindObjectOfType(typeof(PrefabContainer));
		pc.LevelUpParticle = Prefab("LevelUpParticle", typeof(ParticleSystem));
		pc.EndGameExplosionEffect = Prefab("EndGameExplosion", typeof(ParticleSystem));
		pc.Heal = Prefab("HealObject", typeof(ParticleSystem), typeof(HealObject));
		Prefab("InstantHeal", typeof(ParticleSystem));
		var emp = Prefab("EMP", typeof(PhotonView), typeof(LineRenderer), typeof(Light), typeof(AudioSource), typeof(EMPManager));
		foreach (var d in new[] { "DistortionHorizontal", "DistortionVerticalForward", "DistortionVerticalRight", "DistortionSphere" })
			Obj(d, emp.transform, typeof(MeshRenderer));

		// The host hand, on a root object named "Leveling".
		Add<LevelingHost>(Obj("Leveling", null));
	}
}

/// The host's hand for levelling and abilities: XP or a hit at will (through InventoryControl), and a line
/// with the player's numbers the screen doesn't print (RAM, speed, height, field of view, stunned enemies).
public class LevelingHost : MonoBehaviour
{
	static InventoryControl Inventory() { return GameStateMachine.instance.GetInventory(); }

	public void XP(int amount) { Inventory().AddXP(new XPPacket(amount, false)); }

	/// <summary>
	/// Sent with -1 as the source ID rather than a player's view ID.
	/// </summary>
	public void Hurt(int amount) { Inventory().TakeDamage(new DamagePacket(amount, -1)); }

	public void Report()
	{
		var inv = Inventory();
		var fps = (UnityStandardAssets.Characters.FirstPerson.FirstPersonController)inv.GetComponent(typeof(UnityStandardAssets.Characters.FirstPerson.FirstPersonController));
		int stunned = 0, near = 0;
		foreach (BuffManager b in FindObjectsOfType(typeof(BuffManager)))
			if (b.CompareTag("Enemy") && Vector3.Distance(b.transform.position, inv.transform.position) < 15) { near++; if (b.IsStunned()) stunned++; }
		// Invariant culture, so decimals always print with a dot.
		Debug.Log(string.Format(System.Globalization.CultureInfo.InvariantCulture,
			"[player] level {0}, XP {1}/{2}, talent points {3}, perk points {4}, RAM {5}/{6}, health {7}/{8}, speed {9:0.#}, height {10:0.##}, fov {11:0}, enemies stunned {12}/{13}",
			inv.GetLevel(), inv.GetXP(), inv.GetNextLevelXP(), inv.GetTalentPoints(), inv.GetPerkPoints(), inv.GetRAM(), inv.GetMaxRAM(),
			inv.GetHealth(), inv.GetMaxHealth(), fps.m_WalkSpeed, inv.transform.position.y, Camera.main.fieldOfView, stunned, near));
	}
}
