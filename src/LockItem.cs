using UnityEngine;

/// <summary>
/// Says whether its item is unlocked. Nothing in this project unlocks an item.
/// </summary>
public class LockItem : MonoBehaviour
{
	public bool available;
}
