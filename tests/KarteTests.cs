// The Map and the spaceship through the host's scenes: walking, descriptions with their markers, starting a place
// and coming back to it, and the spaceship's parts, fuel and weapon.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class KarteTests
{
    /// <summary>
    /// Shortcut to the shared states singleton. Tests set its fields before they load a scene, and
    /// the assertions that follow depend on those values.
    /// </summary>
    private static GlobaleStates S => GlobaleStates.Instance;

    /// <summary>
    /// Because GameObject.Find skips inactive objects, this is true only while an active object of
    /// that name exists. The tests use it to tell whether a description, marker or button is shown.
    /// </summary>
    private static bool Aktiv(string name)
    {
        return GameObject.Find(name) != null;
    }

    [Fact]
    public void LaufenZeigtBeschreibungLeertasteStartetZurueckAmOrt()
    {
        Umgebung.Zuruecksetzen();
        Umgebung.Befehl("click Karte");
        // Waits past the scene change before the active scene name is read.
        Umgebung.Befehl("wait 1.1");
        Assert.Equal("Map", MenuTests.Szene);

        Umgebung.Befehl("hold LeftArrow 1.5");
        // Holding left for 1.5 s moves the player to an x between -7 and -5. The camera follows it
        // past -2.
        Assert.InRange(Umgebung.Finde<PlayerController>().transform.position.x, -7, -5);
        Assert.True(Umgebung.Finde<CameraController>().transform.position.x < -2);
        // Walking right for 0.6 s leaves the place, so its description hides. Walking back left
        // for 0.6 s shows the text "Raumschiff" again.
        Umgebung.Befehl("hold RightArrow 0.6");
        Assert.False(Aktiv("RaumschiffBeschreibung"));
        Umgebung.Befehl("hold LeftArrow 0.6");
        Assert.Equal("Raumschiff", GameObject.Find("RaumschiffBeschreibung").GetComponent<TextMesh>().text);

        // Space at a place starts that place's scene. Zurueck returns to the Map, where the player
        // stands at positionComingFrom and the description is shown again.
        Umgebung.Befehl("key Space");
        Umgebung.Befehl("wait 1.1");
        Assert.Equal("Raumschiff", MenuTests.Szene);
        Umgebung.Befehl("click Zurueck");
        Umgebung.Befehl("wait 1.1");
        Assert.Equal("Map", MenuTests.Szene);
        // Compared as Vector2, so the z of the player's position is not part of the check.
        Assert.Equal(GameManager.Instance.positionComingFrom, (Vector2)Umgebung.Finde<PlayerController>().transform.position);
        Assert.True(Aktiv("RaumschiffBeschreibung"));
    }

    [Fact]
    public void JoystickAmTelefonBewegtDenSpielerInSeineRichtung()
    {
        Umgebung.Zuruecksetzen();
        // The platform is switched to Android before the Map loads, so the scene starts with the
        // phone's controls.
        RuntimePlatform plattform = Application.platform;
        Application.platform = RuntimePlatform.Android;
        Umgebung.Laden("Map");
        Transform spieler = Umgebung.Finde<PlayerController>().transform;
        Vector2 start = spieler.position;
        // pressed at its centre it gives no input; 40 left and 30 up of it, the player walks that way
        Umgebung.Befehl("hold Joystick 0.5");
        Vector2 mitte = spieler.position;
        // The offset (-40, 30) has length 50, so the expected direction is (-40/50, 30/50) =
        // (-0.8, 0.6), checked within 0.05.
        Umgebung.Befehl("hold Joystick 0.5 -40 30");
        Vector2 weg = (Vector2)spieler.position - start;
        // Restored before any assert runs, so a failing assert cannot leave the platform switched
        // for later tests.
        Application.platform = plattform;
        Assert.Equal(start, mitte);
        Assert.True(weg.magnitude > 1);
        Assert.True(Vector2.Distance(weg.normalized, new Vector2(-0.8f, 0.6f)) < 0.05f);
    }

    [Fact]
    public void MarkerGesperrteOrteUndRueckkehrAnDenAnderenOrt()
    {
        Umgebung.Zuruecksetzen();
        // Chapter 0 gets a Buchstabenraten entry with 3 before the Map loads. That place then
        // hides its Treibstoff marker and shows its Raumschiffteile marker.
        S.chapters[0].treibstoffGeholt.Add(new KeyValuePair<string, int>("Buchstabenraten", 3));
        Umgebung.Laden("Map");
        Transform ort = GameObject.Find("Buchstabenraten").transform;
        Assert.False(ort.Find("Treibstoff").gameObject.activeSelf);
        Assert.True(ort.Find("Raumschiffteile").gameObject.activeSelf);
        Assert.False(Aktiv("MoorsumpfATreibstoff"));

        // Moves the player straight to GebenUebung. The short wait lets its description appear,
        // and gray marks the place as locked. On a locked place, Space shows the unlock condition
        // instead of loading.
        Umgebung.Finde<ScreenManager>().ChangePositionOnMap("GebenUebung");
        Umgebung.Befehl("wait 0.1");
        Assert.Equal(Color.gray, GameObject.Find("GebenUebungBeschreibung").GetComponent<TextMesh>().color);
        Umgebung.Befehl("key Space");
        Assert.Equal("Wird in Kapitel 2 freigeschaltet.", MenuTests.Text("BedingungText").text);

        // After LoadMenuOrMap with MoorsumpfB and the transition, the player is found at (-12, 6,
        // 0).
        GameManager.Instance.LoadMenuOrMap("MoorsumpfB");
        Umgebung.Befehl("wait 1.1");
        Assert.Equal(new Vector3(-12, 6, 0), Umgebung.Finde<PlayerController>().transform.position);
    }

    [Fact]
    public void RaumschiffZeigtTeileTanktUndSchiesst()
    {
        Umgebung.Zuruecksetzen();
        // The ship has five parts and two of them are already shown. Parts 0 to 4 are active. Part
        // 1, shown before, plays no particles; part 2, newly shown, plays them. The shown count
        // catches up to 5.
        S.fortschrittRaumschiff = 5;
        S.fortschrittRaumschiffAngezeigt = 2;
        // A fuel value of 40 shows as a fill of 0.4 once the bar has had 1.2 s.
        S.fortschrittTreibstoff = 40;
        Umgebung.Laden("Raumschiff");
        Raumschiff schiff = Umgebung.Finde<Raumschiff>();
        Assert.True(schiff.raumschiffteile[4].activeSelf);
        Assert.False(schiff.raumschiffteile[5].activeSelf);
        Assert.False(schiff.raumschiffteile[1].GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.True(schiff.raumschiffteile[2].GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(5, S.fortschrittRaumschiffAngezeigt);
        Assert.True(Aktiv("Schiessen"));
        Umgebung.Befehl("wait 1.2");
        Assert.Equal(0.4f, schiff.fuelBar.fillAmount, 3);

        Umgebung.Befehl("click Schiessen");
        Assert.True(GameObject.Find("Waffenfeuer").GetComponent<AudioSource>().isPlaying);
        // TeileZuruecksetzen hides the parts and the Schiessen button, and it empties both the
        // fuel bar and the ship progress.
        Umgebung.Befehl("click TeileZuruecksetzen");
        Assert.False(schiff.raumschiffteile[0].activeSelf);
        Assert.False(Aktiv("Schiessen"));
        Assert.Equal(0, schiff.fuelBar.fillAmount);
        Assert.Equal(0, S.fortschrittRaumschiff);
    }
}
