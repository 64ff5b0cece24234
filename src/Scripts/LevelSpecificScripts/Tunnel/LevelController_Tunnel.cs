/*
 * Runs the tunnel level: it plans a random route through the 10×8 grid, fills the grid with
 * letters, and moves the player one cell for each letter the Morse decoder reports. start resets
 * state and plans with wegPlanen while the labels still hold planning marks. It then lets
 * Buchstaben_Tunnel overwrite them with letters and begins listening. Each frame, Update matches
 * the decoder's last letter against the four neighbours, asks Spieler_Tunnel to step, and blocks
 * input for the length of the walk sound. Reaching (9,3) calls success, which stops listening and
 * then either loads the other tunnel on the map or shows the buttons again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelController_Tunnel : LevelController
{
	private const int SEKUNDEN_BIS_WIEDERHOLUNG = 4;
	/// <summary>
	/// Grid size shared with Buchstaben_Tunnel and Spieler_Tunnel for array sizes and bounds
	/// checks.
	/// </summary>
	public const int WIDTH = 10;
	public const int HEIGHT = 8;

	/// <summary>
	/// The player starts at the left edge (0,3), while route planning grows outward from the goal
	/// (9,3) at the right edge.
	/// </summary>
	private const int PLAYER_START_X = 0;
	private const int PLAYER_START_Y = 3;
	private const int PLAYER_ZIEL_X = 9;
	private const int PLAYER_ZIEL_Y = 3;

	public MorseDecoder decoder;
	public Text textanzeige;
	public Buchstaben_Tunnel sumpf;
	private Spieler_Tunnel spieler;
	public GameObject startButton;
	public GameObject turorialButton;

	private float zeitstempelWiederholung;
	private Buchstabe buchstabe;

	// Use this for initialization
	void Start ()
	{
		// The player is looked up among the grid's children, so it must sit under the
		// Buchstaben_Tunnel object.
		spieler = sumpf.GetComponentInChildren<Spieler_Tunnel>();
		reset();
	}

	// Update is called once per frame
	void Update ()
	{
		// Input is read only while running and not blocked by a walk in progress. The checks run
		// up, down, left, right and stop at the first neighbour whose letter matches; letter
		// placement keeps the four neighbours' letters distinct.
		if (state == State.running && allowPlayerInput)
		{
			bool gegangen = false;
			if (decoder.getLetzterBuchstabe() == sumpf.getBuchstabeBeiPosition(spieler.getPosX(), spieler.getPosY() + 1))
			{
				// A matching letter alone does not move the player: up() also needs a lit path
				// piece, otherwise gegangen stays false.
				if (spieler.up())
				{
					gegangen = true;
				}
			}

			else if (decoder.getLetzterBuchstabe() == sumpf.getBuchstabeBeiPosition(spieler.getPosX(), spieler.getPosY() - 1))
			{
				if (spieler.down())
				{
					gegangen = true;
				}
			}

			else if (decoder.getLetzterBuchstabe() == sumpf.getBuchstabeBeiPosition(spieler.getPosX() - 1, spieler.getPosY()))
			{
				if (spieler.left())
				{
					gegangen = true;
				}
			}

			else if (decoder.getLetzterBuchstabe() == sumpf.getBuchstabeBeiPosition(spieler.getPosX() + 1, spieler.getPosY()))
			{
				if (spieler.right())
				{
					gegangen = true;
				}
			}

			if (gegangen)
			{
				// Input stays off until the walk sound has played; allowPlayerInputDelay turns it
				// back on only if the level is still running.
				allowPlayerInput = false;
				StartCoroutine(allowPlayerInputDelay(spieler.soundWalk.length));

				// The goal is checked as soon as the logical cell changes, before the walk
				// animation finishes.
				if (spieler.getPosX() == PLAYER_ZIEL_X && spieler.getPosY() == PLAYER_ZIEL_Y)
				{
					success();
				}
			}

			// The last letter is cleared on every frame that input is accepted, whether it matched
			// or not, so a letter can never trigger a step on a later frame.
			decoder.letzterBuchstabeLoeschen();
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			gameManager.LoadMenuOrMap();
		}
	}
    
	public override void reset()
	{
		base.reset();

		if (SingletonSaver<GlobaleStates>.Instance.gebenBuchstaben.Length < 9)
		{
			SingletonSaver<GlobaleStates>.Instance.gebenBuchstabenSetzen(9);
		}

		textanzeige.text = "";
		allowPlayerInput = false;
		// Hides all path pieces and puts the player straight back at (0,3); the label texts stay
		// as they are until the next start rewrites them.
		sumpf.pfadLoeschen();

		spieler.setPosition(PLAYER_START_X, PLAYER_START_Y);
	}
    
	public override void start()
	{
		// Order matters here. wegPlanen writes its marks into the labels and lights path pieces,
		// and buchstabenZeichnen must run after it because it clears and replaces every label.
		// Input is enabled only once both have finished.
		reset();
		base.start();

		// Generiere einen Weg und Buchstaben
		wegPlanen();
		sumpf.buchstabenZeichnen();
		
		allowPlayerInput = true;

		startButton.SetActive(false);
		turorialButton.SetActive(false);

		decoder.hoerenStarten();
	}

	public override void success()
	{
		// end() runs immediately and stops listening. The coroutine continues afterwards and,
		// after 1.5 s, either leaves the level or restores the buttons.
		base.success();

		textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("win") + "!";
		spieler.playYay();

		allowPlayerInput = false;
		StartCoroutine(successCoroutine());
		
		end();
	}

	IEnumerator successCoroutine()
	{
		// kurz warten
		yield return new WaitForSeconds(1.5f);
		
		if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap == true)
		{
			// Alternates between the two tunnel scenes: coming from "TunnelA" leads to "TunnelB",
			// and anything else leads to "TunnelA".
			GameManager.Instance.LoadMenuOrMap(GameManager.Instance.actionItemComingFrom == "TunnelA" ? "TunnelB" : "TunnelA");
		}
		else
		{
			startButton.SetActive(true);
			turorialButton.SetActive(true);
		}
	}

	public override void end()
	{
		base.end();

		decoder.hoerenStoppen();
	}

	/// <summary>
	/// Plant einen Weg durch den Sumpf, vom Beginn, zum Ende
	/// </summary>

	private void wegPlanen()
	{
		// Setzt gesamten Sumpf zurück
		for (int y = 0; y < HEIGHT; y++)
		{
			// Every cell starts as "o", meaning not yet visited, because the labels serve as the
			// planner's scratch board.
			for (int x = 0; x < WIDTH; x++)
			{
				sumpf.setBuchstabeBeiPosition(x, y, "o");
			}
		}

		// Erzeuge den Planungsweg
		Vector2 wegPlanung = new Vector2(PLAYER_ZIEL_X, PLAYER_ZIEL_Y);
		// A randomised depth-first walk from the goal. Each step moves to a random unvisited
		// neighbour, writes an arrow pointing back to the previous cell, and lights the new cell's
		// piece in that direction. At a dead end, the walk follows the arrow back and marks the
		// cell "x". The grid stays connected without the goal cell, so every cell has been visited
		// by the time the walk returns to the goal. The lit pieces therefore form a tree linking
		// every cell, including the start (0,3), to the goal.
		bool sucheWeg = true;
		bool backAtStart = false;
		List<Vector2> moeglichePos = new List<Vector2>();

		// Marking the goal "w" instead of "o" keeps any step from re-entering it; the dead-end
		// branch stops as soon as it steps back onto it.
		sumpf.setBuchstabeBeiPosition(wegPlanung, "w");

		while (sucheWeg)
		{
			// Suchen im Sumpfbereich nach Buchstaben "o", also einen neuen Weg
			moeglichePos.Clear();

			// Neighbours are gathered left, right, down, up. Off-grid cells read null, and cells
			// holding an arrow or "x" never equal "o", so each cell is entered only once.
			if (sumpf.getBuchstabeBeiPosition(wegPlanung.x - 1, wegPlanung.y) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x - 1, wegPlanung.y));

			if (sumpf.getBuchstabeBeiPosition(wegPlanung.x + 1, wegPlanung.y) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x + 1, wegPlanung.y));

			if (sumpf.getBuchstabeBeiPosition(wegPlanung.x, wegPlanung.y - 1) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x, wegPlanung.y - 1));

			if (sumpf.getBuchstabeBeiPosition(wegPlanung.x, wegPlanung.y + 1) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x, wegPlanung.y + 1));

			// Neuer Weg wird gesucht
			if (moeglichePos.Count == 0)
			{
				Vector2 wegPlanungAlt = wegPlanung;

				// Gehe zurück zum Startpunkt des Wegs
				if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "←")
					wegPlanung = new Vector2(wegPlanung.x - 1, wegPlanung.y);
				else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "→")
					wegPlanung = new Vector2(wegPlanung.x + 1, wegPlanung.y);
				else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↓")
					wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y - 1);
				else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↑")
					wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y + 1);

				// Lösche neu zu suchenden Weg
				sumpf.setBuchstabeBeiPosition(wegPlanungAlt, "x");

				// Check ziel x=9 y=3
				if ((int) wegPlanung.x == PLAYER_ZIEL_X && (int) wegPlanung.y == PLAYER_ZIEL_Y)
				{
					sucheWeg = false;
				}
			}

			// Neuer Block der Weg wird
			else
			{
				Vector2 wegPlanungAlt = wegPlanung;

				// Wähle neuen Block
				int randomZufallszahl = Random.Range(0, moeglichePos.Count);
				wegPlanung = moeglichePos[randomZufallszahl];

				// Weg zeichnen (setzen buchstaben)
				if (wegPlanung.x - wegPlanungAlt.x == 1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "←");
					sumpf.pfadW[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
				else if (wegPlanung.x - wegPlanungAlt.x == -1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "→");
					sumpf.pfadO[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
				else if (wegPlanung.y - wegPlanungAlt.y == 1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "↓");
					sumpf.pfadS[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
				else if (wegPlanung.y - wegPlanungAlt.y == -1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "↑");
					sumpf.pfadN[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
			}
		}
		
		while (!backAtStart)
		{
			Vector2 wegPlanungAlt = wegPlanung;

			// Kehre an den Anfang vom Weg zurück
			if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "←")
				wegPlanung = new Vector2(wegPlanung.x - 1, wegPlanung.y);
			else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "→")
				wegPlanung = new Vector2(wegPlanung.x + 1, wegPlanung.y);
			else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↓")
				wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y - 1);
			else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↑")
				wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y + 1);

			// Buchstabe von Weg austauschen
			sumpf.setBuchstabeBeiPosition(wegPlanungAlt, "w");

			// Prüfe, ob der Anfangspunkt wieder erreicht ist
			if ((int) wegPlanung.x == PLAYER_ZIEL_X && (int) wegPlanung.y == PLAYER_ZIEL_Y)
			{
				backAtStart = true;
			}
		}
	}

	/// <summary>
	/// Erzeugt einen Weg durch den Sumpf, vom Beginn, zum Ende
	/// </summary>
	/// <param name="langsam">Ob das Suchen nach Weg bildlich dargestellt wird</param>
	/// <returns></returns>
	private IEnumerator wegPlanen(bool langsam)
	{
        // Runs the same planning as wegPlanen() as a coroutine. With langsam set, it pauses 0.4 s
        // after every step so the walk can be watched; otherwise it completes in one go.
        UnityEngine.MonoBehaviour.print("Starte Wegplangung");
		
		// Setzt gesamten Sumpf zurück
		for (int y = 0; y < HEIGHT; y++)
		{
			for (int x = 0; x < WIDTH; x++)
			{
                sumpf.setBuchstabeBeiPosition(x, y, "o");
			}
		}

		// Erzeuge den Planungsweg
		Vector2 wegPlanung = new Vector2(PLAYER_ZIEL_X, PLAYER_ZIEL_Y);
		bool sucheWeg = true;
		bool backAtStart = false;
		List<Vector2> moeglichePos = new List<Vector2>();

		sumpf.setBuchstabeBeiPosition(wegPlanung, "w");

		while (sucheWeg)
		{
			// Suchen im Sumpfbereich nach Buchstaben "o", also einen neuen Weg
			moeglichePos.Clear();

            if (sumpf.getBuchstabeBeiPosition(wegPlanung.x - 1, wegPlanung.y) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x - 1, wegPlanung.y));

			if (sumpf.getBuchstabeBeiPosition(wegPlanung.x + 1, wegPlanung.y) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x + 1, wegPlanung.y));

			if (sumpf.getBuchstabeBeiPosition(wegPlanung.x, wegPlanung.y - 1) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x, wegPlanung.y - 1));

			if (sumpf.getBuchstabeBeiPosition(wegPlanung.x, wegPlanung.y + 1) == "o")
				moeglichePos.Add(new Vector2(wegPlanung.x, wegPlanung.y + 1));

			// Neuer Weg wird gesucht
			if (moeglichePos.Count == 0)
			{
				Vector2 wegPlanungAlt = wegPlanung;

				// Gehe zurück zum Startpunkt des Wegs
				if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "←")
					wegPlanung = new Vector2(wegPlanung.x - 1, wegPlanung.y);
				else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "→")
					wegPlanung = new Vector2(wegPlanung.x + 1, wegPlanung.y);
				else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↓")
					wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y - 1);
				else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↑")
					wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y + 1);

				// Lösche neu zu suchenden Weg
				sumpf.setBuchstabeBeiPosition(wegPlanungAlt, "x");

				// Check ziel x=9 y=3
				if ((int) wegPlanung.x == PLAYER_ZIEL_X && (int) wegPlanung.y == PLAYER_ZIEL_Y)
				{
					sucheWeg = false;
				}
			}

			// Neuer Block der Weg wird
			else
			{
				Vector2 wegPlanungAlt = wegPlanung;

				// Wähle neuen Block
				int randomZufallszahl = Random.Range(0, moeglichePos.Count);
				wegPlanung = moeglichePos[randomZufallszahl];

				// Weg zeichnen (setzen buchstaben)
				if (wegPlanung.x - wegPlanungAlt.x == 1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "←");
					sumpf.pfadW[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
				else if (wegPlanung.x - wegPlanungAlt.x == -1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "→");
					sumpf.pfadO[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
				else if (wegPlanung.y - wegPlanungAlt.y == 1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "↓");
					sumpf.pfadS[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
				else if (wegPlanung.y - wegPlanungAlt.y == -1)
				{
					sumpf.setBuchstabeBeiPosition(wegPlanung, "↑");
					sumpf.pfadN[(int) wegPlanung.x, (int) wegPlanung.y].gameObject.SetActive(true);
				}
			}

			// Warte ein bisschen
			if (langsam)
				yield return new WaitForSeconds(0.4f);
		}

		while (!backAtStart)
		{
			Vector2 wegPlanungAlt = wegPlanung;

			// Kehre an den Anfang vom Weg zurück
			if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "←")
				wegPlanung = new Vector2(wegPlanung.x - 1, wegPlanung.y);
			else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "→")
				wegPlanung = new Vector2(wegPlanung.x + 1, wegPlanung.y);
			else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↓")
				wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y - 1);
			else if (sumpf.getBuchstabeBeiPosition(wegPlanung) == "↑")
				wegPlanung = new Vector2(wegPlanung.x, wegPlanung.y + 1);

			// Buchstabe von Weg austauschen
			sumpf.setBuchstabeBeiPosition(wegPlanungAlt, "w");

			// Prüfe, ob der Anfangspunkt wieder erreicht ist
			if ((int) wegPlanung.x == PLAYER_ZIEL_X && (int) wegPlanung.y == PLAYER_ZIEL_Y)
			{
				backAtStart = true;
			}

			// Warte ein bisschen
			if (langsam)
				yield return new WaitForSeconds(0.4f);
		}
		
		print("Fertig mit Planen");
	}

	/// <summary>
	/// Turns input back on after the delay, but only while the state is still running, so input
	/// stays off once the level has stopped.
	/// </summary>
	IEnumerator allowPlayerInputDelay(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		
		if (state == State.running)
		{
			allowPlayerInput = true;
		}
	}
}
