/*
 * Runs a sending drill: each target is shown as text, the player keys it into the MorseDecoder,
 * and Update grades the attempt when the decoder reports a character or its dot/dash text gains a
 * space. A correct attempt stops listening and, through naechsterBuchstabeFaellig, brings the next
 * target 1 s later; a wrong one clears the keyed input so the same target is tried again. Every
 * attempt fills a 24-slot ring buffer whose recency-weighted quote drives progressBar and calls
 * success at 0.9.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Eine Klasse, die alle Funktionen eines LevelControllers leicht machen soll
/// </summary>
public class LevelController_GebenUebung : LevelController
{
    //#############################################
    //PUBLIC
    public MorseDecoder morse;
    public Text anzeigeBuchstabe;
    public Text anzeigePunktStrich;
    public GameObject morsetaste;
    public GameObject progressBar;
    public GameObject startButton;

    public AudioClip soundYay;
    public AudioClip soundEhEh;

    //#############################################
    //PRIVAT
    private const int ANZ_ZU_RATEN = 24;
    private const int SEKUNDEN_ANZEIGE_BUCHSTABE = 1;

    private AudioSource audioSource;

    private float warten;
    /// <summary>
    /// Holds a timestamp until the first keyed element, then the elapsed seconds, which
    /// gebenRichtig receives.
    /// </summary>
    private float zeitstempelStartBuchstabe;
    private float zeitstempelAnzeigeBuchstabe;
    private bool playerTyped;
    private bool naechsterBuchstabeFaellig;

    private Buchstabe buchstabe;

    private bool[] richtig = new bool[ANZ_ZU_RATEN];
    private int indexRichtig;

    private bool schonMalGetippt;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        reset();
    }

    private void Update()
    {
        if (state == State.running)
        {
            // After a correct answer, the next target appears once its green feedback has shown
            // for 1 s.
            if (naechsterBuchstabeFaellig && Time.time > zeitstempelAnzeigeBuchstabe + SEKUNDEN_ANZEIGE_BUCHSTABE)
            {
                naechsterBuchstabe();
                naechsterBuchstabeFaellig = false;
                playerTyped = false;
                zeitstempelAnzeigeBuchstabe = Time.time + 1000;
                zeitstempelStartBuchstabe = Time.time;
            }

            if (allowPlayerInput)
            {
                // Dots and dashes show as • and –, with spaces and slashes stripped.
                anzeigePunktStrich.text = morse.getPunktStrichText().Replace(" ", string.Empty).Replace("/", string.Empty).Replace(".", "•").Replace("-", "–");
                // On the first frame with a keyed element, the start stamp becomes the time from
                // target display to that element.
                if (!playerTyped && anzeigePunktStrich.text != string.Empty)
                {
                    zeitstempelStartBuchstabe = Time.time - zeitstempelStartBuchstabe;
                    playerTyped = true;
                }

                // A space in the dot/dash text also ends the attempt, graded against whatever
                // getLetzterBuchstabe holds, which may be empty.
                if (morse.getLetzterBuchstabe() != string.Empty || morse.getPunktStrichText().IndexOf(' ') != -1)
                {
                    playerInputAuswerten(buchstabe.buchstabe == morse.getLetzterBuchstabe());

                }
                
            }
            // Cleared every running frame so a decoded character is graded only once.
            morse.letzterBuchstabeLoeschen();
            keyboardInString = string.Empty;

            if (testeGewonnen())
            {
                success();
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

        setProgressBar(0);

        for (int i = 0; i < ANZ_ZU_RATEN; i++)
        {
            richtig[i] = false;
        }

        naechsterBuchstabeFaellig = false;

        morsetaste.SetActive(false);
        progressBar.SetActive(false);
        anzeigeBuchstabe.text = string.Empty;
        anzeigePunktStrich.text = string.Empty;

        warten = 60.0f / (5 * morse.gebenGeschwindigkeit);
        if (GlobaleEinstellungen.Instance.isMobileOrWebPlatform()) warten *= 2;

        // Reloads the practice set from -1 when customLetters is on, otherwise from the current
        // levelGeben.
        GlobaleStates.Instance.gebenBuchstabenSetzen(GlobaleEinstellungen.Instance.customLetters ? -1 : GlobaleStates.Instance.levelGeben);

    }

    public override void start()
    {
        this.reset();
        base.start();

        naechsterBuchstabeFaellig = true;
        allowPlayerInput = true;

        startButton.SetActive(false);

        morse.hoerenStarten();
        morsetaste.SetActive(true);
        progressBar.SetActive(true);
    }

    public override void success()
    {
        base.success();
        end();

        anzeigeBuchstabe.text = GlobaleEinstellungen.Instance.lang.gs("win") + "!";
    }

    public override void fail()
    {
        base.fail();
        end();
    }

    public override void end()
    {
        base.end();
        allowPlayerInput = false;
        morse.hoerenStoppen();
        anzeigeBuchstabe.color = new Color(0.2f, 0.2f, 0.2f);
        anzeigePunktStrich.text = string.Empty;

        morse.punktStrichTextLoeschen();
        morse.OnMorsetasteUp();
        morsetaste.SetActive(false);
        startButton.SetActive(true);
    }

    private void playerInputAuswerten(bool richtig)
    {
        if (richtig)
        {
            anzeigeBuchstabe.color = Color.green;

            // Only a target hit without an earlier miss is credited.
            if (!schonMalGetippt)
            {
                buchstabe.gebenRichtig(zeitstempelStartBuchstabe);
            }
            
            audioSource.clip = soundYay;
            allowPlayerInput = false;
            // Keying stays off until naechsterBuchstabe restarts listening after the 1 s feedback.
            morse.hoerenStoppen();
            naechsterBuchstabeFaellig = true;
        }
        else
        {
            if (!schonMalGetippt)
            {
                buchstabe.gebenFalsch();
                schonMalGetippt = true;
            }
            
            audioSource.clip = soundEhEh;
            // The attempt's dots and dashes are discarded and timing restarts, so the player
            // retries the same target.
            morse.punktStrichTextLoeschen();
            zeitstempelStartBuchstabe = Time.time;

            playerTyped = false;
        }
        audioSource.Play();
        
        zeitstempelAnzeigeBuchstabe = Time.time;
        

        // Every attempt fills a slot, so three misses on one target push three false entries.
        this.richtig[indexRichtig % ANZ_ZU_RATEN] = richtig;
        indexRichtig++;

        setProgressBar(gibQuote());
    }

    public void naechsterBuchstabe()
    {
        schonMalGetippt = false;

        buchstabe = Buchstabe.getWeightedBuchstabeGeben(GlobaleStates.Instance.gebenBuchstaben);
        anzeigeBuchstabe.text = buchstabe.buchstabe.ToUpper();
        anzeigeBuchstabe.color = new Color(0.2f, 0.2f, 0.2f);

        allowPlayerInput = true;

        morse.hoerenStarten();

        anzeigePunktStrich.text = string.Empty;
        morse.punktStrichTextLoeschen();
    }

    private bool testeGewonnen()
    {
        return gibQuote() >= 0.9;
    }

    private float gibQuote()
    {
        float richtigGehabt = 0;
        float gesamt = 0;

        // Weights run from 12 for the oldest slot to 35 for the newest, totalling 564; reaching
        // 0.9 needs at least 20 of the last 24 attempts right, since the 20 newest weights sum to
        // 510.
        for (int i = 0; i < ANZ_ZU_RATEN; i++)
        {
            int index = (i + indexRichtig) % ANZ_ZU_RATEN;

            if (richtig[index])
                richtigGehabt += i + ANZ_ZU_RATEN / 2;

            gesamt += i + ANZ_ZU_RATEN / 2;
        }

        return richtigGehabt / gesamt;
    }

    private void setProgressBar(float quote)
    {
        Image img = progressBar.GetComponent<Image>();
        // Scaled by 1.1 so the bar shows 0.99 at the 0.9 win threshold.
        img.fillAmount = quote * 1.1f;
    }
}
