/*
 * Runs the DJ screen and holds the shared state that SelectSong, SelectBeats and Scratch read
 * through the static Instance: the current song and beat, the sound arrays and the disc sprites.
 * It also wires the song and beat volume sliders and picks the background from a stored index.
 */
using UnityEngine;

public class GameDJ : MonoBehaviour
{
	public static GameDJ Instance;

	[Header("Main Settings")]
	public GameObject songContainer;
	public GameObject gameContainer;
	public GameObject helpContainer;
	public GameObject playListContainer;
	
	public int   levelIndex;

	[Header("GameBackground")]
	public UI2DSprite	Gb;
	public Sprite[] GBsprites;

	[Header("Disc Views")]
	public Sprite[] discs;
	public UI2DSprite currentDisc;

	[Header("Tracks")]
	public SelectSong[] songScripts;
	public SelectSong currentSong;

	[Header("Beats")]
	public SelectBeats[] beatScripts;
	public SelectBeats currentBeat;

	[Header("Game Sounds")]
	public AudioClip[] trackSounds;
	public AudioClip[] beatSounds;
	public AudioClip[] scratchSounds;

	public UISlider songVolumeSlider;
	public UISlider beatsVolumeSlider;

	void Awake()
	{
		Instance = this;
		// Keeps the screen from dimming or sleeping while this scene is open.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// Volumes are applied when a drag ends. The song slider sets every loop through
		// AudioPlayer, while the beat slider sets only the current beat's source.
		songVolumeSlider.onDragFinished += UpdateSongVolume;
		beatsVolumeSlider.onDragFinished += UpdateBeatsVolume;
	}
		
	public void UpdateSongVolume()
	{
		AudioPlayer.Instance.SetLoopVolume(songVolumeSlider.value);
	}

	public void UpdateBeatsVolume()
	{
		if(currentBeat !=null)
			currentBeat.aSource.volume = beatsVolumeSlider.value;
	}

	void Start()
	{
		CloseHelp();
		// Opening and then closing the playlist in the same frame leaves it hidden. Components
		// under it that had never been active get their Awake during the brief activation.
		OpenPlayList ();
		ClosePlayList ();

		foreach(SelectSong song in songScripts)
		{
			song.CheckAvailable();
		}
	}
	
	public void StopTrack()
	{
		// Calling Song or Beat on the current item takes its toggle-off branch, so both stop.
		if(currentSong)
		{
			currentSong.Song();
		}
		
		if(currentBeat)
		{
			currentBeat.Beat();
		}
	}

	public void Open()
	{
		Time.timeScale = 1;
		
		levelIndex = PlayerPrefs.GetInt("GameDJIndex",0);
		// The stored index defaults to 0 and must lie within GBsprites.
		Gb.sprite2D = GBsprites[levelIndex];
	}

	public void OpenHelp()
	{
		gameContainer.SetActive (false);
		helpContainer.SetActive (true);
	}

	public void CloseHelp()
	{
		foreach(SelectSong song in songScripts)
		{
			song.CheckAvailable();
		}

		gameContainer.SetActive (true);
		helpContainer.SetActive (false);
		Open ();
	}
	public void OpenPlayList(){
		playListContainer.SetActive (true);
	}
	public void ClosePlayList(){
		playListContainer.SetActive (false);
	}

  
}
