// Scene builder of the console host: the Map, where the player walks (arrow keys, the holdable buttons or the
// joystick) to the places of the games and the spaceship and starts them with Space.
using UnityEngine;

public static partial class Szenen
{
    public static void Map()
    {
        Camera kamera = Bau.Kamera();
        kamera.transform.position = new Vector3(0, 0, -10);
        Transform leinwand = Bau.Leinwand().transform;
        ScreenManager screenManager = Bildschirmverwalter();
        Bau.Knopf("Menu", leinwand, screenManager.LoadMenu, "Menü");
        PopUps(leinwand);

        // the player: 1 unit wide, about 4 units a second at full force
        GameObject spieler = Bau.Objekt("Spieler", null);
        spieler.AddComponent<Rigidbody2D>().drag = 10;
        spieler.AddComponent<CircleCollider2D>().radius = 0.5f;
        PlayerController player = spieler.AddComponent<PlayerController>();
        player.speed = 2560;
        player.buttonUp = Halteknopf("Hoch", leinwand, "↑");
        player.buttonDown = Halteknopf("Runter", leinwand, "↓");
        player.buttonLeft = Halteknopf("Links", leinwand, "←");
        player.buttonRight = Halteknopf("Rechts", leinwand, "→");
        player.joystick = Bau.Neu<Joystick>("Joystick", leinwand);
        player.joystick.radius = 50;

        // the camera follows the player within the map's corners
        CameraController kameraFuehrung = kamera.gameObject.AddComponent<CameraController>();
        kameraFuehrung.player = spieler.transform;
        kameraFuehrung.bottomLeftCorner = Bau.Objekt("UntenLinks", null).transform;
        kameraFuehrung.bottomLeftCorner.position = new Vector3(-24, -12, 0);
        kameraFuehrung.topRightCorner = Bau.Objekt("ObenRechts", null).transform;
        kameraFuehrung.topRightCorner.position = new Vector3(24, 16, 0);
        kameraFuehrung.margin = new Vector2(1, 1);
        kameraFuehrung.smoothing = new Vector2(3, 3);

        // the places, 6 units apart; the player starts at (0, 0) between them
        ActionItemManager orte = Bau.Neu<ActionItemManager>("ActionItemManager", null);
        Font schrift = new Font("Beschreibung");
        orte.actionItems = new ActionItemController[]
        {
            Ort(orte.transform, "Raumschiff", "Raumschiff", -6, 0, screenManager, schrift),
            Ort(orte.transform, "Buchstabenraten", "Buchstabenraten", 6, 0, screenManager, schrift),
            Ort(orte.transform, "PruefungHoeren", "PruefungHoeren", 12, 0, screenManager, schrift),
            Ort(orte.transform, "FuenfergruppenHoeren", "FuenfergruppenHoeren", 18, 0, screenManager, schrift),
            Ort(orte.transform, "GebenUebung", "GebenUebung", 6, 6, screenManager, schrift),
            Ort(orte.transform, "PruefungGeben", "PruefungGeben", 12, 6, screenManager, schrift),
            Ort(orte.transform, "FuenfergruppenGeben", "FuenfergruppenGeben", 18, 6, screenManager, schrift),
            Ort(orte.transform, "SpaceInvaders", "SpaceInvaders", 0, 6, screenManager, schrift),
            Ort(orte.transform, "Fallschirme", "Fallschirme", 0, 12, screenManager, schrift),
            Ort(orte.transform, "MoorsumpfA", "Moorsumpf", -6, 6, screenManager, schrift),
            Ort(orte.transform, "MoorsumpfB", "Moorsumpf", -12, 6, screenManager, schrift),
            Ort(orte.transform, "TunnelA", "Tunnel", -6, -6, screenManager, schrift),
            Ort(orte.transform, "TunnelB", "Tunnel", -12, -6, screenManager, schrift),
            Ort(orte.transform, "Mustererkennung", "Mustererkennung", -12, 0, screenManager, schrift),
            Ort(orte.transform, "BojenA", "Bojen", 6, -6, screenManager, schrift),
            Ort(orte.transform, "BojenB", "Bojen", 12, -6, screenManager, schrift),
            Ort(orte.transform, "Hafen", "Schiffeversenken", 18, -6, screenManager, schrift),
        };
    }

    private static ButtonHoldable Halteknopf(string name, Transform eltern, string beschriftung)
    {
        return Bau.Knopf(name, eltern, null, beschriftung).gameObject.AddComponent<ButtonHoldable>();
    }

    // a place on the map: its trigger, its description as first child (shown as the scene starts, as updateDescription
    // reads it then; hidden when the player walks off the place, shown again on it), the fuel and spaceship part markers
    // (shown while a win there still earns them), Space loads its scene
    private static ActionItemController Ort(Transform eltern, string name, string szene, float x, float y, ScreenManager screenManager, Font schrift)
    {
        GameObject ort = Bau.Objekt(name, eltern);
        ort.transform.localPosition = new Vector3(x, y, 0);
        ort.AddComponent<SpriteRenderer>().sprite = Bau.Sprite(name);
        BoxCollider2D bereich = ort.AddComponent<BoxCollider2D>();
        bereich.size = new Vector2(2, 2);
        bereich.isTrigger = true;

        GameObject beschreibung = Bau.Objekt("Beschreibung", ort.transform);
        beschreibung.AddComponent<SpriteRenderer>().sprite = Bau.Sprite("Sprechblase");
        Bau.Objekt(name + "Beschreibung", beschreibung.transform).AddComponent<TextMesh>();
        Markierung("Treibstoff", ort.transform);
        Markierung("Raumschiffteile", ort.transform);

        ActionItemController aic = ort.AddComponent<ActionItemController>();
        aic.descriptionText = szene;
        aic.freigeschaltet = true;
        aic.fontForDescription = schrift;
        aic.maxWidth = 500;
        aic.factor = new Vector2(0.01f, 0.6f);
        aic.padding = new Vector2(0.5f, 0.4f);
        aic.factorPosition = new Vector2(0.5f, -1);
        if (szene == "Raumschiff")
        {
            aic.action.AddListener(screenManager.LoadRaumschiff);
        }
        else
        {
            aic.action.AddListener(() => screenManager.LoadGame(szene));
        }
        return aic;
    }

    // a marker icon, labelled with its name as its picture here
    private static void Markierung(string name, Transform ort)
    {
        GameObject marker = Bau.Objekt(name, ort);
        marker.AddComponent<SpriteRenderer>().sprite = Bau.Sprite(name);
        Bau.Objekt(ort.name + name, marker.transform).AddComponent<TextMesh>().text = name;
    }
}
