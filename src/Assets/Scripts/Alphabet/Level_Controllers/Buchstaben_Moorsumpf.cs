/*
 * Lays out a WIDTH by HEIGHT grid of UI text cells, each paired with a hidden path marker, under
 * this object's RectTransform. It fills the cells with random letters from the player's listening
 * set so that no two cells two grid steps apart share a letter. LevelController_Moorsumpf first
 * uses the same cells as scratch space for planning a route through the get and set methods. It
 * then calls buchstabenZeichnen to replace that scratch content with letters, and later reads
 * cells back to judge each step. Letters are stored upper case and returned lower case.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Buchstaben_Moorsumpf : MonoBehaviour {

	public GameObject spieler;
	public Transform buchstabePrefab;
	/// <summary>
	/// Indexed [x, y]; larger y lies higher, because positions add y times the cell height.
	/// </summary>
	private Text[,] buchstaben;
	public Transform pfadPrefab;
	/// <summary>
	/// Public so the level controller can rotate and show the marker of the cell the player steps
	/// on.
	/// </summary>
	public Transform[,] pfad;
	public Transform[] putInForeground;

	void Start() {
		RectTransform rect = GetComponent<RectTransform>();
		buchstaben = new Text[LevelController_Moorsumpf.WIDTH, LevelController_Moorsumpf.HEIGHT];
		pfad = new Transform[LevelController_Moorsumpf.WIDTH, LevelController_Moorsumpf.HEIGHT];
		for (int y = 0; y < LevelController_Moorsumpf.HEIGHT; y++) {
			for (int x = 0; x < LevelController_Moorsumpf.WIDTH; x++) {
				// Cell (x, y) starts x cell widths right and y cell heights up; with a rect 500
				// wide and WIDTH 10, cell 3 starts 150 to the right.
				float posX = transform.position.x + ((x) * rect.rect.width / LevelController_Moorsumpf.WIDTH);
				float posY = transform.position.y + ((y) * rect.rect.height / LevelController_Moorsumpf.HEIGHT);
				float posZ = transform.position.z - 1;
				Transform newBuchstabe = Instantiate(buchstabePrefab, new Vector3(posX, posY, posZ), Quaternion.identity);
				// With worldPositionStays false, the position passed to Instantiate ends up as the
				// local position under this object.
				newBuchstabe.transform.SetParent(gameObject.transform, false);
				buchstaben[x, y] = newBuchstabe.GetComponent<Text>();
				buchstaben[x, y].text = string.Empty;

				// Offset by half a cell in x and y so the marker sits at the cell's centre rather
				// than its corner.
				Transform newPfad = Instantiate(pfadPrefab, new Vector3(posX + (rect.rect.width / (LevelController_Moorsumpf.WIDTH*2)), posY + (rect.rect.height / (LevelController_Moorsumpf.HEIGHT * 2)), posZ), Quaternion.identity);
				newPfad.transform.SetParent(gameObject.transform, false);
				newPfad.gameObject.SetActive(false);
				pfad[x, y] = newPfad;
			}
		}
		//Pfad hinter alles schieben
		for (int y = 0; y < LevelController_Moorsumpf.HEIGHT; y++) {
			for (int x = 0; x < LevelController_Moorsumpf.WIDTH; x++) {
				pfad[x, y].SetAsFirstSibling();
			}
		}
		// Moved to the end of the sibling list after the cells and markers were created, so UI
		// draws them on top.
		foreach (Transform input in putInForeground) {
			input.SetAsLastSibling();
		}
	}

	public void buchstabenZeichnen() {
		//Text leeren
		for (int y = 0; y < LevelController_Moorsumpf.HEIGHT; y++) {
			for (int x = 0; x < LevelController_Moorsumpf.WIDTH; x++) {
				buchstaben[x, y].text = string.Empty;
			}
		}
		//sicherheitshalber nochmal buchstaben setzen wenn z.B. das Level direkt im level starten gedrückt wird und man noch weniger als 9 Buchstaben hat, gibts sonst eine endlosschleife im while
		if (SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben.Length < 9) {
			SingletonSaver<GlobaleStates>.Instance.hoerenBuchstabenSetzen(9);
		}

		//Neue Beschriften
		List<string> moeglicheBuchstaben = new List<string>(); //Damit sichergestellt wird, dass nicht 2 mal der gleiche Buchstabe an der gleichen stelle is
		bool buchstabeIstGut = false;

		// Filled row by row from y = 0 and x ascending, so a probe only finds letters on cells
		// already filled in this pass. Later cells were just cleared, so such a pair is checked
		// when the later cell gets its letter.
		for (int y = 0; y < LevelController_Moorsumpf.HEIGHT; y++) {
			for (int x = 0; x < LevelController_Moorsumpf.WIDTH; x++) {
				moeglicheBuchstaben.Clear();
				foreach (Buchstabe buchstabe in SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben) {
					buchstabeIstGut = true;

					//Entferne Buchstaben die man gerade im Auge hat
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x - 2f, y)) {
						buchstabeIstGut = false;
					}
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x - 1f, y + 1f)) {
						buchstabeIstGut = false;
					}
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x, y + 2f)) {
						buchstabeIstGut = false;
					}
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x + 1f, y + 1f)) {
						buchstabeIstGut = false;
					}
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x + 2f, y)) {
						buchstabeIstGut = false;
					}
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x + 1f, y - 1f)) {
						buchstabeIstGut = false;
					}
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x, y - 2f)) {
						buchstabeIstGut = false;
					}
					if (buchstabe.buchstabe == getBuchstabeBeiPosition(x - 1f, y - 1f)) {
						buchstabeIstGut = false;
					}
					
					//Füge hinzu wenn noch gut
					if (buchstabeIstGut) {
						moeglicheBuchstaben.Add(buchstabe.buchstabe);
					}
				}
				// At most eight letters can be excluded, so with the nine-letter minimum and
				// distinct letters the list is not empty; the int Random.Range excludes its upper
				// bound, giving a valid index.
				buchstaben[x, y].text = moeglicheBuchstaben[Random.Range(0, moeglicheBuchstaben.Count)].ToUpper();
			}
		}
	}

	public void buchstabenLoeschen() {
		for (int y = 0; y < LevelController_Moorsumpf.HEIGHT; y++) {
			for (int x = 0; x < LevelController_Moorsumpf.WIDTH; x++) {
				buchstaben[x, y].text = string.Empty;
			}
		}
	}

	public void pfadLoeschen() {
		for (int y = 0; y < LevelController_Moorsumpf.HEIGHT; y++) {
			for (int x = 0; x < LevelController_Moorsumpf.WIDTH; x++) {
				pfad[x, y].transform.rotation = Quaternion.identity;
				pfad[x, y].gameObject.SetActive(false);
			}
		}
	}

	public string getBuchstabeBeiPosition(Vector2 pos) {
		return getBuchstabeBeiPosition((int)pos.x, (int)pos.y);
	}

	/// <summary>
	/// Returns null outside the grid, so the planner treats edges as blocked and the letter filter
	/// treats them as unconstrained. The planner's markers "o", "x", "w" and the arrows come back
	/// unchanged by ToLower.
	/// </summary>
	public string getBuchstabeBeiPosition(float x, float y) {
		if (x < 0 || y < 0 || x > LevelController_Moorsumpf.WIDTH - 1 || y > LevelController_Moorsumpf.HEIGHT - 1) {
			return null;
		}
		else {
			return buchstaben[(int)x, (int)y].text.ToLower(); // .text ist upper
		}
	}

	/// <summary>
	/// No range check here, unlike the getter; coordinates outside the grid throw
	/// IndexOutOfRangeException. Stores the text exactly as given, whether a letter or a planner
	/// marker.
	/// </summary>
	public void setBuchstabeBeiPosition(int x, int y, string buchstabe) {
		buchstaben[x, y].text = buchstabe;
	}

	public void setBuchstabeBeiPosition(Vector2 pos, string buchstabe) {
		setBuchstabeBeiPosition((int)pos.x, (int)pos.y, buchstabe);
	}
}
