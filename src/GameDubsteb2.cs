/*
 * Defines the button kinds and sound names shared by the pad screens, and runs the dubstep pad
 * screen. It maps each button kind to its clip array, sizes the button grid once shortly after
 * Open starts the game, stops looping buttons on request and dims loops while help is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum ButtonType
{
	Short,
	Long,
	LoopHold,
	LoopToggle
}
/// <summary>
/// A button's value is cast to int and used as an index into its kind's clip array, so this order
/// must match the arrays.
/// </summary>
public enum ButtonValue
{
	Downstep,
	BassdropWithKickDrum,
	EchoVox,
	DropVox,
	BassLine,
	Fills,
	SwoopFx,
	ReverseWoop,
	DirtyBass,
	BassdropSmallWithKickDrum,
	BackWindFX,
	Siren,
	Strings,
	Laser,
	BasslineSequence,
	ReverseWoopShort,
	ReverseLaser,
	ReverseSirenShort,
	Weedout,
	LightDance,
	Tribal,
	DeepHouse,
	WobbleBass,
	Womp,
	Guitar,
	MysticalVox,
	Highhat,
	House,
	StrangeVox,
	Flute,
	WaterScratch,
	Bell,
	WorldPerc,
	S6,
	Beats,
	HaouseDrumFill,
	Fibonaci,
	ArpVox,
	Clap,
	Filter,
	HornStabbie,
	HornScratch,
	Lingling
}

public class GameDubsteb2 : MonoBehaviour
{
	public static GameDubsteb2 		Instance;

	public AudioClip[] 				oneshotSounds;
	public AudioClip[] 				loopSounds;

	public SoundButtonDubstep[] 	soundButtonsAll;

	public GameObject				helpWindow;
	public GameObject 				gameWindow;

	public UIGrid					grid;
	public UIWidget					setGrid;
	public UIWidget[] 				gridButtons;
	public UIWidget[] 				gridButtons2;
	public UIWidget[] 				gridButtons3;

	public GameObject[]				backGrounds;

	/// <summary>
	/// Short and Long play the one-shot sounds; LoopHold and LoopToggle the loop sounds.
	/// </summary>
	SortedList<ButtonType, AudioClip[]> currentSounds = new SortedList<ButtonType, AudioClip[]>();

	public bool 					repoOnFirstFrame;
	public bool 					gameStarted;
	public int 						frameCounter;

	void Awake()
	{
		Instance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		InitAwake();
	}
	
	void Update()
	{
		if(gameStarted)
		{
			// With frameCounter starting at 0, the counter reads 0 and then 1 on the first two
			// updates after Open, and GridSetting runs once on the third. Counting stops at 10.
			if(repoOnFirstFrame && frameCounter > 1)
			{
				repoOnFirstFrame = false;
				GridSetting();
			}
			else if(frameCounter < 10)
			{
				frameCounter++;
			}
		}
	}
	
	void InitAwake()
	{
		// Each kind must be added only once, as SortedList.Add throws on a repeated key. All four
		// ButtonType values are added, so GetSoundsByType finds any of them.
		currentSounds.Add(ButtonType.Short,oneshotSounds);
		currentSounds.Add(ButtonType.Long,oneshotSounds);
		currentSounds.Add(ButtonType.LoopHold,loopSounds);
		currentSounds.Add(ButtonType.LoopToggle,loopSounds);
	}

	public AudioClip[] GetSoundsByType(ButtonType type)
	{
		return currentSounds[type];
	}

	public void StopAllSounds()
	{
		foreach(SoundButtonDubstep soundBtn in soundButtonsAll)
		{
			if(soundBtn.playLoopFlag)
			{
				soundBtn.StopLoopSound();
			}
		}
	}

	public void GridSetting()
	{
		// Cells are the template size plus a 30 pixel gap. For example, a 200 by 150 template
		// gives 230 by 180 cells.
		grid.cellWidth 		= setGrid.width + 30;
		grid.cellHeight 	= setGrid.height + 30;
		
		foreach(UIWidget item in gridButtons)
		{
			item.width = setGrid.width;
			item.height = setGrid.height;
		}
		
		foreach(UIWidget item in gridButtons2)
		{
			item.width = setGrid.width;
			item.height = setGrid.height;
		}
		
		foreach(UIWidget item in gridButtons3)
		{
			item.width = setGrid.width;
			item.height = setGrid.height;
		}
		
		grid.repositionNow = true;
		grid.Reposition();
	}

	public void ShowLevelHelp()
	{
		AudioPlayer.Instance.SetLoopVolume(0.25f);
		helpWindow.SetActive(true);
	}
	
	public void CloseLevelHelp()
	{
		// Volume goes back to 1, not to whatever it was before ShowLevelHelp.
		AudioPlayer.Instance.SetLoopVolume(1);
		helpWindow.SetActive(false);
		gameWindow.SetActive(true);
	}

	public void Open()
	{
		gameStarted = true;
	}
	
}
