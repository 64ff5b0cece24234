/*
 * At Start, sets the Image sprite to mapSprite when usingMap is set and demo mode is off, and to
 * menuSprite otherwise.
 */
using UnityEngine;

public class MenuIconAnpasser : MonoBehaviour {

	public Sprite menuSprite, mapSprite;

	void Start () {
		if (SingletonSaver<GlobaleEinstellungen>.Instance.usingMap && !SingletonSaver<GlobaleEinstellungen>.Instance.isDemo) {
			GetComponent<UnityEngine.UI.Image> ().sprite = mapSprite;
		} else {
			GetComponent<UnityEngine.UI.Image> ().sprite = menuSprite;
		}
	}

}
