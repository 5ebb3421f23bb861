public enum PayloadIndex
{
	Laser,
	BouncyBall,
	BouncyFireball,
	DiscoDeathball,
	Dodgeball,
	Fireball,
	Frostbolt,
	Hammer,
	LasgunLaser,
	Missile,
	PlasmaBall,
	Railgun,
	RainbowShot,
	Slowbolt,
	Disc
}
