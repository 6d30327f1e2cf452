/*
 * Loads each clip under the Sounds resources folder into a name-keyed table on Awake and publishes
 * itself as Instance, through which other scripts play sounds. One-shots go through
 * oneShotSoundsSource. An unnamed loop uses loopSoundSource, while a loop with a postfix gets its
 * own child AudioSource object, kept under that postfix until it is stopped. A delayed loop is
 * parked in fields and started later by Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent (typeof(AudioSource))]
public class AudioPlayer : MonoBehaviour
{
	public static AudioPlayer	Instance;
	
	public AudioSource			oneShotSoundsSource;
	public AudioSource			loopSoundSource;

	public AudioSource[]		sources;
	
	/// <summary>
	/// Playback uses the clip stored here under the passed clip's name, so only clips found under
	/// Sounds can play.
	/// </summary>
	Dictionary<string,AudioClip>		sounds = new Dictionary<string,AudioClip>();
	/// <summary>
	/// Each postfix may be live only once at a time, because SortedList.Add throws on a repeated
	/// key.
	/// </summary>
	SortedList<string,GameObject>		loopObjectsList = new SortedList<string,GameObject>();
	
	bool isSoundMuted;
	
	float 						delayedLoopPlay;
	float 						delayedPlay;
	
	AudioClip 					delayedLoopClip;
	AudioClip 					delayedClip;
	
	bool 						canStop;

	void Awake()
	{
		Instance = this;
		GetAllSounds();
	}

	void Start ()
	{
	}
	
	void Update()
	{
		// For example, a delay of 2 at 60 frames per second starts the clip on the main loop
		// source after about 120 frames.
		if(delayedLoopPlay > 0 && canStop)
		{
			delayedLoopPlay -= Time.deltaTime;
			if(delayedLoopPlay <= 0)
			{
				delayedLoopPlay = 0;
				PlayLoopSound(delayedLoopClip);
			}
		}
	}
	
	void GetAllSounds()
	{
		// load sounds to dictionary
		Object[] _tempSounds = Resources.LoadAll("Sounds");
		
		if(_tempSounds.Length > 0)
		{
			for(int i = 0; i < _tempSounds.Length; i++)
			{
				AudioClip _tempClip = (AudioClip) _tempSounds[i];
				// Add throws if two assets share a name.
				sounds.Add(_tempClip.name,_tempClip);
			}
		}
		else
		{
			Debug.LogWarning("Can't find sounds in dir _assets/Resources/Sounds_!");
		}
	}
	
	public void PlaySound(AudioClip clip)
	{
		if(clip)
		{
			if(sounds.ContainsKey(clip.name))
			{
				oneShotSoundsSource.PlayOneShot(sounds[clip.name]);
			}
			else
			{
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}
		}
		else
		{
			Debug.LogWarning("Audioclip not attached to script");
		}
	}
	
	public AudioSource PlayLoopSound(AudioClip clip,float delay = 0, string postfix = "")
	{
		if(clip)
		{
			if(sounds.ContainsKey(clip.name))
			{
				if(delay == 0)
				{
					if(postfix == string.Empty)
					{
						// While the main source is playing, another unnamed loop request is
						// ignored, so callers stop the main source first.
						if(!loopSoundSource.isPlaying)
						{
							loopSoundSource.clip = sounds[clip.name];
							loopSoundSource.loop = true;
							loopSoundSource.Play();
						}
					}
					else
					{
						
						return CreateLoopObject(clip,postfix);
					}
				}
				else
				{
					// This path returns null and later starts the clip without a postfix.
					delayedLoopPlay = delay;
					delayedLoopClip = clip;
					canStop = true;
				}
			}
			else
			{
				Debug.LogWarning("Can't find audioclip with name : "+clip.name);
			}
		}
		else
		{
			Debug.LogWarning("Audioclip not attached to script");
		}
		
		return null;
	}
	
	AudioSource CreateLoopObject(AudioClip clip,string postfix)
	{
		GameObject objLoop = new GameObject();
		objLoop.transform.parent = transform;
		objLoop.AddComponent<AudioSource>();
		objLoop.name = "LoopSoundObject_"+postfix;
		objLoop.GetComponent<AudioSource>().clip = sounds[clip.name];
		objLoop.GetComponent<AudioSource>().loop = true;
		objLoop.GetComponent<AudioSource>().Play();
		
		loopObjectsList.Add(postfix,objLoop);

		return objLoop.GetComponent<AudioSource>();
	}
	
	public void StopLoopSound(string postfix = "")
	{
		// An empty postfix also cancels a pending delayed loop; an unknown postfix is ignored.
		if(postfix == string.Empty)
		{
			loopSoundSource.Stop();
			loopSoundSource.loop = false;
			loopSoundSource.clip = null;
			
			StopDelayedSound();
		}
		else
		{
			if(loopObjectsList.ContainsKey(postfix))
			{
				Object.Destroy(loopObjectsList[postfix].gameObject);
				loopObjectsList.Remove(postfix);
			}
		}
	}

	void StopDelayedSound()
	{
		if(canStop)
		{
			canStop = false;
			delayedLoopPlay = 0;
			delayedLoopClip = null;
		}
	}

	public void MuteSounds(bool flag)
	{
		foreach(AudioSource src in sources)
		{
			src.mute = flag;
		}
	}

	public void SetLoopPitch(float value)
	{
		loopSoundSource.pitch = value;
	}

	public void SetLoopVolume(float value)
	{
		loopSoundSource.volume = value;
		// Reaches the main source and every postfix loop, unlike SetLoopPitch, which reaches only
		// the main source.
		if (loopObjectsList.Count > 0) {
			foreach (GameObject g in loopObjectsList.Values) {
				g.GetComponent<AudioSource> ().volume = value;
			}
		}
	}
}
