using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MorseTests
{
    // a scene with a sender (speeds 15/5) and a receiver of the player's keying (5) as the games build them
    private static MorseDecoder Aufbauen()
    {
        Umgebung.Zuruecksetzen();
        // A scene built only for these tests, registered with the host so Laden can build it.
        Laufzeit.SzeneRegistrieren("MorseTest", () =>
        {
            Transform leinwand = Bau.Leinwand().transform;
            Bau.Morse("Sender", leinwand);
            Bau.Decoder("Taste", leinwand);
        });
        Umgebung.Laden("MorseTest");
        return Umgebung.Finde<MorseDecoder>();
    }

    private static MorseGenerator Sender()
    {
        Aufbauen();
        return GameObject.Find("Sender").GetComponent<MorseGenerator>();
    }

    // Space held 0.1 s for '.', 0.5 s for '-'; ' ' a letter pause, '/' a word pause
    private static void Morsen(string code)
    {
        foreach (char c in code)
        {
            Umgebung.Befehl(c == '.' ? "hold Space 0.1" : c == '-' ? "hold Space 0.5" : c == ' ' ? "wait 1" : "wait 2");
            // The 0.1 s release after each sign keeps two presses from merging into one.
            Umgebung.Befehl("wait 0.1");
        }
    }

    // the spans of tone and silence (seconds) from the first tone until the sender is done
    private static void Vergleichen(MorseGenerator morse, params float[] soll)
    {
        string verlauf = string.Empty;
        do
        {
            // Sampled once per step before advancing, so each character stands for one step.
            verlauf += morse.gibtTonVonSich ? "1" : "0";
            Konsole.Laufen(Laufzeit.schritt);
        }
        while (!morse.istFertig());
        // Leading silence is dropped so the first span is the first tone; the regex splits runs of
        // tone and silence.
        MatchCollection spannen = Regex.Matches(verlauf.TrimStart('0'), "1+|0+");
        Assert.Equal(soll.Length, spannen.Count);
        for (int i = 0; i < soll.Length; i++)
        {
            // Each span may exceed its target by up to 0.1 s, as spans are whole steps.
            Assert.InRange(spannen[i].Length * Laufzeit.schritt, soll[i], soll[i] + 0.1f);
        }
    }

    [Fact]
    public void DecoderMachtAusTastendrueckenZeichenBuchstabenUndWortpausen()
    {
        MorseDecoder decoder = Aufbauen();
        decoder.hoerenStarten();
        Morsen("-.- ");
        Assert.Equal("-.- ", decoder.getPunktStrichText());
        Assert.Equal("k", decoder.getLetzterBuchstabe());
        Assert.Equal("k", decoder.buchstabeAnzeige.text);
        // Another second of silence turns the letter pause into a word pause.
        Umgebung.Befehl("wait 1");
        Assert.Equal("-.-/", decoder.getPunktStrichText());
        // A 2 s hold is neither dot nor dash and gives '?'.
        Umgebung.Befehl("hold Space 2");
        Assert.Equal("-.-/?", decoder.getPunktStrichText());
        // at 20 words per minute a dot lasts 60 ms: 0.24 s is a dash
        GlobaleEinstellungen.Instance.gebenGeschwindigkeit = 20;
        // hoerenStarten starts over with empty text.
        decoder.hoerenStarten();
        Umgebung.Befehl("hold Space 0.24");
        Assert.Equal("-", decoder.getPunktStrichText());
    }

    [Fact]
    public void DecoderMeldetDasEndeDerEingabeNurNachEingabeUndNachDerPauseSeinerGeschwindigkeit()
    {
        MorseDecoder decoder = Aufbauen();
        int ende = 0;
        decoder.morseEndeDelegate = () => ende++;
        // the on-screen key released while not listening is no input
        decoder.OnMorsetasteUp();
        decoder.hoerenStarten();
        // With no input at all, no end is reported even after 6 s.
        Umgebung.Befehl("wait 6");
        Assert.Equal(0, ende);
        // at 20 words per minute the input ends 1.2 s after the last key (at 5: 4.8 s)
        GlobaleEinstellungen.Instance.gebenGeschwindigkeit = 20;
        decoder.hoerenStarten();
        Umgebung.Befehl("hold Space 0.06");
        Umgebung.Befehl("wait 1.3");
        Assert.Equal(1, ende);
    }

    [Fact]
    public void CodeAuswertenStreichtDasWortVorHH()
    {
        MorseDecoder decoder = Aufbauen();
        decoder.hoerenStarten();
        Morsen("-.- --/......../.- ----/");
        // The eight dots strike the word "km" before them.
        Assert.Equal(" aX", decoder.codeAuswerten());
    }

    [Fact]
    public void GeneratorGibtBuchstabenMitPunktStrichLaengenUndPause()
    {
        MorseGenerator morse = Sender();
        bool fertigBeimEnde = true;
        morse.morseBuchstabe("k", () => fertigBeimEnde = morse.istFertig());
        // dot 0.08 s, dash 0.24 s, after the letter 0.08 + 2 * (0.08 + 0.571) s
        Vergleichen(morse, 0.24f, 0.08f, 0.08f, 0.08f, 0.24f, 1.382f);
        // The callback runs before the sender counts itself done.
        Assert.False(fertigBeimEnde);
    }

    [Fact]
    public void GeneratorGibtTextBuchstabeFuerBuchstabe()
    {
        MorseGenerator morse = Sender();
        int fertig = 0;
        morse.morseString("Ke e", () => fertig++);
        // the word pause: the letter's pause and twice 2 * (0.08 + 0.571) s
        Vergleichen(morse, 0.24f, 0.08f, 0.08f, 0.08f, 0.24f, 1.382f, 0.08f, 3.986f, 0.08f, 1.382f);
        // The callback runs once for the whole text, not once per letter.
        Assert.Equal(1, fertig);
    }
}
