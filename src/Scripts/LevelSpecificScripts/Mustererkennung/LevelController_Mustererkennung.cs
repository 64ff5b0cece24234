/*
 * Runs a level where a 25-character random string plays in a loop as Morse code, and the player
 * must find which of five shown four-character candidates is hidden in it. generateSequences
 * builds the candidates and the string so that only the chosen candidate occurs in it. toggleMute
 * switches between playback and listening; while listening, the MorseDecoder takes the player's
 * Morse input and Update copies the decoded text into answer. testeGewonnen, registered as the
 * decoder's end delegate, compares that answer with the chosen candidate and ends the round with
 * success or fail.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LevelController_Mustererkennung : LevelController
{
    //inspector

    private const int WHOLE_STRING_LENGTH = 25;
    private const int SINGLE_SEQUENCE_LENGTH = 4;
    private const int NUM_POSSIBLE_SEQUENCES = 5;

    public MorseGenerator morse;
    public MorseDecoder decoder;
    public Text textAnzeige, possibleTexts, answer;
    public GameObject morseButton, muteButton, textPanel;
    public GameObject startButton;
    public GameObject tutorailButton;

    /// <summary>
    /// The full string that is played, rebuilt by generateSequences each round.
    /// </summary>
    public string wholeMorseString;
    public string[] possibleMorseStrings = new string[NUM_POSSIBLE_SEQUENCES];
    /// <summary>
    /// True while the player is entering Morse; playback is paused then.
    /// </summary>
    private bool listening;
    /// <summary>
    /// Index into possibleMorseStrings of the candidate hidden in wholeMorseString.
    /// </summary>
    private int chosenIndex;

    // Start is called before the first frame update
    void Start()
    {
        // The decoder reaches testeGewonnen only through this delegate, so it is set before the
        // first reset.
        decoder.morseEndeDelegate = testeGewonnen;
        reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (state == State.running)
        {
            // Restarts playback each time it finishes, so the string loops until the player
            // switches to listening.
            if (morse.istFertig() && !listening)
            {
                morse.morseString(wholeMorseString);
            }
            // Each new decoded letter replaces the answer with the whole decoded text, trimmed and
            // upper-cased; clearing the letter afterwards makes this run once per letter.
            if (allowPlayerInput && decoder.getLetzterBuchstabe() != string.Empty)
            {
                answer.text = decoder.codeAuswerten().Trim().ToUpper();
                decoder.letzterBuchstabeLoeschen();
            }
            keyboardInString = string.Empty;
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameManager.LoadMenuOrMap();
        }
    }

    #region Controller
    override public void reset()
    {
        base.reset();
        listening = false;
        answer.text = string.Empty;
        morseButton.SetActive(false);
        muteButton.SetActive(false);
        textAnzeige.gameObject.SetActive(false);
        textPanel.SetActive(false);
        // Input stays off until toggleMute switches to listening.
        allowPlayerInput = false;
    }

    override public void start()
    {
        reset();
        base.start();
        generateSequences();
        startButton.SetActive(false);
        tutorailButton.SetActive(false);
        morseButton.SetActive(false);
        // The mute button is the way into listening mode, so it is shown for the round, while the
        // morse button waits for that switch.
        muteButton.SetActive(true);
        textPanel.SetActive(true);
    }

    override public void fail()
    {
        base.fail();
        end();
        textAnzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("fail") + "!";
        StartCoroutine(failCoroutine());
    }

    private IEnumerator failCoroutine()
    {
        if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap)
        {
            yield return new WaitForSeconds(2.5f);
        }
    }

    override public void end()
    {
        base.end();
        allowPlayerInput = false;
        morseButton.SetActive(false);
        muteButton.SetActive(false);
        textPanel.SetActive(false);
        textAnzeige.gameObject.SetActive(true);
        startButton.SetActive(true);
        tutorailButton.SetActive(true);
    }

    override public void success()
    {
        base.success();
        end();
        textAnzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("win") + "!";
        StartCoroutine(successCoroutine());
    }

    private IEnumerator successCoroutine()
    {
        if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap)
        {
            yield return new WaitForSeconds(1.5f);
        }
    }

    public void startTutorial()
    {
        start();
        FindObjectOfType<TutorialManager>().startTutorial(true);
    }

    public void toggleMute()
    {
        // Each call flips between playback and listening; playback restarts wholeMorseString from
        // its beginning.
        listening = !listening;
        if (listening)
        {
            morseButton.SetActive(true);
            morse.stopMorsing();
            decoder.hoerenStarten();
            allowPlayerInput = true;
        }
        else
        {
            morseButton.SetActive(false);
            morse.morseString(wholeMorseString);
            decoder.hoerenStoppen();
            allowPlayerInput = false;
        }
    }

    void generateSequences()
    {
        // Chosen once per round; the retries below keep this index and only redraw the strings.
        chosenIndex = UnityEngine.Random.Range(0, NUM_POSSIBLE_SEQUENCES);
        bool stringIstMehrdeutig = true;
        // Up to 100 attempts are made; after that the last attempt is kept whatever the check
        // found.
        for (int i = 0; i < 100 && stringIstMehrdeutig; i++)
        {
            possibleTexts.text = string.Empty;
            for (int j = 0; j < NUM_POSSIBLE_SEQUENCES; j++)
            {
                possibleMorseStrings[j] = string.Empty;
                for (int k = 0; k < SINGLE_SEQUENCE_LENGTH; k++)
                {
                    possibleMorseStrings[j] += Buchstabe.getRandomZeichen(SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben).buchstabe;
                }
                possibleTexts.text += possibleMorseStrings[j].ToUpper() + "\n";
            }

            wholeMorseString = string.Empty;
            // The integer upper bound is exclusive, so the prefix is 0 to 20 characters and the
            // four-character candidate always fits within 25. Example: a prefix of 7 puts it at
            // positions 7 to 10, followed by 14 padding characters.
            int lengthAktuellVorher = UnityEngine.Random.Range(0, WHOLE_STRING_LENGTH-SINGLE_SEQUENCE_LENGTH);
            for (int k = 0; k < lengthAktuellVorher; k++)
            {
                wholeMorseString += Buchstabe.getRandomZeichen(SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben).buchstabe;
            }
            wholeMorseString += possibleMorseStrings[chosenIndex];
            while (wholeMorseString.Length < WHOLE_STRING_LENGTH)
            {
                wholeMorseString += Buchstabe.getRandomZeichen(SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben).buchstabe;
            }

            stringIstMehrdeutig = false;
            // An attempt is rejected if any other candidate appears anywhere in the string,
            // including in the padding, across the chosen one, or as an identical copy of it.
            for (int j = 0; j < NUM_POSSIBLE_SEQUENCES; j++)
            {
                if (j != chosenIndex && wholeMorseString.Contains(possibleMorseStrings[j]))
                {
                    stringIstMehrdeutig = true;
                    print("Didnt work");
                }
            }
        }
    }

    public void testeGewonnen()
    {
        // Both sides are upper-case, so the case used during generation does not matter.
        if (answer.text == possibleMorseStrings[chosenIndex].ToUpper())
        {
            success();
        }
        else
        {
            fail();
        }
    }

    #endregion


}
