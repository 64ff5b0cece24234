/*
 * Shows spaceship parts and a fuel bar from progress counters in the GlobaleStates singleton.
 * fortschrittRaumschiffAngezeigt counts parts already shown and fortschrittRaumschiff counts parts
 * earned. teileAnzeigen shows the already-shown parts at once and brings in the rest one by one
 * through naechstesTeil, with effects. Fuel works the same way: updateFuelBar starts the bar at
 * fortschrittTreibstoffAngezeigt, and Update fills it toward fortschrittTreibstoff and then
 * records that value as shown.
 */
using UnityEngine;

public class Raumschiff : MonoBehaviour {

	public GameObject[] raumschiffteile;
	public GameObject shootButton;
	public GameObject waffe;

	public UnityEngine.UI.Image fuelBar;

	public bool finished;

	bool updatingFuel;
	float fuelUpdatingIncrements;

	AudioSource audiosource;

	void Awake () {
		audiosource = GetComponent<AudioSource> ();
	}

	void Start () {
		teileAnzeigen ();
		updateFuelBar ();
	}

	void Update () {
		if (updatingFuel) {
			if (fuelBar.fillAmount < SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoff / (float)GlobaleStates.VOLLER_TREIBSTOFF) {
				// The rate is the whole gap per second, so the fill takes about one second.
				// Example: shown 2, earned 5, full 10 starts at 0.2 and rises 0.3 per second to
				// 0.5.
				fuelBar.fillAmount += fuelUpdatingIncrements * Time.deltaTime;
			} else {
				// Saving the shown value stops the next Start from animating again. Snapping the
				// fill removes the last frame's overshoot.
				SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoffAngezeigt = SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoff;
				fuelBar.fillAmount = SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoff / (float)GlobaleStates.VOLLER_TREIBSTOFF;
				updatingFuel = false;
			}
		}
	}

	public void naechstesTeil () {
		// Activates only the first inactive part whose predecessor is active, so parts appear in
		// order, one per call. If every part is already active, only the fuel bar is refreshed.
		for (int i = 0; i < raumschiffteile.Length; i++) {
			if (!raumschiffteile [i].activeInHierarchy) {
				if (i==0 || raumschiffteile[i-1].activeInHierarchy) {
					if (audiosource != null) {
						audiosource.Play ();
					}
					raumschiffteile [i].SetActive (true);
					raumschiffteile [i].GetComponent<Raumschiffteil> ().activate ();
					if (raumschiffteile [i] == waffe) {
						shootButton.SetActive (true);
					}
					// Each activation raises the shown counter by one. The loop in teileAnzeigen
					// therefore runs fortschrittRaumschiff minus the starting shown count times.
					SingletonSaver<GlobaleStates>.Instance.fortschrittRaumschiffAngezeigt += 1;
					if (i == raumschiffteile.Length - 1) {
						finished = true;
					}
					break;
				}
			}
		}
		// Runs after every part, so the bar resets to the shown fuel and restarts its fill if more
		// fuel is earned.
		updateFuelBar ();
	}


	public void resetTeile () {
		SingletonSaver<GlobaleStates>.Instance.raumschiffZuruecksetzen ();
		alleTeileAusblenden ();
		updateFuelBar ();
    }

    public void alleTeileAusblenden () {
		for (int i = 0; i < raumschiffteile.Length; i++) {
			raumschiffteile [i].SetActive (false);
		}
		shootButton.SetActive (false);
    }


    public void teileAnzeigen () {
		alleTeileAusblenden ();

		for (int i = 0; i < SingletonSaver<GlobaleStates>.Instance.fortschrittRaumschiffAngezeigt; i++) {
			// The shown counter can exceed the number of parts, and extra counts are ignored.
			if (i<raumschiffteile.Length) {
				raumschiffteile [i].SetActive (true);
				if (raumschiffteile [i] == waffe) {
					shootButton.SetActive (true);
				}
			}
		}
		for (int i = SingletonSaver<GlobaleStates>.Instance.fortschrittRaumschiffAngezeigt; i < SingletonSaver<GlobaleStates>.Instance.fortschrittRaumschiff; i++) {
			naechstesTeil ();
		}
    }

	void updateFuelBar () {
		fuelBar.fillAmount = SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoffAngezeigt / (float)GlobaleStates.VOLLER_TREIBSTOFF;

		// The sound plays and the fill starts only when earned fuel exceeds shown fuel.
		if (SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoff > SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoffAngezeigt) {
			fuelBar.GetComponent<AudioSource> ().Play ();
			fuelUpdatingIncrements = (SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoff - SingletonSaver<GlobaleStates>.Instance.fortschrittTreibstoffAngezeigt) / (float)GlobaleStates.VOLLER_TREIBSTOFF;
			updatingFuel = true;
		}
	}

}
