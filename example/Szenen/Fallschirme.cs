// Scene builder of the console host: Fallschirme.
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    public static void Fallschirme()
    {
        Transform leinwand = Bau.Spielszene();
        MorseDecoder decoder = Bau.Decoder("MorseDecoder", leinwand);
        GebenTaste(leinwand, decoder);

        GameObject himmel = Bau.Objekt("Himmel", leinwand, 800, 600);
        for (int i = 1; i <= 2; i++)
        {
            Wolke wolke = Bau.Neu<Wolke>("Wolke" + i, himmel.transform);
            wolke.gameObject.AddComponent<Image>();
            wolke.flySpeed = 15 * i;
            wolke.transform.localPosition = new Vector3(0, 100 * i, 0);
        }
        // the ground: a trigger with a Rigidbody2D, so a parachute (which has none) gets OnTriggerEnter2D on touching it
        GameObject boden = Bau.Objekt("Boden", himmel.transform, 800, 20);
        boden.transform.localPosition = new Vector3(0, -290, 0);
        BoxCollider2D bodenFlaeche = boden.AddComponent<BoxCollider2D>();
        bodenFlaeche.size = new Vector2(800, 20);
        bodenFlaeche.isTrigger = true;
        boden.AddComponent<Rigidbody2D>();

        LevelController_Fallschirme controller = GebenSteuerung<LevelController_Fallschirme>(leinwand);
        controller.anzZuRaten = 20;
        // a parachute for each letter of the round: an opened one is in the air for about 29 s, so up to 11 are out at once
        controller.anzFallschirme = controller.anzZuRaten;
        controller.morse = decoder;
        controller.himmel = himmel;
        controller.textanzeige = Bau.Text("Textanzeige", leinwand, string.Empty);
        controller.startButton = Bau.Knopf("Start", leinwand, controller.start, "Start").gameObject;

        // the parachute the controller clones, at the top of the sky: an inactive scene object (it knows the
        // controller), so a clone wakes, and reads the sky it hangs in, when it first flies
        GameObject schirm = Bau.Objekt("Fallschirm", himmel.transform, 80, 80);
        schirm.SetActive(false);
        schirm.transform.localPosition = new Vector3(0, 300, 0);
        schirm.AddComponent<Image>();
        BoxCollider2D flaeche = schirm.AddComponent<BoxCollider2D>();
        flaeche.size = new Vector2(80, 80);
        flaeche.isTrigger = true;
        Bau.Text("Buchstabe", schirm.transform, string.Empty);
        Fallschirm fallschirm = schirm.AddComponent<Fallschirm>();
        fallschirm.levelController = controller;
        fallschirm.spriteFall = Bau.Sprite("Fall");
        fallschirm.farbenFlug = new[] { Bau.Sprite("FlugRot"), Bau.Sprite("FlugBlau") };
        fallschirm.farbenBoden = new[] { Bau.Sprite("BodenRot"), Bau.Sprite("BodenBlau") };
        controller.fallschirmPrefab = schirm;
    }
}
