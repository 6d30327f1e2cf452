using UnityEngine;

public class GameHero : MonoBehaviour
{
	public static GameHero Instance;

	public int itemIndex;
	public int mode;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Opens the game on that item in that mode.
	/// </summary>
	public void OpenGame(int index, int _mode)
	{
		Time.timeScale = 1;
		itemIndex = index;
		mode = _mode;
	}
}
