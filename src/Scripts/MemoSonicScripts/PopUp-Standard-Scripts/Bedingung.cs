/*
 * Popup that shows a condition text, translated through the language lookup in
 * GlobaleEinstellungen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bedingung : PopUp {

	public Text bedingungText;

	public void SetBedingung(string bedingungText) {
		this.bedingungText.text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs(bedingungText);
	}

}
