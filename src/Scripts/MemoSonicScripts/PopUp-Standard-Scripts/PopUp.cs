/*
 * Base popup that animates its own scale. startScaleUp grows it from zero to one, and
 * startScaleDown shrinks it to zero and then destroys the GameObject. OnClick asks the
 * PopUpManager passed to startScaleUp to end its current wait.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {

	public enum PopUpType {
		NeuerBuchstabe,
		NeuesSpiel,
		Bedingung,
		NeuesKapitel
	};

	public float scaleSpeed = 2;
	public PopUpType popUpType;

	public AudioClip sound;

	bool scaleUp;
	bool scaleDown;
	PopUpManager pum;

	void Update () {
		if (scaleUp) {
			if (transform.localScale.x < 1) {
				// With scaleSpeed 2 at 60 fps each frame adds about 0.033, so growing takes about
				// half a second. The clamp keeps the scale at exactly 1.
				transform.localScale += Vector3.one * scaleSpeed * Time.deltaTime;
				if (transform.localScale.x >1) {
					transform.localScale = Vector3.one;
				}
			} else {
				scaleUp = false;
			}
		} else if (scaleDown) {
			if (transform.localScale.x > 0) {
				transform.localScale -= Vector3.one * scaleSpeed * Time.deltaTime;
				if (transform.localScale.x < 0) {
					transform.localScale = Vector3.zero;
				}
			} else {
				Destroy (gameObject);
			}
		}
		
	}

	public void startScaleUp (PopUpManager pum) {
		this.pum = pum;
		scaleUp = true;
		transform.localScale = Vector3.zero;
		gameObject.SetActive (true);
	}

	public void startScaleDown () {
		scaleDown = true;
	}

	public void playSound (AudioSource audiosource) {
		if (sound != null) {
			audiosource.clip = sound;
			audiosource.Play ();
		}
	}

	public void OnClick () {
		// pum stays null until startScaleUp runs, and then clicks do nothing.
		if (pum != null) {
			pum.notifyPopUpFinished ();
		}
	}
}
