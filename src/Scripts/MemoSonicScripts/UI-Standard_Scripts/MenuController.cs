/*
 * Colors the menu buttons by unlock state. For each game from GlobaleStates, UpdateButtons looks
 * for a child named after its sceneName in the three group objects, in order. It sets the button
 * text black when the game is unlocked and grey otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {

	public GameObject hoerenSpiele, gebenSpiele, beidesSpiele;

	void Start () {
		//prüft welche Buttons freigeschaltet werden muss und wendet die Farbe an
		SingletonSaver<GlobaleStates>.Instance.checkStatesForUpgrade(false);
	}

	public void UpdateButtons () {
		foreach(Game game in SingletonSaver<GlobaleStates>.Instance.getGames()) {
			// Transform.Find with a plain name searches direct children only.
			Transform found = hoerenSpiele.transform.Find (game.sceneName);
			if (found == null) {
				found = gebenSpiele.transform.Find (game.sceneName);
			}
			if (found == null) {
				found = beidesSpiele.transform.Find (game.sceneName);
			}
			if (found != null) {
				found.GetComponentInChildren<Text> ().color = game.freigeschaltet ? Color.black : Color.gray;
			} else {
				// A missing button is only logged, and the loop continues.
				Debug.Log ("The Button with name " + game.sceneName + " could not be found");
			}
		}
		
	}

	void Update () {
	
	}

}
