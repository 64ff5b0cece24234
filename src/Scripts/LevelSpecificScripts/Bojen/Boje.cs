using UnityEngine;

/// <summary>
/// Dieses Skript leitet das Verhalten einer Boje
/// </summary>
public class Boje : MonoBehaviour
{
	public string kennung;
	private SpriteRenderer sprite;

	// Use this for initialization
	private void Awake()
	{
		// Needs a SpriteRenderer on this object, or activate and deactivate will fail.
		sprite = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// aktiviert die Boje (weiß dargestellt)
	/// </summary>
	public void activate()
	{
		sprite.color = Color.white;
	}

	public void deactivate()
	{
		// Gray marks the Boje as inactive.
		sprite.color = Color.gray;
	}
}
