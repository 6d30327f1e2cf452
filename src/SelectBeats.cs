/*
 * Toggles one beat loop at a time. The current beat is recorded in GameDJ.currentBeat and plays as
 * AudioPlayer's loop with the postfix beat.
 */
using UnityEngine;

public class SelectBeats : MonoBehaviour 
{
	GameDJ 			GS;
	AudioPlayer		AS;

	UI2DSprite		toggleButton;
	public Sprite	beatOn;
	public Sprite	beatOff;
	
	public int 		songIndex;

	public AudioSource aSource;

	void Awake()
	{
		toggleButton = GetComponent<UI2DSprite>();
	}

	void Start()
	{
		GS = GameDJ.Instance;
		AS = AudioPlayer.Instance;
	}

	public void Beat()
	{
		if(GS.currentBeat == null)
		{
			GS.currentBeat = this;
			GS.currentBeat.toggleButton.sprite2D = beatOn;
			// The postfix path returns the new source, which the beat slider later adjusts.
			// ignoreListenerPause keeps the source sounding while the AudioListener is paused.
			aSource = AS.PlayLoopSound(GS.beatSounds[songIndex],0.0f,"beat");
			aSource.ignoreListenerPause = true;
			GS.UpdateBeatsVolume(); // for volume leveling
		}
		else if(GS.currentBeat == this)
		{
			GS.currentBeat.toggleButton.sprite2D = GS.currentBeat.beatOff;
			AS.StopLoopSound("beat");
			GS.currentBeat = null;
		}
		else
		{
			GS.currentBeat.toggleButton.sprite2D = GS.currentBeat.beatOff;
			// The old beat must be stopped first, because the beat postfix may only be live once.
			AS.StopLoopSound("beat");
			GS.currentBeat = this;
			GS.currentBeat.toggleButton.sprite2D = beatOn;
			aSource = AS.PlayLoopSound(GS.beatSounds[songIndex],0.0f,"beat");
			aSource.ignoreListenerPause = true;
			GS.UpdateBeatsVolume(); // for volume leveling
		}
	}

	public void OnClick()
	{
		Beat();
	}
}
