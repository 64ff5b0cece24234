/*
 * Runs one falling parachute that carries a random letter, as a small state machine advanced each
 * frame in Update. The level controller launches it with fliegLos and opens it with fallschirmAuf
 * once the player sends the matching letter. A trigger contact then ends the flight, as a landing
 * if it is open or a crash otherwise, and each outcome is reported back to the controller. After a
 * wait it shrinks and deactivates itself, and OnDisable restores its start position, scale and
 * state so the pooled object can fly again.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fallschirm : MonoBehaviour
{
    enum Zustand
    {
        inaktiv,
        fall,
        crash,
        schwebe,
        gelandet,
        verschwinden
    }

    public LevelController_Fallschirme levelController;
    public float rotationSpeed = 1f;
    public float fallSpeed = 90;
    public float schwebeSpeed = 30f;
    public float verschwindenSpeed = 0.5f;
    public float wartenNachCrash = 2;

    public Sprite spriteFall;
    public Sprite[] farbenFlug;
    public Sprite[] farbenBoden;

    private int screenWidth;
    private int fallschirmHeight;
    private Vector3 startPosition, startScale;
    private float zeitstempelBoden;
    private int positionOffset;
    private int farbe;
    private Vector3 flugPosition;
    private Zustand zustand;
    private string buchstabe;

    void Awake()
    {
        // When the parent area is wider than tall, both descent speeds are divided by 1.6.
        if((int)transform.parent.GetComponent<RectTransform>().rect.width > (int)transform.parent.GetComponent<RectTransform>().rect.height)
        {
            fallSpeed /= 1.6f;
            schwebeSpeed /= 1.6f;
        }

        screenWidth = (int)transform.parent.GetComponent<RectTransform>().rect.width;
        fallschirmHeight = (int)transform.GetComponent<RectTransform>().rect.width;
        startPosition = transform.localPosition;
        startScale = transform.localScale;
        // Horizontal offset centred on the start x with 50 units of margin per side; for a width
        // of 1100, Random.Range(0, 1000) gives 0..999, and subtracting 500 gives -500..499.
        positionOffset = Random.Range(0, screenWidth - 100) - (screenWidth - 100) / 2;
        flugPosition = new Vector3(startPosition.x + positionOffset, startPosition.y, startPosition.z);
    }

    void OnDisable()
    {
        transform.localPosition = startPosition;
        transform.localScale = startScale;
        zustand = Zustand.inaktiv;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only an opened, floating parachute lands; contact in any other state counts as a crash.
        if (zustand == Zustand.schwebe)
        {
            landen();
        }
        else
        {
            crash();
        }
    }

    void Update()
    {
        if (zustand == Zustand.fall)
        {
            flugPosition = new Vector3(flugPosition.x, flugPosition.y - Time.deltaTime * fallSpeed, flugPosition.z);
            transform.localPosition = flugPosition;
        }
        else if (zustand == Zustand.schwebe)
        {
            flugPosition = new Vector3(flugPosition.x, flugPosition.y - Time.deltaTime * schwebeSpeed, flugPosition.z);
            transform.localPosition = flugPosition;
            // Sways up to 10 degrees either way, and adding positionOffset shifts the phase for
            // each parachute.
            transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(Time.time * rotationSpeed + positionOffset) * 10);
        }
        else if (zustand == Zustand.gelandet ||zustand == Zustand.crash)
        {
            // Landed or crashed parachutes stay in place for wartenNachCrash seconds before they
            // start to disappear.
            if (Time.time > zeitstempelBoden + wartenNachCrash)
            {
                zustand = Zustand.verschwinden;
            }
        }
        else if (zustand == Zustand.verschwinden)
        {
            if (transform.localScale.x > 0)
            {
                transform.localScale = new Vector3(
                    transform.localScale.x - Time.deltaTime * verschwindenSpeed,
                    transform.localScale.y - Time.deltaTime * verschwindenSpeed,
                    transform.localScale.z);
                // Sinks while it shrinks: at speed 0.5 a scale of 1 lasts 2 seconds and moves down
                // 2 × 0.5 × fallschirmHeight, which is exactly fallschirmHeight.
                flugPosition = new Vector3(flugPosition.x, flugPosition.y - Time.deltaTime * fallschirmHeight * verschwindenSpeed, flugPosition.z);
                transform.localPosition = flugPosition;
            }
            else
            {
                // Deactivation fires OnDisable, which resets the parachute for reuse.
                gameObject.SetActive(false);
            }
        }
    }
   
    public void fliegLos()
    {
        zustand = Zustand.fall;
        gameObject.SetActive(true);
        // The same index later picks the open sprite from farbenFlug and the ground sprite from
        // farbenBoden, so farbenBoden needs at least as many entries.
        farbe = Random.Range(0, farbenFlug.Length);
        positionOffset = Random.Range(0, screenWidth - 100) - (screenWidth - 100) / 2;
        flugPosition = new Vector3(startPosition.x + positionOffset, startPosition.y, startPosition.z);
        GetComponent<Image>().sprite = spriteFall;
        // Stored as given so it can be compared with the decoded letter; only the label is shown
        // in uppercase.
        buchstabe = SingletonSaver<GlobaleStates>.Instance.gebenBuchstaben[Random.Range(0, SingletonSaver<GlobaleStates>.Instance.gebenBuchstaben.Length)].buchstabe;
        GetComponentInChildren<Text>().text = buchstabe.ToUpper();
    }

    public void fallschirmAuf()
    {
        zustand = Zustand.schwebe;
        GetComponent<Image>().sprite = farbenFlug[farbe];
    }

    public void landen()
    {
        zustand = Zustand.gelandet;
        levelController.fallschirmLandung();
        transform.rotation = Quaternion.identity;
        zeitstempelBoden = Time.time;
        GetComponent<Image>().sprite = farbenBoden[farbe];
        // Clearing the letter keeps a finished parachute from matching further input.
        buchstabe = string.Empty;
        GetComponentInChildren<Text>().text = buchstabe;
    }

    public void crash()
    {
        // Unlike landen, this keeps the fall sprite and the current rotation.
        zustand = Zustand.crash;
        levelController.fallschirmCrash();
        zeitstempelBoden = Time.time;
        buchstabe = string.Empty;
        GetComponentInChildren<Text>().text = buchstabe;
    }

    public string getBuchstabe()
    {
        return buchstabe;
    }
}
