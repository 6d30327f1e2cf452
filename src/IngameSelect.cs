/*
 * Runs the in-game select screen. It shows one item of selectItems at a time, with arrows that
 * wrap around, and switches between the select, game and end containers. It also starts GameHero
 * with the current item index and a mode number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IngameSelect : MonoBehaviour 
{
	public static  IngameSelect Instance;	

	public GameObject	selectContainer;
	public GameObject	gameContainer;
	public GameObject	endContainer;
	
	public GameObject   container0;
	public GameObject   container1;

	public int itemIndex;
	public GameObject[] selectItems;
	int			maxIndex;
	int			prevIndex;

	public int mode;

	void Awake()
	{
		Instance = this;

		// selectItems must hold at least one item, because index 0 is shown here.
		maxIndex = selectItems.Length-1;
		selectItems[0].SetActive(true);
		container0.SetActive (true);
		container1.SetActive (false);
	}

	void Start()	
	{
		itemIndex = 0;
		// The game loads right away with item 0 and mode 4, before any selection is made.
		mode = 4;
		LoadGame();
	}

	public void SwitchLeft()
	{
		prevIndex = itemIndex;
		
		// Wraps to the last item. For example, with three items, going left from 0 shows item 2.
		if(itemIndex == 0)
			itemIndex = maxIndex;
		else
			itemIndex--;
		
		selectItems[prevIndex].SetActive(false);
		selectItems[itemIndex].SetActive(true);
	}
	
	public void SwitchRight()
	{
		prevIndex = itemIndex;
		
		if(itemIndex == maxIndex)
			itemIndex = 0;
		else
			itemIndex++;
		
		selectItems[prevIndex].SetActive(false);
		selectItems[itemIndex].SetActive(true);
	}

	public void ShowSelect()
	{
		selectContainer.SetActive(true);
		gameContainer.SetActive(false);
		endContainer.SetActive(false);
	}

	public void ShowGame()
	{
		selectContainer.SetActive(false);
		gameContainer.SetActive(true);
		endContainer.SetActive(false);
	}

	public void ShowEnd()
	{
		selectContainer.SetActive(false);
		gameContainer.SetActive(false);
		endContainer.SetActive(true);
	}
	
	public void LoadGame()
	{
		GameHero.Instance.OpenGame(itemIndex,mode);
		ShowGame();
	}
 
	public void Next()
	{
		container0.SetActive (false);
		container1.SetActive (true);
	}

	public void SetMode(int _mode)
	{
		mode = _mode;
		LoadGame();
	}

	public void SetMode1()
	{
		SetMode(1);
	}
	public void SetMode2()
	{
		SetMode(2);
	}
	public void SetMode3()
	{
		SetMode(3);
	}
	public void SetMode4()
	{
		SetMode(4);
	}

	public void BtnBack()
	{
		// Back first returns from the second container to the first; only from the first does it
		// leave for the menu scene.
		if (!container0.activeSelf) {
			container0.SetActive (true);
			container1.SetActive (false);
		} else {
			SceneManager.LoadScene("menu");
		}
	}


}
