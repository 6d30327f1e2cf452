/*
 * A dubstep pad with the same press handling as the drum pad, taking its clip from GameDubsteb2 by
 * button kind and value. A toggled loop first has GameDubsteb2 stop every looping button before it
 * starts its own. When a renderer is present, highlighting swaps its material. Otherwise it swaps
 * the sprite when activeSprite is set, or tints the sprite when it is not.
 */
using UnityEngine;

public class SoundButtonDubstep : MonoBehaviour 
{
	public ButtonType 				type;
	public ButtonValue 				value;

	public AudioClip 				currentClip;
	public bool						playLoopFlag;

	public Material					defaultMaterial;
	public Material					activeMaterial;

	public bool 					activeButton;

	public Sprite					defaultSprite;
	public Sprite					activeSprite;
	
	AudioClip[] 					soundsList;
	
	Color							startColor;
	UI2DSprite						curSprite;

	string							loopPostfix;

	GameDubsteb2 					SG;
	AudioPlayer 					aScript;

	bool 							clicked;
	
	void Start()
	{
		SG = GameDubsteb2.Instance;
		aScript = AudioPlayer.Instance;

		soundsList = SG.GetSoundsByType(type);

		// The value's int is an index into the kind's array. For example, Strings is 12, so a
		// LoopToggle Strings button plays loopSounds[12].
		currentClip = soundsList[(int)value];

		curSprite = GetComponent<UI2DSprite>();

		if(GetComponent<Renderer>())
		{
			if(!defaultMaterial)
				defaultMaterial = GetComponent<Renderer>().material;
		}
		else if(curSprite)
		{
			// With an activeSprite set, the button starts on defaultSprite and startColor is never
			// read.
			if(activeSprite)
			{
				curSprite.sprite2D = defaultSprite;
			}
			else
			{
				startColor = curSprite.color;
			}
		}

		loopPostfix = type.ToString()+"_"+((int)value).ToString();
	}

	void Update ()
	{
	}

	public void OnPress(bool isPress)
	{
		// A held press acts only once; clicked clears only on release.
		if (!clicked && isPress)
		{
			clicked = true;
			if(type == ButtonType.Short || type == ButtonType.Long)
			{
				aScript.PlaySound(currentClip);
			}
			else if(type == ButtonType.LoopToggle)
			{
				// Ends every looping button, held ones included, and clears their highlights, so
				// only the loop started below is left playing.
				SG.StopAllSounds();
				
				if(!playLoopFlag)
				{
					aScript.PlayLoopSound(currentClip,0,loopPostfix);
					playLoopFlag = true;
				
					if(GetComponent<Renderer>())
					{
						GetComponent<Renderer>().material = activeMaterial;
					}
					else if(curSprite)
					{
						if(activeSprite)
						{
							curSprite.sprite2D = activeSprite;
						}
						else
						{
							curSprite.color = Color.white;
						}
					}
				}
				else if(playLoopFlag)
				{
					aScript.StopLoopSound(loopPostfix);
					playLoopFlag = false;
					
					if(GetComponent<Renderer>())
					{
						GetComponent<Renderer>().material = defaultMaterial;
					}
					else if(curSprite)
					{
						if(activeSprite)
						{
							curSprite.sprite2D = defaultSprite;
						}
						else
						{
							curSprite.color = startColor;
						}
					}
				}
			}
		}
		else if (clicked && !isPress) 
		{
			clicked = false;
		}
		
		// LoopHold sits outside the clicked guard, so its loop simply follows the press state.
		if(type == ButtonType.LoopHold)
		{
			if(isPress && !playLoopFlag)
			{
				aScript.PlayLoopSound(currentClip,0,loopPostfix);
				playLoopFlag = true;
			}
			else if(!isPress && playLoopFlag)
			{
				aScript.StopLoopSound(loopPostfix);
				playLoopFlag = false;
			}
		}
		
		if(type != ButtonType.LoopToggle)
		{
			if(isPress && !activeButton)	
			{
				activeButton = true;
				if(GetComponent<Renderer>())
				{
					GetComponent<Renderer>().material = activeMaterial;
				}
				else if(curSprite)
				{
					if(activeSprite)
					{
						curSprite.sprite2D = activeSprite;
					}
					else
					{
						curSprite.color = Color.white;
					}
				}
			}
			else if(!isPress && activeButton)
			{
				activeButton = false;
				if(GetComponent<Renderer>())
				{
					GetComponent<Renderer>().material = defaultMaterial;
				}
				else if(curSprite)
				{
					if(activeSprite)
					{
						curSprite.sprite2D = defaultSprite;
					}
					else
					{
						curSprite.color = startColor;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Called by GameDubsteb2.StopAllSounds; returns the sprite to its default look when there is
	/// one.
	/// </summary>
	public void StopLoopSound()
	{
		if(playLoopFlag)
		{
			aScript.StopLoopSound(loopPostfix);
			playLoopFlag = false;
			
			if(curSprite)
			{
				if(activeSprite)
				{
					curSprite.sprite2D = defaultSprite;
				}
				else
				{
					curSprite.color = startColor;
				}
			}
		}
	}
}
