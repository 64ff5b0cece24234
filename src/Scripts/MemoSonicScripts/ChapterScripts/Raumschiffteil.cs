/*
 * Plays one spaceship part's activation effects: particles, an optional sound and, when
 * scaleOnEnable is set, a coroutine that grows the part from zero back to the x scale recorded in
 * Awake.
 */
using UnityEngine;
using System.Collections;

public class Raumschiffteil : MonoBehaviour {

	ParticleSystem particles;
	AudioSource audiosource;

	float origScale;

	public bool scaleOnEnable;
	public float scaleSpeed;

	void Awake () {
		particles = GetComponentInChildren<ParticleSystem> ();
		audiosource = GetComponent<AudioSource> ();
		origScale = transform.localScale.x;
	}

	public void activate () {
		particles.Play ();
		if (scaleOnEnable) {
			transform.localScale = Vector3.zero;
			StartCoroutine (scaleUp());
		}
		if (audiosource != null) {
			audiosource.Play ();
		}
	}

	IEnumerator scaleUp () {
		// Grows uniformly by scaleSpeed per second, then snaps to origScale. Only x is recorded,
		// so a non-uniform starting scale ends uniform.
		while (transform.localScale.x < origScale) {
			transform.localScale += Vector3.one * scaleSpeed * Time.deltaTime;
			yield return null;
		}
		transform.localScale = Vector3.one * origScale;
	}
}
