/*
 * Creates popups from prefabs matched by PopUpType, queues them and shows them one at a time on a
 * coroutine. Each add method parents the new instance to the first Canvas found, appends it to
 * popUpsToDisplay and fills in its text. displayPopUps starts the queue unless it is already
 * running or in demo mode. displaySinglePopUpNow shows one popup at once, outside the queue. Waits
 * that a click can cut short share the waitSystem field, which notifyPopUpFinished sets to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PopUpManager : MonoBehaviour {

	public PopUp[] popUpPrefabs;

    private AudioSource audiosource;
	private bool displayingPopUps;
	private float waitSystem;
	private List<PopUp> popUpsToDisplay = new List<PopUp> ();

	void Awake () {
		audiosource = GetComponent<AudioSource> ();
	}

	public void addPopUpNeuerBuchstabe (string buchstabe) {
		NeuerBuchstabe neuerBuchstabe = (NeuerBuchstabe)addPopUp (PopUp.PopUpType.NeuerBuchstabe);
		// Unity's null check skips the text when no prefab matched.
		if (neuerBuchstabe) {
			neuerBuchstabe.SetBuchstabe (buchstabe);
		}
	}

	public void addPopUpNeuesSpiel (string spiel) {
		NeuesSpiel neuesSpiel = (NeuesSpiel)addPopUp (PopUp.PopUpType.NeuesSpiel);
		if (neuesSpiel) {
			neuesSpiel.setText (spiel);
		}
	}

	public void addPopUpNeuesKapitel (string kapitel) {
		// The NeuesKapitel prefab is cast to NeuesSpiel, so it must carry a NeuesSpiel component
		// or the cast throws.
		NeuesSpiel neuesKapitel = (NeuesSpiel)addPopUp (PopUp.PopUpType.NeuesKapitel);
		if (neuesKapitel) {
			neuesKapitel.setText (kapitel);
		}
	}

	public void addPopUpBedingung (string bedingungText) {
		Bedingung bedingung = (Bedingung)addPopUp (PopUp.PopUpType.Bedingung);
		if (bedingung) {
			bedingung.SetBedingung(bedingungText);
		}
	}

	public PopUp addPopUp (PopUp.PopUpType type) {
		PopUp popUpInstance = createPopUp(type);
		if (popUpInstance != null) {
			popUpsToDisplay.Add (popUpInstance);
		}
		return popUpInstance;
	}

	public PopUp createPopUp (PopUp.PopUpType type) {
        foreach (PopUp p in popUpPrefabs) {
			if (p.popUpType == type) {
				PopUp popUp = Instantiate(p.gameObject).GetComponent<PopUp>();
				// With worldPositionStays false the prefab keeps its local layout inside the
				// Canvas.
				popUp.transform.SetParent (FindObjectOfType<Canvas> ().transform, false);
				return popUp;
			}
		}
        
		// Callers get null and skip filling in text.
		Debug.LogError ("The PopUp " + type.ToString () + " is not in the List of PopUps");
		return null;
	}

	public void displayPopUps () {
		// The flag keeps a second queue coroutine from starting while one runs.
		if (!displayingPopUps && !SingletonSaver<GlobaleEinstellungen>.Instance.isDemo) {
			displayingPopUps = true;
			StartCoroutine (displayPopUpsCoroutine ());
		}
	}

	public void displaySinglePopUpNow (PopUp popUp) {
		StartCoroutine (displaySinglePopUpCoroutine (popUp));
	}

	IEnumerator displaySinglePopUpCoroutine (PopUp popUp) {
		popUp.startScaleUp (this);
		yield return new WaitForSeconds (0.5f);
		popUp.playSound (audiosource);

		if (popUp.popUpType == PopUp.PopUpType.NeuerBuchstabe) {
			yield return WaitForSecondsOrClick (2f);
			((NeuerBuchstabe)popUp).PlayBuchstabe ();
			yield return WaitForSecondsOrClick (2f);
		} else {
			yield return WaitForSecondsOrClick (4f);
		}

		popUp.startScaleDown ();
	}

	IEnumerator displayPopUpsCoroutine () {
		// Timeline: a 1 s delay, then for each popup 0.5 s of growth, its sound, 4 s (or 2 s, the
		// letter, 2 s), the shrink and 0.5 s more. A single NeuesSpiel lasts about 6 s unless
		// clicked.
		yield return new WaitForSeconds (1f);

		while (popUpsToDisplay.Count > 0) {
			popUpsToDisplay[0].startScaleUp(this);
			yield return new WaitForSeconds (0.5f);
			popUpsToDisplay[0].playSound (audiosource);

			if (popUpsToDisplay [0].popUpType == PopUp.PopUpType.NeuerBuchstabe) {
				yield return WaitForSecondsOrClick (2f);
				((NeuerBuchstabe)popUpsToDisplay [0]).PlayBuchstabe ();
				yield return WaitForSecondsOrClick (2f);
			} else {
				yield return WaitForSecondsOrClick (4f);
			}
			popUpsToDisplay[0].startScaleDown();
			yield return new WaitForSeconds (0.5f);
			// Count is checked on every loop, so popups added during display are shown too.
			popUpsToDisplay.RemoveAt (0);
		}
		displayingPopUps = false;
	}

	public void notifyPopUpFinished () {
		waitSystem = 0;
	}

	/// <summary>
	/// Counts down by deltaTime, and a click setting waitSystem to 0 ends the wait on the next
	/// frame. Because the field is shared, a click ends whichever wait is running.
	/// </summary>
	IEnumerator WaitForSecondsOrClick (float seconds) {
		waitSystem = seconds;
		while (waitSystem>0) {
			waitSystem -= Time.deltaTime;
			yield return null;
		}
	}
		
}
