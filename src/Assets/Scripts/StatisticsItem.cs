/*
 * One row of the letter statistics: it shows counts, percentages and colour marks for listening
 * and sending, and can play its letter through a MorseGenerator.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticsItem : MonoBehaviour
{
    public Button button;
    public Text buchstabe;
    public Text anzahlHoeren;
    public Text prozentHoeren;
    public Image farbeHoeren;
    public Text anzahlGeben;
    public Text prozentGeben;
    public Image farbeGeben;

    public MorseGenerator morse;

    private void Start()
    {
        // The generator is looked up in the scene at start, which replaces any inspector
        // assignment.
        morse = FindObjectOfType<MorseGenerator>();
    }

    public void Setup(string bstb, int anzH, float quoteH, int anzG, float quoteG)
    {
        buchstabe.text = bstb.ToUpper();
        anzahlHoeren.text = anzH.ToString();
        // The percentage is truncated, not rounded: a rate of 0.876 shows as 87%.
        prozentHoeren.text = (int)(quoteH * 100) + "%";
        // With no attempts, the colour mark is fully transparent rather than coloured for a 0
        // rate.
        if (anzH > 0)
        {
            farbeHoeren.color = Buchstabe.getFarbe(quoteH);
        }
        else
        {
            farbeHoeren.color = new Color(0, 0, 0, 0);
        }
        anzahlGeben.text = anzG.ToString();
        prozentGeben.text = (int)(quoteG * 100) + "%";
        if (anzG > 0)
        {
            farbeGeben.color = Buchstabe.getFarbe(quoteG);
        }
        else
        {
            farbeGeben.color = new Color(0, 0, 0, 0);
        }
    }

    public void morseBuchstabe()
    {
        // The letter is shown in upper case, so it is lowered again before playback.
        morse.morseBuchstabe(buchstabe.text.ToLower());
    }

    public void sperreUmgehenCounterUp()
    {
        // Only the row for "T" increments the counter.
        if (buchstabe.text == "T") SingletonSaver<GlobaleEinstellungen>.Instance.sperreUmgehenCounter++;
    }
}
