using System;

// Seeded random numbers (SplitMix64): the same seed always gives the same city, buildings and names on every client.
[Serializable]
public class CustomRandom {
	private ulong _state;

	public CustomRandom (long seed) {
		_state = (ulong)seed;
	}

	protected virtual ulong Next () {
		ulong z = (_state += 0x9E3779B97F4A7C15UL);
		z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
		z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
		return z ^ (z >> 31);
	}

	// In [0, 1).
	public virtual double NextDouble () {
		return (Next() >> 11) * (1.0 / 9007199254740992.0);
	}

	// min inclusive, max exclusive; min when the range is empty.
	public virtual int Range (int min, int max) {
		if (max <= min)
			return min;
		return min + (int)(NextDouble() * ((long)max - min));
	}

	public virtual double Range (double min, double max) {
		return min + NextDouble() * (max - min);
	}
}
