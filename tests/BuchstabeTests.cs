using Xunit;

public class BuchstabeTests
{
    private static void Pruefen(string eingabe, bool markieren, bool fehlende, int abstand, int indels, string farbig, string ziel = "abcd")
    {
        string mitFarbe;
        int einAus;
        // markieren marks wrong or extra input in red, and fehlende inserts missing target letters
        // in blue. A substitution costs 1 with no indel.
        Assert.Equal(abstand, Levenshtein.LevenshteinDistance(eingabe, ziel, out mitFarbe, out einAus, markieren, fehlende));
        Assert.Equal(indels, einAus);
        Assert.Equal(farbig, mitFarbe);
    }

    [Fact]
    public void LevenshteinZaehltUndMarkiertFehler()
    {
        Pruefen("abcd", true, true, 0, 0, "abcd");
        Pruefen("abxd", true, true, 1, 0, "ab<color=#ff0000>x</color>d");
        Pruefen("abxd", false, true, 1, 0, "abxd");
        Pruefen("abcxd", true, false, 1, 1, "abc<color=#ff0000>x</color>d");
        Pruefen("abd", true, true, 1, 1, "ab<color=#0000ff>c</color>d");
        Pruefen("abd", true, false, 1, 1, "abd");
        // where two alignments cost the same, a right start stays unmarked: the rest is missing, or too much
        Pruefen("umuuu", true, true, 6, 6, "umuuu" + string.Concat(System.Array.ConvertAll(" umuuu".ToCharArray(), c => "<color=#0000ff>" + c + "</color>")), "umuuu umuuu");
        // The extra d is marked at the end, not the one in fourth place.
        Pruefen("abcdd", true, true, 1, 1, "abcd<color=#ff0000>d</color>");
    }

    [Fact]
    public void QuotenNachRichtigenUndFalschenAntworten()
    {
        Buchstabe b = new Buchstabe("k");
        // A letter never asked has quota 0.
        Assert.Equal(0f, b.quoteHoeren());
        b.hoerenRichtig(1.5f);
        b.hoerenFalsch();
        b.hoerenRichtig(0.5f);
        b.gebenFalsch();
        b.gebenRichtig(2);
        b.gebenFalsch();
        b.gebenFalsch();
        Assert.Equal(3, b.hoerenDranGewesen);
        Assert.Equal(2 / 3.0, b.quoteHoeren(), 4);
        Assert.Equal(4, b.gebenDranGewesen);
        // The values passed to the right answers don't change the counts. 1 of 4 sent right gives
        // 0.25, and 2 of 3 heard right gives 2/3.
        Assert.Equal(0.25f, b.quoteGeben());
    }

    [Fact]
    public void GewichteteAuswahlBevorzugtSchwacheBuchstaben()
    {
        Buchstabe e = new Buchstabe("e");
        Buchstabe q = new Buchstabe("q");
        for (int i = 0; i < 10; i++)
        {
            e.hoerenRichtig(1);
            q.hoerenFalsch();
            e.gebenFalsch();
            q.gebenRichtig(1);
        }
        Buchstabe[] beide = { e, q };
        // A fixed seed makes the series of draws repeat.
        UnityEngine.Random.InitState(1);
        int qHoeren = 0;
        int eGeben = 0;
        for (int i = 0; i < 1000; i++)
        {
            qHoeren += Buchstabe.getWeightedBuchstabeHoeren(beide) == q ? 1 : 0;
            eGeben += Buchstabe.getWeightedBuchstabeGeben(beide) == e ? 1 : 0;
        }
        // the weak letter most often, the strong one still now and then
        Assert.InRange(qHoeren, 600, 900);
        Assert.InRange(eGeben, 600, 900);
    }
}
