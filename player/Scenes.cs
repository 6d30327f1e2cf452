// The player's scene loader: builds the objects that each Unity scene would hold. Sprites and
// materials are plain named objects; every clip comes from Resources/Sounds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// World.Load runs each builder with Awake held back, so every field set here is in place before
/// any behaviour's Awake runs.
/// </summary>
public static class Scenes
{
	public static readonly Dictionary<string, Action> all = new Dictionary<string, Action>
	{
		{ "dj", DJ },
		{ "drumkit", DrumKit },
		{ "dubstep", Dubstep },
		{ "select", Select },
	};

	/// <summary>
	/// Pads start grey rather than UIWidget's default white, so a press that turns a pad white can
	/// be seen.
	/// </summary>
	static readonly Color padColor = new Color(0.5f, 0.5f, 0.5f);

	/// <summary>
	/// The new object starts as a root; setting parent moves it under that transform, and SetActive
	/// wakes nothing while a scene is loading.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject();
		go.name = name;
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// AddComponent first adds the types named by RequireComponent on T; MakeAudioPlayer expects
	/// GetComponent to find an AudioSource right after Add of the player.
	/// </summary>
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new()
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Loaded once, when Scenes is first used, and shared by every scene; Cast throws if a resource
	/// is not an AudioClip.
	/// </summary>
	static readonly AudioClip[] sounds = Resources.LoadAll("Sounds").Cast<AudioClip>().ToArray();

	static AudioClip[] Clips(params string[] names)
	{
		// Clips come back in the order named; a name with no clip makes First throw
		// InvalidOperationException during the scene build.
		return names.Select(name => sounds.First(clip => clip.name == name)).ToArray();
	}

	static Sprite Art(string name)
	{
		// A sprite here carries only a name, which Look prints and the tests compare.
		return new Sprite { name = name };
	}

	static void MakeAudioPlayer()
	{
		AudioPlayer player = Add<AudioPlayer>("AudioPlayer");
		// The first source is the one that came with the player, the second is added beside it;
		// sources holds both, one-shot first.
		player.oneShotSoundsSource = player.GetComponent<AudioSource>();
		player.loopSoundSource = player.gameObject.AddComponent<AudioSource>();
		player.sources = new[] { player.oneShotSoundsSource, player.loopSoundSource };
	}

	static void DJ()
	{
		MakeAudioPlayer();
		Add<Camera>("Main Camera").gameObject.tag = "MainCamera";
		GameDJ dj = Add<GameDJ>("GameDJ");
		dj.trackSounds = Clips("track0", "track1", "track2");
		dj.beatSounds = Clips("beat0", "beat1");
		dj.scratchSounds = Clips("scratch0", "scratch1", "scratch2");
		dj.gameContainer = Make("Game", dj.transform);
		Transform game = dj.gameContainer.transform;
		dj.Gb = Add<UI2DSprite>("Background", game);
		dj.GBsprites = new[] { Art("background0"), Art("background1") };

		// SongContainer starts inactive, so the disc under it neither updates nor is found by name
		// until something activates it.
		dj.songContainer = Make("SongContainer", game, false);
		dj.discs = new[] { Art("disc0"), Art("disc1"), Art("disc2") };
		dj.currentDisc = Add<UI2DSprite>("Disc", dj.songContainer.transform);
		dj.currentDisc.width = dj.currentDisc.height = 600;
		dj.currentDisc.gameObject.tag = "Disc";
		dj.currentDisc.gameObject.AddComponent<Scratch>().speed = 1;
		// The box spans 600 by 600 around the screen centre, matching the disc's width and height;
		// the centre uses integer halves of the screen size.
		Collider disc = dj.currentDisc.gameObject.AddComponent<Collider>();
		disc.min = new Vector2(Screen.width / 2 - 300, Screen.height / 2 - 300);
		disc.max = new Vector2(Screen.width / 2 + 300, Screen.height / 2 + 300);

		// Beat i gets song index i and starts showing beatOff.
		dj.beatScripts = new SelectBeats[2];
		for(int i = 0; i < dj.beatScripts.Length; i++)
		{
			SelectBeats beat = Add<SelectBeats>("Beat" + i, game);
			beat.songIndex = i;
			beat.beatOn = Art("beatOn");
			beat.beatOff = Art("beatOff");
			beat.gameObject.AddComponent<UI2DSprite>().sprite2D = beat.beatOff;
			dj.beatScripts[i] = beat;
		}
		dj.songVolumeSlider = Add<UISlider>("SongVolume", game);
		dj.beatsVolumeSlider = Add<UISlider>("BeatsVolume", game);

		dj.playListContainer = Make("PlayList", dj.transform, false);
		dj.songScripts = new SelectSong[3];
		for(int i = 0; i < dj.songScripts.Length; i++)
		{
			// Only Song0 and Song1 start active; Song2 is hidden and gets a LockItem child whose
			// available field starts false.
			SelectSong song = Add<SelectSong>("Song" + i, dj.playListContainer.transform, i < 2);
			song.songIndex = i;
			song.songOn = Art("songOn");
			song.songOff = Art("songOff");
			song.gameObject.AddComponent<UI2DSprite>().sprite2D = song.songOff;
			dj.songScripts[i] = song;
		}
		dj.songScripts[2].havePlaylist = true;
		dj.songScripts[2].lockitem = Add<LockItem>("Lock2", dj.songScripts[2].transform);
		dj.helpContainer = Make("Help", dj.transform, false);
	}

	static void DrumKit()
	{
		MakeAudioPlayer();
		GameDrumKit kit = Add<GameDrumKit>("GameDrumKit");
		kit.drumSounds = Clips("kick", "snare", "hihat", "crash");
		// Pad i gets types[i] and the value i, so Pad2 is the LoopToggle pad and Pad3 the LoopHold
		// pad.
		ButtonType[] types = { ButtonType.Short, ButtonType.Long, ButtonType.LoopToggle, ButtonType.LoopHold };
		kit.soundButtonsAll = new SoundButtonDrumKit[types.Length];
		for(int i = 0; i < types.Length; i++)
		{
			SoundButtonDrumKit pad = Add<SoundButtonDrumKit>("Pad" + i, kit.transform);
			pad.type = types[i];
			pad.value = (ButtonValue)i;
			// The LoopToggle pad has a Renderer with a default material and an active one to swap
			// in; every other pad is a grey UI2DSprite.
			if(pad.type == ButtonType.LoopToggle)
			{
				pad.gameObject.AddComponent<Renderer>().material = new Material { name = "padDefault" };
				pad.activeMaterial = new Material { name = "padActive" };
			}
			else
			{
				pad.gameObject.AddComponent<UI2DSprite>().color = padColor;
			}
			kit.soundButtonsAll[i] = pad;
		}
	}

	static void Dubstep()
	{
		MakeAudioPlayer();
		GameDubsteb2 board = Add<GameDubsteb2>("GameDubsteb2");
		board.oneshotSounds = Clips("dub_shot0", "dub_shot1");
		board.loopSounds = Clips("dub_loop0", "dub_loop1", "dub_loop2");
		board.helpWindow = Make("Help", board.transform, false);
		board.gameWindow = Make("Game", board.transform);
		Transform game = board.gameWindow.transform;
		board.backGrounds = new[] { Make("Background", game) };
		board.grid = Add<UIGrid>("Grid", game);
		board.repoOnFirstFrame = true;
		board.setGrid = Add<UIWidget>("SetGrid", game);
		// SetGrid's 200 by 120 is the width and height the test of the grid expects each pad to
		// take.
		board.setGrid.width = 200;
		board.setGrid.height = 120;

		// Pad0 and Pad1 are one-shots with values 0 and 1, Pad2 a hold with 0, Pad3 and Pad4
		// toggles with 1 and 2; gridButtons, gridButtons2 and gridButtons3 group them the same
		// way.
		ButtonType[] types = { ButtonType.Short, ButtonType.Long, ButtonType.LoopHold, ButtonType.LoopToggle, ButtonType.LoopToggle };
		int[] values = { 0, 1, 0, 1, 2 };
		board.soundButtonsAll = new SoundButtonDubstep[types.Length];
		UI2DSprite[] widgets = new UI2DSprite[types.Length];
		for(int i = 0; i < types.Length; i++)
		{
			SoundButtonDubstep pad = Add<SoundButtonDubstep>("Pad" + i, board.grid.transform);
			pad.type = types[i];
			pad.value = (ButtonValue)values[i];
			widgets[i] = pad.gameObject.AddComponent<UI2DSprite>();
			// Only Pad0 has sprites to swap; the others start grey.
			if(i == 0)
			{
				pad.defaultSprite = Art("padDefault");
				pad.activeSprite = Art("padActive");
			}
			else
			{
				widgets[i].color = padColor;
			}
			board.soundButtonsAll[i] = pad;
		}
		board.gridButtons = new UIWidget[] { widgets[0], widgets[1] };
		board.gridButtons2 = new UIWidget[] { widgets[2] };
		board.gridButtons3 = new UIWidget[] { widgets[3], widgets[4] };
	}

	static void Select()
	{
		MakeAudioPlayer();
		Add<GameHero>("GameHero");
		IngameSelect select = Add<IngameSelect>("IngameSelect");
		select.selectContainer = Make("Select", select.transform);
		select.container0 = Make("Container0", select.selectContainer.transform);
		select.selectItems = new GameObject[3];
		for(int i = 0; i < select.selectItems.Length; i++)
			select.selectItems[i] = Make("Item" + i, select.container0.transform, i == 0);
		select.container1 = Make("Container1", select.selectContainer.transform);
		select.gameContainer = Make("Game", select.transform);
		select.endContainer = Make("End", select.transform);

		Transform popup = Make("Popup").transform;
		Add<OpenUrl>("StoreLink", popup).andoidURL = "market://details?id=com.example.musicmaker";
		OpenUrl pcLink = Add<OpenUrl>("PcLink", popup);
		// PcLink has android turned off, and a test expects it hidden once the scene has run its
		// first frame.
		pcLink.android = false;
		pcLink.andoidURL = "https://example.com/musicmaker";
		Add<CloseParent>("Close", popup);

		// The particle system, its renderer and ParticleNoTimeScale share one object.
		ParticleSystem sparkles = Add<ParticleSystem>("Sparkles");
		sparkles.gameObject.AddComponent<ParticleSystemRenderer>();
		sparkles.gameObject.AddComponent<ParticleNoTimeScale>();
	}
}
