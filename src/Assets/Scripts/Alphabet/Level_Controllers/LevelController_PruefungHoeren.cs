/*
 * Runs a listening test of ANZ_ZU_RATEN targets picked with getRandomZeichen from
 * hoerenBuchstaben. naechsterBuchstabe plays each target through the MorseGenerator; once the
 * generator is idle, Update opens input and gives the player warten seconds. A valid key grades
 * the target and a timeout counts it as wrong, both revealing it for 1 s while the next target
 * already starts. After ANZ_ZU_RATEN targets a share of at least 0.9 calls success, which also
 * calls levelUpHoeren, otherwise fail.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Eine Klasse, die alle Funktionen eines LevelControllers leicht machen soll
/// </summary>
public class LevelController_PruefungHoeren : LevelController
{
    //#############################################
    //PUBLIC
    public int ANZ_ZU_RATEN;

    public MorseGenerator morse;
    public Text anzeigeBuchstabe;
    public GameObject keyboard;
    public GameObject schleife;
    public GameObject startButton;

    //#############################################
    //PRIVAT
    private const int SEKUNDEN_ANZEIGE_BUCHSTABE = 1;

    private float warten;
    private float zeitstempelWarten;
    private float zeitstempelAnzeigeBuchstabe;
    /// <summary>
    /// True from the start of a target's playback until Update sees the generator idle; it holds
    /// off the timeout while the target plays.
    /// </summary>
    private bool morseStart;
    private bool naechsterBuchstabeFaellig;

    private int fortschritt;
    private int richtigGehabt;

    private Buchstabe buchstabe;

    private void Start()
    {
        reset();
    }

    private void Update()
    {
        if (state == State.running)
        {
            // Runs on the frame after an answer or timeout, so the next target follows without a
            // pause.
            if (naechsterBuchstabeFaellig)
            {
                naechsterBuchstabe();
                naechsterBuchstabeFaellig = false;
            }

            if (Time.time > zeitstempelAnzeigeBuchstabe + SEKUNDEN_ANZEIGE_BUCHSTABE)
            {
                anzeigeBuchstabe.text = string.Empty;
            }

            if (allowPlayerInput)
            {
                if (Input.anyKeyDown) keyboardInString = Input.inputString;

                if (Buchstabe.isValidBuchstabe(keyboardInString))
                {
                    // The correct target is always revealed; it starts green and
                    // playerInputAuswerten turns it red on a wrong key.
                    anzeigeBuchstabe.text = buchstabe.buchstabe.ToUpper();
                    anzeigeBuchstabe.color = Color.green;
                    zeitstempelAnzeigeBuchstabe = Time.time;
                    playerInputAuswerten(keyboardInString == buchstabe.buchstabe);
                }
                
            }
            // Cleared every running frame so a key is graded once.
            keyboardInString = string.Empty;

            // A timeout raises fortschritt without richtigGehabt, so it counts as wrong, and
            // reveals the target in red.
            if (!morseStart && Time.time > zeitstempelWarten + warten) //passiert wenn der Spieler einfach nichts tut
            {
                fortschritt++;
                anzeigeBuchstabe.text = buchstabe.buchstabe.ToUpper();
                anzeigeBuchstabe.color = Color.red;
                zeitstempelAnzeigeBuchstabe = Time.time;
                naechsterBuchstabeFaellig = true;
                
            }

            if (fortschritt >= ANZ_ZU_RATEN)
            {
                if (testeGewonnen())
                {
                    success();
                }
                else
                {
                    fail();
                }
            }

            // The answer timer starts only after playback, so warten excludes the time the target
            // takes to play.
            if (morseStart && !morse.istBeschaeftigt())
            {
                morseStart = false;
                allowPlayerInput = true;
                zeitstempelWarten = Time.time;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            gameManager.LoadMenuOrMap();
        }
    }

    public override void reset()
    {
        //definiert welche Variablen bei jedem neuen Start wieder zurückgesetzt werden sollen (zB Schaltflächen ausgeblendet, andere eingeblendet)
        base.reset();

        fortschritt = 0;
        richtigGehabt = 0;

        naechsterBuchstabeFaellig = false;

        keyboard.SetActive(false);
        schleife.SetActive(false);
        anzeigeBuchstabe.text = string.Empty;

        // 60 / (5 × gibWpmMitPause()) seconds, doubled on mobile or web; a value of 10 gives 1.2
        // s.
        warten = 60.0f / (5 * morse.gibWpmMitPause());
        if (GlobaleEinstellungen.Instance.isMobileOrWebPlatform()) warten *= 2;
    }

    public override void start()
    {
        this.reset();
        base.start();

        if (GlobaleEinstellungen.Instance.isMobileOrWebPlatform())
        {
            keyboard.SetActive(true);
        }

        naechsterBuchstabeFaellig = true;
        morse.morseBuchstabe(" ");

        startButton.SetActive(false);
    }

    public override void success()
    {
        base.success();
        end();

        // Truncated percentage, e.g. 19 of 20 shows 95%.
        anzeigeBuchstabe.text = (int)((float)richtigGehabt / fortschritt * 100) + "%";
        anzeigeBuchstabe.color = Color.white;

        GlobaleStates.Instance.levelUpHoeren();
        keyboard.SetActive(false);
        schleife.SetActive(true);
    }

    public override void fail()
    {
        base.fail();
        end();

        anzeigeBuchstabe.text = (int)((float)richtigGehabt / fortschritt * 100) + "%";
        anzeigeBuchstabe.color = Color.white;

        keyboard.SetActive(false);

        startButton.SetActive(true);
    }

    //Funktion für das Feedback nach Spielereingabe
    private void playerInputAuswerten(bool richtig)
    {
        if (richtig)
        {
            anzeigeBuchstabe.color = Color.green;
        }
        else
        {
            anzeigeBuchstabe.color = Color.red;
        }
        zeitstempelAnzeigeBuchstabe = Time.time;
        allowPlayerInput = false;
        naechsterBuchstabeFaellig = true;
        fortschritt++;
        if (richtig) richtigGehabt++;
    }

    public void naechsterBuchstabe()
    {
        buchstabe = Buchstabe.getRandomZeichen(GlobaleStates.Instance.hoerenBuchstaben);
        morseStart = true;
        morse.morseBuchstabe(buchstabe);
        allowPlayerInput = false;
    }

    private bool testeGewonnen()
    {
        // With ANZ_ZU_RATEN 20, 18 right (0.9) passes and 17 fails.
        if ((float)richtigGehabt / fortschritt >= 0.9f)
            return true;
        return false;
    }
}
