// Stand-in for UnityEngine.Random (Unity engine, not shipped here): a seedable xorshift generator; the same seed gives the same sequence.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static int _seed;

		static Random() { seed = Environment.TickCount; }

		public static int seed
		{
			get { return _seed; }
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			_seed = seed;
			uint s = (uint)seed;
			s0 = s = s * 1812433253u + 1u; s1 = s = s * 1812433253u + 1u; s2 = s = s * 1812433253u + 1u; s3 = s * 1812433253u + 1u;
			if ((s0 | s1 | s2 | s3) == 0) s0 = 1;
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1; s1 = s2; s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		// In [0,1], both ends included.
		public static float value => (Next() & 0x7FFFFF) / (float)0x7FFFFF;

		public static float Range(float min, float max) => min + (max - min) * value;

		// min included, max excluded (returns min when they are equal).
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return min + (int)(Next() % (uint)((long)max - min));
			return min - (int)(Next() % (uint)((long)min - max));
		}

		public static Vector2 insideUnitCircle
		{
			get { while (true) { Vector2 v = new Vector2(Range(-1f, 1f), Range(-1f, 1f)); if (v.sqrMagnitude <= 1f) return v; } }
		}

		// A uniformly random rotation.
		public static Quaternion rotation
		{
			get
			{
				float u1 = value, u2 = value * 2f * Mathf.PI, u3 = value * 2f * Mathf.PI;
				float a = (float)Math.Sqrt(1f - u1), b = (float)Math.Sqrt(u1);
				return new Quaternion(a * (float)Math.Sin(u2), a * (float)Math.Cos(u2), b * (float)Math.Sin(u3), b * (float)Math.Cos(u3));
			}
		}
	}
}
