/*
 * Plays sound effects and music by name from the clips table: effects go through player as
 * one-shots, and music goes through musicPlayer as a looping clip. PlayHit picks a random hit clip
 * at hitVolume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour {

	private static AudioManager aM;
	public static AudioManager AM{
		get{return aM;}
		set{}
	}
	public AudioSource player;
	public AudioSource musicPlayer;
	public Clipperino[] clips;
	public AudioClip[] hitClips;
	public float hitVolume = 0.25f;

	private void Awake(){
		if(aM != null){
			Destroy(gameObject);
			return;
		}
		aM = this;

		// Replaces any assigned player with the AudioSource that RequireComponent guarantees.
		player = GetComponent<AudioSource>();
	}

	public void PlayHit(){
		player.volume = hitVolume;
		player.PlayOneShot(hitClips[Random.Range(0,hitClips.Length)]);
	}

	/// <summary>
	/// Uses the first clip whose name matches. Music stops even when the name is missing, in which
	/// case an error is logged and nothing plays.
	/// </summary>
	public void PlayClip(string cName, bool music = false){
		AudioSource p = (music) ? musicPlayer : player;
		if(music){
			StopMusic();
		}
		foreach(Clipperino clip in clips){
			if(clip.clipName == cName){
				p.volume = clip.volume;
				// PlayOneShot ignores loop, so music is played as the source's own clip.
				p.loop = music;
				if(music){
					p.clip = clip.clip;
					p.Play();
				}else{
					p.PlayOneShot(clip.clip);
				}
				return;
			}
		}
		Debug.LogError("Clip " + cName + " not found");
	}

	public void StopMusic(){
		musicPlayer.Stop();
	}
}
