/*
 * Runs a listening exercise: start builds seven groups of five weighted random letters from the
 * player's listening set and plays them as Morse. Typed text comes from a physical or on-screen
 * keyboard into a Morse input field. Submitting compares it with the generated text by Levenshtein
 * distance, shows both texts and a percentage, and counts more than 90 % as success, which raises
 * the listening level. reset, start and end toggle the start, finish and keyboard objects so only
 * the controls for the current state are visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController_FuenfergruppenHoeren : LevelController {
	public const int ANZ_GRUPPEN = 7;
	public const int LAENGE_GRUPPEN = 5;

	public Text debugText;
	public MorseGenerator morse;
	public Text anzeigeErgebnis;

	public GameObject keyboard;
	public GameObject startButton;
	public GameObject finishButton;
	public InputFieldMorse inputField;
	public Text playerInput;
	public Text correctInput;

	/// <summary>
	/// start replaces this with freshly generated text before the finish button is shown.
	/// </summary>
	private string textToMorse = "ABCDE FGHIJ KLMNO PQRST UVWXY ZABCD";

	void Start() {
		float deltaX = 0;
		float deltaY = 0;
		//größeres Morse-Keyboard für Mobile Geräte hat das (matchbox_morsen) Keyboard verschoben, deshalb hier alles wieder verschieben
		if (Screen.height > Screen.width) {
			deltaY += 110; //Portrait
		} else {
			deltaX -= 100; //Landscape
		}
		inputField.transform.localPosition = new Vector3(inputField.transform.localPosition.x + deltaX, inputField.transform.localPosition.y + deltaY, inputField.transform.localPosition.z);

		if (Screen.height > Screen.width) {
			deltaY = 0;
		} else {
			deltaX = 210; //Landscape
		}
		startButton.transform.localPosition = new Vector3(startButton.transform.localPosition.x + deltaX, startButton.transform.localPosition.y + deltaY, startButton.transform.localPosition.z);

		reset();
	}

	void Update() {
		if (state == State.running && Input.anyKeyDown) {
			// Space and Return pass this check too, so they are forwarded with the frame's
			// inputString like a letter.
			if (Buchstabe.isValidBuchstabe(Input.inputString.ToLower()) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) {
				keyboardInput(Input.inputString.ToUpper());
			}
			else if (Input.GetKeyDown(KeyCode.Backspace)) {
				keyboardBackspace();
			}
			else if (Input.GetKeyDown(KeyCode.Delete)) {
				keyboardDelete();
			}
			else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
				inputField.caretBackward();
			}
			else if (Input.GetKeyDown(KeyCode.RightArrow)) {
				inputField.caretForward();
			}
		}

		// Synced every frame so the field only takes caret and text changes while the level allows
		// input.
		inputField.active = allowPlayerInput;

		if (Input.GetKeyDown(KeyCode.Escape)) {
			gameManager.LoadMenuOrMap();
		}
	}

	public override void reset() {
		base.reset();

		keyboard.SetActive(false);
		startButton.SetActive(true);
		finishButton.SetActive(false);
		allowPlayerInput = false;

		inputField.reset();
		playerInput.text = string.Empty;
		correctInput.text = string.Empty;
		anzeigeErgebnis.text = string.Empty;
	}

	public override void start() {
		// Resetting first clears result texts and the input field from a previous round.
		reset();
		base.start();

		if(SingletonSaver<GlobaleEinstellungen>.Instance.isMobileOrWebPlatform()) {
			keyboard.SetActive(true);
		}

		startButton.SetActive(false);
		inputField.text.gameObject.SetActive(true);

		textToMorse = string.Empty;
		// Each group gets a trailing space, giving 7 × 6 = 42 characters; Trim removes the final
		// space before scoring.
		for (int i = 0; i < ANZ_GRUPPEN; i++) {
			for (int j = 0; j < LAENGE_GRUPPEN; j++) {
				textToMorse += Buchstabe.getWeightedBuchstabeHoeren(SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben).buchstabe;
			}
			textToMorse += " ";
		}

		morse.morseString(" " + textToMorse); //Führende Space für Startsignal
		finishButton.SetActive(true);
		allowPlayerInput = true;
	}

	public override void end() {
		base.end();

		morse.stopMorsing();
		allowPlayerInput = false;
		keyboard.SetActive(false);
		startButton.SetActive(true);
		finishButton.SetActive(false);
	}

	public override void success() {
		base.success();
		// The level rises only here, before end hides the controls.
		SingletonSaver<GlobaleStates>.Instance.levelUpHoeren();
		end();
	}

	public override void fail() {
		base.fail();
		end();
	}

	public override void keyboardInput(string key) {
		if (allowPlayerInput) {
			inputField.keyboardInput(key.ToUpper());
		}
	}

	public override void keyboardBackspace() {
		if (allowPlayerInput) {
			inputField.keyboardBackspace();
		}
	}

	public void keyboardDelete() {
		if (allowPlayerInput) {
			inputField.keyboardDelete();
		}
	}

	public void submit() {
		if (testeGewonnen()) { //testeGewonnen muss vor success!!
			success();
		}
		else {
			fail();
		}
	}

	public bool testeGewonnen() {
		string playerInputOut = string.Empty;
		int indels = 0;
		// Both sides are lower-cased and trimmed, so case and the trailing space do not count as
		// errors; the distance is the edit count used for the score.
		int errors = Levenshtein.LevenshteinDistance(inputField.text.text.ToLower().Trim(), textToMorse.ToLower().Trim(), out playerInputOut, out indels, true, false);
		playerInput.text = playerInputOut.ToUpper();
		inputField.text.gameObject.SetActive(false);

		// Shows one group per line by turning the separating spaces into line breaks.
		correctInput.text = textToMorse.ToUpper().Replace(' ', '\n');
		// With 41 characters after Trim, 4 edits give 37/41 ≈ 0.902, shown as 90 % and a pass; 5
		// edits give 36/41 ≈ 0.878 and fail. The percentage is truncated, not rounded.
		float score = (((textToMorse.ToLower().Trim().Length - errors) / (float)(textToMorse.ToLower().Trim().Length)));
		anzeigeErgebnis.text = ((int)(score * 100)) + "%";
		anzeigeErgebnis.color = Buchstabe.getFarbe(score);

		if (score > 0.9f) {
			return true;
		}
		return false;
	}
}
