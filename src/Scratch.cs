/*
 * Spins the disc this script sits on and plays scratch sounds from it. With exactly one touch on
 * an object tagged Disc, dragging sets the spin direction and speed and holding still stops the
 * disc. Lifting the finger returns the disc to its default spin. ScratchSound plays GameDJ's
 * scratch clips through AudioPlayer, rate-limited by delay.
 */
using UnityEngine;

public class Scratch : MonoBehaviour
{
	public float 		speed;
	public float 		moveSpeed;
	float 		delay;
	float 		spd;
	
	public int  		sign;
	int  		lastSign;
	int  		lastLastSign;
	public bool  		isMoving;
	public Touch  		signTouch;
	
	string				direction;
	string				lastDirection;
	
	bool				canChange;

	GameDJ			GS;
	AudioPlayer		AS;

	void Start ()
	{
		GS = GameDJ.Instance;
		AS = AudioPlayer.Instance;
		AS.oneShotSoundsSource.ignoreListenerPause = true;

		moveSpeed = 1;
		sign = 1;
		lastSign = 1;
	}

	void Update ()
	{
		if(delay > 0)
		{
			delay -= Time.deltaTime;
		}

		MovingDisc();
		ScratchSound();
	}

	public void ScratchSound()
	{
		if(isMoving && delay <= 0)
		{
			// Trace: when dragging right from the start, lastLastSign is 0, so the first pass only
			// sets it to 1 and waits 1 s. After that, each pass plays clip 0 every 0.3 s.
			// Reversing plays clip 2 at once.
			if(sign == 1)
			{
				if(lastSign != sign)
				{
					lastSign = sign;
					// right scratch
					AS.PlaySound(GS.scratchSounds[0]);
					delay = 0.3f;
				}
				else if(lastLastSign == lastSign && sign == lastSign)
				{
					// right scratch
					AS.PlaySound(GS.scratchSounds[0]);
					delay = 0.3f;
				}
				else if(lastSign == sign)
				{
					lastLastSign = sign;
					delay = 1f;
				}
			}
			else if(sign == -1)
			{
				if(lastSign != sign)
				{
					lastSign = sign;
					// left scratch
					AS.PlaySound(GS.scratchSounds[2]);
					delay = 0.3f;
				}
				else if(lastLastSign == lastSign && sign == lastSign)
				{
					// left scratch
					AS.PlaySound(GS.scratchSounds[2]);
					delay = 0.3f;
				}
				else if(lastSign == sign)
				{
					lastLastSign = sign;
					delay = 0.3f;
				}
			}
		}
	}
	
	void MovingDisc()
	{
		foreach(Touch touch in Input.touches)
		{
			if(Input.touches.Length == 1)
			{
				Ray ray = Camera.main.ScreenPointToRay(touch.position);
				RaycastHit hit;
				// A touch that hits nothing leaves canChange as it was.
				if(Physics.Raycast(ray, out hit, 100f))
				{
					if(hit.collider.gameObject.tag == "Disc")
					{
						canChange = true;
					}
					else
					{
						canChange = false;
					}
				}
				
				if (touch.phase == TouchPhase.Began)
				{
					// Nothing actually
				}
				else if (touch.phase == TouchPhase.Moved)
				{
					if(canChange)
					{
						isMoving = true;
						
						// CalculateSign reads signTouch, so it is set to this touch first.
						signTouch = touch;
						CalculateSign();
						
						float dist = touch.deltaPosition.magnitude;	// distance
						spd = dist / Time.deltaTime;
						
						// Speed is pixels per second scaled by 0.005. For example, 20 px in 0.02 s
						// gives 1000 px/s and a moveSpeed of 5.
						moveSpeed = spd * 0.005f;
					}
				}
				else if (touch.phase == TouchPhase.Stationary)
				{
					if(canChange)
					{
						isMoving = false;
						sign = 0;
						moveSpeed = 0;
					}
					else
					{
						isMoving = false;
						moveSpeed = 1;
						sign = 1;
					}
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					isMoving = false;
					moveSpeed = 1;
					sign = 1;
					canChange = false;
				}
			}
		}
		
		float spinner = -sign * speed * moveSpeed * Time.deltaTime;
		
		// Rotate disc
		this.transform.RotateAround(Vector3.forward, 2 * spinner);
	}
	
	private void CalculateSign()
	{
		// position.y >= moveYPoint holds when the vertical delta is zero or negative. The sign
		// mapping flips between the screen halves, so one circular motion keeps the same sign on
		// both sides.
		float moveYPoint = (signTouch.position.y + signTouch.deltaPosition.y);
		
		if(signTouch.position.x - Screen.width / 2 > 0)
		{
			if(signTouch.position.y >= moveYPoint)
				sign = 1;
			else
				sign = -1;
		}
		else
		{
			if(signTouch.position.y >= moveYPoint)
				sign = -1;
			else
				sign = 1;
		}
	}
}
