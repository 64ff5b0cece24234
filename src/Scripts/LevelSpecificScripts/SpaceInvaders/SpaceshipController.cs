/*
 * Moves a ship sideways from keyboard and tilt input, wraps it across the camera's left and right
 * edges, and fires paired shots from a pool of SpaceInvadersWaffe instances built in Awake.
 * Moving, shooting and being hit each require lvlCtrl.state to equal State.running. A hit by a
 * projectile whose isSpaceship flag is false plays the explosion, hides the disableOnHit objects,
 * disables the collider and calls lvlCtrl.fail. reset restores those objects and the collider and
 * sets the audio clip back to piu, which shoot then plays.
 */
using UnityEngine;

public class SpaceshipController : MonoBehaviour {

	public int feuerAnzahl;
	public float speedKeys;
	public float speedTilt;
	public float cooldown;

	private float zeitstempelCooldown;

	public Transform topLeftPortrait;
	public Transform bottomRightPortrait;

	public SpaceInvadersWaffe feuerPrefab;

	public AudioClip boom;
	public AudioClip piu;

	public GameObject[] disableOnHit;

	private SpaceInvadersWaffe[] feuer;
	private int indexFeuer;

	private LevelController_SpaceInvaders lvlCtrl;

	private AudioSource audiosource;
	private Animator anim;
	private Camera cam;

	int idTriggerBoom = Animator.StringToHash ("Trigger_Boom");

	void Awake () {
		cam = FindObjectOfType<Camera> ();
		anim = GetComponentInChildren<Animator> ();
		lvlCtrl = FindObjectOfType<LevelController_SpaceInvaders> ();
		audiosource = GetComponent<AudioSource> ();
		// The pool holds feuerAnzahl projectiles, and shoot walks it as a ring, two entries per
		// shot.
		feuer = new SpaceInvadersWaffe[feuerAnzahl];
		for (int i = 0; i < feuerAnzahl; i++) {
			feuer [i] = Instantiate<SpaceInvadersWaffe> (feuerPrefab, transform.parent);
			// Marks these as the ship's own shots, so OnTriggerEnter2D ignores them.
			feuer [i].isSpaceship = true;
		}
		indexFeuer = 0;
	}

	void Start () {
		zeitstempelCooldown = Time.time;

		// ViewportToWorldPoint(Vector3.zero) is the bottom-left of the view, so the ship starts 40
		// world units above the bottom edge.
		transform.position = new Vector3 (transform.position.x, cam.ViewportToWorldPoint (Vector3.zero).y+40, transform.position.z);
	}

	void Update () {
		if (lvlCtrl.state == State.running) {
			transform.Translate (Input.GetAxis ("Horizontal") * speedKeys * Time.deltaTime, 0, 0); //keyboard
			transform.Translate (Input.acceleration.x * 2 * speedTilt * Time.deltaTime, 0, 0); //tilt

			// Horizontal wrap: passing the left edge moves the ship to the right edge, and the
			// next check does the reverse.
			if (transform.position.x<cam.ViewportToWorldPoint (Vector3.zero).x) {
				transform.position = new Vector3 (cam.ViewportToWorldPoint (Vector3.one).x, transform.position.y, transform.position.z);
			}

			if (transform.position.x>cam.ViewportToWorldPoint (Vector3.one).x) {
				transform.position = new Vector3 (cam.ViewportToWorldPoint (Vector3.zero).x, transform.position.y, transform.position.z);
			}

			if (Input.GetKeyDown(KeyCode.Space)) {
				shoot ();
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (!other.GetComponent<SpaceInvadersWaffe> ().isSpaceship && lvlCtrl.state == State.running) {
			anim.SetTrigger (idTriggerBoom);
			Destroy (other.gameObject);
			foreach (GameObject go in disableOnHit) {
				go.SetActive (false);
			}
			// With the collider off, no further hits register until reset turns it back on.
			GetComponent<CircleCollider2D> ().enabled = false;
			audiosource.clip = boom;
			audiosource.Play ();
			lvlCtrl.fail ();
		}
	}

	public void reset () {
		foreach (GameObject go in disableOnHit) {
			go.SetActive (true);	
		}
		GetComponent<CircleCollider2D> ().enabled = true;
		anim.Play ("Wait");
		audiosource.clip = piu;
	}


	public void shoot () {
		// Strict cooldown check: with cooldown 0.5 and the last shot at t=10, the next shot is
		// allowed only after t=10.5. Start stamps Time.time, so the first shot also waits one
		// cooldown.
		if (lvlCtrl.state == State.running && zeitstempelCooldown+cooldown<Time.time) {
			// Two shots, 9 units left and right of the ship. With feuerAnzahl 4 the indices go 0,1
			// then 2,3 then back to 0,1.
			feuer [indexFeuer].shoot (new Vector3 (transform.position.x-9, transform.position.y, transform.position.z));
			indexFeuer++;
			indexFeuer %= feuer.Length;
			feuer [indexFeuer].shoot (new Vector3 (transform.position.x+9, transform.position.y, transform.position.z));
			indexFeuer++;
			indexFeuer %= feuer.Length;

			// Plays the current clip, which reset sets to piu.
			audiosource.Play ();

			zeitstempelCooldown = Time.time;
		}
	}

}
