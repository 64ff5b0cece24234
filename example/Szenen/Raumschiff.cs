// Scene builder of the console host: the spaceship, which shows the parts and the fuel earned in the games.
using UnityEngine;

public static partial class Szenen
{
    public static void Raumschiff()
    {
        Bau.Kamera();
        Transform leinwand = Bau.Leinwand().transform;
        ScreenManager screenManager = Bildschirmverwalter();
        Bau.Knopf("Zurueck", leinwand, screenManager.LoadMenuOrMap, "Zurück");

        Raumschiff schiff = Bau.Neu<Raumschiff>("Raumschiff", null);
        schiff.gameObject.AddComponent<AudioSource>().clip = Bau.Klang("Teil", 0.5f);
        schiff.raumschiffteile = new GameObject[GlobaleStates.VOLLES_RAUMSCHIFF];
        for (int i = 0; i < schiff.raumschiffteile.Length; i++)
        {
            schiff.raumschiffteile[i] = Raumschiffteil("Teil" + (i + 1), schiff.transform);
        }

        // the fifth part is the weapon: its fire, and the shoot button it brings
        schiff.waffe = schiff.raumschiffteile[4];
        schiff.waffe.GetComponentInChildren<TextMesh>().text = "Waffe";
        Raumschiffwaffe waffe = schiff.waffe.AddComponent<Raumschiffwaffe>();
        waffe.waffenfeuer = Bau.Objekt("Waffenfeuer", schiff.waffe.transform);
        waffe.waffenfeuer.AddComponent<ParticleSystem>();
        waffe.waffenfeuer.AddComponent<AudioSource>().clip = Bau.Klang("Schuss", 0.3f);
        schiff.shootButton = Bau.Knopf("Schiessen", leinwand, waffe.shoot, "Schießen").gameObject;

        schiff.fuelBar = Bau.Bild("Treibstoff", leinwand);
        schiff.fuelBar.gameObject.AddComponent<AudioSource>().clip = Bau.Klang("Tanken", 1);
        Bau.Knopf("TeileZuruecksetzen", leinwand, schiff.resetTeile, "Zurücksetzen");
    }

    // a part: sparks and a sound when it appears, growing in; labelled with its name as its picture here
    private static GameObject Raumschiffteil(string name, Transform schiff)
    {
        GameObject teil = Bau.Objekt(name, schiff);
        teil.AddComponent<SpriteRenderer>().sprite = Bau.Sprite(name);
        teil.AddComponent<AudioSource>().clip = Bau.Klang(name, 0.3f);
        Bau.Objekt(name + "Funken", teil.transform).AddComponent<ParticleSystem>();
        Bau.Objekt(name + "Bild", teil.transform).AddComponent<TextMesh>().text = name;
        Raumschiffteil raumschiffteil = teil.AddComponent<Raumschiffteil>();
        raumschiffteil.scaleOnEnable = true;
        raumschiffteil.scaleSpeed = 2;
        return teil;
    }
}
