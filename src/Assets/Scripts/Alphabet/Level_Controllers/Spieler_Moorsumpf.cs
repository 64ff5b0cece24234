/*
 * Tracks the player's cell on the swamp grid and turns it into a local position inside the parent
 * RectTransform. It either walks there over several frames with a sound or jumps there at once.
 * Moves that would leave the grid are clamped back and reported as false, which the level
 * controller uses to ignore them. A failure shrinks the figure to zero, and setPosition restores
 * full scale.
 */
using UnityEngine;

public class Spieler_Moorsumpf : MonoBehaviour {

	public float walkSpeed;
	public AudioClip soundYay;
	public AudioClip soundBlubb;
	public AudioClip soundWalk;

	private Vector3 originalPosition;
	private Vector3 walkToPosition;
	private RectTransform sumpf;
	private AudioSource audiosource;

	private int posX;
	private int posY;

	private bool walk = false;
	private bool shrink = false;

	void Start() {
		// The local position at startup counts as cell (0, 0); every cell position is this plus
		// whole cell sizes.
		originalPosition = transform.localPosition;
		sumpf = transform.parent.GetComponent<RectTransform>();
		audiosource = GetComponent<AudioSource>();
		walk = false;
	}

	void Update() {
		if (walk) {
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, walkToPosition, walkSpeed * Time.deltaTime);
			if (Vector3.Distance(transform.localPosition, walkToPosition) < 0.01f) {
				walk = false;
			}
		}
		if (shrink) {
			// Scale falls by one unit per second, so from scale 1 it reaches zero after about one
			// second.
			transform.localScale = transform.localScale - (Vector3.one * Time.deltaTime);
			if (transform.localScale.x < 0) {
				transform.localScale = Vector3.zero;
				shrink = false;
			}
		}
	}

	/// <summary>
	/// Clamps posX and posY into the grid and returns false if any clamp was needed: right() at x =
	/// 9 gives 10, clamped back to 9, returning false. sofort places the figure directly; otherwise
	/// a walk and its sound start only for an allowed move that changes position.
	/// </summary>
	private bool updatePosition(bool sofort) {
		bool bewegungErlaubt = true;
		if (posX < 0) {
			posX = 0;
			bewegungErlaubt = false;
		}
		if (posX >= LevelController_Moorsumpf.WIDTH) {
			posX = LevelController_Moorsumpf.WIDTH - 1;
			bewegungErlaubt = false;
		}
		if (posY < 0) {
			posY = 0;
			bewegungErlaubt = false;
		}
		if (posY >= LevelController_Moorsumpf.HEIGHT) {
			posY = LevelController_Moorsumpf.HEIGHT - 1;
			bewegungErlaubt = false;
		}

		//Versuche Bewegung
		float newX = originalPosition.x + ((posX) * sumpf.rect.width / LevelController_Moorsumpf.WIDTH);
		float newY = originalPosition.y + ((posY) * sumpf.rect.height / LevelController_Moorsumpf.HEIGHT);
		if (newX != transform.localPosition.x || newY != transform.localPosition.y) {
			walkToPosition = new Vector3(newX, newY, originalPosition.z);
			if (sofort) {
				transform.localPosition = walkToPosition;
			}
			else if(bewegungErlaubt) {
				walk = true;
				playWalk();
			}
		}
		return bewegungErlaubt;
	}

	public int getPosX() {
		return posX;
	}

	public int getPosY() {
		return posY;
	}

	public void setPosition(int x, int y) {
		posX = x;
		posY = y;
		// Jumps straight to the cell without walking or a walk sound.
		updatePosition(true);
		transform.localScale = Vector3.one;
	}

	public bool up() {
		posY++;
		return updatePosition(false);
	}
    public bool down(){
		posY--;
		return updatePosition(false);
	}
	public bool left() {
		posX--;
		return updatePosition(false);
	}
	public bool right() {
		posX++;
		return updatePosition(false);
	}

	public void playYay() {
		audiosource.clip = soundYay;
		audiosource.Play();
	}

	public void playBlubb() {
		audiosource.clip = soundBlubb;
		audiosource.Play();
		shrink = true;
	}

	public void playWalk() {
		audiosource.clip = soundWalk;
		audiosource.Play();
	}
}
