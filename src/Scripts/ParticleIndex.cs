/// <summary>
/// Four particle indexes, Sparks 0 through Teleparticles 3.
/// </summary>
public enum ParticleIndex {
	Sparks, MissileHit, PurpleFireworks, Teleparticles
}
