/// <summary>
/// Three laser sound indexes: Laser 0, BouncyBall 1, Railgun 2.
/// </summary>
public enum LaserSoundIndex {
	Laser, BouncyBall, Railgun
}
