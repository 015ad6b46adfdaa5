/*
 * Holds one AudioSource at the volume of its sound category. Awake zeroes the volume and registers
 * the component with GameManager.soundControllers, and OnDestroy unregisters it. Pause and Unpause
 * use wasPlaying so that only sources that were playing resume.
 */
using UnityEngine;

[AddComponentMenu("Scripts-Player/Sound Control")]
[RequireComponent (typeof(AudioSource))]
public class SoundControl : MonoBehaviour {
	
	public enum SoundType
	{
		Effect,
		Music,
		Voice
	}

	public SoundType type;

	bool wasPlaying;

	void Awake(){
		
		audio.volume = 0;
		GameManager.soundControllers.Add(this);
	}

	void Start ()
	{
		// A SetVolume call with a non-zero value between Awake and Start is kept rather than
		// replaced by the category volume.
		if(audio.volume == 0) // audio source volume was not setUp already
		{
			switch(type)
			{
			case SoundType.Effect:
				audio.volume = GameManager.EffectVolume;	
				break;

			case SoundType.Voice:
				audio.volume = GameManager.VoiceVolume;	
				break;
			
			case SoundType.Music:
				audio.volume = GameManager.MusicVolume;	
				break;
			}
		}
	}

	void OnDestroy()
	{
		GameManager.soundControllers.Remove(this);
	}

	public void SetVolume(float volume){
		audio.volume = volume;
	}
	
	public void Pause()
	{
		if(audio.isPlaying)
		{
			audio.Pause();
			wasPlaying = true;
		}
	}
	
	public void Unpause()
	{
		if(wasPlaying)
		{
			audio.Play();
			wasPlaying = false;
		}
	}
}
