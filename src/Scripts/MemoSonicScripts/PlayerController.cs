/*
 * Pushes the player's Rigidbody2D with forces from the keyboard axes, four holdable buttons and a
 * joystick, summed each frame while interactable. Trigger enter and exit keep a list of
 * overlapping ActionItemController instances and show or hide their descriptions. Space calls
 * onAction on every item in that list. On disable and on quit the position goes to
 * GameManager.Instance.lastKnownPosition, and quitting also saves GlobaleStates.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerController : MonoBehaviour {

	public int speed;

	public ButtonHoldable buttonUp;
	public ButtonHoldable buttonDown;
	public ButtonHoldable buttonLeft;
	public ButtonHoldable buttonRight;
	public Joystick joystick;

	Rigidbody2D rigidBody;

	bool interactable;

	/// <summary>
	/// Enter adds an item and exit removes one occurrence, so the list mirrors the current
	/// overlaps.
	/// </summary>
	List<ActionItemController> currentActionItems = new List<ActionItemController> ();

	void OnEnable () {
		rigidBody = GetComponent<Rigidbody2D> ();
	}

	void Start () {
	
		interactable = true;
	}

	void OnDisable () {
		GameManager.Instance.lastKnownPosition = transform.position;
	}

	void OnApplicationQuit () {
		GameManager.Instance.lastKnownPosition = transform.position;
		SingletonSaver<GlobaleStates>.Instance.save ();
	}

	void Update () {
		if (interactable) {
			rigidBody.AddForce (new Vector2 (Input.GetAxis ("Horizontal") * speed * Time.deltaTime, Input.GetAxis ("Vertical") * speed * Time.deltaTime));
			// Opposite buttons cancel: holding left and right together gives zero force on x.
			rigidBody.AddForce(new Vector2(
				(buttonRight.buttonPressed ? speed*Time.deltaTime:0) + (buttonLeft.buttonPressed ? -1*speed*Time.deltaTime:0),
				(buttonUp.buttonPressed ? speed*Time.deltaTime:0) + (buttonDown.buttonPressed ? -1*speed*Time.deltaTime:0)));
			rigidBody.AddForce (joystick.getInput () * speed * Time.deltaTime);

			if (Input.GetKeyDown (KeyCode.Space)) {
				foreach (ActionItemController aic in currentActionItems) {
					aic.onAction ();
				}
			}

		}
	}


	void OnTriggerEnter2D (Collider2D other) {
		ActionItemController aic = other.GetComponent<ActionItemController> ();
		if (aic != null) {
			aic.onEnter ();
			currentActionItems.Add (aic);
		}
	}

	void OnTriggerExit2D (Collider2D other) {
		ActionItemController aic = other.GetComponent<ActionItemController> ();
		if (aic != null) {
			aic.onExit ();
			currentActionItems.Remove (aic);
		}
	}

	/// <summary>
	/// Passing false stops all movement and Space actions until it is allowed again.
	/// </summary>
	public void allowInteraction (bool allow) {
		interactable = allow;
	}

}
