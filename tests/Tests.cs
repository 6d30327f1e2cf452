using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The scenes share the engine's static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Tests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so Printed sees only this test's output.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public Tests()
	{
		Console.SetOut(output);
		// A timescale command in an earlier test would otherwise shorten this one's deltaTime.
		Time.timeScale = 1;
	}

	/// <summary>
	/// Open reloads the scene, destroying the last one's objects, but the writer is not cleared, so
	/// a second Play in one test still counts what the first printed.
	/// </summary>
	static void Play(string scene, params string[] commands)
	{
		Program.Open(scene);
		foreach(string command in commands)
			Program.Command(command);
	}

	/// <summary>
	/// Throws NullReferenceException if the object is inactive or missing, since GameObject.Find
	/// sees only active objects.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// Uses the GameObject bool conversion, so a missing or inactive object reads as false.
	/// </summary>
	static bool Shown(string name)
	{
		return GameObject.Find(name);
	}

	static AudioSource Loop
	{
		get { return AudioPlayer.Instance.loopSoundSource; }
	}

	int Printed(string text)
	{
		// Escaped so the text matches literally, brackets and dots included.
		return Regex.Matches(output.ToString(), Regex.Escape(text)).Count;
	}

	// Job 1: sounds
	[Fact]
	public void SoundsPlayFromResources()
	{
		Play("dj");
		AudioPlayer player = AudioPlayer.Instance;
		GameDJ dj = GameDJ.Instance;
		player.PlaySound(dj.scratchSounds[1]);
		player.PlayLoopSound(dj.trackSounds[0]);
		// The id gives this loop its own object, LoopSoundObject_x, apart from the player's loop
		// source.
		AudioSource beat = player.PlayLoopSound(dj.beatSounds[1], 0, "x");
		player.MuteSounds(true);
		player.SetLoopPitch(1.5f);
		player.SetLoopVolume(0.5f);

		Assert.Equal(1, Printed("sound: scratch1 (one-shot)"));
		Assert.True(Loop.isPlaying && Loop.loop);
		Assert.Equal("track0", Loop.clip.name);
		Assert.Equal("beat1", Find<AudioSource>("LoopSoundObject_x").clip.name);
		Assert.True(player.oneShotSoundsSource.mute && Loop.mute);
		Assert.Equal(1.5f, Loop.pitch);
		Assert.Equal(0.5f, Loop.volume);
		Assert.Equal(0.5f, beat.volume);
		player.StopLoopSound("x");
		Assert.False(Shown("LoopSoundObject_x"));
	}

	[Fact]
	public void DelayedLoopStartsAfterItsDelayUnlessStopped()
	{
		Play("dj");
		AudioPlayer.Instance.PlayLoopSound(GameDJ.Instance.trackSounds[2], 0.5f);
		// 0.3 seconds is 18 frames, short of the 0.5 second delay; the second wait brings it to 36
		// frames, past it.
		Program.Command("wait 0.3");
		Assert.False(Loop.isPlaying);
		Program.Command("wait 0.3");
		Assert.Equal("track2", Loop.clip.name);

		AudioPlayer.Instance.StopLoopSound();
		AudioPlayer.Instance.PlayLoopSound(GameDJ.Instance.trackSounds[1], 0.5f);
		// Stopping before the delay ends cancels the pending loop, so a whole second later nothing
		// plays.
		AudioPlayer.Instance.StopLoopSound();
		Program.Command("wait 1");
		Assert.False(Loop.isPlaying);
	}

	[Fact]
	public void UnknownClipOnlyWarns()
	{
		Play("dj");
		AudioClip unknown = new AudioClip { name = "nowhere" };
		AudioPlayer.Instance.PlaySound(unknown);
		Assert.Null(AudioPlayer.Instance.PlayLoopSound(unknown, 0, "x"));
		// One warning for each of the two calls.
		Assert.Equal(2, Printed("Warning: Can't find audioclip with name : nowhere"));
		Assert.Equal(0, Printed("sound:"));
		Assert.False(Shown("LoopSoundObject_x"));
	}

	// Job 2: the DJ deck
	[Fact]
	public void DeckPlaysSongAndBeatAtTheSlidersVolumes()
	{
		// OpenPlayList comes first because the song buttons sit under the inactive PlayList, where
		// Find cannot see them.
		Play("dj", "GameDJ OpenPlayList", "Song1 OnClick", "Beat0 OnClick", "drag SongVolume 0.7", "drag BeatsVolume 0.4");
		Assert.Equal("track1", Loop.clip.name);
		Assert.Equal("disc1", Find<UI2DSprite>("Disc").sprite2D.name);
		Assert.Equal("songOn", Find<UI2DSprite>("Song1").sprite2D.name);
		Assert.Equal("beatOn", Find<UI2DSprite>("Beat0").sprite2D.name);
		Assert.Equal(0.7f, Loop.volume);
		AudioSource beat = Find<AudioSource>("LoopSoundObject_beat");
		Assert.Equal("beat0", beat.clip.name);
		Assert.Equal(0.4f, beat.volume);

		// The second Play reloads the scene, so this part starts from a fresh deck.
		Play("dj", "GameDJ OpenPlayList", "Song1 OnClick", "Beat0 OnClick", "GameDJ ClosePlayList", "GameDJ OpenHelp");
		Assert.True(Shown("Help") && !Shown("Game") && !Shown("Song1"));
		Program.Command("GameDJ CloseHelp");
		Program.Command("GameDJ StopTrack");
		Assert.True(Shown("Game") && !Shown("Help") && !Shown("SongContainer"));
		Assert.False(Loop.isPlaying || Shown("LoopSoundObject_beat"));
	}

	[Fact]
	public void SongsAndBeatsReplaceEachOther()
	{
		Play("dj", "GameDJ OpenPlayList", "Song0 OnClick", "Song1 OnClick", "Beat0 OnClick", "Beat1 OnClick");
		Assert.Equal("track1", Loop.clip.name);
		Assert.Equal("songOff", Find<UI2DSprite>("Song0").sprite2D.name);
		Assert.Equal("beat1", Find<AudioSource>("LoopSoundObject_beat").clip.name);
		Assert.Equal("beatOff", Find<UI2DSprite>("Beat0").sprite2D.name);
		// Replacing the beat leaves the AudioPlayer with one child, so the old beat's loop object
		// is gone.
		Assert.Single(GameObject.Find("AudioPlayer").transform);

		// Clicking the playing song again stops it and hides the disc.
		Program.Command("Song1 OnClick");
		Assert.False(Loop.isPlaying || Shown("SongContainer"));
		Assert.Null(GameDJ.Instance.currentSong);
	}

	[Fact]
	public void BackgroundAndLockedSongFollowTheSavedState()
	{
		// The pref is set after load, and the CloseHelp frame follows; the background then shows
		// GameDJIndex 1.
		Play("dj", "pref GameDJIndex 1", "GameDJ CloseHelp");
		Assert.Equal("background1", Find<UI2DSprite>("Background").sprite2D.name);
		// PlayerPrefs live in statics, so the value is put back for later tests.
		PlayerPrefs.SetInt("GameDJIndex", 0);

		Program.Command("GameDJ OpenPlayList");
		// Song2 stays hidden while its lock is unavailable; after available is set, a CloseHelp
		// frame makes it clickable.
		Assert.False(Shown("Song2"));
		GameDJ.Instance.songScripts[2].lockitem.available = true;
		Program.Command("GameDJ CloseHelp");
		Program.Command("Song2 OnClick");
		Assert.Equal("track2", Loop.clip.name);
	}

	// Job 3: scratching the disc
	[Fact]
	public void DragScratchesTheDisc()
	{
		// A drag of 12 up at 900,300, inside the disc's box, plays one scratch and leaves sign at
		// -1.
		Play("dj", "GameDJ OpenPlayList", "Song1 OnClick", "touch moved 900 300 0 12");
		Scratch disc = Find<Scratch>("Disc");
		Assert.Equal(1, Printed("sound: scratch2"));
		Assert.Equal(-1, disc.sign);

		// The reversed drag after a one-second stationary hold plays scratch0; across both plays
		// it appears once.
		Play("dj", "GameDJ OpenPlayList", "Song1 OnClick", "touch moved 900 300 0 12", "touch stationary 900 312", "wait 1", "touch moved 900 312 0 -12");
		disc = Find<Scratch>("Disc");
		Assert.Equal(1, Printed("sound: scratch0"));
		Assert.Equal(1, disc.sign);
		// Compared to three decimals.
		Assert.Equal(3.6f, disc.moveSpeed, 3);
	}

	[Fact]
	public void DiscTurnsOnlyUnderAFingerOnIt()
	{
		// 100,100 lies outside the disc's collider box, so nothing scratches.
		Play("dj", "GameDJ OpenPlayList", "Song1 OnClick", "touch moved 100 100 0 -12");
		Scratch disc = Find<Scratch>("Disc");
		Assert.Equal(0, Printed("sound: scratch"));
		Assert.False(disc.isMoving);

		Program.Command("touch moved 900 300 0 -12");
		Assert.Equal(1, disc.sign);
		Program.Command("touch stationary 900 288");
		float angle = disc.transform.angle;
		// A held finger keeps the angle fixed across half a second; only after the touch ends does
		// the disc turn again.
		Program.Command("wait 0.5");
		Assert.Equal(angle, disc.transform.angle);
		Program.Command("touch ended 900 288");
		Assert.NotEqual(angle, disc.transform.angle);
		Assert.True(disc.sign == 1 && disc.moveSpeed == 1);
	}

	// Job 4: the drum kit
	[Fact]
	public void DrumPadsPlay()
	{
		// Pads 0 to 3 are Short, Long, LoopToggle and LoopHold; each loop object is named by type
		// and value.
		Play("drumkit", "Pad0 OnPress true", "Pad0 OnPress false", "Pad1 OnPress true", "Pad1 OnPress false", "Pad2 OnPress true", "Pad3 OnPress true");
		Assert.Equal(1, Printed("sound: kick (one-shot)"));
		Assert.Equal(1, Printed("sound: snare (one-shot)"));
		Assert.Equal("hihat", Find<AudioSource>("LoopSoundObject_LoopToggle_2").clip.name);
		Assert.Equal("crash", Find<AudioSource>("LoopSoundObject_LoopHold_3").clip.name);
		Assert.Equal(Color.white, Find<UI2DSprite>("Pad3").color);
	}

	[Fact]
	public void DrumPadsLatchToggleHoldAndLight()
	{
		// A second press without a release plays no second kick; a release lets the next press
		// play again.
		Play("drumkit", "Pad0 OnPress true", "Pad0 OnPress true");
		Assert.Equal(1, Printed("sound: kick"));
		Assert.Equal(Color.white, Find<UI2DSprite>("Pad0").color);
		Program.Command("Pad0 OnPress false");
		Program.Command("Pad0 OnPress true");
		Assert.Equal(2, Printed("sound: kick"));

		// After release the toggle pad stays on with padActive, while the hold pad's loop ends and
		// its colour is no longer white.
		Play("drumkit", "Pad2 OnPress true", "Pad2 OnPress false", "Pad3 OnPress true", "Pad3 OnPress false");
		Assert.Equal("padActive", Find<Renderer>("Pad2").material.name);
		Assert.False(Shown("LoopSoundObject_LoopHold_3"));
		Assert.NotEqual(Color.white, Find<UI2DSprite>("Pad3").color);
		// Pressing the toggle again stops its loop and restores padDefault.
		Program.Command("Pad2 OnPress true");
		Assert.False(Shown("LoopSoundObject_LoopToggle_2"));
		Assert.Equal("padDefault", Find<Renderer>("Pad2").material.name);
	}

	// Job 5: the dubstep pad board
	[Fact]
	public void DubstepPadsPlay()
	{
		Play("dubstep", "Pad0 OnPress true", "Pad1 OnPress true", "Pad2 OnPress true", "Pad3 OnPress true");
		Assert.Equal(1, Printed("sound: dub_shot0"));
		Assert.Equal(1, Printed("sound: dub_shot1"));
		Assert.Equal("padActive", Find<UI2DSprite>("Pad0").sprite2D.name);
		Assert.Equal(Color.white, Find<UI2DSprite>("Pad1").color);
		Assert.Equal("dub_loop1", Find<AudioSource>("LoopSoundObject_LoopToggle_1").clip.name);
		Program.Command("Pad0 OnPress false");
		Assert.Equal("padDefault", Find<UI2DSprite>("Pad0").sprite2D.name);
	}

	[Fact]
	public void DubstepToggleStopsOtherLoopsAndHelpDimsThem()
	{
		// Starting the toggle on Pad4 stopped the hold loop of Pad2 and the toggle of Pad3.
		Play("dubstep", "Pad2 OnPress true", "Pad3 OnPress true", "Pad3 OnPress false", "Pad4 OnPress true");
		Assert.False(Shown("LoopSoundObject_LoopHold_0") || Shown("LoopSoundObject_LoopToggle_1"));
		Assert.NotEqual(Color.white, Find<UI2DSprite>("Pad3").color);
		AudioSource loop = Find<AudioSource>("LoopSoundObject_LoopToggle_2");
		Program.Command("GameDubsteb2 ShowLevelHelp");
		Assert.True(Shown("Help"));
		// Help dims both the pad's loop and the player's loop source to a quarter; closing brings
		// the pad's loop back to 1.
		Assert.Equal(0.25f, loop.volume);
		Assert.Equal(0.25f, Loop.volume);
		Program.Command("GameDubsteb2 CloseLevelHelp");
		Assert.False(Shown("Help"));
		Assert.Equal(1f, loop.volume);
	}

	[Fact]
	public void GridTakesSetGridSizeOnTheThirdFrameAfterOpen()
	{
		Play("dubstep", "GameDubsteb2 Open");
		UIGrid grid = Find<UIGrid>("Grid");
		// Counting the frame run by the Open command, this is the second frame after it; the grid
		// still has its default 200.
		World.Frame(Program.frame);
		Assert.Equal(200f, grid.cellWidth);
		World.Frame(Program.frame);
		Assert.Equal(230f, grid.cellWidth);
		Assert.Equal(150f, grid.cellHeight);
		foreach(string pad in new[] { "Pad0", "Pad2", "Pad4" })
			Assert.Equal((200, 120), (Find<UIWidget>(pad).width, Find<UIWidget>(pad).height));
		// Five active pads at 230 apart put Pad4 at 4 × 230 = 920.
		Assert.Equal(920f, GameObject.Find("Pad4").transform.localPosition.x);
	}

	// Job 6: the hero game's select screen
	[Fact]
	public void SelectOpensTheGameOnTheChosenItemAndMode()
	{
		Play("select");
		Assert.True(Shown("Game") && !Shown("Select") && !Shown("End"));
		// With no selection made, the scene opens straight into the game on item 0 in mode 4.
		Assert.Equal((0, 4), (GameHero.Instance.itemIndex, GameHero.Instance.mode));

		// SwitchLeft from Item0 wraps to Item2, and SwitchRight wraps back.
		Play("select", "IngameSelect ShowSelect", "IngameSelect SwitchLeft");
		Assert.True(Shown("Item2") && !Shown("Item0"));
		Program.Command("IngameSelect SwitchRight");
		Assert.True(Shown("Item0") && !Shown("Item2"));
		Program.Command("IngameSelect SwitchRight");
		Program.Command("IngameSelect Next");
		// The 2 reaches SetMode as an int, since Program.Argument tries int before float.
		Program.Command("IngameSelect SetMode 2");
		Assert.Equal((1, 2), (GameHero.Instance.itemIndex, GameHero.Instance.mode));
		Assert.True(Shown("Game") && !Shown("Select"));
	}

	[Fact]
	public void BackReturnsToContainer0BeforeAskingForTheMenu()
	{
		// The first BtnBack only returns from Container1 to Container0.
		Play("select", "IngameSelect ShowSelect", "IngameSelect Next", "IngameSelect BtnBack");
		Assert.True(Shown("Container0") && !Shown("Container1"));
		Assert.Equal(0, Printed("'menu'"));
		// The second asks for a scene named menu, which Scenes.all lacks, so SceneManager logs the
		// error and the scene stays.
		Program.Command("IngameSelect BtnBack");
		Assert.Equal(1, Printed("Error: Scene 'menu' couldn't be loaded"));
		Assert.True(Shown("Container0"));
	}

	// Jobs 7 and 8: the popup's buttons
	[Fact]
	public void PopupLinksOpenTheirAddressAndCloseHidesThePopup()
	{
		// The store link prints its address; the other link stays hidden.
		Play("select", "StoreLink OnClick");
		Assert.Equal(1, Printed("open URL: market://"));
		Assert.True(Shown("StoreLink") && !Shown("PcLink"));
		Program.Command("Close OnClick");
		Assert.False(Shown("Popup"));
	}

	// Job 9: particles while paused
	[Fact]
	public void ParticlesGoOnOnlyWhilePaused()
	{
		// At time scale 1 the sparkles do not advance.
		Play("select", "wait 1");
		ParticleSystem sparkles = Find<ParticleSystem>("Sparkles");
		Assert.Equal(0f, sparkles.time);
		Assert.Equal(1, Find<ParticleSystemRenderer>("Sparkles").sortingOrder);
		// At 0.005 the sparkles gain about one second over one second of frames.
		Program.Command("timescale 0.005");
		Program.Command("wait 1");
		Assert.Equal(1f, sparkles.time, 1);
	}
}
