// Scene builder of the console host: Bojen (steer the ship into the buoys in the listed order). World units: the sea
// spans 16 x 8 (landscape) or 8 x 14 (portrait) around the origin; buoys and ship are 2D trigger circles.
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    /// <summary>
    /// Builds the Bojen scene in three parts: the frame and level controller from Bau, then the
    /// buoy template and the ship in world units outside the canvas, and last the two tutorial
    /// steps that point at the course board and the arrow panel.
    /// </summary>
    public static void Bojen()
    {
        Transform leinwand = Bau.Spielszene();
        LevelController_Bojen steuerung = Bau.Steuerung<LevelController_Bojen>(leinwand);
        steuerung.morse = Bau.Morse("Morse", leinwand);
        steuerung.anzeigeBuchstabe = Bau.Text("AnzeigeBuchstabe", leinwand, string.Empty);
        steuerung.startButton = Bau.Knopf("Start", leinwand, steuerung.start, "Start").gameObject;
        Button tutorialKnopf = Bau.Knopf("Tutorial", leinwand, steuerung.startTutorial, "Tutorial");
        steuerung.tutorailButton = tutorialKnopf.gameObject;
        GameObject kursTafel = Bau.Bild("KursTafel", leinwand).gameObject;
        steuerung.kurs = Bau.Text("Kurs", kursTafel.transform, string.Empty);
        steuerung.soundYay = Bau.Klang("Yay", 0.5f);
        steuerung.soundEhEh = Bau.Klang("EhEh", 0.5f);
        // The four corners span the sea boxes. Landscape runs from (-8, 4) to (8, -4), which is 16
        // wide and 8 high. Portrait runs from (-4, 7) to (4, -7), which is 8 wide and 14 high.
        steuerung.topLeftLandscape = Ecke("ObenLinksQuer", -8, 4);
        steuerung.bottomRightLandscape = Ecke("UntenRechtsQuer", 8, -4);
        steuerung.topLeftPortrait = Ecke("ObenLinksHoch", -4, 7);
        steuerung.bottomRightPortrait = Ecke("UntenRechtsHoch", 4, -7);

        // The sea and buoy are plain GameObjects rather than Bau.Objekt, so they get an ordinary
        // Transform instead of a RectTransform and sit in world space, not under the canvas.
        GameObject meer = new GameObject("Meer");
        GameObject boje = new GameObject("Boje");
        boje.transform.SetParent(meer.transform, false);
        boje.AddComponent<SpriteRenderer>().sprite = Bau.Sprite("boje");
        // As a trigger, the buoy reports the ship's overlap through trigger callbacks instead of
        // pushing the ship away.
        boje.AddComponent<CircleCollider2D>().isTrigger = true;
        boje.AddComponent<Boje>();
        // The template is deactivated before the controller gets it as bojePrefab, so the template
        // itself neither renders nor triggers in the scene.
        boje.SetActive(false);
        steuerung.bojePrefab = boje;

        // the holdable arrows on screen, shown while a game runs
        GameObject pfeile = Bau.Bild("Pfeile", leinwand).gameObject;
        // The controller receives the arrow panel through its keyboard field, where the typing
        // games put a Tastatur.
        steuerung.keyboard = pfeile;
        GameObject schiff = new GameObject("Schiff");
        // The ship starts at (0, -3), which lies inside both sea boxes: y runs from -4 to 4 in
        // landscape and from -7 to 7 in portrait.
        schiff.transform.position = new Vector3(0, -3, 0);
        schiff.AddComponent<SpriteRenderer>().sprite = Bau.Sprite("schiff");
        // The ship's collider is solid, with radius 0.3. Its Rigidbody2D is what lets the buoys'
        // triggers fire, because a 2D trigger contact needs a body on at least one side.
        schiff.AddComponent<CircleCollider2D>().radius = 0.3f;
        Rigidbody2D rumpf = schiff.AddComponent<Rigidbody2D>();
        // Drag slows the ship once no arrow is held. Angular drag 5 stops its turning sooner than
        // linear drag 2 stops its drift.
        rumpf.drag = 2;
        rumpf.angularDrag = 5;
        ShipController lenkung = schiff.AddComponent<ShipController>();
        lenkung.speed = 400;
        lenkung.rotationSpeed = 1000;
        // The ship reads the same four corner transforms as the controller, so moving one corner
        // object changes the bounds for both.
        lenkung.topLeftLandscape = steuerung.topLeftLandscape;
        lenkung.bottomRightLandscape = steuerung.bottomRightLandscape;
        lenkung.topLeftPortrait = steuerung.topLeftPortrait;
        lenkung.bottomRightPortrait = steuerung.bottomRightPortrait;
        // Each arrow is a Bau button with no click action. ButtonHoldable is added to it, and the
        // ship controller polls that component.
        lenkung.buttonUp = Bau.Knopf("Vorwaerts", pfeile.transform, null, "↑").gameObject.AddComponent<ButtonHoldable>();
        lenkung.buttonDown = Bau.Knopf("Rueckwaerts", pfeile.transform, null, "↓").gameObject.AddComponent<ButtonHoldable>();
        lenkung.buttonLeft = Bau.Knopf("Links", pfeile.transform, null, "←").gameObject.AddComponent<ButtonHoldable>();
        lenkung.buttonRight = Bau.Knopf("Rechts", pfeile.transform, null, "→").gameObject.AddComponent<ButtonHoldable>();

        // Each step is shown for 4 seconds. Bau.Tutorial adds a Blinker to kursTafel and pfeile if
        // they lack one, and places the hint texts under the TutorialManager.
        Bau.Tutorial(leinwand, tutorialKnopf, 4,
            ("Fahre die Bojen in der Reihenfolge der Liste an. Die leuchtende Boje sendet ihre Kennung.", kursTafel),
            ("Steuere das Schiff mit den Pfeiltasten.", pfeile));
    }

    /// <summary>
    /// Makes an unparented marker object, so the given x and y are world coordinates; only its
    /// transform is used, as a corner point.
    /// </summary>
    private static Transform Ecke(string name, float x, float y)
    {
        GameObject ecke = new GameObject(name);
        ecke.transform.position = new Vector3(x, y, 0);
        return ecke.transform;
    }
}
