/*
 * Keeps the screen awake on the drum kit screen and hands every sound button the same drumSounds
 * array, whatever button type it asks for.
 */
using UnityEngine;

public class GameDrumKit : MonoBehaviour
{
	public static GameDrumKit 		Instance;

	public AudioClip[] 				drumSounds;

	public SoundButtonDrumKit[] 	soundButtonsAll;
	
	void Awake()
	{
		Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public AudioClip[] GetSoundsByType(ButtonType type)
	{
		return drumSounds;
	}

	void StopAllSounds()
	{
		foreach(SoundButtonDrumKit soundBtn in soundButtonsAll)
		{
			if(soundBtn.playLoopFlag)
			{
				soundBtn.StopLoopSound();
			}
		}
	}
}
