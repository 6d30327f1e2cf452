/*
 * Link button that opens a stored address on click, and turns itself off at start when android is
 * false.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {

	public bool android = true;
	public bool IOS = true;
	public bool WP8 = true;
	public string andoidURL;
	public string iosURL;
	public string wp8URL;

	// Use this for initialization
	void Start () {

		if(android==false){
			gameObject.SetActive(false);
		}
	
	}
	
	void OnClick () {

		// Opens andoidURL on every click, whatever platform is running.
		Application.OpenURL(andoidURL);
	
	}
}
