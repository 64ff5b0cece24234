/*
 * Generates a random route across a 10 by 10 letter grid from (0, 5) to (9, 5) and fills the grid
 * with letters. It then repeatedly plays the Morse code of the next route cell's letter, and the
 * player answers by stepping onto the neighbour carrying that letter. A wrong letter fails the
 * level; reaching the last route cell wins it. Buchstaben_Moorsumpf holds the letter cells and
 * path markers, Spieler_Moorsumpf holds and animates the player's grid position, and this class
 * owns the route in wegPos and the current target letter. start must plan before drawing letters,
 * because planning writes markers into the same text cells.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LevelController_Moorsumpf : LevelController {

	private const int SEKUNDEN_BIS_WIEDERHOLUNG = 4;
	public const int WIDTH = 10;
	public const int HEIGHT = 10;
	/// <summary>
	/// Start and goal lie at the two ends of the middle row; wegPlanen and reset both depend on
	/// them.
	/// </summary>
	private const int PLAYER_START_X = 0;
	private const int PLAYER_START_Y = 5;
	private const int PLAYER_ZIEL_X = 9;
	private const int PLAYER_ZIEL_Y = 5;

	public MorseGenerator morse;
	public Text textanzeige;
	public Buchstaben_Moorsumpf sumpf;
	private Spieler_Moorsumpf spieler;
	public GameObject startButton;
	public GameObject turorialButton;

	/// <summary>
	/// Objects shifted once in Start to fit portrait or landscape screens.
	/// </summary>
	public Transform[] moveOnStart;

	private float zeitstempelWiederholung;
	/// <summary>
	/// Route cells still to be stepped on, in order; wegPos[0] is the next target, and the start
	/// cell is never in it.
	/// </summary>
	private List<Vector2> wegPos = new List<Vector2>();
	/// <summary>
	/// Set by start; enables the timed replays in Update.
	/// </summary>
	private bool morseBuchstabe = false;
	private Buchstabe buchstabe;
	/// <summary>
	/// Cached once and passed to each letter playback; it points to allowPlayerInputDelegate, which
	/// re-enables input after a step.
	/// </summary>
	private VoidDelegateVoid morseEndeDelegate;

	void Start() {
		spieler = sumpf.GetComponentInChildren<Spieler_Moorsumpf>();

		morseEndeDelegate = allowPlayerInputDelegate;

		float deltaX = 0;
		float deltaY = 0;
		//Wenn Touchscreen (Portrait)
		if (Screen.height > Screen.width) {
			deltaY += 50;
		}
		else {
			deltaX -= 100; //Landscape
		}
		for (int i = 0; i < moveOnStart.Length; i++) {
			moveOnStart[i].position = new Vector3(moveOnStart[i].position.x + deltaX, moveOnStart[i].position.y + deltaY, moveOnStart[i].position.z);
		}

		reset();
	}

	void Update() {
		if (state == State.running) {
			if (morseBuchstabe) {
				// A replay needs the previous playback finished and four seconds since the last
				// replay started, so letters are spaced out rather than queued.
				if (morse.istFertig() && Time.time > zeitstempelWiederholung + SEKUNDEN_BIS_WIEDERHOLUNG) {
					morse.morseBuchstabe(buchstabe.buchstabe, morseEndeDelegate);
					zeitstempelWiederholung = Time.time;
				}
			}

			if (allowPlayerInput) {
				bool bewegt = false;

				// keyboardInString carries the on-screen arrow buttons, checked alongside the
				// physical arrow keys. Each successful move gives the new cell's marker its own
				// rotation: up −90°, down 90°, left 0°, right 180°.
				if (keyboardInString == "↑" || Input.GetKeyDown(KeyCode.UpArrow)) {
					if (spieler.up()) {
						bewegt = true;
						sumpf.pfad[spieler.getPosX(), spieler.getPosY()].transform.rotation = Quaternion.Euler(0, 0, -90);
					}
				}
				if (keyboardInString == "↓" || Input.GetKeyDown(KeyCode.DownArrow)) {
					if (spieler.down()) {
						bewegt = true;
						sumpf.pfad[spieler.getPosX(), spieler.getPosY()].transform.rotation = Quaternion.Euler(0, 0, 90);
					}
				}
				if (keyboardInString == "←" || Input.GetKeyDown(KeyCode.LeftArrow)) {
					if (spieler.left()) {
						bewegt = true;
						sumpf.pfad[spieler.getPosX(), spieler.getPosY()].transform.rotation = Quaternion.Euler(0, 0, 0);
					}
				}
				if (keyboardInString == "→" || Input.GetKeyDown(KeyCode.RightArrow)) {
					if (spieler.right()) {
						bewegt = true;
						sumpf.pfad[spieler.getPosX(), spieler.getPosY()].transform.rotation = Quaternion.Euler(0, 0, 180);
					}
				}

				// A move blocked at the grid edge returns false and changes nothing, so only real
				// steps are judged.
				if (bewegt) {
					morse.stopMorsing();
					sumpf.pfad[spieler.getPosX(), spieler.getPosY()].gameObject.SetActive(true);
					// If the new cell's letter differs from the target, fail() runs; the state
					// check below only advances the route while the level is still running.
					if (buchstabe.buchstabe != sumpf.getBuchstabeBeiPosition(spieler.getPosX(), spieler.getPosY())) {
						fail();
					}
					if (state == State.running) {
						// Removing the reached cell puts the next target at index 0; if the
						// reached cell was the last one, the goal, the level is won.
						if (wegPos.Count > 1) {
							wegPos.Remove(wegPos[0]);
							naechsterBuchstabe();
						}
						else {
							success();
						}
					}
					// Input stays off until the next letter's playback hands control back through
					// the callback.
					allowPlayerInput = false;
				}
			}
			// Cleared every running frame so one on-screen button press counts once.
			keyboardInString = string.Empty;
		}

		if (Input.GetKeyDown(KeyCode.Escape)) {
			gameManager.LoadMenuOrMap();
		}
	}

	public override void reset() {
		base.reset();

		// Keeps the nine-letter minimum that the letter filter in buchstabenZeichnen needs.
		if (SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben.Length < 9) {
			SingletonSaver<GlobaleStates>.Instance.hoerenBuchstabenSetzen(9);
		}
		textanzeige.text = string.Empty;

		allowPlayerInput = false;
		sumpf.pfadLoeschen();
		// setPosition also restores full scale after a failure's shrink.
		spieler.setPosition(PLAYER_START_X, PLAYER_START_Y);
	}

	public override void start() {
		reset();
		base.start();

		// wegPlanen uses the text cells as scratch and buchstabenZeichnen then overwrites them
		// with letters. Only after that can naechsterBuchstabe read the first target letter.
		wegPlanen();
		sumpf.buchstabenZeichnen();
		naechsterBuchstabe();

		morseBuchstabe = true;
		// Set after naechsterBuchstabe, which clears it, so the first step can be taken without
		// waiting for playback.
		allowPlayerInput = true;
		startButton.SetActive(false);
		turorialButton.SetActive(false);
	}

	public override void success() {
		base.success();
		textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("win") + "!";
		allowPlayerInput = false;
		spieler.playYay();
		StartCoroutine(successCoroutine());
	}

	private IEnumerator successCoroutine() {
		yield return new WaitForSeconds(1.5f);
		if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap) {
			// Alternates map entries: coming from "MoorsumpfA" loads "MoorsumpfB", any other
			// origin loads "MoorsumpfA".
			GameManager.Instance.LoadMenuOrMap(GameManager.Instance.actionItemComingFrom == "MoorsumpfA" ? "MoorsumpfB" : "MoorsumpfA");
		}
		else {
			startButton.SetActive(true);
			turorialButton.SetActive(true);
		}
	}

	public override void fail() {
		base.fail();
		allowPlayerInput = false;
		spieler.playBlubb();
		StartCoroutine(failCoroutine());
	}

	private IEnumerator failCoroutine() {
		// The delay lets the sinking sound and shrink animation run before the result text appears
		// and the letters are cleared.
		yield return new WaitForSeconds(2.5f);
		textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("fail") + "!";
		sumpf.buchstabenLoeschen();
		if (!SingletonSaver<GlobaleEinstellungen>.Instance.usingMap) {
			startButton.SetActive(true);
			turorialButton.SetActive(true);
		}
		else {
			yield return new WaitForSeconds(1);
			GameManager.Instance.LoadMenuOrMap();
		}
	}

	/// <summary>
	/// Builds the route as a randomized depth-first walk on the text cells: "o" marks unvisited,
	/// "w" the start and later the route, "x" a dead end, and an arrow the way back to the cell it
	/// was entered from. The walk steps to a random unvisited neighbour, or backs up along the
	/// arrow and marks the cell "x" when none is left, until it stands on the goal. The arrows then
	/// still on the grid form a simple chain back to the start, which the second loop follows.
	/// </summary>
	private void wegPlanen() {
		wegPos.Clear();
		//Alle Buchstaben auf "o" setzen, damit auch unbesucht is 
		for (int sy = 0; sy < HEIGHT; sy++) {
			for (int sx = 0; sx < WIDTH; sx++) {
				sumpf.setBuchstabeBeiPosition(sx, sy, "o");
			}
		}
		Vector2 currentPos = new Vector2(PLAYER_START_X, PLAYER_START_Y);
		bool sucheZiel = true;
		bool backAtStart = false;
		List<Vector2> possiblePos = new List<Vector2>();

		sumpf.setBuchstabeBeiPosition(currentPos, "w");

		while (sucheZiel) {
			//wähle Zufällige Richtung
			possiblePos.Clear();
			// Off-grid neighbours read as null and so never match "o".
			if (sumpf.getBuchstabeBeiPosition(currentPos.x - 1, currentPos.y) == "o") {
				possiblePos.Add(new Vector2(currentPos.x - 1, currentPos.y));
			}
			if (sumpf.getBuchstabeBeiPosition(currentPos.x + 1, currentPos.y) == "o") {
				possiblePos.Add(new Vector2(currentPos.x + 1, currentPos.y));
			}
			if (sumpf.getBuchstabeBeiPosition(currentPos.x, currentPos.y - 1) == "o") {
				possiblePos.Add(new Vector2(currentPos.x, currentPos.y - 1));
			}
			if (sumpf.getBuchstabeBeiPosition(currentPos.x, currentPos.y + 1) == "o") {
				possiblePos.Add(new Vector2(currentPos.x, currentPos.y + 1));
			}

			if (possiblePos.Count == 0) { //Sackgasse? Zurück gehen
				Vector2 oldPos = currentPos;
				// A dead-end cell's arrow points to the cell it was entered from, so this pops one
				// step off the walk.
				if (sumpf.getBuchstabeBeiPosition(currentPos) == "←") {
					currentPos = new Vector2(currentPos.x - 1, currentPos.y);
				}
				else if (sumpf.getBuchstabeBeiPosition(currentPos) == "→") {
					currentPos = new Vector2(currentPos.x + 1, currentPos.y);
				}
				else if (sumpf.getBuchstabeBeiPosition(currentPos) == "↓") {
					currentPos = new Vector2(currentPos.x, currentPos.y - 1);
				}
				else if (sumpf.getBuchstabeBeiPosition(currentPos) == "↑") {
					currentPos = new Vector2(currentPos.x, currentPos.y + 1);
				}
				sumpf.setBuchstabeBeiPosition(oldPos, "x"); //x = kein weg
			}
			else {  //ansonsten weiter gehen
				Vector2 oldPos = currentPos;
				int rnd = Random.Range(0, possiblePos.Count);
				currentPos = possiblePos[rnd];
				// Moving right (x + 1) writes "←" because the arrow points back; stepping from (0,
				// 5) to (1, 5) puts "←" on (1, 5).
				if (currentPos.x - oldPos.x == 1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "←");
				} else
				if (currentPos.x - oldPos.x == -1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "→");     //Richtung zeigt von wo man gekommen is (immer)
				} else
				if (currentPos.y - oldPos.y == 1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "↓");
				} else
					if (currentPos.y - oldPos.y == -1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "↑");
				}
			}
			if (currentPos.x == PLAYER_ZIEL_X && currentPos.y == PLAYER_ZIEL_Y) { //Ziel ereicht?
				sucheZiel = false;
			}
		}

		// Following the arrows from the goal and inserting each cell at the front yields the route
		// in forward order, stopping before the start is inserted. A straight walk along row 5
		// gives wegPos = (1, 5) through (9, 5), nine cells.
		while (!backAtStart) {
			wegPos.Insert(0, currentPos);
			Vector2 oldPos = currentPos;
			if (sumpf.getBuchstabeBeiPosition(currentPos) == "←") {
				currentPos = new Vector2(currentPos.x - 1, currentPos.y);
			}
			else if (sumpf.getBuchstabeBeiPosition(currentPos) == "→") {
				currentPos = new Vector2(currentPos.x + 1, currentPos.y);
			}
			else if (sumpf.getBuchstabeBeiPosition(currentPos) == "↓") {
				currentPos = new Vector2(currentPos.x, currentPos.y - 1);
			}
			else if (sumpf.getBuchstabeBeiPosition(currentPos) == "↑") {
				currentPos = new Vector2(currentPos.x, currentPos.y + 1);
			}
			// These "w" marks are overwritten when buchstabenZeichnen clears and refills the grid.
			sumpf.setBuchstabeBeiPosition(oldPos, "w");
			if (currentPos.x == PLAYER_START_X && currentPos.y == PLAYER_START_Y) {
				backAtStart = true;
			}
		}
	}

	/// <summary>
	/// Same planning as wegPlanen() run as a coroutine; with langsam true it waits 0.4 s after each
	/// walk and trace step, and it logs its start and end.
	/// </summary>
	private IEnumerator wegPlanen(bool langsam) {
		print("Starte Wegplangung");
		wegPos.Clear();
		//Alle Buchstaben auf "o" setzen, damit auch unbesucht is 
		for (int sy = 0; sy < HEIGHT; sy++) {
			for (int sx = 0; sx < WIDTH; sx++) {
				sumpf.setBuchstabeBeiPosition(sx, sy, "o");
			}
		}
		Vector2 currentPos = new Vector2(PLAYER_START_X, PLAYER_START_Y);
		bool sucheZiel = true;
		bool backAtStart = false;
		List<Vector2> possiblePos = new List<Vector2>();

		sumpf.setBuchstabeBeiPosition(currentPos, "w");

		while (sucheZiel){
			//wähle Zufällige Richtung
			possiblePos.Clear();
			if (sumpf.getBuchstabeBeiPosition(currentPos.x - 1, currentPos.y) == "o") {
				possiblePos.Add(new Vector2(currentPos.x - 1, currentPos.y));
			}
			if (sumpf.getBuchstabeBeiPosition(currentPos.x + 1, currentPos.y) == "o") {
				possiblePos.Add(new Vector2(currentPos.x + 1, currentPos.y));
			}
			if (sumpf.getBuchstabeBeiPosition(currentPos.x, currentPos.y - 1) == "o") {
				possiblePos.Add(new Vector2(currentPos.x, currentPos.y - 1));
			}
			if (sumpf.getBuchstabeBeiPosition(currentPos.x, currentPos.y + 1) == "o") {
				possiblePos.Add(new Vector2(currentPos.x, currentPos.y + 1));
			}

			if (possiblePos.Count == 0) { //Sackgasse? Zurück gehen
				Vector2 oldPos = currentPos;
				if (sumpf.getBuchstabeBeiPosition(currentPos) == "←") {
					currentPos = new Vector2(currentPos.x - 1, currentPos.y);
				} else
				if (sumpf.getBuchstabeBeiPosition(currentPos) == "→") {
					currentPos = new Vector2(currentPos.x + 1, currentPos.y);
				} else
				if (sumpf.getBuchstabeBeiPosition(currentPos) == "↓") {
					currentPos = new Vector2(currentPos.x, currentPos.y - 1);
				} else
				if (sumpf.getBuchstabeBeiPosition(currentPos) == "↑") {
					currentPos = new Vector2(currentPos.x, currentPos.y + 1);
				}
				sumpf.setBuchstabeBeiPosition(oldPos, "x"); //x = kein weg
			}
			else {  //ansonsten weiter gehen
				Vector2 oldPos = currentPos;
				int rnd = Random.Range(0, possiblePos.Count);
				currentPos = possiblePos[rnd];
				if (currentPos.x - oldPos.x == 1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "←");
				} else
				if (currentPos.x - oldPos.x == -1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "→");     //Richtung zeigt von wo man gekommen is (immer)
				} else
				if (currentPos.y - oldPos.y == 1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "↓");
				} else
				if (currentPos.y - oldPos.y == -1) {
					sumpf.setBuchstabeBeiPosition(currentPos, "↑");
				}
			}
			if (currentPos.x == PLAYER_ZIEL_X && currentPos.y == PLAYER_ZIEL_Y) { //Ziel ereicht?
				sucheZiel = false;
			}
			if (langsam) { yield return new WaitForSeconds(0.4f); }
		}

		while (!backAtStart) {
			wegPos.Insert(0, currentPos);
			Vector2 oldPos = currentPos;
			if (sumpf.getBuchstabeBeiPosition(currentPos) == "←") {
				currentPos = new Vector2(currentPos.x - 1, currentPos.y);
			}
			else if (sumpf.getBuchstabeBeiPosition(currentPos) == "→") {
				currentPos = new Vector2(currentPos.x + 1, currentPos.y);
			}
			else if (sumpf.getBuchstabeBeiPosition(currentPos) == "↓") {
				currentPos = new Vector2(currentPos.x, currentPos.y - 1);
			}
			else if (sumpf.getBuchstabeBeiPosition(currentPos) == "↑") {
				currentPos = new Vector2(currentPos.x, currentPos.y + 1);
			}
			sumpf.setBuchstabeBeiPosition(oldPos, "w");
			if (currentPos.x == PLAYER_START_X && currentPos.y == PLAYER_START_Y) {
				backAtStart = true;
			}
			if (langsam) { yield return new WaitForSeconds(0.4f); }
		}
		print("Fertig mit Planen");
	}

	private void naechsterBuchstabe() {
		// Backdates the replay timestamp by 4 − 1.5 seconds, so Update plays the new letter about
		// 1.5 s from now, once Morse output is idle.
		zeitstempelWiederholung = Time.time - SEKUNDEN_BIS_WIEDERHOLUNG + 1.5f;
		// Looks up the Buchstabe for the lower-cased letter on the next route cell; the cells must
		// already hold letters, not planner markers.
		buchstabe = Buchstabe.findByBuchstabe(sumpf.getBuchstabeBeiPosition((int)wegPos[0].x, (int)wegPos[0].y));
		allowPlayerInput = false;
	}

	/// <summary>
	/// Reached through morseEndeDelegate, which is passed to morse.morseBuchstabe with every
	/// replay.
	/// </summary>
	public void allowPlayerInputDelegate() {
		allowPlayerInput = true;
	}
}
