/*
 * Runs a shooting level with three rows of four monsters moving as one block, obstacles collected
 * under the spaceship's parent, and a looping monster sound. Start spawns the monsters once and
 * gives each its array index. Each hit monster reports that index through monsterAbgeschossen,
 * which counts distinct hits and calls success when none are left. Monsters call the two direction
 * methods when one reaches a screen edge, and fail, success and reset switch the monster
 * animators, obstacles and audio between rounds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController_SpaceInvaders : LevelController
{
    //inspector
    private const int SEKUNDEN_BIS_WECHSEL = 1;
    private const int MONSTER_PRO_REIHE = 4;
    private const int MONSTER_REIHEN = 3;

    public MorseGenerator morse;
    public Text anzeigeBuchstabe;
    public GameObject keyboard;
    public GameObject startButton;
    public SpaceshipController spaceship;
    public Transform topLeftPortrait;
    public Transform bottomRightPortrait;
    public Transform topLeftLandscape;
    public Transform bottomRightLandscape;
    public GameObject monsterPrefab;
    public GameObject prefabs;
    public AudioClip soundYay;
    public AudioClip soundMonster;

    AudioSource audioSource;

    float zeitstempel;
    /// <summary>
    /// Monsters in row-major order: index = row * MONSTER_PRO_REIHE + column.
    /// </summary>
    SpaceInvadersMonster[] monster;
    /// <summary>
    /// Monsters not yet hit this round; success fires when it reaches zero.
    /// </summary>
    int monsterUebrig;
    public SpaceInvadersHindernis[] hindernisse;

    // Start is called before the first frame update
    void Start()
    {
        // The prefabs container is deactivated; the monster copies are placed under the
        // spaceship's parent instead.
        prefabs.SetActive(false);

        audioSource = GetComponent<AudioSource>();
        monster = new SpaceInvadersMonster[MONSTER_PRO_REIHE * MONSTER_REIHEN];
        for(int i = 0; i < MONSTER_REIHEN; i++)
        {
            for(int j = 0; j < MONSTER_PRO_REIHE; j++)
            {
                monster[i * MONSTER_PRO_REIHE + j] = Instantiate(monsterPrefab, spaceship.transform.parent).GetComponent<SpaceInvadersMonster>();
                // Example: row 2, column 1 gets index 9, the value later passed back to
                // monsterAbgeschossen.
                monster[i * MONSTER_PRO_REIHE + j].index = i * MONSTER_PRO_REIHE + j;
            }
        }

        // GetComponentsInChildren skips inactive objects by default, so only obstacles active at
        // this moment are collected; reset below re-activates them each round.
        hindernisse = spaceship.transform.parent.GetComponentsInChildren<SpaceInvadersHindernis>();
        reset();
    }

    // Update is called once per frame
    void Update()
    {
        if (state == State.running)
        {
            if (morse.istFertig() && Time.time > zeitstempel + SEKUNDEN_BIS_WECHSEL)
            {
                zeitstempel = Time.time;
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

        anzeigeBuchstabe.text = string.Empty;
        keyboard.SetActive(false);

        monsterUebrig = MONSTER_PRO_REIHE * MONSTER_REIHEN;

        for(int i = 0; i < MONSTER_REIHEN; i++)
        {
            for (int j = 0; j < MONSTER_PRO_REIHE; j++)
            {
                // Column comes first and row second, matching SpaceInvadersMonster.reset(posX,
                // posY).
                monster[i * MONSTER_PRO_REIHE + j].reset(j, i);
            }
        }

        foreach (SpaceInvadersHindernis hindernis in hindernisse)
        {
            hindernis.reset();
        }

        // Prepares the looping monster sound; start() plays it and success replaces it with
        // soundYay.
        audioSource.clip = soundMonster;
        audioSource.loop = true;
        spaceship.reset();
    }

    override public void start()
    {
        reset();
        base.start();
        zeitstempel = -100;
        startButton.SetActive(false);
        foreach (SpaceInvadersMonster mon in monster)
        {
            // reset disabled the monster animators, so they only run from here on.
            mon.start();
        }
        audioSource.Play();
    }

    override public void fail()
    {
        base.fail();
        end();
        anzeigeBuchstabe.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("fail") + "!";
        audioSource.Stop();
        StartCoroutine(failCoroutine());
    }

    private IEnumerator failCoroutine()
    {
        yield return new WaitForSeconds(2.5f);
        startButton.SetActive(true);
        // Animators are stopped only after the delay, so they keep animating for those 2.5
        // seconds.
        foreach (SpaceInvadersMonster mon in monster)
        {
            mon.stop();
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
        audioSource.clip = soundYay;
        audioSource.loop = false;
        audioSource.Play();
        StartCoroutine(successCoroutine());
    }

    private IEnumerator successCoroutine()
    {
        yield return new WaitForSeconds(1.5f);
        foreach (SpaceInvadersMonster mon in monster)
        {
            mon.stop();
        }
        startButton.SetActive(true);
    }

    public void startTutorial()
    {
        start();
        FindObjectOfType<TutorialManager>().startTutorial(true);
    }

    public void changeMonsterDirectionToLeft()
    {
        // All monsters share one direction, so the formation turns as a block when any of them
        // reaches an edge.
        foreach(SpaceInvadersMonster mon in monster)
        {
            mon.movingLeft = true;
        }
    }

    public void changeMonsterDirectionToRight()
    {
        foreach (SpaceInvadersMonster mon in monster)
        {
            mon.movingLeft = false;
        }
    }

    public void monsterAbgeschossen(int index)
    {
        // The flag keeps one monster from being counted twice.
        if (!monster[index].abgeschossen)
        {
            monster[index].abgeschossen = true;
            monsterUebrig--;
            if (monsterUebrig <= 0)
            {
                success();
            }
        }
    }
    #endregion


}
