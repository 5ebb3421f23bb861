/// <summary>
/// Item icons, numbered 0 (Laser) to 27 (Text) in declared order.
/// </summary>
public enum IconIndex {
	Laser, Aimbot, BouncyBall, Cat, Disc, DiscoDeathball, EMP, Fireball, Frostbolt, GITSfish, HackOLantern,
	Heal, Icebreaker, Jump, Lasbreaker, Lasgun, Mine, Missile, Mod, PlasmaBall, Popup, Railgun, RainbowShot,
	Scope, Scorpion, Spider, Sprint, Text
}
