// Scene builder of the console host: SpaceInvaders. The camera shows the field in pixel units (orthographicSize =
// half the screen height), as the monsters are laid out and moved in pixels; only the shots have a Rigidbody2D.
using UnityEngine;
using UnityEngine.UI;

public static partial class Szenen
{
    /// <summary>
    /// Starten registers this builder under its name.
    /// </summary>
    public static void SpaceInvaders()
    {
        Transform leinwand = Bau.Spielszene();
        // With a screen height of 1080 the size is 540, so one world unit is one pixel from top to
        // bottom.
        Object.FindObjectOfType<Camera>().orthographicSize = Screen.height / 2f;
        LevelController_SpaceInvaders lvl = Bau.Steuerung<LevelController_SpaceInvaders>(leinwand);
        lvl.soundMonster = Bau.Klang("Monster", 1);
        lvl.soundYay = Bau.Klang("Yay", 1);
        // The Morse object is a child of the controller, not of the canvas.
        lvl.morse = Bau.Morse("Morse", lvl.transform);
        lvl.anzeigeBuchstabe = Bau.Text("AnzeigeBuchstabe", leinwand, string.Empty);
        lvl.keyboard = Bau.Objekt("Keyboard", leinwand);
        lvl.prefabs = Bau.Objekt("Prefabs", null);

        // The field and the prefab holder have no parent, so they sit outside the canvas in world
        // space.
        Transform feld = Bau.Objekt("Spielfeld", null).transform;
        SpaceshipController schiff = Bau.Neu<SpaceshipController>("Raumschiff", feld);
        schiff.gameObject.AddComponent<AudioSource>();
        schiff.gameObject.AddComponent<Animator>();
        schiff.gameObject.AddComponent<CircleCollider2D>().radius = 20;
        GameObject schiffBild = Bau.Objekt("RaumschiffBild", schiff.transform);
        schiffBild.AddComponent<SpriteRenderer>().sprite = Bau.Sprite("Raumschiff");
        // Only the picture child is listed, not the ship object that carries the collider and the
        // scripts.
        schiff.disableOnHit = new[] { schiffBild };
        schiff.feuerAnzahl = 2;
        schiff.speedKeys = 300;
        schiff.speedTilt = 300;
        schiff.cooldown = 1;
        schiff.boom = Bau.Klang("Boom", 1);
        schiff.piu = Bau.Klang("Piu", 0.3f);
        // The ship's shot uses speed 700 for 1 second, while the monster shot below uses -250, the
        // opposite sign, for 3 seconds.
        schiff.feuerPrefab = InvadersSchuss("Schuss", 700, 1);
        lvl.spaceship = schiff;
        for (int i = 0; i < 4; i++)
        {
            GameObject hindernis = Bau.Objekt("Hindernis" + i, feld);
            // x = -400 + i * 800 / 3 gives -400, about -133.3, about 133.3 and 400, so the four
            // obstacles spread evenly over 800 pixels at y = -220.
            hindernis.transform.position = new Vector3(-400 + i * 800 / 3f, -220, 0);
            hindernis.AddComponent<BoxCollider2D>().size = new Vector2(80, 20);
            hindernis.AddComponent<SpriteRenderer>().sprite = Bau.Sprite("Hindernis");
            hindernis.AddComponent<SpaceInvadersHindernis>();
        }

        GameObject monster = Bau.Vorlage("Monster");
        monster.AddComponent<SpriteRenderer>().sprite = Bau.Sprite("Monster");
        monster.AddComponent<AudioSource>().clip = Bau.Klang("Explosion", 0.5f);
        monster.AddComponent<BoxCollider2D>().size = new Vector2(40, 24);
        // the explosion clip ends by hiding the monster (animation event)
        monster.AddComponent<Animator>().Ereignis("Trigger_Boom", 0.5f, "hit");
        SpaceInvadersMonster m = monster.AddComponent<SpaceInvadersMonster>();
        // A monster's shooting delay has 3 as its minimum and 12 as its maximum, horizontal speed
        // is 100 and vertical speed is -3.
        m.shootDelayMin = 3;
        m.shootDelayMax = 12;
        m.movingSpeedHorizontal = 100;
        m.movingSpeedVertical = -3;
        m.waffenfeuerPrefab = InvadersSchuss("MonsterSchuss", -250, 3).gameObject;
        lvl.monsterPrefab = monster;

        lvl.startButton = Bau.Knopf("Start", leinwand, lvl.start, "Start").gameObject;
        Button tutorial = Bau.Knopf("Tutorial", leinwand, lvl.startTutorial, "Tutorial");
        // The Fire button calls the same shoot method as the ship, and the tutorial also uses it
        // as a target.
        Button feuer = Bau.Knopf("Feuer", leinwand, schiff.shoot, "Feuer");
        // The third target is found by the name "Hindernis0" from the loop above; if that name
        // changes, Find returns null and .gameObject throws.
        Bau.Tutorial(leinwand, tutorial, 3,
            ("Steuere das Raumschiff mit den Pfeiltasten oder durch Kippen.", schiffBild),
            ("Schieße mit der Leertaste oder \"Feuer\" auf die Monster.", feuer.gameObject),
            ("Hinter den Hindernissen bist du vor den Schüssen der Monster sicher.", feld.Find("Hindernis0").gameObject));
    }

    // a shot prefab, hidden until fired; the shots carry the Rigidbody2D, so only they set off triggers
    private static SpaceInvadersWaffe InvadersSchuss(string name, int tempo, float dauer)
    {
        GameObject schuss = Bau.Vorlage(name);
        // The template is deactivated before its components are added.
        schuss.SetActive(false);
        schuss.AddComponent<SpriteRenderer>().sprite = Bau.Sprite(name);
        schuss.AddComponent<BoxCollider2D>().size = new Vector2(4, 12);
        // The Rigidbody2D keeps its default settings.
        schuss.AddComponent<Rigidbody2D>();
        SpaceInvadersWaffe waffe = schuss.AddComponent<SpaceInvadersWaffe>();
        // Speed and duration come from the arguments, so the ship's shots and the monsters' shots
        // differ only in name, speed and duration.
        waffe.shootSpeed = tempo;
        waffe.shootDuration = dauer;
        return waffe;
    }
}
