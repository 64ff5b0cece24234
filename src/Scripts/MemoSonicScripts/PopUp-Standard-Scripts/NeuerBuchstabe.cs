/*
 * Popup that shows a letter in upper case and plays it through MorseGenerator, handing the
 * displayed text back in lower case.
 */
using UnityEngine;
using UnityEngine.UI;

public class NeuerBuchstabe : PopUp {

	public MorseGenerator morse;
	public Text buchstabeAnzeige;

	public void PlayBuchstabe () { 
		morse.morseBuchstabe (buchstabeAnzeige.text.ToLower ());
	}

	public void SetBuchstabe(string buchstabe) {
		buchstabeAnzeige.text = buchstabe.ToUpper();
	}
}
