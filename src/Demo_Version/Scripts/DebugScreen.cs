/*
 * Debug overlay that shows the frame rate, the save path, both learning levels and two speed
 * settings, and offers buttons that forward straight to the shared GlobaleStates and
 * GlobaleEinstellungen singletons. Update reads those singletons every frame, so any change made
 * through the buttons or elsewhere shows on the next frame without an extra refresh call. The win
 * and fail buttons drive whichever LevelController is in the current scene.
 */
using UnityEngine.UI;

public class DebugScreen : UnityEngine.MonoBehaviour
{
    public Text fps;
    public Text pfad;
    public Text hoeren;
    public Text geben;
    public Text eff;
    public Text zch;

    /// <summary>
    /// Time at which the FPS label next refreshes; it starts at 0, so the first frame writes a
    /// value.
    /// </summary>
    private float nextTime;
    private int interval = 1;

    private void Start()
    {
        pfad.text = SingletonSaver<GlobaleStates>.Instance.FileSavePath;
    }

    private void Update()
    {
        // nextTime moves forward by exactly one interval, so the label changes about once per
        // second; after a frame longer than the interval, nextTime lags and several frames in a
        // row refresh until it catches up.
        if (UnityEngine.Time.time >= nextTime)
        {
            // A smoothDeltaTime of 0.0167 s gives 59.88, which the int cast truncates to 59.
            fps.text = "FPS: " + ((int)(1f / UnityEngine.Time.smoothDeltaTime)).ToString();
            nextTime += interval;
        }
        hoeren.text = "H: " + SingletonSaver<GlobaleStates>.Instance.levelHoeren;
        geben.text = "G: " + SingletonSaver<GlobaleStates>.Instance.levelGeben;
        eff.text = "Eff: " + SingletonSaver<GlobaleEinstellungen>.Instance.effektivgeschwindigkeit;
        zch.text = "Zch: " + SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit;
    }

    public void Load()
    {
        SingletonSaver<GlobaleStates>.Instance.load();
    }

    public void Save()
    {
        SingletonSaver<GlobaleStates>.Instance.save();
    }

    public void resetBuchstaben()
    {
        SingletonSaver<GlobaleStates>.Instance.buchstabenZuruecksetzen();
    }

    public void resetLevel()
    {
        SingletonSaver<GlobaleStates>.Instance.levelZuruecksetzen();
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
        // Hiding this object also stops its Update, so the labels stop refreshing while the
        // debugger is off.
        gameObject.SetActive(visible);
    }

    public void levelUpHoeren()
    {
        SingletonSaver<GlobaleStates>.Instance.levelUpHoeren();
    }
    public void levelDownHoeren()
    {
        SingletonSaver<GlobaleStates>.Instance.levelDownHoeren();
    }

    public void levelUpGeben()
    {
        SingletonSaver<GlobaleStates>.Instance.levelUpGeben();
    }
    public void levelDownGeben()
    {
        SingletonSaver<GlobaleStates>.Instance.levelDownGeben();
    }

    public void toggleMapMenu()
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.usingMap = !SingletonSaver<GlobaleEinstellungen>.Instance.usingMap;
    }

    public void win()
    {
        LevelController lc = UnityEngine.Object.FindObjectOfType<LevelController>();
        // Nothing happens in a scene without a LevelController; otherwise the level is started and
        // then ended at once as a success.
        if (lc != null)
        {
            lc.start();
            lc.success();
        }
    }

    public void fail()
    {
        LevelController lc = UnityEngine.Object.FindObjectOfType<LevelController>();
        // Same as win, but the started level is ended as a failure.
        if (lc != null)
        {
            lc.start();
            lc.fail();
        }
    }

    public void changeLanguage(string newLanguage)
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.changeLanguage(newLanguage);
    }
}
