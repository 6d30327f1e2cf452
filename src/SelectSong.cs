/*
 * Toggles one track at a time on AudioPlayer's main loop source, recorded in GameDJ.currentSong.
 * While the track plays, it shows the song container and this track's disc sprite.
 */
using UnityEngine;

public class SelectSong : MonoBehaviour 
{
	GameDJ 			GS;
	AudioPlayer		AS;

	UI2DSprite		toggleButton;
	public Sprite	songOn;
	public Sprite	songOff;
	
	public int 		songIndex;
	public bool havePlaylist = false;
	public LockItem lockitem;

	void Awake()
	{
		toggleButton = GetComponent<UI2DSprite>();
	}

	void Start()
	{
		GS = GameDJ.Instance;
		AS = AudioPlayer.Instance;
		CheckAvailable ();
	}
	
	public void Song()
	{
		if(GS.currentSong == null)
		{
			GS.currentSong = this;
			GS.currentSong.toggleButton.sprite2D = songOn;
			GS.songContainer.SetActive(true);
			GS.currentDisc.sprite2D = GS.discs[songIndex];
			AS.PlayLoopSound(GS.trackSounds[songIndex],0.0f);
		}
		else if(GS.currentSong == this)
		{
			GS.currentSong.toggleButton.sprite2D = GS.currentSong.songOff;
			GS.songContainer.SetActive(false);
			GS.currentDisc.sprite2D = GS.discs[songIndex];
			AS.StopLoopSound();
			GS.currentSong = null;
		}
		else
		{
			GS.currentSong.toggleButton.sprite2D = GS.currentSong.songOff;
			GS.songContainer.SetActive(false);
			GS.currentDisc.sprite2D = GS.discs[songIndex];
			// Stopping first is required, because an unnamed loop request is ignored while the
			// main source is playing.
			AS.StopLoopSound();
			GS.currentSong = this;
			GS.currentSong.toggleButton.sprite2D = songOn;
			GS.songContainer.SetActive(true);
			GS.currentDisc.sprite2D = GS.discs[songIndex];
			AS.PlayLoopSound(GS.trackSounds[songIndex],0.0f);
		}
	}

	public void OnClick()
	{
		Song();
	}

	/// <summary>
	/// Only ever activates the object. Playlist songs become visible once their lock item reports
	/// available, and nothing here hides them again.
	/// </summary>
	public void CheckAvailable()
	{
		if (havePlaylist == true) {
			if(lockitem && lockitem.available == true)
			{
				this.gameObject.SetActive(true);
			}
		}
	}
}
