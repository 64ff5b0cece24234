using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ein Schiff auf dem Spielbrett von Schiffe versenken. Die Position ist das Feld seines ersten Teils,
/// die übrigen Teile folgen in Richtung directions() (y wächst nach unten).
/// </summary>
public class Schiff : MonoBehaviour
{
    public int laenge;

    private Orientierung orientierung = Orientierung.Ost;
    private Vector2 position = Vector2.zero;
    private bool[] getroffen;

    public void setOrientation(Orientierung orientierung)
    {
        this.orientierung = orientierung;
        float winkel = 0;
        if (orientierung == Orientierung.Nord)
        {
            winkel = 90;
        }
        else if (orientierung == Orientierung.West)
        {
            winkel = 180;
        }
        else if (orientierung == Orientierung.Sued)
        {
            winkel = -90;
        }
        transform.rotation = Quaternion.Euler(0, 0, winkel);
    }

    /// <summary>
    /// setzt das Feld des ersten Teils und schiebt das Schiff auf dem Spielbrett (dem RectTransform darüber) dorthin
    /// </summary>
    public void setPosition(Vector2 position)
    {
        this.position = position;
        RectTransform brett = transform.parent.GetComponent<RectTransform>();
        int groesse = LevelController_Schiffeversenken.GROESSE;
        float breite = brett.rect.width;
        float hoehe = brett.rect.height;
        transform.localPosition = new Vector3((position.x + 0.5f) * breite / groesse, hoehe - (position.y + 0.5f) * hoehe / groesse, transform.localPosition.z);
    }

    public Vector2 getPosition()
    {
        return position;
    }

    /// <summary>
    /// Schritt vom ersten Teil zum nächsten: Nord (0,-1), Sued (0,1), Ost (1,0), West (-1,0)
    /// </summary>
    public Vector2 directions()
    {
        if (orientierung == Orientierung.Nord)
        {
            return new Vector2(0, -1);
        }
        if (orientierung == Orientierung.Sued)
        {
            return new Vector2(0, 1);
        }
        if (orientierung == Orientierung.West)
        {
            return new Vector2(-1, 0);
        }
        return new Vector2(1, 0);
    }

    /// <summary>
    /// true, wenn ein Teil des Schiffs auf pos liegt; der Treffer wird gemerkt
    /// </summary>
    public bool hit(Vector2 pos)
    {
        for (int i = 0; i < laenge; i++)
        {
            Vector2 teil = position + directions() * i;
            if ((teil - pos).magnitude < 0.5f)
            {
                getroffen[i] = true;
                return true;
            }
        }
        return false;
    }

    public bool versenkt()
    {
        foreach (bool teilGetroffen in getroffen)
        {
            if (!teilGetroffen)
            {
                return false;
            }
        }
        return true;
    }

    public void trefferLoeschen()
    {
        getroffen = new bool[laenge];
    }

    public void setVisibility(bool visible)
    {
        GetComponent<Image>().enabled = visible;
    }
}
