// Stand-in for UnityEngine.AudioSource and AudioClip (Unity engine, not shipped here): no sound; a clip "plays" on the game clock for its length, scaled by pitch.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
		public float length { get; set; }
	}

	public class AudioSource : Behaviour
	{
		bool _playing;
		float _pos, _last, _oneShotEnd = -1, _pitch = 1;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		// Volume of the last one-shot asked for, its clip and its place in the order of all one-shots (stand-in only).
		public float lastOneShotVolume { get; private set; }
		public AudioClip lastOneShot { get; private set; }
		public int lastOneShotOrder { get; private set; }
		static int _oneShots;

		public float pitch { get { return _pitch; } set { Advance(); _pitch = value; } }

		// The play head of the clip, in seconds.
		public float time
		{
			get { Advance(); return _pos; }
			set { Advance(); _pos = value; }
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return (_playing && clip != null) || Time.time < _oneShotEnd;
			}
		}

		void Advance()
		{
			float now = Time.time;
			if (_playing && clip != null)
			{
				_pos += (now - _last) * Math.Abs(_pitch);
				if (_pos >= clip.length)
				{
					if (loop && clip.length > 0) _pos %= clip.length;
					else { _pos = 0; _playing = false; }
				}
			}
			_last = now;
		}

		public void Play() { Advance(); _playing = true; if (_pos >= (clip != null ? clip.length : 0)) _pos = 0; }
		public void Stop() { Advance(); _playing = false; _pos = 0; _oneShotEnd = -1; }

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null) return;
			lastOneShotVolume = volume * volumeScale;
			lastOneShot = clip;
			lastOneShotOrder = ++_oneShots;
			float end = Time.time + (_pitch != 0 ? clip.length / Math.Abs(_pitch) : 0);
			if (end > _oneShotEnd) _oneShotEnd = end;
		}
	}
}
