/*
 * A drum pad that reacts to press and release events with a one-shot, a held loop or a toggled
 * loop, according to its type, playing through AudioPlayer. Its clip is picked from GameDrumKit's
 * list by the numeric value of its ButtonValue. It shows activity by swapping its renderer's
 * material or, when it has no renderer, by tinting its sprite.
 */
using UnityEngine;

public class SoundButtonDrumKit : MonoBehaviour 
{
	public ButtonType 				type;
	public ButtonValue 				value;
	
	public AudioClip 				currentClip;
	public bool						playLoopFlag;
	
	public Material					defaultMaterial;
	public Material					activeMaterial;

	public bool 					activeButton;
	
	AudioClip[] 					soundsList;
	
	Color							startColor;
	UI2DSprite						curSprite;
	
	string							loopPostfix;
	
	GameDrumKit 					gm;
	AudioPlayer 					aScript;

	bool 							clicked;
	
	void Start()
	{
		gm = GameDrumKit.Instance;
		aScript = AudioPlayer.Instance;
		
		soundsList = gm.GetSoundsByType(type);
		
		// For example, the value Fills is 5, so the clip is drumSounds[5]; the array needs more
		// entries than the largest value used.
		currentClip = soundsList[(int)value];
		
		curSprite = GetComponent<UI2DSprite>();
		
		if(GetComponent<Renderer>())
		{
			if(!defaultMaterial)
				defaultMaterial = GetComponent<Renderer>().material;
		}
		else if(curSprite)
		{
			startColor = curSprite.color;
		}

		// For example, LoopToggle with value 5 gives LoopToggle_5, the key of this button's child
		// loop in AudioPlayer.
		loopPostfix = type.ToString()+"_"+((int)value).ToString();
	}
	
	void Update ()
	{
	}

	public void OnPress(bool isPress)
	{
		// clicked makes a held press count only once; it clears only on release.
		if (!clicked && isPress)
		{
			clicked = true;
			if(type == ButtonType.Short || type == ButtonType.Long)
			{
				aScript.PlaySound(currentClip);
			}
			else if(type == ButtonType.LoopToggle)
			{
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
						curSprite.color = Color.white;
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
						curSprite.color = startColor;
					}
				}
			}
		}
		else if (clicked && !isPress) 
		{
			clicked = false;
		}

		// LoopHold runs outside the clicked guard, so its loop follows the press state directly.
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
		
		// For non-toggle kinds the highlight follows the finger; toggles keep their highlight
		// until they are toggled off.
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
					curSprite.color = Color.white;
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
					curSprite.color = startColor;
				}
			}
		}
	}

	public void StopLoopSound()
	{
		if(playLoopFlag)
		{
			aScript.StopLoopSound(loopPostfix);
			playLoopFlag = false;
			
			if(curSprite)
			{
				curSprite.color = startColor;
			}
		}
	}
}
