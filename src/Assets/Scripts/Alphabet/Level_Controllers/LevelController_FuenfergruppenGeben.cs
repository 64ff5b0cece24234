/*
 * Runs a sending exercise on free text: start builds six groups of five weighted picks from
 * GlobaleStates.gebenBuchstaben, shows them as the expected text and starts listening on the
 * MorseDecoder. While running, Update refreshes playerInput from the decoder whenever it reports a
 * new character. submit grades the whole text by Levenshtein distance, shows the percentage and
 * ends through success, which also calls levelUpGeben, or fail; both then run end, which stops
 * listening and brings back the start button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Eine Klasse, die alle Funktionen eines LevelControllers leicht machen soll
/// </summary>
public class LevelController_FuenfergruppenGeben : LevelController
{
    //#############################################
    //PUBLIC
    public const int ANZ_GRUPPEN = 6;
    public const int LAENGE_GRUPPEN = 5;

    public Text debugText;

    public MorseDecoder morse;
    public Text anzeigeErgebnis;
    public GameObject morsetaste;
    public GameObject startButton;
    public GameObject finishButton;

    public GameObject papier;
    public Text playerInput;
    public Text correctInput;

    //#############################################
    //PRIVAT
    private string textToMorse = "ABCDE FGHIJ KLMNO PQRST UVWXY ZABCD";

    private void Start()
    {
        // Portrait screens (height greater than width) shift the paper 110 units up; landscape
        // screens shift the start button 210 units right instead.
        float horizontal = 0;
        float vertikal = 0;
        if (Screen.height > Screen.width)
        {
            vertikal = 110;
        }
        papier.transform.localPosition = new Vector3(papier.transform.localPosition.x + horizontal, papier.transform.localPosition.y + vertikal, papier.transform.localPosition.z);


        if (Screen.height > Screen.width)
        {
            vertikal = 0;
        }
        else
        {
            horizontal = 210;
        }
        startButton.transform.localPosition = new Vector3(startButton.transform.localPosition.x + horizontal, startButton.transform.localPosition.y + vertikal, startButton.transform.localPosition.z);

        reset();
    }

    private void Update()
    {
        if (state == State.running)
        {
            // Only frames where the decoder reports a last character refresh the display, which is
            // replaced with the trimmed upper-case codeAuswerten result rather than appended to.
            if (allowPlayerInput && morse.getLetzterBuchstabe() != string.Empty)
            {
                playerInput.text = morse.codeAuswerten().Trim().ToUpper();
            }

            // Cleared every running frame so one decoded character triggers one refresh.
            morse.letzterBuchstabeLoeschen();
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

        morsetaste.SetActive(false);
        startButton.SetActive(true);
        finishButton.SetActive(false);
        allowPlayerInput = false;

        playerInput.text = string.Empty;
        correctInput.text = string.Empty;
        anzeigeErgebnis.text = string.Empty;
    }

    public override void start()
    {
        this.reset();
        base.start();

        if (GlobaleEinstellungen.Instance.isMobileOrWebPlatform())
        {
            morsetaste.SetActive(true);
        }

        startButton.SetActive(false);

        textToMorse = string.Empty;

        for (int i = 0; i < ANZ_GRUPPEN; i++)
        {
            for (int j = 0; j < LAENGE_GRUPPEN; j++)
            {
                textToMorse += Buchstabe.getWeightedBuchstabeGeben(GlobaleStates.Instance.gebenBuchstaben).buchstabe;
            }
            // Each group ends in a space, giving 6 × (5 + 1) = 36 characters with a trailing space
            // that grading trims off.
            textToMorse += " ";
        }

        // Spaces become line breaks, so each group shows on its own line.
        correctInput.text = textToMorse.Replace(' ', '\n').ToUpper();
        finishButton.SetActive(true);

        morse.hoerenStarten();

        morsetaste.SetActive(true);

        allowPlayerInput = true;
    }

    public override void end()
    {
        base.end();

        allowPlayerInput = false;
        morsetaste.SetActive(false);
        morse.hoerenStoppen();
        startButton.SetActive(true);
        finishButton.SetActive(false);

    }

    public override void success()
    {
        base.success();
        GlobaleStates.Instance.levelUpGeben();
        this.end();
    }

    public override void fail()
    {
        base.fail();
        this.end();
    }


    public void submit()
    {
        if (testeGewonnen())
        {
            this.success();
        }
        else
        {
            this.fail();
        }
    }

    public bool testeGewonnen()
    {
        string withColor = string.Empty;
        int indels;
        // Both sides are compared lower-cased and trimmed; withColor then replaces the player's
        // text on screen, and indels goes only to the log.
        int abstand = Levenshtein.LevenshteinDistance(playerInput.text.ToLower().Trim(), textToMorse.ToLower().Replace('\n', ' ').Trim(), out withColor, out indels, true, true);
        playerInput.text = withColor.ToUpper();

        print((indels) + " " + (abstand));

        // Share of the 35 trimmed target characters not covered by the distance: distance 3 gives
        // 32 / 35, about 0.914, shown as 91% and a pass; distance 4 gives 0.886 and a fail.
        float diff = (float)(textToMorse.ToLower().Replace('\n', ' ').Trim().Length - abstand) / textToMorse.ToLower().Replace('\n', ' ').Trim().Length;
        anzeigeErgebnis.text = ((int)(diff * 100)) + "%";

        anzeigeErgebnis.color = Buchstabe.getFarbe(diff);

        if (diff > 0.9f)
            return true;

        return false;
    }



}
