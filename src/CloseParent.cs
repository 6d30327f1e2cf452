/*
 * Hides this object's parent, with all its children, whenever OnClick is called.
 */
using UnityEngine;

public class CloseParent : MonoBehaviour {

	void OnClick  () {
		transform.parent.gameObject.SetActive(false);
	}
}
