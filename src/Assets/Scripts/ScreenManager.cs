/*
 * Connects UI actions to GameManager scene loading, switches child screens on and off by name,
 * plays one-shot sound effects and publishes the music source statically.
 */
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
    public GameObject[] screens;
    public PopUp[] popUps;
    public AudioSource backgroundMusic;
    public AudioSource audioEffectsSource;
    public static AudioSource backgroundAudioSource;

    private void OnEnable()
    {
        // The static field holds the source of whichever instance was enabled last.
        backgroundAudioSource = backgroundMusic;
    }

    /// <summary>
    /// Only screens with a matching name stay active; an unknown name hides them all.
    /// </summary>
    public void SwitchScreen(string name)
    {
        foreach (GameObject screen in screens)
        {
            if (screen.name == name)
            {
                screen.SetActive(true);
            }
            else
            {
                screen.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first active screen in array order, or null if none is active.
    /// </summary>
    public string getCurrentScreen()
    {
        foreach (GameObject screen in screens)
        {
            if (screen.activeSelf)
            {
                return screen.name;
            }
        }
        return null;
    }

    public void LoadMenuOrMap()
    {
        // The map is used only when the map setting is on and this is not a demo; otherwise the
        // menu loads.
        if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap && !SingletonSaver<GlobaleEinstellungen>.Instance.isDemo)
        {
            GameManager.Instance.LoadMap(GameManager.Instance.positionComingFrom);
        }
        else
        {
            GameManager.Instance.LoadMenu();
        }
    }

    public void LoadMenu()
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.usingMap = false;
        GameManager.Instance.LoadMenu();
    }

    public void LoadMap()
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.usingMap = true;
        // This overload always starts at the map origin and turns the map setting on.
        GameManager.Instance.LoadMap(new Vector2(0f, 0f));
    }

    public void LoadMap(Vector2 position)
    {
        SingletonSaver<GlobaleEinstellungen>.Instance.usingMap = true;
        GameManager.Instance.LoadMap(position);
    }

    public void LoadRaumschiff()
    {
        GameManager.Instance.LoadScene("Raumschiff");
    }

    public void LoadGame(string game)
    {
        GameManager.Instance.LoadGame(game, false);
    }

    public void ForceLoadGame(string game)
    {
        GameManager.Instance.LoadGame(game, true);
    }

    public void ForceLoadScene(string scene)
    {
        GameManager.Instance.ForceLoadScene(scene);
    }

    public void ChangePositionOnMap(string actionItemName)
    {
        GameManager.Instance.actionItemGoingTo = actionItemName;
        GameManager.Instance.goToPointOnMap();
    }

    public void QuitGame()
    {
        GameManager.Instance.QuitGame();
    }

    public void PlaySoundEffect(AudioClip clip)
    {
        // Without an effects source nothing is played; otherwise the clip replaces the previous
        // one and plays once.
        if (audioEffectsSource)
        {
            audioEffectsSource.loop = false;
            audioEffectsSource.clip = clip;
            audioEffectsSource.Play();
        }
    }
}
