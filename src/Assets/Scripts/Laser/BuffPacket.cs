using System;

// What a buff or debuff is, who caused it (the packet's Originator/OwnerPlayer) and how strong it is.
// Sent with SendMessage("AddBuff") to the target's BuffManager.
[Serializable]
public class BuffPacket {
	public BuffEnum Type;
	public DamagePacket Damage;
	public float Effect;

	public BuffPacket (BuffEnum type, DamagePacket damage) {
		Type = type;
		Damage = damage;
	}

	public BuffPacket (BuffEnum type, DamagePacket damage, float effect) : this(type, damage) {
		Effect = effect;
	}
}
