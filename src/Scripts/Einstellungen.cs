/*
 * Main settings panel that mirrors GlobaleEinstellungen and GlobaleStates into sliders, labels and
 * toggles and writes user changes back. updateSlider is the one refresh routine: it runs in Awake,
 * whenever the panel is enabled, whenever the language changes through OnLanguageChange, and after
 * the reset and unlock actions that change levels. Speed setters clamp the chosen value to the
 * current chapter's minimum and push the result back into the slider. Update only tints a
 * microphone indicator by the input loudness. The preset actions replace the letter order and, for
 * the demo preset, also reset settings and progress.
 */
using UnityEngine.UI;
using UnityEngine;

 public class Einstellungen : UnityEngine.MonoBehaviour
{
    public GameObject debugger;

    public GameObject effektivgeschwindigkeit;
    public GameObject zeichengeschwindigkeit;
    public GameObject gebenGeschwindigkeit;
    public GameObject micAmplifier;

    public Toggle debuggerCheckbox;
    public Toggle useMicCheckbox;

    public Text levelHoeren;
    public Text levelGeben;

    /// <summary>
    /// Image on the first child of the mic toggle; stays null when no toggle is assigned, which
    /// turns off the tinting in Update.
    /// </summary>
    private Image micTester;


    void Awake()
    {
        // Subscribing here and unsubscribing in OnDestroy keeps the event from calling
        // updateSlider on a destroyed panel.
        SingletonSaver<GlobaleEinstellungen>.Instance.OnLanguageChange += new VoidDelegateVoid(updateSlider);

        if (useMicCheckbox)
        {
            micTester = useMicCheckbox.transform.GetChild(0).GetComponent<Image>();
        }

        // Refreshes once at startup so the widgets show stored values before the first frame.
        updateSlider();
    }

    void Update()
    {
        if (micTester)
        {
            if (SingletonSaver<GlobaleEinstellungen>.Instance.useMicInput)
            {
                // All three channels equal 1 minus the loudness, a gray that darkens as input
                // grows: loudness 0 shows white, 0.25 shows a 0.75 gray.
                micTester.color = new Color(1 - MicInput.MicLoudness, 1 - MicInput.MicLoudness, 1 - MicInput.MicLoudness);
            }
            else
            {
                // With mic input off the indicator goes back to white instead of keeping its last
                // tint.
                micTester.color = Color.white;
            }
        }
    }

    void OnEnable()
    {
        // Re-reads the stored values each time the panel is shown, since they can change while it
        // is hidden.
        updateSlider();
    }

    void OnDestroy()
    {
        // A new delegate instance still removes the earlier subscription, because delegate removal
        // compares target object and method.
        SingletonSaver<GlobaleEinstellungen>.Instance.OnLanguageChange -= new VoidDelegateVoid(updateSlider);
    }

    /// <summary>
    /// Every widget is optional and skipped when unassigned. Sliders are written first, then the
    /// localized labels, level numbers and both checkboxes, all from current singleton values; the
    /// captions are looked up anew each call, which is why this also serves as the language-change
    /// handler.
    /// </summary>
    private void updateSlider()
    {
        if (effektivgeschwindigkeit)
        {
            effektivgeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.effektivgeschwindigkeit;
        }
        if (zeichengeschwindigkeit)
        {
            zeichengeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit;
        }
        if (gebenGeschwindigkeit)
        {
            gebenGeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit;
        }
        if (micAmplifier)
        {
            micAmplifier.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.micAmplifier;
        }

        if (effektivgeschwindigkeit)
        {
            effektivgeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("text_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.effektivgeschwindigkeit + "\n";
        }
        if (zeichengeschwindigkeit)
        {
            zeichengeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("character_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit + "\n";
        }
        if (gebenGeschwindigkeit)
        {
            gebenGeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("send_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit + "\n";
        }

        if (levelHoeren)
        {
            levelHoeren.text = SingletonSaver<GlobaleStates>.Instance.levelHoeren.ToString();
        }
        if (levelGeben)
        {
            levelGeben.text = SingletonSaver<GlobaleStates>.Instance.levelGeben.ToString();
        }

        if (debuggerCheckbox)
        {
            debuggerCheckbox.isOn = SingletonSaver<GlobaleEinstellungen>.Instance.debuggerVisible;
        }

        if (useMicCheckbox)
        {
            useMicCheckbox.isOn = SingletonSaver<GlobaleEinstellungen>.Instance.useMicInput;
        }
    }

    public void resetBuchstaben()
    {
        SingletonSaver<GlobaleStates>.Instance.buchstabenZuruecksetzen();
    }

    public void resetLevel()
    {
        SingletonSaver<GlobaleStates>.Instance.levelZuruecksetzen();
        // Level numbers change here, so the panel is refreshed right away.
        updateSlider();
    }
    public void unlockLevel()
    {
        SingletonSaver<GlobaleStates>.Instance.levelFreischalten();
        updateSlider();
    }

    public void resetStates()
    {
        SingletonSaver<GlobaleStates>.Instance.gamesZuruecksetzen();
    }

    public void alleSpieleFreischalten()
    {
        SingletonSaver<GlobaleStates>.Instance.alleSpieleFreischalten();
    }

    public void toggleDebugger(bool visible)
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.toggleDebugger(visible);

        // Shows or hides the separately referenced debugger object, not this panel.
        debugger.SetActive(visible); 
    }
    
    public void toggleMicInput(bool useMic)
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.toggleUseMicInput(useMic);
    }

    public void toggleMapMenu()
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.usingMap = !SingletonSaver<GlobaleEinstellungen>.Instance.usingMap;
    }

    public void setEffektivgeschwindigkeit()
    {
        // Stores the larger of the slider value and the current chapter's minimum, then sets the
        // slider back to it: slider 8 with a chapter minimum of 12 stores 12 and moves the slider
        // to 12. currentChapterId must be a valid index into chapters.
        SingletonSaver<GlobaleEinstellungen>.Instance.effektivgeschwindigkeit = Mathf.Max((int)effektivgeschwindigkeit.GetComponentInChildren<Slider>().value, SingletonSaver<GlobaleStates>.Instance.chapters[SingletonSaver<GlobaleStates>.Instance.currentChapterId].effektivgeschwindigkeit);
        effektivgeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.effektivgeschwindigkeit;

        effektivgeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("text_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.effektivgeschwindigkeit + "\n";
    }

    public void setZeichengeschwindigkeit()
    {
        // Same clamp and slider write-back as above, for the character speed.
        SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit = Mathf.Max((int)zeichengeschwindigkeit.GetComponentInChildren<Slider>().value, SingletonSaver<GlobaleStates>.Instance.chapters[SingletonSaver<GlobaleStates>.Instance.currentChapterId].zeichengeschwindigkeit);
        zeichengeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit;

        zeichengeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("character_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit + "\n";
    }

    public void setGebenGeschwindigkeit()
    {
        // Same clamp and slider write-back, for the send speed.
        SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit = Mathf.Max((int)gebenGeschwindigkeit.GetComponentInChildren<Slider>().value, SingletonSaver<GlobaleStates>.Instance.chapters[SingletonSaver<GlobaleStates>.Instance.currentChapterId].gebenGeschwindigkeit);
        gebenGeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit;

        gebenGeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("send_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit + "\n";
    }

    public void setMicAmplifier()
    {
        // Truncating and writing the integer back snaps the slider to whole steps, so 3.6 becomes
        // 3.
        SingletonSaver<GlobaleEinstellungen>.Instance.micAmplifier = (int)micAmplifier.GetComponentInChildren<Slider>().value;
        micAmplifier.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.micAmplifier;
    }

    public void levelUpHoeren()
    {
        SingletonSaver<GlobaleStates>.Instance.levelUpHoeren();
        // This panel has no per-frame label refresh, so each level button rewrites its own label.
        levelHoeren.text = SingletonSaver<GlobaleStates>.Instance.levelHoeren.ToString();
    }
    public void levelDownHoeren()
    {
        SingletonSaver<GlobaleStates>.Instance.levelDownHoeren();
        levelHoeren.text = SingletonSaver<GlobaleStates>.Instance.levelHoeren.ToString();
    }

    public void levelUpGeben()
    {
        SingletonSaver<GlobaleStates>.Instance.levelUpGeben();
        levelGeben.text = SingletonSaver<GlobaleStates>.Instance.levelGeben.ToString();
    }
    public void levelDownGeben()
    {
        SingletonSaver<GlobaleStates>.Instance.levelDownGeben();
        levelGeben.text = SingletonSaver<GlobaleStates>.Instance.levelGeben.ToString();
    }
    public void changeLanguage(string newLanguage)
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.changeLanguage(newLanguage);
    }

    public void allesZuruecksetzen()
    {
        // Settings and progress are both reset before the widgets are refreshed from them.
        SingletonSaver<GlobaleEinstellungen>.Instance.setToDefaults();
        SingletonSaver<GlobaleStates>.Instance.setToDefaults();
        
        updateSlider();
    }
    public void demoEinstellungen()
    {
        // The letter order is assigned before setToDefaults runs, while usingMap is set after it,
        // so the demo preset always ends with the map off, all games unlocked, and levels reset
        // with the panel refreshed.
        SingletonSaver<GlobaleEinstellungen>.Instance.reihenfolge = new string[] { "k", "m", "u", "r", "e", "s", "n", "a", "p", "t", "l", "w", "i", ".", "j", "z", "=", "f", "o", "y", ",", "v", "g", "5", "/", "q", "9", "2", "h", "3", "8", "b", "?", "4", "7", "c", "1", "d", "6", "0", "x" };
        SingletonSaver<GlobaleEinstellungen>.Instance.setToDefaults();
        SingletonSaver<GlobaleEinstellungen>.Instance.usingMap = false;
        alleSpieleFreischalten();
        resetLevel();
    }
    public void eigeneEinstellungen()
    {
        // The same 41 characters as the demo order, in reverse; unlike the demo preset nothing
        // else is changed.
        SingletonSaver<GlobaleEinstellungen>.Instance.reihenfolge = new string[] { "x", "0", "6", "d", "1", "c", "7", "4", "?", "b", "8", "3", "h", "2", "9", "q", "/", "5", "g", "v", ",", "y", "o", "f", "=", "z", "j", ".", "i", "w", "l", "t", "p", "a", "n", "s", "e", "r", "u", "m", "k" };
    }
}
