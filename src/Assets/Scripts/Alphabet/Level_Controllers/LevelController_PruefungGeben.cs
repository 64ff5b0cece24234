/*
 * Runs a sending test of ANZ_ZU_RATEN targets picked with getRandomZeichen from gebenBuchstaben,
 * each graded once with no retry. Update shows a target, grades it when the MorseDecoder reports a
 * character or when the timeout check below fires, and brings the next target 1 s after each
 * answer. Once fortschritt reaches ANZ_ZU_RATEN, a share of at least 0.9 calls success, which may
 * raise the level through levelUpGeben; otherwise fail relabels the start button for another run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Eine Klasse, die alle Funktionen eines LevelControllers leicht machen soll
/// </summary>
public class LevelController_PruefungGeben : LevelController
{
    //#############################################
    //PUBLIC
    public int ANZ_ZU_RATEN;

    public MorseDecoder morse;
    public Text anzeigeBuchstabe;
    public Text anzeigePunktStrich;
    public GameObject morsetaste;
    public GameObject schleife;
    public GameObject startButton;

    //#############################################
    //PRIVAT
    private const int SEKUNDEN_ANZEIGE_BUCHSTABE = 1;

    private float warten;
    private float zeitstempelWarten;
    private float zeitstempelAnzeigeBuchstabe;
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
            if (naechsterBuchstabeFaellig && Time.time > zeitstempelAnzeigeBuchstabe + SEKUNDEN_ANZEIGE_BUCHSTABE)
            {
                naechsterBuchstabe();
                naechsterBuchstabeFaellig = false;
                zeitstempelWarten = Time.time;
                zeitstempelAnzeigeBuchstabe = Time.time + 1000;
            }

            if (allowPlayerInput)
            {

                // Timeout path: after warten seconds, an empty dot/dash text or one containing '?'
                // or a space grades the attempt; the stamp jumps 1000 s ahead until the next
                // target resets it.
                if (Time.time > zeitstempelWarten + warten && (morse.getPunktStrichText() == string.Empty || morse.getPunktStrichText().IndexOf("?") != -1 || morse.getPunktStrichText().IndexOf(' ') != -1)) //Nicht mehr drücken
                {
                    zeitstempelWarten = Time.time + 1000;
                    playerInputAuswerten(buchstabe.buchstabe == morse.getLetzterBuchstabe());
                }
                else
                {
                    // Before that, a decoded character is graded at once.
                    if (morse.getLetzterBuchstabe() != string.Empty) //Drücken
                    {
                        playerInputAuswerten(buchstabe.buchstabe == morse.getLetzterBuchstabe());
                    }
                }
            }

            // Cleared every running frame so one decoded character is graded once.
            morse.letzterBuchstabeLoeschen();
            keyboardInString = string.Empty;
            anzeigePunktStrich.text = morse.getPunktStrichText().Replace(" ", string.Empty).Replace("/", string.Empty).Replace(".", "•").Replace("-", "–");

            // Checked every running frame, so the test ends on the frame the last target is
            // graded.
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

        morsetaste.SetActive(false);
        schleife.SetActive(false);
        anzeigeBuchstabe.text = string.Empty;
        anzeigePunktStrich.text = string.Empty;

        // 60 / (5 × gebenGeschwindigkeit) seconds, doubled on mobile or web; gebenGeschwindigkeit
        // 12 gives 1 s, or 2 s there.
        warten = 60.0f / (5 * morse.gebenGeschwindigkeit);
        if (GlobaleEinstellungen.Instance.isMobileOrWebPlatform()) warten *= 2;
    }

    public override void start()
    {
        this.reset();
        base.start();

        naechsterBuchstabeFaellig = true;
        zeitstempelAnzeigeBuchstabe = Time.time;

        startButton.SetActive(false);

        morse.hoerenStarten();
        morsetaste.SetActive(true);
    }

    public override void success()
    {
        base.success();
        end();

        // The 'Neuer Buchstabe' note appears only when levelUpGeben returns true.
        if (GlobaleStates.Instance.levelUpGeben())
        {
            anzeigePunktStrich.text = "Neuer Buchstabe";
        }

        anzeigePunktStrich.fontSize = 55;
        schleife.SetActive(true);
    }

    public override void fail()
    {
        base.fail();
        end();
        startButton.SetActive(true);
        startButton.GetComponentInChildren<Text>().text = "Wiederholen";
        startButton.GetComponentInChildren<Text>().fontSize = 35;
        anzeigePunktStrich.text = string.Empty;
    }

    public override void end()
    {
        base.end();
        allowPlayerInput = false;
        morse.hoerenStoppen();
        // Truncated share of right answers over all graded ones, e.g. 17 of 20 shows 85%.
        anzeigeBuchstabe.text = (int)((float)richtigGehabt / fortschritt * 100) + "%";
        anzeigeBuchstabe.color = Color.white;

        morse.punktStrichTextLoeschen();
        morse.OnMorsetasteUp();
        morsetaste.SetActive(false);
    }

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
        morse.hoerenStoppen();
        naechsterBuchstabeFaellig = true;
        // Every graded target counts in fortschritt, right or wrong.
        fortschritt++;
        if (richtig) richtigGehabt++;
    }

    public void naechsterBuchstabe()
    {
        // Unweighted pick, unlike the drills' weighted ones.
        buchstabe = Buchstabe.getRandomZeichen(GlobaleStates.Instance.gebenBuchstaben);
        anzeigeBuchstabe.text = buchstabe.buchstabe.ToUpper();
        anzeigeBuchstabe.color = Color.white;
        allowPlayerInput = true;
        morse.hoerenStarten();

        anzeigePunktStrich.text = string.Empty;
        morse.punktStrichTextLoeschen();

    }

    private bool testeGewonnen()
    {
        // With ANZ_ZU_RATEN 20, 18 right (0.9) passes and 17 (0.85) fails.
        if ((float)richtigGehabt / fortschritt >= 0.9f)
            return true;
        return false;
    }
}
