// Stand-in for UnityEngine.AudioSource (Unity engine is not available here). No sound is made:
// a played clip counts as playing for its length of game time (or until stopped, when looping).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		bool playing;
		float startedAt, pausedAt;

		float Length { get { return clip != null ? clip.length : 0f; } }

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.time - startedAt < Length); }
		}

		public float time
		{
			get
			{
				float t = playing ? Time.time - startedAt : pausedAt;
				if (Length <= 0f) return 0f;
				return loop ? t % Length : Mathf.Min(t, Length);
			}
			set { if (playing) startedAt = Time.time - value; else pausedAt = value; }
		}

		public void Play() { playing = true; startedAt = Time.time; pausedAt = 0f; }
		public void Stop() { playing = false; pausedAt = 0f; }
		public void Pause() { if (!playing) return; pausedAt = Time.time - startedAt; playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}
}
