/*
 * Pairs a named audio clip with its volume, default 1.
 */
using UnityEngine;

[System.Serializable]
public class Clipperino {
	public string clipName;
	public AudioClip clip;
	public float volume = 1f;
}
