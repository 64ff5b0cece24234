/*
 * Plays the particle effect and sound on waffenfeuer, but only while waffenfeuer is active in the
 * hierarchy. Both components are fetched once in Awake.
 */
using UnityEngine;

public class Raumschiffwaffe : MonoBehaviour {

	public GameObject waffenfeuer;
	ParticleSystem particles;
	AudioSource audiosource;

	void Awake () {
		particles = waffenfeuer.GetComponent<ParticleSystem> ();
		audiosource = waffenfeuer.GetComponent<AudioSource> ();
	}

	public void shoot () {
		if (waffenfeuer.activeInHierarchy) {
			particles.Play ();
			audiosource.Play ();
		}
	}

}
