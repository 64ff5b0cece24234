/*
 * Persistent singleton that handles scene changes: each load saves both singletons, fades out the
 * background music, then switches scenes. Before a game is entered from the map it records where
 * the player stood, and after the next scene loads a one-shot afterLoadingAction can place the
 * player on the map, either at a stored position or at a named action item. Demo builds and the
 * usingMap setting decide whether a return goes to the map or to a menu.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// The first instance created; later copies destroy themselves in Awake.
    /// </summary>
    private static GameManager instance;

    public static float timeBeforeSceneSwitch = 1;

    public static GameManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// One-shot callback run by the next sceneLoaded event and then cleared.
    /// </summary>
    public VoidDelegateVoid afterLoadingAction = null;

    //positions and names for locations on Map
    public Vector2 positionGoingTo = Vector2.zero;
    public Vector2 positionComingFrom = Vector2.zero;
    public Vector2 lastKnownPosition = Vector2.zero;

    public string actionItemGoingTo = string.Empty;
    public string actionItemComingFrom = string.Empty;
    

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Armed here so the next scene load runs goToPointOnMap.
            afterLoadingAction = new VoidDelegateVoid(goToPointOnMap);
        }
        else
        {
            // A duplicate from a reloaded scene removes itself, leaving the original and its
            // stored map data in place.
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
  
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (afterLoadingAction != null)
        {
            afterLoadingAction();
            // Cleared after running, so later scene loads do nothing until a LoadMap call arms it
            // again.
            afterLoadingAction = null;
        }
    }
    
    public void goToPointOnMap()
    {
        // Outside the Map scene nothing moves, though the caller has already cleared the callback.
        if (SceneManager.GetActiveScene().name == "Map")
        {
            PlayerController p = Object.FindObjectOfType<PlayerController>();
            //first check, if an action was requested (this has priority)
            if (actionItemGoingTo != string.Empty)
            {
                // A requested action item wins: its position overwrites positionGoingTo and the
                // name is cleared so it is used only once.
                positionGoingTo = Object.FindObjectOfType<ActionItemManager>().getActionItemByName(actionItemGoingTo).transform.localPosition;
                actionItemGoingTo = string.Empty;
            }
            //no action requested, so go to the position
            p.transform.localPosition = new Vector3( positionGoingTo.x, positionGoingTo.y, p.transform.localPosition.z);
            // The player keeps its z while x and y change; the camera is then updated to the new
            // position.
            Object.FindObjectOfType<CameraController>().updatePosition(false);
        }
    }

    public void LoadMenu()
    {
        string menuName = "Menu";
        if (SingletonSaver<GlobaleEinstellungen>.Instance.isDemo)
        {
            menuName = "MenuDemo";
        }
        Save();
        // Saving happens before the coroutine starts, so state is stored even though the scene
        // switches only after the fade.
        StartCoroutine(LoadSceneWithFadeout(menuName));
    }

    public void LoadMap(Vector2 position)
    {
        positionGoingTo = position;
        // Clearing the action item makes goToPointOnMap use the given position.
        actionItemGoingTo = string.Empty;
        afterLoadingAction = new VoidDelegateVoid(goToPointOnMap);
        Save();
        StartCoroutine(LoadSceneWithFadeout("Map"));
    }

    public void LoadMap(string actionItemName)
    {
        // positionGoingTo is left unchanged; the named item overrides it after loading.
        actionItemGoingTo = actionItemName;
        afterLoadingAction = new VoidDelegateVoid(goToPointOnMap);
        Save();
        StartCoroutine(LoadSceneWithFadeout("Map"));
    }
    public void LoadMenuOrMap()
    {
        // Demo builds never return to the map; otherwise usingMap decides, and the map return uses
        // positionComingFrom recorded by savePosition.
        if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap && !SingletonSaver<GlobaleEinstellungen>.Instance.isDemo)
        {
            Instance.LoadMap(Instance.positionComingFrom);
        }
        else
        {
            Instance.LoadMenu();
        }
    }

    public void LoadMenuOrMap(string actionItemName)
    {
        if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap && !SingletonSaver<GlobaleEinstellungen>.Instance.isDemo)
        {
            Instance.LoadMap(actionItemName);
        }
        else
        {
            Instance.LoadMenu();
        }
    }

    public void ForceLoadScene(string name)
    {
        Save();
        StartCoroutine(LoadSceneWithFadeout(name));
    }

    public void LoadScene(string name)
    {
        // Records the map position first, which ForceLoadScene alone skips.
        savePosition();
        ForceLoadScene(name);
    }

    public IEnumerator LoadSceneWithFadeout(string name)
    {
        //fade out the background music
        if (ScreenManager.backgroundAudioSource!=null)
        {
            float elapsedTime = 0;
            float currentVolume = ScreenManager.backgroundAudioSource.volume;
            // Volume falls linearly from its start value to 0 over timeBeforeSceneSwitch seconds:
            // from 0.8 with 1 s it is 0.4 after half a second, and Lerp clamps once elapsed time
            // overshoots. Without a background source, or with a time of 0, the scene loads at
            // once.
            while (elapsedTime < timeBeforeSceneSwitch)
            {
                elapsedTime += Time.deltaTime;
                ScreenManager.backgroundAudioSource.volume = Mathf.Lerp(currentVolume, 0, elapsedTime / timeBeforeSceneSwitch);
                yield return null;
            }
        }
        SceneManager.LoadScene(name);
    }
    
    private void savePosition()
    {
        // Only the Map scene records anything; elsewhere the stored values stay as they are.
        if (SceneManager.GetActiveScene().name == "Map")
        {
            PlayerController p = Object.FindObjectOfType<PlayerController>();
            ActionItemManager i = Object.FindObjectOfType<ActionItemManager>();
            if (p != null && i != null)
            {
                // Stores the player's position and the name of the action item found there, and
                // clears the going-to values so they don't carry into the next map load.
                ActionItemController ac = i.getActionItemByPosition(p.transform.localPosition);
                positionComingFrom = p.transform.localPosition;
                actionItemComingFrom = ac.gameObject.name;
                
                positionGoingTo = Vector2.zero;
                actionItemGoingTo = string.Empty;
                return;
            }

            // When the player or the item manager is missing, all four values are cleared.
            positionComingFrom = Vector2.zero;
            actionItemComingFrom = string.Empty;

            positionGoingTo = Vector2.zero;
            actionItemGoingTo = string.Empty;
        }
    }

    /// <param name="name"> can be either the sceneName or the gameName of this game</param>
    public void LoadGame(string name, bool force)
    {
        bool gameFound = false;
        // The first game whose scene name or game name matches is used; the position is saved
        // before gameLaden so a later return to the map can find it.
        foreach (Game g in SingletonSaver<GlobaleStates>.Instance.games)
        {
            if (name == g.sceneName || name == g.gameName)
            {
                gameFound = true;
                savePosition();
                g.gameLaden(Object.FindObjectOfType<PopUpManager>(), force);
                break;
            }
        }
        if (!gameFound)
        {
            Debug.LogError("Das Spiel " + name + " konnte nicht gefunden werden");
        }
    }
    
    public void QuitGame()
    {
        Save();
        Application.Quit();
    }

    public void Load()
    {
        // Settings load before progress, and each is skipped when its instance is null.
        if (SingletonSaver<GlobaleEinstellungen>.Instance != null)
        {
            SingletonSaver<GlobaleEinstellungen>.Instance.load();
        }
        if (SingletonSaver<GlobaleStates>.Instance != null)
        {
            SingletonSaver<GlobaleStates>.Instance.load();
        }
    }

    public void Save()
    {
        // Same order and null checks as Load.
        if (SingletonSaver<GlobaleEinstellungen>.Instance != null)
        {
            SingletonSaver<GlobaleEinstellungen>.Instance.save();
        }
        if (SingletonSaver<GlobaleStates>.Instance != null)
        {
            SingletonSaver<GlobaleStates>.Instance.save();
        }
    }

}
