/*
 * Plays Morse code for single letters or whole strings. A coroutine switches gibtTonVonSich on and
 * off in dot-length steps, and Update maps that flag to the AudioSource volume. The dot length
 * comes from the character speed, and an extra pause between letters comes from the lower
 * effective speed. morseString stores a lowercase string that Update hands over one character at a
 * time, each after the previous letter and its pause have finished. Two flags mark whether tones
 * are still sounding and whether the trailing pause is still running; istBeschaeftigt and
 * istFertig report them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MorseGenerator : MonoBehaviour
{
    public int effektivgeschwindigkeit;
    public int zeichengeschwindigkeit;
    public bool globaleEinstellungen;
    /// <summary>
    /// Effective speed; it only affects pausePlus.
    /// </summary>
    private int wpmMitPause;
    private int wpmOhnePause;
    private int kurz;
    private int lang;
    /// <summary>
    /// Extra ms added to each half of the gap between letters. At 20 wpm character speed and 10 wpm
    /// effective speed: (6000 - 50*60) / 14 = 214 ms with integer division. Equal speeds give 0.
    /// </summary>
    private int pausePlus;

    public bool gibtTonVonSich;
    private bool morstBuchstabeOhnePause;
    private bool morstBuchstabeMitPause;
    private bool morstText;
    private string stringToMorse = string.Empty;
    public GameObject morse;
    public GameObject blink;
    public Text buchstabeAnzeige;
    private AudioSource audioSource;
    /// <summary>
    /// Loudness used while sounding; other components change it, e.g. from the direction to a
    /// receiver.
    /// </summary>
    public float volume;
    /// <summary>
    /// Until this time Update does not force the volume to zero, so the warm-up tone is not cut
    /// off.
    /// </summary>
    private float aufwaermenBis;

    private VoidDelegateVoid morseEndeDelegate;
    private VoidDelegateVoid stringEndeDelegate;

    private void Awake()
    {
        if (globaleEinstellungen)
        {
            wpmMitPause = SingletonSaver<GlobaleEinstellungen>.Instance.effektivgeschwindigkeit;
            wpmOhnePause = SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit;
        }
        else
        {
            wpmMitPause = effektivgeschwindigkeit;
            wpmOhnePause = zeichengeschwindigkeit;
        }

        audioSource = GetComponent<AudioSource>();
        audioSource.volume = 0;
        volume = 1;
        morstText = false;

        // Zeit für ein kurzes Zeichen in ms nach Paris-Standard
        kurz = 1200 / wpmOhnePause;
        lang = 3 * kurz;
        pausePlus = (60000 / wpmMitPause - 50 * kurz) / 14;
        StartCoroutine(warmUp());
    }

    private System.Collections.IEnumerator warmUp()
    {
        aufwaermenBis = Time.time + 0.1f;
        // A near-silent tone for 0.1 s at start, set up before any real tone is played.
        audioSource.volume = 0.01f;
        yield return new WaitForSeconds(0.1f);
        audioSource.volume = 0;
    }

    // Update is called once per frame
    private void Update()
    {
        if (gibtTonVonSich)
        {
            audioSource.volume = volume;
        }
        else if (Time.time >= aufwaermenBis)
        {
            audioSource.volume = 0;
        }

        if (morstText)
        {
            // The next character starts only when the previous letter's trailing pause has ended.
            // An empty string ends the text and calls stringEndeDelegate once, then drops it.
            if (stringToMorse.Length > 0 && !morstBuchstabeMitPause)
            {
                morseBuchstabe(stringToMorse[0].ToString());
                stringToMorse = stringToMorse.Substring(1);
            }
            else if (!morstBuchstabeMitPause)
            {
                morstText = false;

                if (stringEndeDelegate != null) stringEndeDelegate();
                stringEndeDelegate = null;
            }
        }
        else if (!morstBuchstabeMitPause)
        {
            morstText = false;
        }

        // The optional indicator objects follow the text and tone flags each frame.
        if (morse != null) morse.SetActive(morstText);
        if (blink != null) blink.SetActive(gibtTonVonSich);
    }

    public void stopMorsing()
    {
        gibtTonVonSich = false;
        morstBuchstabeOhnePause = false;
        morstBuchstabeMitPause = false;
        morstText = false;
        if (buchstabeAnzeige)
        {
            buchstabeAnzeige.text = string.Empty;
        }
        // This also stops a running letter coroutine and the warm-up.
        StopAllCoroutines();
    }

    public void morseBuchstabe(Buchstabe buchstabe)
    {
        morseBuchstabe(buchstabe.buchstabe);
    }

    public void morseString(string text)
    {
        morseString(text, null);
    }

    public void morseString(string text, VoidDelegateVoid morseEnde)
    {
        // A new call replaces any text still waiting to be played, along with its end delegate.
        stringToMorse = text.ToLower();
        morstText = true;
        stringEndeDelegate = morseEnde;
    }

    public void morseBuchstabe(string buchstabe)
    {
        // A letter whose tones are still sounding is cut off before the new one starts.
        if (morstBuchstabeOhnePause)
        {
            stopMorsing();
        }
        StartCoroutine(morseBuchstabeCoroutine(buchstabe, null));
    }

    public void morseBuchstabe(string buchstabe, VoidDelegateVoid morseEnde)
    {
        if (morstBuchstabeOhnePause)
        {
            stopMorsing();
        }
        StartCoroutine(morseBuchstabeCoroutine(buchstabe, morseEnde));
    }

    private System.Collections.IEnumerator morseBuchstabeCoroutine(string buchstabe, VoidDelegateVoid morseEnde)
    {
        morstBuchstabeMitPause = true;
        morstBuchstabeOhnePause = true;
        if (buchstabeAnzeige)
        {
            buchstabeAnzeige.text = buchstabe;
        }
        string code = MorseDictionary.dictionary.GetCode(buchstabe);

        // Each element is followed by one dot of silence. After the letter comes another 2 * (kurz
        // + pausePlus), so at equal speeds the gap between letters is 3 dots.
        foreach (char punktStrich in code)
        {
            if (punktStrich == '.')
            {
                gibtTonVonSich = true;
                yield return new WaitForSeconds(kurz / 1000f);
                gibtTonVonSich = false;
                yield return new WaitForSeconds(kurz / 1000f);
            }
            else if (punktStrich == '-')
            {
                gibtTonVonSich = true;
                yield return new WaitForSeconds(lang / 1000f);
                gibtTonVonSich = false;
                yield return new WaitForSeconds(kurz / 1000f);
            }
            else if (punktStrich == '/')
            {
                yield return new WaitForSeconds(2f * ((kurz + pausePlus) / 1000f));
            }
        }

        // The end callback runs as soon as the tones stop, before the pause after the letter.
        // istBeschaeftigt turns false here, but istFertig only turns true after the pause.
        morstBuchstabeOhnePause = false;
        morseEndeDelegate = morseEnde;
        if (morseEndeDelegate != null) morseEndeDelegate();

        yield return new WaitForSeconds(2f * ((kurz + pausePlus) / 1000f));

        morstBuchstabeMitPause = false;
        if (buchstabeAnzeige)
        {
            buchstabeAnzeige.text = string.Empty;
        }
    }

    public bool istBeschaeftigt()
    {
        return morstBuchstabeOhnePause || morstText;
    }

    public bool istFertig()
    {
        return !morstBuchstabeMitPause && !morstText;
    }

    public int gibWpmMitPause()
    {
        return wpmMitPause;
    }

    public void setEffektivgeschwindigkeit(int effektivgeschwindigkeit)
    {
        this.effektivgeschwindigkeit = effektivgeschwindigkeit;
        wpmMitPause = effektivgeschwindigkeit;
        // kurz is recomputed from the unchanged character speed, so only pausePlus really changes.
        kurz = 1200 / wpmOhnePause;
        lang = 3 * kurz;
        pausePlus = (60000 / wpmMitPause - 50 * kurz) / 14;
    }

    public void setZeichengeschwindigkeit(int zeichengeschwindigkeit)
    {
        this.zeichengeschwindigkeit = zeichengeschwindigkeit;
        wpmOhnePause = zeichengeschwindigkeit;
        kurz = 1200 / wpmOhnePause;
        lang = 3 * kurz;
        pausePlus = (60000 / wpmMitPause - 50 * kurz) / 14;
    }
}
