/*
 * Keeps a particle system animating while time is effectively paused by stepping it with real
 * elapsed time.
 */
using UnityEngine;

public class ParticleNoTimeScale : MonoBehaviour {
	private ParticleSystem particle;
	private ParticleSystemRenderer psRenderer;


	void Awake () {
		particle = GetComponent<ParticleSystem>();
		psRenderer = GetComponent<ParticleSystemRenderer>(); 
		psRenderer.sortingOrder = 1;
		

	}
	
	// Update is called once per frame
	void Update () {
		// Below 0.01, normal playback all but stops, so it advances by unscaledDeltaTime,
		// including child systems and without restarting.
		if(Time.timeScale < 0.01f )
			particle.Simulate(Time.unscaledDeltaTime, true, false);
	}
}
