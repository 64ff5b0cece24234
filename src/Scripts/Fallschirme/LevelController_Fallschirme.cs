/*
 * Runs the parachute level: it creates a pool of parachutes under himmel and launches them at
 * intervals until anzZuRaten have started. Each letter from the morse decoder opens every flying
 * parachute that carries it. Parachutes report back through fallschirmLandung and fallschirmCrash,
 * and those counts decide between fail and success. start resets the counters and begins
 * listening, while end stops listening, hides every parachute and shows the start button again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelController_Fallschirme : LevelController
{
    public int anzZuRaten;
    public MorseDecoder morse;
    public Text textanzeige;
    public GameObject startButton;
    public GameObject himmel;
    public GameObject fallschirmPrefab;
    public int anzFallschirme;
    public float wartenBisNaechsterSchirm;

    private Fallschirm[] fallschirme;
    private float zeitstempelWarten;
    private int anzCrash;
    private int anzGelandet;
    private int anzGestartet;

    // Use this for initialization
    void Start () {
        fallschirme = new Fallschirm[anzFallschirme];
        for (int i = 0; i < fallschirme.Length; i++)
        {
            Fallschirm fallschirm = Instantiate(fallschirmPrefab).GetComponent<Fallschirm>();
            fallschirm.gameObject.transform.SetParent(himmel.transform, false);
            fallschirme[i] = fallschirm;
        }
        reset();
    }

    private void Update()
    {
        if (state == State.running)
        {
            // Bestimme Zeitpunkt, an dem ein neuer Fallschirm starten sollte
            if ((Time.time > zeitstempelWarten + wartenBisNaechsterSchirm) && (anzGestartet < anzZuRaten))
            {
                 fallschirmLosschicken();
                // The next launch waits wartenBisNaechsterSchirm seconds plus or minus up to one
                // second; with the value 4 set in start, launches come 3 to 5 seconds apart.
                zeitstempelWarten = Time.time + Random.Range(-1.0f, 1.0f);
            }

            // Neue buchstabe vom Codegeber ist da
            if (allowPlayerInput && morse.getLetzterBuchstabe() != string.Empty)
            {
                // teste, ob er von einem Fallschirm kommt
                for (int i = 0; i < fallschirme.Length; i++)
                {
                    // Every active parachute whose letter matches is opened, not only the first;
                    // landed or crashed ones hold an empty letter and never match.
                    if (fallschirme[i].gameObject.activeInHierarchy && fallschirme[i].getBuchstabe() == morse.getLetzterBuchstabe())
                    {
                        // Fallschirm offnen
                        fallschirme[i].fallschirmAuf();
                    }
                }
            }
            // The decoded letter is consumed every running frame, so a letter that matches no
            // parachute is simply dropped.
            morse.letzterBuchstabeLoeschen();
            keyboardInString = string.Empty;
            
            // Checked before success: with anzZuRaten 10, one crash gives 0.1 and play goes on,
            // while a second crash gives 0.2 and fails the level.
            if ((float)anzCrash/anzZuRaten > 0.1f)
            {
                fail();
            }
            else if (anzGelandet >= anzZuRaten)
            {
                success();
            }
        }

        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is handled in every state, not only while running.
            gameManager.LoadMenuOrMap();
        }
    }

    public void fallschirmLandung()
    {
        anzGelandet++;
    }

    public void fallschirmCrash()
    {
        // Crashes also count toward anzGelandet, so success comes once landings plus crashes reach
        // anzZuRaten.
        anzGelandet++;
        anzCrash++;
    }

    public override void reset()
    {
        base.reset();
        wartenBisNaechsterSchirm = 0;
        anzGestartet = 0;
        anzGelandet = 0;
        anzCrash = 0;
        textanzeige.text = string.Empty;
        allowPlayerInput = false;
        morse.OnMorsetasteUp();
    }

    public override void start()
    {
        reset();
        base.start();
        // Set after reset, which had zeroed it, and zeitstempelWarten of -100 makes the first
        // parachute launch on the first running frame.
        wartenBisNaechsterSchirm = 4;
        zeitstempelWarten = -100;
        allowPlayerInput = true;
        morse.hoerenStarten();
        startButton.SetActive(false);
    }

    public override void end()
    {
        base.end();
        morse.hoerenStoppen();
        allowPlayerInput = false;
        startButton.SetActive(true);
        fallschirmeLoeschen();
    }

    public override void success()
    {
        base.success();
        end();
        // The result text is set after end has already hidden the parachutes and shown the start
        // button.
        textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("win") + "!";
    }

    public override void fail()
    {
        base.fail();
        end();
        textanzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("fail") + "!";
        allowPlayerInput = false;
    }

    public void fallschirmeLoeschen()
    {
        for (int i = 0; i < fallschirme.Length; i++)
        {
            // Deactivating triggers each parachute's OnDisable, which returns it to its start
            // position and inactive state.
            fallschirme[i].gameObject.SetActive(false);
        }
    }

    public void fallschirmLosschicken()
    {
        bool fliegt = false;

        for (int i = 0; i < fallschirme.Length && !fliegt; i++)
        {
            if (!fallschirme[i].gameObject.activeInHierarchy)
            {
                fallschirme[i].fliegLos();
                // Counted only when a free parachute was actually launched.
                anzGestartet++;
                fliegt = true;
            }
        }

        if (!fliegt)
        {
            print("Zu wenig Fallschirme!");
        }
    }
}
