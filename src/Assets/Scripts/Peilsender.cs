using UnityEngine;

public class Peilsender : MonoBehaviour
{
    public string kennung = "moe";
    public Transform peilempfaenger;
    public LevelController lvlCtrl;

    private MorseGenerator morse;
    public SpriteRenderer fuchsSprite;
    public bool darfMorsen;
    private bool morstGerade;

    private void OnEnable()
    {
        morse = GetComponent<MorseGenerator>();
    }

    private void Update()
    {
        if (peilempfaenger != null && lvlCtrl.state == State.running)
        {
            // The call sign restarts whenever the generator is fully finished, trailing pause
            // included, so it repeats in a loop.
            if (darfMorsen && morse.istFertig())
            {
                fuchsSprite.color = new Color(0, 0.8f, 0);
                morstGerade = true;
                morse.morseString(kennung + " ");
            }

            // Winkel zwischen Peilempfänger und Peilsender bestimmen (0-360°, im Uhrzeigersinn)
            Vector3 richtung = transform.position - peilempfaenger.position;
            float winkel = Vector3.Angle(new Vector3(0, 1, 0), richtung);
            // Vector3.Angle gives 0–180 from world up. Mirroring for negative x makes it
            // clockwise, e.g. straight right is 90 and straight left is 270.
            if (richtung.x < 0) winkel = 360 - winkel;

            // jetzt mit der Peilempfängerspitze vergleichen: je näher die beiden sind, desto lauter der Ton im Peilempfänger
            float unterschied = winkel - (360 - peilempfaenger.rotation.eulerAngles.z);
            if (unterschied < 0) unterschied = -unterschied;
            if (unterschied > 180)
            {
                unterschied = 360 - unterschied;
            }

            // Volume runs from 1.1 when aimed to 0.1 when opposite, e.g. 90° off gives 0.6.
            morse.volume = 1 - unterschied / 180 + 0.1f;

            if (morstGerade && !morse.istBeschaeftigt())
            {
                morstGerade = false;
                fuchsSprite.color = new Color(0, 0.5f, 0);
            }
        }
    }

    public bool istFertig()
    {
        return morse.istFertig();
    }

    public void geschwindigkeitSetzen(int wpm)
    {
        morse.setEffektivgeschwindigkeit(wpm);
    }

    /**
     * set the sprite of the object (Peilsender) or of its parent to visibile(true) or invisible(false)
     */
    public void setVisible(bool visible)
    {
        // GetComponentInParent also checks this object itself first.
        GetComponentInParent<SpriteRenderer>().enabled = visible;
    }
}
