/*
 * Plays sounds through AudioSources added to its own object: a single one-shot source made in
 * Awake, so Awake must run before PlaySound, and a looping source per key, made on first use and
 * then reused.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays one-shot sounds, and loops under keys: each key holds one loop at a time.
/// </summary>
public class SoundPlayer : MonoBehaviour {
	public static SoundPlayer Instance;

	private AudioSource oneShotSource;
	private Dictionary<string, AudioSource> loopSources = new Dictionary<string, AudioSource> ();

	void Awake () {
		Instance = this;
		oneShotSource = gameObject.AddComponent<AudioSource> ();
	}

	public void PlaySound (AudioClip clip) {
		oneShotSource.PlayOneShot (clip);
	}

	public void PlayLoopSound (AudioClip clip, float delay, string key) {
		AudioSource source;
		if (!loopSources.TryGetValue (key, out source)) {
			source = gameObject.AddComponent<AudioSource> ();
			source.loop = true;
			loopSources [key] = source;
		}
		// Stopping first means a key never plays two loops at once.
		source.Stop ();
		source.clip = clip;
		source.PlayDelayed (delay);
	}

	public void StopLoopSound (string key) {
		AudioSource source;
		if (loopSources.TryGetValue (key, out source)) {
			source.Stop ();
		}
	}
}
