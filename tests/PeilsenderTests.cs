/*
 * Builds a fox transmitter by hand inside a running EmptyGame. While it may key, it keys its
 * identifier again and again and lights its sprite. The generator's volume follows the angle
 * between the receiver's tip and the fox. Once keying is no longer allowed, it finishes, dims its
 * sprite and stops keying.
 */
using UnityEngine;
using Xunit;

public class PeilsenderTests
{
    [Fact]
    public void KennungImmerWiederLeuchtendUndLautNachPeilung()
    {
        Umgebung.Zuruecksetzen();
        Umgebung.Laden("EmptyGame");
        Umgebung.Befehl("click Start");
        Transform empfaenger = new GameObject("Peilempfaenger").transform;
        GameObject fuchs = new GameObject("Fuchs");
        // The object stays inactive while its components and fields are set up. Its start-up then
        // runs with the level controller, receiver and sprite already assigned.
        fuchs.SetActive(false);
        fuchs.transform.position = new Vector3(0, 10, 0);
        fuchs.AddComponent<AudioSource>();
        SpriteRenderer bild = fuchs.AddComponent<SpriteRenderer>();
        MorseGenerator morse = fuchs.AddComponent<MorseGenerator>();
        morse.globaleEinstellungen = true;
        Peilsender sender = fuchs.AddComponent<Peilsender>();
        sender.fuchsSprite = bild;
        sender.lvlCtrl = Umgebung.Finde<LevelController>();
        sender.peilempfaenger = empfaenger;
        sender.darfMorsen = true;
        fuchs.SetActive(true);
        sender.geschwindigkeitSetzen(15);
        Assert.Contains("Morse: -- --- . / -- --- . / --", Umgebung.Befehl("wait 7"));
        Assert.Equal(new Color(0, 0.8f, 0), bild.color);
        // the receiver's tip points at the fox: loudest; a quarter turn away: half as loud
        Assert.Equal(1.1f, morse.volume, 4);
        empfaenger.rotation = Quaternion.Euler(0, 0, 90);
        Umgebung.Befehl("wait 0.1");
        Assert.Equal(0.6f, morse.volume, 4);
        // The receiver is turned 90° about z, so its tip points to the left. A fox at (-10, 0, 0)
        // lies straight ahead again, and the volume returns to 1.1.
        fuchs.transform.position = new Vector3(-10, 0, 0);
        sender.darfMorsen = false;
        Umgebung.Befehl("wait 3");
        Assert.Equal(1.1f, morse.volume, 4);
        Assert.True(sender.istFertig());
        Assert.Equal(new Color(0, 0.5f, 0), bild.color);
        Assert.DoesNotContain("Morse", Umgebung.Befehl("wait 2"));
        // setVisible(false) turns the sprite renderer off.
        sender.setVisible(false);
        Assert.False(bild.enabled);
    }
}
