/*
 * Runs a listening drill: Update replays the current target through the MorseGenerator, opens
 * input once the last feedback has shown for 1 s and the generator is idle, then grades each valid
 * key from the keyboard or keyboardInString. Every answer lands in a 24-slot ring buffer that
 * gibQuote turns into a recency-weighted share, which fills the progress bar and calls success at
 * 0.9. Update acts only while state is running; start resets, picks the first target and primes
 * the timers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Eine Klasse, die alle Funktionen eines LevelControllers leicht machen soll
/// </summary>
public class LevelController_Buchstabenraten : LevelController
{
    //#############################################
    //PUBLIC
    public MorseGenerator morse;
    public Text anzeigeBuchstabe;
    public GameObject keyboard;
    public GameObject keyboardOnOffButton;
    public GameObject progressBar;
    public GameObject startButton;

    public AudioClip soundYay;
    public AudioClip soundEhEh;
    public Animator alienAmim;

    //#############################################
    //PRIVAT
    private const int ANZ_ZU_RATEN = 24;
    private const int SEKUNDEN_BIS_WIEDERHOLUNG = 4;
    private const int SEKUNDEN_ANZEIGE_BUCHSTABE = 1;

    private AudioSource audioSource;

    private float zeitstempelWiederholung;
    private float zeitstempelAnzeigeBuchstabe;
    private float zeitstempelReaktionszeit;
    private bool shouldStartReaktionszeit;

    private Buchstabe buchstabe;

    /// <summary>
    /// Ring buffer of the last 24 answers; indexRichtig only grows, slot indexRichtig % 24 is
    /// overwritten next and slot (indexRichtig - 1) % 24 holds the newest.
    /// </summary>
    private bool[] richtig = new bool[ANZ_ZU_RATEN];
    private int indexRichtig;

    /// <summary>
    /// Set by the first miss on the current target so neither later misses nor the eventual hit
    /// reach the Buchstabe's statistics; naechsterBuchstabe clears it.
    /// </summary>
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
            // The repeat needs both a finished playback and 4 s since the last play; start sets
            // the stamp to -100 so the first target plays as soon as the generator reports
            // istFertig.
            if (morse.istFertig() && Time.time > zeitstempelWiederholung + SEKUNDEN_BIS_WIEDERHOLUNG)
            {
                morse.morseBuchstabe(buchstabe);
                zeitstempelWiederholung = Time.time;
            }

            if (Time.time > zeitstempelAnzeigeBuchstabe + SEKUNDEN_ANZEIGE_BUCHSTABE)
            {
                anzeigeBuchstabe.text = string.Empty;

                if (!morse.istBeschaeftigt())
                {
                    allowPlayerInput = true;
                    if (shouldStartReaktionszeit)
                    {
                        zeitstempelReaktionszeit = Time.time;
                        shouldStartReaktionszeit = false;
                    }
                }
            }

            if (allowPlayerInput)
            {
                if (Input.anyKeyDown) keyboardInString = Input.inputString;

                if (Buchstabe.isValidBuchstabe(keyboardInString))
                {
                    if (keyboardInString == buchstabe.buchstabe)
                    {
                        if (!schonMalGetippt)
                        {
                            // Counted from input opening to this key; only a target hit without
                            // any earlier miss reports a time.
                            buchstabe.hoerenRichtig(Time.time - zeitstempelReaktionszeit);
                        }

                        richtig[indexRichtig % ANZ_ZU_RATEN] = true;
                        indexRichtig++;


                        anzeigeBuchstabe.text = buchstabe.buchstabe.ToUpper();
                        anzeigeBuchstabe.color = Color.green;
                        zeitstempelAnzeigeBuchstabe = Time.time;

                        audioSource.clip = soundYay;
                        audioSource.Play();


                        alienAmim.SetTrigger("Nicken");


                        naechsterBuchstabe();
                        // Backdates the repeat stamp by 3 s so the new target plays once the 1 s
                        // feedback clears: at Time.time 10 the stamp becomes 7 and the repeat
                        // fires after 11.
                        zeitstempelWiederholung = Time.time - SEKUNDEN_BIS_WIEDERHOLUNG + SEKUNDEN_ANZEIGE_BUCHSTABE;

                        allowPlayerInput = false;
                    }
                    else
                    {
                        if (!schonMalGetippt)
                        {
                            buchstabe.hoerenFalsch();
                            schonMalGetippt = true;
                        }

                        richtig[indexRichtig % ANZ_ZU_RATEN] = false;
                        indexRichtig++;


                        anzeigeBuchstabe.text = keyboardInString.ToUpper();
                        anzeigeBuchstabe.color = Color.red;
                        zeitstempelAnzeigeBuchstabe = Time.time;

                        audioSource.clip = soundEhEh;
                        audioSource.Play();

                        alienAmim.SetTrigger("Schuetteln");

                        zeitstempelReaktionszeit = Time.time;

                    }

                    setProgressBar(gibQuote());

                }

                
            }
            // Cleared every running frame so a key is graded at most once, and presses made while
            // input is locked are discarded.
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

        anzeigeBuchstabe.text = string.Empty;

        keyboard.SetActive(false);
        Keyboard k = keyboard.GetComponent<Keyboard>();
        k.makeKeysVisible(false, false);
        k.makeUnusedKeysInvisibleHoeren();
        

    }

    public override void start()
    {
        this.reset();
        base.start();

        if (GlobaleEinstellungen.Instance.isMobileOrWebPlatform())
        {
            keyboard.SetActive(true);
        }

        if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            keyboardOnOffButton.SetActive(true);
        }

        zeitstempelWiederholung = -100;
        // Backdated by 1 s so input can open on the first running frame once the generator is
        // idle.
        zeitstempelAnzeigeBuchstabe = Time.time - SEKUNDEN_ANZEIGE_BUCHSTABE;

        startButton.SetActive(false);

        naechsterBuchstabe();

        morse.morseBuchstabe(" ");
    }

    public override void success()
    {
        base.success();
        this.end();

        anzeigeBuchstabe.text = GlobaleEinstellungen.Instance.lang.gs("win") + "!";
        anzeigeBuchstabe.color = Color.white;
        keyboard.SetActive(false);

        startButton.SetActive(true);
    }

    public void naechsterBuchstabe()
    {
        buchstabe = Buchstabe.getWeightedBuchstabeHoeren(GlobaleStates.Instance.hoerenBuchstaben);

        allowPlayerInput = false;
        shouldStartReaktionszeit = true;
        schonMalGetippt = false;
    }

    private bool testeGewonnen()
    {
        // Needs at least 20 of the last 24 answers right: the 20 newest weights sum to 510 of 564
        // (about 0.904), the 19 newest only to 494 (about 0.876).
        return gibQuote() >= 0.9;
    }

    private float gibQuote()
    {
        float richtigGehabt = 0;
        float gesamt = 0;

        for (int i = 0; i < ANZ_ZU_RATEN; i++)
        {
            // i = 0 reads the oldest slot and i = 23 the newest, so weights rise from 12 to 35 and
            // always total 564; missing only the newest two answers (35 + 34) gives 495 / 564,
            // about 0.878.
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
        // Scaled by 1.1 so the bar is almost full, at 0.99, when the quote reaches the 0.9 win
        // threshold.
        img.fillAmount = quote * 1.1f;
    }

    public void toggleKeyboardVisible()
    {
        if (keyboard.activeInHierarchy)
        {
            keyboard.SetActive(false);
        }
        else
        {
            keyboard.SetActive(true);
        }
    }
}
