// The start of MemoSonic here: the console host does the engine's part (see Konsole).
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        if (!Konsole.Starten(args))
        {
            return 1;
        }
        Console.Write(Konsole.Ausgabe());
        string zeile;
        while (!Konsole.beendet && (zeile = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + zeile);
            Console.Write(Konsole.Ausfuehren(zeile));
        }
        return 0;
    }
}
