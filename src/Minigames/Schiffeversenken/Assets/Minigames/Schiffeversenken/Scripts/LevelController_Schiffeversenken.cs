/*
 * Runs a two-player battleship game on a 10x10 grid, against the computer or a second local
 * player. Start builds one shared marker grid and calls reset, and start places both fleets at
 * random and hands the first turn to player 0 through spielerWechseln. Keyboard or morse letters
 * set the target through setzeZiel. shoot runs shootCoroutine, which records each shot in treffer
 * for the board that was fired at, redraws markers, switches turns on a miss and then checks for
 * game end. Update starts computerAmZug when spielerWechseln raises computerDran. The computer
 * shoots through the same coroutine, and it reuses posFrei, which ship placement also uses and
 * each caller refills before use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class LevelController_Schiffeversenken : LevelController {
	public static readonly int GROESSE = 10;
	public static readonly int ANZ_SCHIFFE = 10;
	/// <summary>
	/// Sets the outer length of schiffe and treffer, so index 0 is the first player and index 1 the
	/// second.
	/// </summary>
	private static int anzSpieler = 2;

	public bool debugComputer;
	public bool computerVerzoegert, schiessenVerzoegert;
	public bool computerGegenComputer;
	public MorseDecoder morse;
	public GameObject[] beiStartSichtbarMachen;
	public GameObject[] beiAnzeigewechselSichtbarMachen;
	public Text textanzeige;
	public Text zielTextAnzeige, spielerTextAnzeige;
	public GameObject startButtonEinzel, startButtonMehrspieler;
	public GameObject ansichtWechselnButton;
	public float warteZeit;
	private float zeitstempel;
	private int activeSpieler;
	private int angezeigterSpieler;
	/// <summary>
	/// Filled in Start from the two inspector arrays, so schiffe[i] is null until Start has run.
	/// </summary>
	public Schiff[][] schiffe = new Schiff[anzSpieler][];
	public Schiff[] schiffeSpieler0 = new Schiff[ANZ_SCHIFFE];
	public Schiff[] schiffeSpieler1 = new Schiff[ANZ_SCHIFFE];
	/// <summary>
	/// One marker per cell, shared by both boards; zeichneAlleZeichen repaints it for whichever
	/// board is shown.
	/// </summary>
	public GameObject[,] kreuzeKreise = new GameObject[GROESSE,GROESSE];
	public RectTransform kreuzeKreiseSpielbrett;
	public GameObject kreuzKreisPrefab;
	public GameObject boomPlatsch;
	public Sprite spriteKreuz,spriteKreis,spriteLeer;
	public AudioClip soundPeng,soundBoom,soundPlatsch,soundBlubb;
	AudioSource audioSource;
	int idTriggerBoom = Animator.StringToHash ("Trigger_Boom");
	int idTriggerPlatsch = Animator.StringToHash ("Trigger_Platsch");
	/// <summary>
	/// Scratch grid; schiffeVerteilen uses it for cells still open to ships, computerAmZug for
	/// cells still worth shooting.
	/// </summary>
	bool[,] posFrei = new bool[GROESSE,GROESSE];
	/// <summary>
	/// Per board: '-' unshot, 'o' miss, 'x' hit, 'v' part of a sunk ship; rundUmTreffer briefly
	/// writes 'X' while it searches.
	/// </summary>
	char[][,] treffer = new char[anzSpieler][,];
	/// <summary>
	/// Shared with computerAmZug, whose loop keeps shooting while the last shot set this true.
	/// </summary>
	bool hit;
	bool computerGegner,computerDran;
	int zielX,zielY;
	
	void Start() {
		audioSource = GetComponent<AudioSource> ();
		for(int i = 0; i<anzSpieler; i++) {
			if(i == 0)
				schiffe[i] = schiffeSpieler0;
			if(i == 1)
				schiffe[i] = schiffeSpieler1;
			treffer [i] = new char[GROESSE,GROESSE];
		}
		for(int i = 0; i<GROESSE*GROESSE; i++) {
			// Cell index i maps to column i%10 and row i/10, e.g. i=23 gives x=3, y=2.
			kreuzeKreise[i%GROESSE,i/GROESSE] = Instantiate(kreuzKreisPrefab);
			kreuzeKreise[i%GROESSE,i/GROESSE].transform.SetParent(kreuzeKreiseSpielbrett,false);	
			// Centres each marker in its cell with row 0 at the top; on a 500-wide board, x=3
			// lands at 3.5*50=175.
			kreuzeKreise[i%GROESSE,i/GROESSE].transform.localPosition = new Vector3((i%GROESSE+0.5f)*kreuzeKreiseSpielbrett.rect.width/GROESSE,kreuzeKreiseSpielbrett.rect.height-(i/GROESSE+0.5f)*kreuzeKreiseSpielbrett.rect.height/GROESSE,kreuzeKreise[i%GROESSE,i/GROESSE].transform.localPosition.z);
		}
		reset ();
	}

	private int gemorsterBuchstabe;
	void Update () {
		if(state == State.running) {
			if(Time.time > zeitstempel+warteZeit) {
				zeitstempel = Time.time;
			}
			if(allowPlayerInput) {
				if(Input.anyKeyDown) {
					if(Input.inputString.Length > 0) {
						// Stores the character code of the first typed character so it can be
						// compared with digits and letters below.
						gemorsterBuchstabe = Input.inputString[0];
					}
				}
				// A morse letter read in the same frame replaces the keyboard character.
				if(!string.IsNullOrEmpty(morse.getLetzterBuchstabe())) {
					gemorsterBuchstabe = morse.getLetzterBuchstabe()[0];
				}
				
				// Digits choose the row and lowercase letters the column, keeping the other
				// coordinate, e.g. 'c' sets x=2 and '7' sets y=7; other characters are ignored.
				if(gemorsterBuchstabe >= '0' && gemorsterBuchstabe <= '9') {
					setzeZiel(zielX,gemorsterBuchstabe - '0');
				}
				else if(gemorsterBuchstabe >= 'a' && gemorsterBuchstabe <= 'z') {
					setzeZiel(gemorsterBuchstabe - 'a',zielY);
				}
				// Cleared so the same character is not applied again next frame.
				gemorsterBuchstabe = 0;
			}
			// Runs even while input is blocked, so letters morsed during the computer's turn are
			// discarded.
			morse.letzterBuchstabeLoeschen();

			keyboardInString = string.Empty;
			// Cleared before the coroutine starts so each turn starts the computer only once;
			// angezeigterSpieler is then the board of the player it shoots at.
			if(computerDran) {
				computerDran = false;
				StartCoroutine(computerAmZug(angezeigterSpieler));
			}
   	 	}

		if(Input.GetKeyDown(KeyCode.Escape)) {
			if(screenManager.getCurrentScreen()=="EinstellungenScreen") {
				screenManager.SwitchScreen("MainScreen");
			}
			else {
				gameManager.LoadMenuOrMap();
			}
        }
	}

	public override void reset () {
		base.reset ();

		textanzeige.text = string.Empty;
		allowPlayerInput = false;
		computerDran = false;
		setzeZiel (-1, -1);
		for(int i = 0; i<anzSpieler; i++) {
			for(int j = 0; j<GROESSE*GROESSE; j++) {
				treffer[i][j%GROESSE,j/GROESSE] = '-';
				// Markers are shared by both boards, so they are hidden during the first pass
				// only.
				if(i == 0)
					kreuzeKreise[j%GROESSE,j/GROESSE].SetActive(false);
			}
		}
		spielerTextAnzeige.text = string.Empty;
		foreach(GameObject g in beiStartSichtbarMachen) {
			g.SetActive(false);
		}
	}
	public override void start() {
		reset();
		base.start();
		warteZeit = 10f;
		zeitstempel = -100f;
		startButtonEinzel.SetActive(false);
		startButtonMehrspieler.SetActive(false);
		for(int i = 0; i<anzSpieler; i++)
		{
			schiffeVerteilen(i);
			foreach (Schiff s in schiffe[i]) {
				s.trefferLoeschen();
			}
		}
		// spielerWechseln increments first, so -1 becomes 0 and player 0 takes the first turn,
		// looking at player 1's board.
		activeSpieler = -1;
		spielerWechseln();
		for(int i = 0; i<GROESSE*GROESSE; i++) {
			kreuzeKreise[i%GROESSE,i/GROESSE].SetActive(true);
		}
		foreach(GameObject g in beiStartSichtbarMachen) {
			g.SetActive(true);
		}
		allowPlayerInput = true;

		morse.hoerenStarten();
	}
	public override void end() {
		base.end();
		morse.hoerenStoppen();
		allowPlayerInput = false;
		foreach(GameObject g in beiStartSichtbarMachen) {
			g.SetActive(false);
		}
		zeichneAlleZeichen(-1);
	}
	public void startButtonsAnzeigen() {
		startButtonEinzel.SetActive(true);
		startButtonMehrspieler.SetActive(true);
	}
	/// <summary>
	/// Reached from testeSpielEnde when player 0 fired the shot that ended the game.
	/// </summary>
	public override void success() {
		base.success();

		end();

		if(computerGegner)
			textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("win")+"!";
		else
			textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("player")+" 1 "+SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("schiffeversenken.has_won")+"!";


		StartCoroutine(successCoroutine());
    }
    IEnumerator successCoroutine()
    {
        yield return new WaitForSeconds(1.5f);
		if(SingletonSaver<GlobaleEinstellungen>.Instance.usingMap)
			GameManager.Instance.LoadMenuOrMap("Hafen");
		else
			startButtonsAnzeigen();
    }
	/// <summary>
	/// Reached when player 1 (the computer, when computerGegner is set) fired the shot that ended
	/// the game.
	/// </summary>
	public override void fail() {
		base.fail();

		end();

		if(computerGegner)
			textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("fail")+"!";
		else
			textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("player")+" 2 "+SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("schiffeversenken.has_won")+"!";

		StartCoroutine(failCoroutine());
	}
	IEnumerator failCoroutine() {
		yield return new WaitForSeconds(1.5f);
		if(!SingletonSaver<GlobaleEinstellungen>.Instance.usingMap)
			startButtonsAnzeigen();
		else {
			yield return new WaitForSeconds(1f);
			GameManager.Instance.LoadMenuOrMap();
		}
	}
	public void starteSpiel(bool mehrspieler) {
		if(mehrspieler) {
			computerGegner = false;
		}
		else {
			computerGegner = true;
		}
		start ();
	}
	public void toggleVerzoegerungComputer() {
		computerVerzoegert = !computerVerzoegert;
	}
	public void toggleVerzoegerungSchiessen() {
		schiessenVerzoegert = !schiessenVerzoegert;
	}
	public void toggleComputerGegenComputer() {
		computerGegenComputer = !computerGegenComputer;
	}
	public void shoot() {
		// Only fires while the opponent's board is shown, never at the shooter's own board.
		if(activeSpieler != angezeigterSpieler && allowPlayerInput) {
			StartCoroutine(shootCoroutine(angezeigterSpieler));
		}
	}
	IEnumerator shootCoroutine(int spieler) {
		allowPlayerInput = false;
		// Targets left at -1 by setzeZiel fail this check and only print a message.
		if(zielX >= 0 && zielX<GROESSE && zielY>= 0 && zielY<GROESSE) {
			int shipHitIndex = -1;
			audioSource.clip = soundPeng;
			if(schiessenVerzoegert)
				audioSource.Play();

			if(schiessenVerzoegert) 
				yield return new WaitForSeconds(2f);
			
			hit = false;

			// Stops at the first ship that reports a hit, and remembers its index for the sunk
			// check below.
			for(int i = 0; i<schiffe[activeSpieler].Length && !hit; i++) {
				if(schiffe[spieler][i].hit(new Vector2(zielX,zielY))) {
					hit = true;
					shipHitIndex = i;
				}
			}
			int width = (int)boomPlatsch.transform.parent.GetComponent<RectTransform>().rect.width;
			int height = (int)boomPlatsch.transform.parent.GetComponent<RectTransform>().rect.height;
			// Puts the effect in the target cell using the same top-down layout as the markers.
			boomPlatsch.transform.localPosition = new Vector3((0.5f+zielX)*width/GROESSE,height-(0.5f+zielY)*height/GROESSE,boomPlatsch.transform.localPosition.z);
			if(hit) {
				treffer[spieler][zielX,zielY] = 'x';
				if(schiessenVerzoegert) {
					boomPlatsch.GetComponent<Animator>().SetTrigger(idTriggerBoom);
					audioSource.clip = soundBoom;
					audioSource.Play();
				}
			}
			else {
				treffer[spieler][zielX,zielY] = 'o';
				if(schiessenVerzoegert) {
					boomPlatsch.GetComponent<Animator>().SetTrigger(idTriggerPlatsch);
					audioSource.clip = soundPlatsch;
					audioSource.Play();
				}
			}
			if(schiessenVerzoegert)
				yield return new WaitForSeconds(1.5f);

			// On sinking, walks the ship from its start cell along its direction, e.g. start
			// (2,5), direction (1,0), length 3 marks (2,5), (3,5) and (4,5) as 'v'.
			if(hit && schiffe[spieler][shipHitIndex].versenkt()) {
				for(int i = 0; i<schiffe[spieler][shipHitIndex].laenge; i++) {
					int x = (int)(schiffe[spieler][shipHitIndex].getPosition().x+schiffe[spieler][shipHitIndex].directions().x*i);
					int y = (int)(schiffe[spieler][shipHitIndex].getPosition().y+schiffe[spieler][shipHitIndex].directions().y*i);
					treffer[spieler][x,y] = 'v';
					if(spieler == angezeigterSpieler)
						zeichenZeichnen(spieler,x,y);
				}
				if(schiessenVerzoegert) {
					audioSource.clip = soundBlubb;
					audioSource.Play();
				}
			}
			if(spieler == angezeigterSpieler)
				zeichenZeichnen (spieler,zielX,zielY);


			// Only a miss passes the turn; after a hit the same player shoots again.
			if(!hit) {
				if(schiessenVerzoegert)
					yield return new WaitForSeconds(2f);
				else
					yield return new WaitForSeconds(1f);
				spielerWechseln();
			}
		}
		else {
			print ("Ziel außer Reichweite");
		}
		// Clears the target so the next shot needs fresh coordinates.
		setzeZiel(-1,-1);
		// With a computer opponent, input returns only when player 0 holds the turn.
		if(!computerGegner || activeSpieler == 0)
			allowPlayerInput = true;
		// Runs after every shot, out-of-range ones included.
		testeSpielEnde();
	}
	private void testeSpielEnde() {
		// Checks both fleets; the winner is taken from activeSpieler, which still holds the
		// shooter because a hit does not switch turns.
		bool ende = false;
		{
			bool alleVersenkt;
			for(int i = 0; i<anzSpieler; i++) {
				alleVersenkt = true;
				for(int j = 0; j<schiffe[i].Length; j++) {
					if(!schiffe[i][j].versenkt())
						alleVersenkt = false;
				}
				if(alleVersenkt) {
					ende = true;
				}
			}
		}
	
		if(ende) {
			if(activeSpieler == 0) {
				success();
			}
			else {
				fail();
			}
		}
	}
	
	/// <summary>
	/// Shows the target as column letter and row digit, e.g. (2,7) shows "C 7" and (-1,-1) shows
	/// "-- --".
	/// </summary>
	private void setzeZiel(int x,int y) {
		zielX = x;
		zielY = y;
		string ziel = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("schiffeversenken.aim")+":\n";
		if(zielX>=0 && zielX<GROESSE)
			ziel += (char)('A'+zielX)+" ";
		else
			ziel += "-- ";
		if(zielY>=0 && zielY<GROESSE)
			ziel += zielY;
		else
			ziel += "--";
		zielTextAnzeige.text = ziel;
	}
	public void schiffeVerteilen(int spieler) {
		int x,y;
		List<Vector2> positions;
		bool allShipsPlaced = false;
		// Up to 100 attempts; an attempt fails when any ship finds no valid start cell, and the
		// next attempt places every ship again. If all attempts fail, the positions from the last
		// attempt remain.
		for(int i = 0; i<100 && !allShipsPlaced; i++) {
			for(x=0; x<GROESSE; x++)
				for(y=0; y<GROESSE; y++)
					posFrei[x,y] = true;
			allShipsPlaced = true;
			// The ship count is read from player 0's fleet for both players.
			for(int j = 0; j<schiffe[0].Length; j++) {
				int ranOri = UnityEngine.Random.Range(0,4);
				if(ranOri == 0) {
					schiffe[spieler][j].setOrientation(Orientierung.Nord);
				}
				else if(ranOri == 1) {
					schiffe[spieler][j].setOrientation(Orientierung.Ost);
				}
				else if(ranOri == 2) {
					schiffe[spieler][j].setOrientation(Orientierung.Sued);
				}
				else {
					schiffe[spieler][j].setOrientation(Orientierung.West);
				}
				positions = getRandomValidPosition(schiffe[spieler][j]);
				if(positions.Count > 0) {
					schiffe[spieler][j].setPosition(positions[UnityEngine.Random.Range(0,positions.Count)]);
					// Marks the eight neighbours of every ship cell as taken, which blocks later
					// ships from these cells and the cells around them.
					for(int l = 0; l<schiffe[spieler][j].laenge; l++) {
						x = (int)(schiffe[spieler][j].getPosition()+l*schiffe[spieler][j].directions()).x;
						y = (int)(schiffe[spieler][j].getPosition()+l*schiffe[spieler][j].directions()).y;
						if(x-1>= 0 && y-1 >= 0) posFrei[x-1,y-1] = false;
						if(x-1>= 0) posFrei[x-1,y] = false;
						if(x-1>= 0 && y+1 < GROESSE) posFrei[x-1,y+1] = false;
						if(y-1>= 0) posFrei[x,y-1] = false;
						if(y+1 < GROESSE) posFrei[x,y+1] = false;
						if(x+1<GROESSE && y-1 >= 0) posFrei[x+1,y-1] = false;
						if(x+1<GROESSE) posFrei[x+1,y] = false;
						if(x+1<GROESSE && y+1 < GROESSE) posFrei[x+1,y+1] = false;
					}
				}
				else {
					allShipsPlaced = false;
				}
			}

		}
	}

	/// <summary>
	/// Returns every start cell from which all cells of the ship, in its current direction, lie on
	/// the board and are still open in posFrei; the caller chooses one at random.
	/// </summary>
	private List<Vector2> getRandomValidPosition(Schiff schiff) {
		List<Vector2> pos = new List<Vector2>();
		int x,y;
		for(x = 0; x<GROESSE; x++) {
			for(y=0; y<GROESSE; y++) {
				bool addPos = true;
				Vector2 tmppos = new Vector2(x,y);
				for(int i = 0; i<schiff.laenge; i++) {
					Vector2 checkPosition = tmppos+(schiff.directions()*i);
					if((int)checkPosition.x < 0 || (int)checkPosition.x >= GROESSE || (int)checkPosition.y < 0 || (int)checkPosition.y >= GROESSE) {
						addPos = false;
					}
					else if(!posFrei[(int)checkPosition.x,(int)checkPosition.y]) {
						addPos = false;
					}
				}
				if(addPos) {
					pos.Add(tmppos);
				}
			}
		}
		return pos;
	}
	/// <summary>
	/// Advances the turn and shows the other player's board, e.g. active 0 becomes 1 and the shown
	/// board becomes 0.
	/// </summary>
	public void spielerWechseln() {
		activeSpieler++;
		activeSpieler %= anzSpieler;
		angezeigterSpieler = activeSpieler;
		angezeigterSpieler++;
		angezeigterSpieler %= anzSpieler;
		anzeigeAktualisieren();

		// The computer plays player 1 when computerGegner is set; with computerGegenComputer it
		// also plays player 0.
		if(computerGegner && activeSpieler != 0) {
			allowPlayerInput = false;
			computerDran = true;
		}
		else {
			allowPlayerInput = true;
			if(computerGegenComputer) {
				computerDran = true;
			}
		}
	}

	public void ansichtWechseln() {
		// Blocked during the computer's turn so the human cannot change which board the computer
		// fires at.
		if(!computerGegner || activeSpieler == 0) {
			angezeigterSpieler++;
			angezeigterSpieler %= anzSpieler;
			anzeigeAktualisieren();
		}
	}
	public void anzeigeAktualisieren() {
		//treffer anzeige aktualisieren
		//angezeigten spieler anzeigen
		for(int i = 0; i<anzSpieler; i++) {
			for(int j = 0; j<schiffe[i].Length; j++) {
				// Ships are visible only while the active player views their own board.
				if(i == angezeigterSpieler && angezeigterSpieler == activeSpieler)
					schiffe[i][j].setVisibility(true);
				else
					schiffe[i][j].setVisibility(false);
			}
		}
		foreach(GameObject g in beiAnzeigewechselSichtbarMachen) {
			// These objects appear only while the opponent's board is shown.
			g.SetActive(angezeigterSpieler!=activeSpieler);
		}
		ansichtWechselnButton.SetActive(!computerGegner || activeSpieler == 0);
		zeichneAlleZeichen(angezeigterSpieler);
		if(computerGegner) {
			if(activeSpieler != 0)
				spielerTextAnzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("enemy");
			else
				spielerTextAnzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("player");
		}
		else {
			spielerTextAnzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("player")+" "+(activeSpieler+1);
		}
	}

	public void zeichenZeichnen(int spieler, int posX, int posY) {
		SpriteRenderer sr = kreuzeKreise[posX,posY].GetComponent<SpriteRenderer>();
		// A negative player blanks the cell; end uses this to clear the whole grid.
		if(spieler < 0) {
			sr.sprite = spriteLeer;
		}
		else {
			if(treffer[spieler][posX,posY] == 'x') {
				sr.sprite = spriteKreuz;
				sr.color = Color.red;
			}
			else if(treffer[spieler][posX,posY] == 'v') {
				sr.sprite = spriteKreuz;
				sr.color = Color.black;
			}
			else if(treffer[spieler][posX,posY] == 'o') {
				sr.sprite = spriteKreis;
				sr.color = Color.blue;
			}
			else {
				sr.sprite = spriteLeer;
			}
		}
	}
	public void zeichneAlleZeichen(int spieler) {
		for(int i = 0; i<GROESSE*GROESSE; i++) {
			zeichenZeichnen(spieler,i%GROESSE,i/GROESSE);
		}
	}

	/// <summary>
	/// Repeats while the last shot hit and the game is running; hit starts true so the loop is
	/// entered, and a miss makes shootCoroutine switch players and leave hit false.
	/// </summary>
	private IEnumerator computerAmZug(int gegenSpieler) {
		int angeschossenX = -1;
		int angeschossenY = -1;
		SpriteRenderer sr = null;
		List<Vector2> possiblePos = new List<Vector2>();
		bool angeschossen = false;
		hit = true;
		while(hit && state == State.running) {
			angeschossen = false;
			if(computerVerzoegert) {
				yield return new WaitForSeconds(1f);
			}
			else {
				yield return new WaitForSeconds(0.3f);
			}

			// Rebuilds posFrei from scratch each round, since shots have changed the board.
			for(int x = 0; x<GROESSE; x++) {
				for(int y = 0; y<GROESSE; y++) {
					posFrei[x,y] = true;
					if(debugComputer) {
						sr = kreuzeKreise[x,y].GetComponent<SpriteRenderer>();
						if(treffer[gegenSpieler][x,y] != 'x')
							sr.sprite = spriteKreis;
						if(posFrei[x,y])
							sr.color = Color.green;
					}
				}
			}

			possiblePos.Clear();
			for(int x = 0; x<GROESSE; x++) {
				for(int y = 0; y<GROESSE; y++) {
					if(debugComputer) {
						sr = kreuzeKreise[x,y].GetComponent<SpriteRenderer>();
					}
					// Shot cells are no longer candidates.
					if(treffer[gegenSpieler][x,y] != '-') {
						posFrei[x,y] = false;
						if(debugComputer) {
							sr.color = Color.black;
						}
					}
					// Neighbours of sunk cells are dropped; removePossiblePos clears posFrei, so
					// cells later in the scan are never added and earlier ones are removed from
					// the list.
					if(treffer[gegenSpieler][x,y] == 'v') {
						removePossiblePos(possiblePos,x-1,y-1);
						removePossiblePos(possiblePos,x-1,y);
						removePossiblePos(possiblePos,x-1,y+1);
						removePossiblePos(possiblePos,x,y-1);
						removePossiblePos(possiblePos,x,y+1);
						removePossiblePos(possiblePos,x+1,y-1);
						removePossiblePos(possiblePos,x+1,y+1);
						removePossiblePos(possiblePos,x+1,y);
					}
					// Remembers the last unsunk hit in scan order as the starting point for the
					// follow-up search.
					if(treffer[gegenSpieler][x,y] == 'x') {
						angeschossen = true;
						angeschossenX = x;
						angeschossenY = y;
						if(debugComputer) {
							sr.color = new Color(1f,0.5f,0);
						}
					}
					if(posFrei[x,y]) {
						possiblePos.Add(new Vector2(x,y));
					}
				}
			}

			// Drops free cells with no free or hit neighbour up, down, left or right.
			for(int x = 0; x<GROESSE; x++) {
				for(int y = 0; y<GROESSE; y++) {
					if(posFrei[x,y]) {
						bool umgebenVonFreiemFeld = false;
						if(x-1 >= 0) {
							if(posFrei[x-1,y] || checkUmgebung(gegenSpieler,x-1,y,'x')) {
								umgebenVonFreiemFeld = true;
							}
						}
						if(x+1 < GROESSE) {
							if(posFrei[x+1,y] || checkUmgebung(gegenSpieler,x+1,y,'x')) {
								umgebenVonFreiemFeld = true;
							}
						}
						if(y-1 >= 0) {
							if(posFrei[x,y-1] || checkUmgebung(gegenSpieler,x,y-1,'x')) {
								umgebenVonFreiemFeld = true;
							}
						}
						if(y+1 < GROESSE) {
							if(posFrei[x,y+1] || checkUmgebung(gegenSpieler,x,y+1,'x')) {
								umgebenVonFreiemFeld = true;
							}
						}
						if(!umgebenVonFreiemFeld) {
							removePossiblePos(possiblePos,x,y);
							if(debugComputer)
								kreuzeKreise[x,y].GetComponent<SpriteRenderer>().color = Color.grey;
						}
					}
				}
			}

			if(debugComputer && computerVerzoegert) {yield return new WaitForSeconds(0.5f);}

			// An unsunk hit overrides the general candidates with cells extending that hit.
			if(angeschossen) {
				possiblePos = rundUmTreffer(gegenSpieler,angeschossenX,angeschossenY);
			}
			if(debugComputer && computerVerzoegert) {yield return new WaitForSeconds(0.5f);}
			if(possiblePos.Count > 0) {
				Vector2 chosenPos = possiblePos[UnityEngine.Random.Range(0,possiblePos.Count)];
				if(debugComputer) {
					sr = kreuzeKreise[(int)chosenPos.x,(int)chosenPos.y].GetComponent<SpriteRenderer>();
					sr.sprite = spriteKreis;
					sr.color = Color.red;
				}
				setzeZiel((int)chosenPos.x,(int)chosenPos.y);
				if(debugComputer && computerVerzoegert) {yield return new WaitForSeconds(1f);}
				if(debugComputer) 
					sr.sprite = spriteLeer;
				// Shoots through the same coroutine as a human, which records the shot, may switch
				// players and sets hit for the loop test.
				yield return shootCoroutine(gegenSpieler);
			}
			else {
				Debug.LogError("keine Möglichen Positionen gefunden!");
			}
		}
	}
	private List<Vector2> removePossiblePos(List<Vector2> possiblePos,int x,int y) {
		// Removes a cell only once: it must be on the board and still free.
		if(x >= 0 && y >= 0 && x < GROESSE && y < GROESSE && posFrei[x,y]) {
			if(debugComputer)
				kreuzeKreise[x,y].GetComponent<SpriteRenderer>().color = Color.grey;
			posFrei[x,y] = false;
			possiblePos.Remove(new Vector2(x,y));
		}
		return possiblePos;
	}
	/// <summary>
	/// Collects free cells that extend a hit or a line of hits. The cell is marked 'X' so the
	/// recursion through markAngeschossen does not return to it. Horizontal neighbours are tried
	/// only when neither vertical neighbour is a hit, and the reverse. E.g. hits (4,5) and (5,5)
	/// starting at (5,5) yield (3,5) and (6,5), with no vertical cells.
	/// </summary>
	private List<Vector2> rundUmTreffer(int spieler,int x,int y) {
		List<Vector2> positionsToHit = new List<Vector2>();
		if(treffer[spieler][x,y] != 'X') {
			treffer[spieler][x,y] = 'X';
			if(!checkUmgebung(spieler,x,y+1,'x') && !checkUmgebung(spieler,x,y-1,'x')) {
				positionsToHit = markAngeschossen(spieler,x-1,y,positionsToHit);
				positionsToHit = markAngeschossen(spieler,x+1,y,positionsToHit);
			}
			if(!checkUmgebung(spieler,x-1,y,'x') && !checkUmgebung(spieler,x+1,y,'x')) {
				positionsToHit = markAngeschossen(spieler,x,y-1,positionsToHit);
				positionsToHit = markAngeschossen(spieler,x,y+1,positionsToHit);
			}
		}
		// Restores the plain hit marker after the search.
		treffer[spieler][x,y] = 'x';
		return positionsToHit;
	}
	private List<Vector2> markAngeschossen(int spieler,int x,int y,List<Vector2> positionsToHit) {
		if(x >= 0 && y >= 0 &&  x < GROESSE && y < GROESSE)
		{
			// A free neighbour becomes a candidate; a neighbour holding a plain hit continues the
			// search through it, while the 'X' cell of the caller matches neither branch.
			if(posFrei[x,y]) {
				positionsToHit.Add(new Vector2(x,y));
				if(debugComputer)
					kreuzeKreise[x,y].GetComponent<SpriteRenderer>().color = Color.yellow;
			}
			else if(treffer[spieler][x,y] == 'x') {
				positionsToHit.AddRange(rundUmTreffer(spieler,x,y));
			}
		}
		return positionsToHit;
	}
	private bool checkUmgebung(int spieler,int x,int y,char checkFor) {
		if(x >= 0 && y >= 0 && x < GROESSE && y < GROESSE) {
			// Lower-casing makes a temporary 'X' count as a hit.
			if(treffer[spieler][x,y].ToString().ToLower() == checkFor.ToString().ToLower()) {
				return true;
			}
			else {
				return false;
			}
		}
		// Cells off the board never match.
		return false;
	}
}
