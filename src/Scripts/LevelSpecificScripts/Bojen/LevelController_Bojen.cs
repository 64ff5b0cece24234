/*
 * Runs a level where five spawned Boje objects are scattered at random, each given a
 * three-character identifier, and the identifiers are played as Morse code one at a time in a
 * shuffled order while the player steers the ShipController into them. The ship has to touch the
 * objects in the order of bojenInFahrtreihenfolge, which is also the list shown in the kurs text.
 * bojeTrigger receives every contact from the ship, turns the next entry green on a match, and
 * ends the round with success after the last one or with fail on any other. Start spawns the
 * objects once, start() prepares each round, and Update drives the Morse cycle and enables ship
 * control only while the state is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class LevelController_Bojen : LevelController
{
    //inspector
    private const int ANZ_BOJEN = 5;
    /// <summary>
    /// Seconds that must pass after the Morse output finishes before the next identifier becomes
    /// active.
    /// </summary>
    private const int SEKUNDEN_BIS_WECHSEL = 1;

    public MorseGenerator morse;
    public Text anzeigeBuchstabe;
    public GameObject keyboard;
    public GameObject startButton;
    public GameObject tutorailButton;
    public Text kurs;
    public GameObject bojePrefab;
    public Transform topLeftPortrait;
    public Transform bottomRightPortrait;
    public Transform topLeftLandscape;
    public Transform bottomRightLandscape;
    public AudioClip soundYay;
    public AudioClip soundEhEh;

    ShipController schiff;
    AudioSource audioSource;

    /// <summary>
    /// Time of the last identifier switch; start() sets it to -100 so the first check in Update
    /// passes at once.
    /// </summary>
    float zeitstempelWechsel;

    /// <summary>
    /// Order in which the ship has to reach the objects, filled in Start and also used for the kurs
    /// listing.
    /// </summary>
    public List<Boje> bojenInFahrtreihenfolge;
    /// <summary>
    /// The same objects in shuffled order; Update plays their identifiers in this order and wraps
    /// around.
    /// </summary>
    public List<Boje> bojenInSendenReihenfolge;

    /// <summary>
    /// Position in bojenInSendenReihenfolge of the object whose identifier is being played.
    /// </summary>
    private int indexCurrentSendendeBoje;
    /// <summary>
    /// Position in bojenInFahrtreihenfolge of the next object the ship has to touch; reaching Count
    /// means all were passed.
    /// </summary>
    private int indexCurrentFahrtBoje;

    private Transform topLeft;
    private Transform bottomRight;


    // Start is called before the first frame update
    void Start()
    {
        schiff = FindObjectOfType<ShipController>();
        audioSource = GetComponent<AudioSource>();
        for (int i = 0; i < ANZ_BOJEN; i++)
        {
            // Copies share the prefab's parent, and SetActive(true) below makes each copy active
            // whatever the prefab's own active state is.
            GameObject boje = Instantiate(bojePrefab, bojePrefab.transform.parent);
            bojenInFahrtreihenfolge.Add(boje.GetComponent<Boje>());
            boje.SetActive(true);
        }
        // reset needs the spawned objects and the ship found above, since it deactivates every
        // object and resets the ship.
        reset();
    }

    // Update is called once per frame
    void Update()
    {
        // Called every frame so the ship accepts input exactly while the round runs and stops as
        // soon as the state changes.
        schiff.allowInteraction(state == State.running);
        if (state == State.running)
        {
            if (morse.istFertig())
            {
                // A switch needs the current identifier to have finished playing and
                // SEKUNDEN_BIS_WECHSEL to have passed since the last switch. Example: on the first
                // running frame zeitstempelWechsel is -100, so naechsteBoje runs at once and moves
                // from index 0 to 1 before anything is played.
                if (Time.time > zeitstempelWechsel + SEKUNDEN_BIS_WECHSEL)
                {
                    zeitstempelWechsel = Time.time;
                    naechsteBoje();
                }
                // This runs whenever the generator reports finished, so the same identifier, with
                // a trailing space, repeats until the next switch.
                morse.morseString(bojenInSendenReihenfolge[indexCurrentSendendeBoje].kennung + " ");
            }
            // Keyboard input gathered in the base class is discarded every frame while running.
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

        // Picks the placement rectangle for the current orientation before start() places
        // anything.
        onScreenSizeChange();
        anzeigeBuchstabe.text = string.Empty;
        kurs.text = string.Empty;
        keyboard.SetActive(false);

        indexCurrentSendendeBoje = 0;
        indexCurrentFahrtBoje = 0;

        schiff.resetPosition();
        // Every object is deactivated here; naechsteBoje activates the one being played once the
        // round runs.
        foreach (Boje boje in bojenInFahrtreihenfolge)
        {
            boje.deactivate();
        }
    }

    override public void start()
    {
        // reset comes first, so indices, ship pose and texts start fresh before base.start
        // switches the state.
        reset();
        base.start();
        // bojenVerteilen assigns the identifiers, so it must run before the kurs listing below
        // reads them.
        bojenVerteilen();
        setzeSendereihenfolge();
        zeitstempelWechsel = -100;
        kurs.text = string.Empty;

        // Lists the identifiers upper-case in travel order, one per line; each entry begins with a
        // newline, so the first line stays empty.
        foreach (Boje boje in bojenInFahrtreihenfolge)
        {
            kurs.text += "\n" + boje.kennung.ToUpper();
        }

        startButton.SetActive(false);
        tutorailButton.SetActive(false);
        keyboard.SetActive(true);
    }

    override public void fail()
    {
        base.fail();
        end();
        anzeigeBuchstabe.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("fail") + "!";
        StartCoroutine(failCoroutine());
    }

    private IEnumerator failCoroutine()
    {
        // With the map in use, the level returns to the menu or map after 2.5 seconds; otherwise
        // the start and tutorial buttons come back for another round.
        if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap)
        {
            yield return new WaitForSeconds(2.5f);
            GameManager.Instance.LoadMenuOrMap();
        }
        else
        {
            startButton.SetActive(true);
            tutorailButton.SetActive(true);
        }
    }

    override public void end()
    {
        base.end();
        keyboard.SetActive(false);
    }

    override public void success()
    {
        base.success();
        end();
        anzeigeBuchstabe.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("win") + "!";
        StartCoroutine(successCoroutine());
    }

    private IEnumerator successCoroutine()
    {
        if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap)
        {
            yield return new WaitForSeconds(1.5f);
            // Passes "BojenB" when the player came from "BojenA", and "BojenA" in every other
            // case.
            GameManager.Instance.LoadMenuOrMap(GameManager.Instance.actionItemComingFrom == "BojenA" ? "BojenB" : "BojenA");
        }
        else
        {
            startButton.SetActive(true);
            tutorailButton.SetActive(true);
        }
    }

    public void startTutorial()
    {
        start();
        FindObjectOfType<TutorialManager>().startTutorial(true);
    }

    void onScreenSizeChange()
    {
        // Landscape is chosen if the screen is wider than tall or if the reported orientation is
        // either landscape value, so a landscape orientation wins even when width does not exceed
        // height.
        if (Screen.width > Screen.height || Screen.orientation == ScreenOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            topLeft = topLeftLandscape;
            bottomRight = bottomRightLandscape;
        }
        else
        {
            topLeft = topLeftPortrait;
            bottomRight = bottomRightPortrait;
        }
        // The ship picks its own clamping rectangle, using only the width and height test.
        schiff.onScreenSizeChange();
    }

    void bojenVerteilen()
    {
        // Each object is placed and then named before the next one, so later placements see the
        // earlier objects already moved.
        foreach (Boje boje in bojenInFahrtreihenfolge)
        {
            bool andereBojeIstZuNah = true;
            // Up to 10 random positions are tried; a try is accepted when a circle of twice the
            // scaled collider radius finds at most one collider. If all 10 tries fail, the last
            // position is kept.
            for (int i = 0; i < 10 && andereBojeIstZuNah; i++)
            {
                float xRandom = UnityEngine.Random.Range(topLeft.position.x, bottomRight.position.x);
                float yRandom = UnityEngine.Random.Range(bottomRight.position.y, topLeft.position.y);
                boje.transform.position = new Vector3(xRandom, yRandom, boje.transform.position.z);
                Collider2D[] kollider = Physics2D.OverlapCircleAll(new Vector2(xRandom, yRandom), boje.GetComponent<CircleCollider2D>().radius * boje.transform.localScale.x * 2);
                if (kollider.Length <= 1)
                {
                    andereBojeIstZuNah = false;
                }
            }

            bool kennungOkay = false;
            // Up to 20 attempts draw three random characters from hoerenBuchstaben, and an attempt
            // is accepted when no other entry has the same identifier. Entries not yet named this
            // round are compared by their previous identifier, and after 20 failures the last draw
            // stays.
            for (int i = 0; i < 20 && !kennungOkay; i++)
            {
                boje.kennung = Buchstabe.getRandomZeichen(SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben).buchstabe;
                boje.kennung += Buchstabe.getRandomZeichen(SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben).buchstabe;
                boje.kennung += Buchstabe.getRandomZeichen(SingletonSaver<GlobaleStates>.Instance.hoerenBuchstaben).buchstabe;
                kennungOkay = true;
                for (int j = 0; j < bojenInFahrtreihenfolge.Count; j++)
                {
                    if (bojenInFahrtreihenfolge[j] != boje && bojenInFahrtreihenfolge[j].kennung == boje.kennung)
                    {
                        kennungOkay = false;
                    }
                }
            }
        }
    }

    void naechsteBoje()
    {
        bojenInSendenReihenfolge[indexCurrentSendendeBoje].deactivate();
        indexCurrentSendendeBoje++;
        // Wraps around: with five entries, index 4 becomes 0, so the identifiers cycle until the
        // round ends.
        indexCurrentSendendeBoje %= bojenInSendenReihenfolge.Count;
        bojenInSendenReihenfolge[indexCurrentSendendeBoje].activate();
    }

    void setzeSendereihenfolge()
    {
        // Copies the travel list, then swaps each position i with a random position, giving a
        // random order of the same objects.
        bojenInSendenReihenfolge.Clear();
        for (int i = 0; i < bojenInFahrtreihenfolge.Count; i++)
        {
            bojenInSendenReihenfolge.Add(bojenInFahrtreihenfolge[i]);
        }
        Boje transfer;
        for (int i = 0; i < bojenInFahrtreihenfolge.Count; i++)
        {
            int weg = UnityEngine.Random.Range(0, bojenInFahrtreihenfolge.Count);
            transfer = bojenInSendenReihenfolge[weg];
            bojenInSendenReihenfolge[weg] = bojenInSendenReihenfolge[i];
            bojenInSendenReihenfolge[i] = transfer;
        }
    }

    public void bojeTrigger(Boje boje)
    {
        // Contacts without a Boje component arrive as null; those, and any contact outside a
        // running round, only log a message.
        if (boje && state == State.running)
        {
            // Only the object at indexCurrentFahrtBoje matches, so touching one that was already
            // passed also counts as wrong.
            if (boje == bojenInFahrtreihenfolge[indexCurrentFahrtBoje])
            {
                audioSource.clip = soundYay;
                audioSource.Play();
                kurs.text = string.Empty;
                // Rebuilds the listing with rich-text colour tags, making entries up to and
                // including the one just reached green. Example: when index 1 is matched, the
                // first two lines turn green.
                for (int i = 0; i < bojenInFahrtreihenfolge.Count; i++)
                {
                    if (i <= indexCurrentFahrtBoje)
                    {
                        kurs.text += "<color=green>";
                    }
                    kurs.text += "\n" + bojenInFahrtreihenfolge[i].kennung.ToUpper();
                    if (i <= indexCurrentFahrtBoje)
                    {
                        kurs.text += "</color>";
                    }
                }
                indexCurrentFahrtBoje++;
                // With five entries, the fifth correct contact raises the index to 5 and ends the
                // round with success.
                if (indexCurrentFahrtBoje == bojenInFahrtreihenfolge.Count)
                {
                    success();
                }
            }
            else
            {
                audioSource.clip = soundEhEh;
                audioSource.Play();

                kurs.text = string.Empty;
                // Rebuilds the listing with the passed entries green and the touched wrong entry
                // red, then fails the round.
                for (int i = 0; i < bojenInFahrtreihenfolge.Count; i++)
                {
                    if (i < indexCurrentFahrtBoje)
                    {
                        kurs.text += "<color=green>";
                    }
                    if (boje == bojenInFahrtreihenfolge[i])
                    {
                        kurs.text += "<color=red>";
                    }
                    kurs.text += "\n" + bojenInFahrtreihenfolge[i].kennung.ToUpper();
                    if (boje == bojenInFahrtreihenfolge[i])
                    {
                        kurs.text += "</color>";
                    }
                    if (i < indexCurrentFahrtBoje)
                    {
                        kurs.text += "</color>";
                    }
                }
                fail();
            }
        }
        else
        {
            print("Keine Boje oder Spiel aus");
        }
    }


    #endregion


}
