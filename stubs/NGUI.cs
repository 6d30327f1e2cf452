// A small working replacement for the four NGUI widgets that the game's scripts use. It is not
// NGUI: a widget is a size and a colour, a slider a value that reports the end of a drag, and a
// grid lays its active children out in one row.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UISlider : MonoBehaviour
{
	public float value = 1;
	/// <summary>
	/// Called when a drag on the slider ends.
	/// </summary>
	public System.Action onDragFinished;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200;
	public float cellHeight = 200;
	public bool repositionNow;

	/// <summary>
	/// Puts the active children in one row, a cell each.
	/// </summary>
	public void Reposition()
	{
		repositionNow = false;
		int cell = 0;
		foreach(Transform child in transform)
		{
			if(child.gameObject.activeSelf)
				child.localPosition = new Vector3(cellWidth * cell++, 0, 0);
		}
	}
}
