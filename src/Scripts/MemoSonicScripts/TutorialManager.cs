/*
 * Plays a sequence of tutorial steps, showing each step's objects with their audio and blinkers,
 * then hiding them when the next step begins. Start hides all step objects and sets the index
 * before the first step. startTutorial with true arms timed advancing, and Update then moves on
 * once the current step's seconds have passed; after the last step, advancing switches itself off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/*
 * applied to: tutorial manager
 * */

public class TutorialManager : MonoBehaviour
{
	public GameObject tutorialButton;
	public TutorialStep[] steps;
	/// <summary>
	/// Time.time of the last step change, which Update compares against.
	/// </summary>
	private float timestampLetzerWechsel;

	/// <summary>
	/// Index of the active step; -1 means no step has started yet.
	/// </summary>
	private int indexStep;
	private bool nextAfterTime;

	// Use this for initialization
	void Start ()
	{
		foreach (TutorialStep step in this.steps)
		{
			foreach (GameObject gameObject in step.gameObjects)
			{
				gameObject.SetActive (false);
			}
		}

		this.indexStep = -1;
		this.nextAfterTime = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (this.nextAfterTime) {
			// The indexStep < 0 test comes first, so steps is never indexed at -1. For example, a
			// change at 12.0 s with sekundenZumNaechsten 5 advances after 17.0 s.
			if (indexStep < 0 || Time.time > this.timestampLetzerWechsel + this.steps[indexStep].sekundenZumNaechsten) {
				this.naechsterStep ();
				this.timestampLetzerWechsel = Time.time;
			}
		}
	}

	public void startTutorial (bool nextAfterTime)
	{
		this.indexStep = -1;
		this.timestampLetzerWechsel = -100;

		if (this.tutorialButton != null) {
			this.tutorialButton.SetActive (false);
		}
		this.nextAfterTime = nextAfterTime;
	}

	private void naechsterStep ()
	{
		if (indexStep >= 0)
		{
			// stop current part
			this.steps [indexStep].stopTut ();
		}

		indexStep++;
		if (indexStep < this.steps.Length)
		{
			// start current part
			this.steps [indexStep].startTut ();
		}
		// Past the final step, the last step has already been stopped, so timed advancing ends and
		// Update no longer calls this.
		if (indexStep >= this.steps.Length)
		{
			this.nextAfterTime = false;
		}
	}

	[System.Serializable]
	public class TutorialStep
	{
		public GameObject[] gameObjects;
		public Blinker[] blinkers;
		/// <summary>
		/// Whole seconds the step stays active before Update advances.
		/// </summary>
		public int sekundenZumNaechsten;

		public void startTut ()
		{
			foreach (GameObject gameObject in this.gameObjects)
			{
				gameObject.SetActive (true);
				// An AudioSource on a shown object is played here and stopped again in stopTut.
				if (gameObject.GetComponent<AudioSource> () != null) {
					gameObject.GetComponent<AudioSource> ().Play ();
				}
			}

			foreach (Blinker curBlinker in this.blinkers)
			{
				curBlinker.startBlink ();
			}
		}

		public void stopTut()
		{
			foreach (GameObject gameObject in this.gameObjects)
			{
				gameObject.SetActive (false);
				if (gameObject.GetComponent<AudioSource> () != null) {
					gameObject.GetComponent<AudioSource> ().Stop ();
				}
			}

			foreach (Blinker curBlinker in this.blinkers)
			{
				curBlinker.stopBlink (true);
			}
		}
	}
}
