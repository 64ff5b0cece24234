/*
 * Builds and owns the tunnel's grid of letter labels plus four hidden path pieces per cell, and
 * answers letter and passability queries on that grid. Start instantiates everything once and
 * sorts the path pieces behind the letters. LevelController_Tunnel then uses the label texts as a
 * scratch board while planning a route and lights path pieces, and finally calls
 * buchstabenZeichnen to overwrite every label with a playable letter. The player script asks
 * isPathPossible before each step, so the lit path pieces decide which neighbouring cells are
 * connected.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/**
 * Dieses Skript verwaltet das Buchstabenfeld und die Pfade des Tunnels
 * */
public class Buchstaben_Tunnel : MonoBehaviour
{
	public GameObject spieler;
	public Transform buchstabePrefab;
	/// <summary>
	/// Indexed [x, y] with x &lt; WIDTH and y &lt; HEIGHT; a text of "" marks an empty cell.
	/// </summary>
	private Text[,] buchstaben;

	public Transform pfadPrefab;
	/// <summary>
	/// One piece per cell and direction, indexed [x, y]; an active piece opens the cell toward that
	/// neighbour (N up, O right, S down, W left), as read by isPathPossible.
	/// </summary>
	public Transform[,] pfadN;
	public Transform[,] pfadO;
	public Transform[,] pfadS;
	public Transform[,] pfadW;

	/// <summary>
	/// These are moved to the end of the sibling list after the grid is built, so they draw over
	/// the letters and paths.
	/// </summary>
	public Transform[] putInForeground;

	// Use this for initialization
	void Start ()
	{
        RectTransform rect = GetComponent<RectTransform>();
        buchstaben = new Text[LevelController_Tunnel.WIDTH, LevelController_Tunnel.HEIGHT];
		pfadN = new Transform[LevelController_Tunnel.WIDTH, LevelController_Tunnel.HEIGHT];
		pfadS = new Transform[LevelController_Tunnel.WIDTH, LevelController_Tunnel.HEIGHT];
		pfadO = new Transform[LevelController_Tunnel.WIDTH, LevelController_Tunnel.HEIGHT];
		pfadW = new Transform[LevelController_Tunnel.WIDTH, LevelController_Tunnel.HEIGHT];

		for (int y = 0; y < LevelController_Tunnel.HEIGHT; y++)
		{
			for (int x = 0; x < LevelController_Tunnel.WIDTH; x++)
			{
                // Cell spacing is a tenth of the panel's width and height, so on an 800-wide panel
                // column 3 sits at x = 240.
                float xPos = x * rect.rect.width / 10;
                float yPos = y * rect.rect.height / 10;
                float zPos = -1;
                
                Transform buchstabeObj = Instantiate(buchstabePrefab, new Vector3(xPos, yPos, zPos), Quaternion.identity);
				buchstabeObj.transform.SetParent(gameObject.transform, false);

				buchstaben[x, y] = buchstabeObj.GetComponent<Text>();
                buchstaben[x, y].text = string.Empty;

				for (int z = 0; z < 4; z++)
				{
					// Each path piece sits half a cell right of and above its letter and starts
					// hidden.
					Transform pfadObj = Instantiate(pfadPrefab, new Vector3(xPos+rect.rect.width/20, yPos+rect.rect.height/20, zPos), Quaternion.identity);
					pfadObj.transform.SetParent(gameObject.transform, false);
                    
					pfadObj.gameObject.SetActive(false);

					if (z == 0)
						pfadN[x, y] = pfadObj;

					else if (z == 1)
						pfadO[x, y] = pfadObj;

					else if (z == 2)
						pfadS[x, y] = pfadObj;

					else
						pfadW[x, y] = pfadObj;
				}
			}
		}

		for (int y = 0; y < LevelController_Tunnel.HEIGHT; y++)
		{
			for (int x = 0; x < LevelController_Tunnel.WIDTH; x++)
			{
				// Moving every path piece to the front of the sibling list makes the UI draw them
				// first, behind the letters created in the loop above.
				pfadN[x, y].SetAsFirstSibling();
				pfadO[x, y].SetAsFirstSibling();
				pfadS[x, y].SetAsFirstSibling();
				pfadW[x, y].SetAsFirstSibling();
			}
		}

		foreach (Transform o in putInForeground)
		{
			o.SetAsLastSibling();
		}
	}

	/// <summary>
	/// Platziert zufällig Buchstaben auf allen Feldern, sodass im Abstand von zwei Feldern kein gleicher Buchstabe liegt.
	/// </summary>
	public void buchstabenZeichnen()
	{
		for (int y = 0; y < LevelController_Tunnel.HEIGHT; y++)
		{
			for (int x = 0; x < LevelController_Tunnel.WIDTH; x++)
			{
				buchstaben[x, y].text = "";
			}
		}

		// Each cell below needs at least one candidate left; with nine distinct letters and at
		// most eight excluded by neighbours, one always remains.
		if (SingletonSaver<GlobaleStates>.Instance.gebenBuchstaben.Length < 9)
		{
			SingletonSaver<GlobaleStates>.Instance.gebenBuchstabenSetzen(9);
		}

		List<string> zufaelligeBuchstaben = new List<string>();
		bool legen = false;
		for (int y = 0; y < LevelController_Tunnel.HEIGHT; y++)
		{
			for (int x = 0; x < LevelController_Tunnel.WIDTH; x++)
			{
				zufaelligeBuchstaben.Clear();
				foreach (Buchstabe buchstabe in SingletonSaver<GlobaleStates>.Instance.gebenBuchstaben)
				{
					legen = true;

					// These eight cells at Manhattan distance two are exactly the cells that can
					// share a neighbour with (x, y). Excluding their letters means no cell ends up
					// with two neighbours showing the same letter, so a decoded letter names at
					// most one direction. Cells not yet filled read "" and off-grid cells read
					// null, so neither matches a non-empty letter.
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x - 2, y))
						legen = false;

					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x - 1, y + 1))
						legen = false;

					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x, y + 2))
						legen = false;

					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x + 1, y + 1))
						legen = false;

					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x + 2, y))
						legen = false;

					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x + 1, y - 1))
						legen = false;

					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x, y - 2))
						legen = false;

					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x - 1, y - 1))
						legen = false;

					if (legen)
						zufaelligeBuchstaben.Add(buchstabe.buchstabe);
				}

				// Labels are written in upper case but read back lowercased, so the comparisons
				// above match lowercase letter entries. With an empty candidate list,
				// Random.Range(0, 0) returns 0 and indexing the list throws.
				buchstaben[x, y].text = zufaelligeBuchstaben[Random.Range(0, zufaelligeBuchstaben.Count)].ToUpper();
			}
		}
	}

	public void buchstabenLoeschen()
	{
		for (int y = 0; y < LevelController_Tunnel.HEIGHT; y++)
		{
			for (int x = 0; x < LevelController_Tunnel.WIDTH; x++)
			{
				buchstaben[x, y].text = "";
			}
		}
	}

	public void pfadLoeschen()
	{
		for (int y = 0; y < LevelController_Tunnel.HEIGHT; y++)
		{
			for (int x = 0; x < LevelController_Tunnel.WIDTH; x++)
			{
				// Every piece is hidden and given its direction's rotation, which puts the grid
				// back into the state wegPlanen expects before it lights pieces.
				pfadN[x, y].transform.rotation = Quaternion.Euler(0, 0, 90);
				pfadN[x, y].gameObject.SetActive(false);

				pfadO[x, y].transform.rotation = Quaternion.Euler(0, 0, 0);
				pfadO[x, y].gameObject.SetActive(false);

				pfadS[x, y].transform.rotation = Quaternion.Euler(0, 0, -90);
				pfadS[x, y].gameObject.SetActive(false);

				pfadW[x, y].transform.rotation = Quaternion.Euler(0, 0, 180);
				pfadW[x, y].gameObject.SetActive(false);
			}
		}
	}
    
	public string getBuchstabeBeiPosition(Vector2 pos)
	{
		return getBuchstabeBeiPosition((int)pos.x, (int)pos.y);
	}

	/// <summary>
	/// Returns null for any off-grid coordinate and otherwise the lowercased label, or "" for an
	/// empty cell. Coordinates are truncated, so 2.7 reads column 2. Callers compare the result
	/// with ==, so a missing neighbour never equals a real letter.
	/// </summary>
	public string getBuchstabeBeiPosition(float x, float y)
	{
		if (x < 0 || y < 0 || x > LevelController_Tunnel.WIDTH - 1 || y > LevelController_Tunnel.HEIGHT - 1)
			return null;

		return buchstaben[(int) x, (int) y].text.ToLower();
	}

	/// <summary>
	/// Precondition: x and y must lie on the grid. Nothing checks the bounds here, and the text is
	/// stored without any case change.
	/// </summary>
	public void setBuchstabeBeiPosition(int x, int y, string buchstabe)
	{
		buchstaben[x, y].text = buchstabe;
	}

	public void setBuchstabeBeiPosition(Vector2 pos, string buchstabe)
	{
		setBuchstabeBeiPosition((int) pos.x, (int) pos.y, buchstabe);
	}

	public bool isPathPossible(int x1, int y1, int x2, int y2)
	{
		// Both cells must be on the grid. A step is open if either end has its piece facing the
		// other, so one lit piece links two cells in both directions. For example, (3,4)→(4,4)
		// checks pfadO[3,4] or pfadW[4,4]. Horizontal cases are tested first and use only y1, and
		// identical cells fall through to false.
		if (x1 >= 0 && x2 >= 0 && y1 >= 0 && y2 >= 0 && x1 < LevelController_Tunnel.WIDTH && x2 < LevelController_Tunnel.WIDTH && y1 < LevelController_Tunnel.HEIGHT && y2 < LevelController_Tunnel.HEIGHT)
		{
			if (x1 > x2)
				return pfadW[x1, y1].gameObject.activeInHierarchy || pfadO[x2, y1].gameObject.activeInHierarchy;

			if (x2 > x1)
				return pfadO[x1, y1].gameObject.activeInHierarchy || pfadW[x2, y1].gameObject.activeInHierarchy;

			if (y1 > y2)
				return pfadS[x1, y1].gameObject.activeInHierarchy || pfadN[x1, y2].gameObject.activeInHierarchy;

			if (y2 > y1)
				return pfadN[x1, y1].gameObject.activeInHierarchy || pfadS[x1, y2].gameObject.activeInHierarchy;
		}

		return false;
	}
}
