using UnityEngine;

/// <summary>
/// The scene's sound player: plays a clip by its name at the game's sound volume.
/// </summary>
public class MySounds : MonoBehaviour {
	
	public static MySounds tracks;
	public AudioClip[] clips=new AudioClip[0];
	
	void Start () {
		tracks=this;
	}
	
	public void Play(string name){
		foreach(AudioClip c in clips){
			if(c.name.Equals(name)) audio.PlayOneShot(c,MSound.volume);
		}
	}
}
