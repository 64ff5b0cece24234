/*
 * Sets up in Awake by caching the GameManager, the ScreenManager and the Game record whose name
 * matches the active scene. The virtual reset/start/success/fail methods set state and update that
 * record's counters; a subclass that overrides them without calling base skips this bookkeeping.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Basis aller LevelController_*: Zustand des Spiels und die Statistik des Games der aktiven Szene.
/// Die Unterklassen haben eigene Start/Update, deshalb richtet sich die Basis in Awake ein.
/// </summary>
public class LevelController : MonoBehaviour
{
    public State state = State.noInit;
    public bool allowPlayerInput;
    public string keyboardInString = string.Empty;
    public GameObject debugScreen;

    public GameManager gameManager;
    public ScreenManager screenManager;

    protected Game game;

    private void Awake()
    {
        gameManager = GameManager.Instance;
        screenManager = FindObjectOfType<ScreenManager>();
        // game can be null, and every counter update below checks for that.
        game = SingletonSaver<GlobaleStates>.Instance.findGame(SceneManager.GetActiveScene().name);
        if (debugScreen)
        {
            debugScreen.SetActive(SingletonSaver<GlobaleEinstellungen>.Instance.debuggerVisible);
        }
    }

    public virtual void reset()
    {
        state = State.reseted;
        allowPlayerInput = false;
        keyboardInString = string.Empty;
    }

    /// <summary>
    /// Every call counts one play, so calling start twice for one round counts it twice.
    /// </summary>
    public virtual void start()
    {
        state = State.running;
        if (game != null)
        {
            game.wieOftGespielt++;
        }
    }

    /// <summary>
    /// Only blocks input; state keeps the value set by success or fail.
    /// </summary>
    public virtual void end()
    {
        allowPlayerInput = false;
    }

    public virtual void success()
    {
        state = State.succeeded;
        if (game != null)
        {
            game.erfolgreich = true;
            game.wieOftGewonnen++;
            GlobaleStates.Instance.treibstoffundTeileUp(game);
        }
        // Runs even when game is null, unlike the reward call above it.
        GlobaleStates.Instance.checkStatesForUpgrade(true);
    }

    public virtual void fail()
    {
        state = State.failed;
        if (game != null)
        {
            game.wieOftVerloren++;
        }
    }

    public virtual void keyboardInput(string key)
    {
        keyboardInString = key;
    }

    public virtual void keyboardBackspace()
    {
    }
}
