/*
 * Keeps the player's logical grid cell and animates the sprite toward the matching spot inside the
 * grid panel. The direction methods ask the parent Buchstaben_Tunnel whether the path is open,
 * change the cell, and start a walk that Update advances each frame at walkSpeed. setPosition
 * jumps to a cell without animation.
 */
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Dieses Skript kontrolliert die Position des Spielers (datenweise)
/// </summary>
public class Spieler_Tunnel : MonoBehaviour
{
	public float walkSpeed;
	public AudioClip soundYay;
    public AudioClip soundWalk;

    /// <summary>
    /// originalPosition is the local position captured at Start and acts as cell (0,0);
    /// walkToPosition is the current animation target.
    /// </summary>
    private Vector3 originalPosition, walkToPosition;
	private RectTransform sumpfRect;
	private Buchstaben_Tunnel sumpf;
	private AudioSource audiosource;

	private int posX, posY;
    
    private bool walk;

    // Use this for initialization
    private void Start()
	{
		originalPosition = transform.localPosition;
		sumpfRect = transform.parent.GetComponent<RectTransform>();
		sumpf = transform.parent.GetComponent<Buchstaben_Tunnel>();
		audiosource = GetComponent<AudioSource>();
        walk = false;
	}

	// Update is called once per frame
	private void Update()
	{
		if (walk)
		{
			// The sprite moves at most walkSpeed units per second and stops once it is within 0.01
			// of the target.
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, walkToPosition, walkSpeed * Time.deltaTime);

			if (Vector3.Distance(transform.localPosition, walkToPosition) < 0.01f)
			{
				walk = false;
			}
		}
	}

	private void updatePosition(bool sofort)
	{
		float x, y;

		// Uses the same spacing as the letters, a tenth of the panel size per cell; for example,
		// posX 3 on an 800-wide panel lands 240 right of originalPosition.
		x = originalPosition.x + posX * sumpfRect.rect.width / 10;
		y = originalPosition.y + posY * sumpfRect.rect.height / 10;

		// Nothing happens, not even the walk sound, when the target equals the current position; z
		// is always set back to originalPosition.z.
		if (x != transform.localPosition.x || y != transform.localPosition.y)
		{
			walkToPosition = new Vector3(x, y, originalPosition.z);

			if (sofort)
			{
				transform.localPosition = walkToPosition;
			}
			else
			{
				walk = true;
				playWalk();
			}
		}
	}

	public int getPosX()
	{
		return posX;
	}

	public int getPosY()
	{
		return posY;
	}

	/// <summary>
	/// Setzt den Spieler sofort auf die angegebene Position
	/// </summary>
	public void setPosition(int x, int y)
	{
		// Off-grid coordinates are ignored and the old cell is kept, but the scale is reset to one
		// either way.
		if (x >= 0 && y >= 0 && x < LevelController_Tunnel.WIDTH && y < LevelController_Tunnel.HEIGHT)
		{
			posX = x;
			posY = y;

			updatePosition(true);
		}

		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// bewegt Spieler hoch zur nächsten Position
	/// </summary>
	public bool up()
	{
		// posY grows upward on screen, matching the grid layout; the cell changes only if the path
		// piece between the two cells is lit.
		if (sumpf.isPathPossible(posX, posY, posX, posY + 1))
		{
			posY++;
			updatePosition(false);
			return true;
		}

		return false;
	}

	public bool down()
	{
		if (sumpf.isPathPossible(posX, posY, posX, posY - 1))
		{
			posY--;
			updatePosition(false);
			return true;
		}

		return false;
	}

	public bool left()
	{
		if (sumpf.isPathPossible(posX, posY, posX - 1, posY))
		{
			posX--;
			updatePosition(false);
			return true;
		}

		return false;
	}

	public bool right()
	{
		if (sumpf.isPathPossible(posX, posY, posX + 1, posY))
		{
			posX++;
			updatePosition(false);
			return true;
		}

		return false;
	}

	public void playYay()
	{
		audiosource.clip = soundYay;
		audiosource.Play();
	}

	public void playWalk()
	{
		audiosource.clip = soundWalk;
		audiosource.Play();
	}
}
