/*
 * Popup showing the translated text passed to setText.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeuesSpiel : PopUp {

	public Text spielAnzeige;

	public void setText(string spiel) {
		spielAnzeige.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs(spiel);
	}
}
