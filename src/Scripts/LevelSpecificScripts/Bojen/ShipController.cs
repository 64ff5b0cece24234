/*
 * Moves the player's ship with physics forces from the vertical and horizontal input axes and four
 * on-screen hold buttons, and clamps its position each frame to a rectangle chosen for portrait or
 * landscape. LevelController_Bojen turns input on and off through allowInteraction and resets the
 * pose through resetPosition. It must call onScreenSizeChange before clamping can work, because
 * the rectangle corners are only set there. Every trigger contact is forwarded to that controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShipController : MonoBehaviour
{
    //inspector
    public int speed;
    public float rotationSpeed;
    public Transform topLeftPortrait;
    public Transform bottomRightPortrait;
    public Transform topLeftLandscape;
    public Transform bottomRightLandscape;
    public ButtonHoldable buttonUp, buttonDown, buttonLeft, buttonRight;

    Rigidbody2D rigidBody;
    LevelController_Bojen lvlCtrl;
    Vector3 startPosition;
    Quaternion startRotation;
    Transform topLeft, bottomRight;

    bool interactable;

    private void Awake()
    {
        rigidBody = GetComponent<Rigidbody2D>();
        lvlCtrl = FindObjectOfType<LevelController_Bojen>();
        // The pose is captured in Awake, so resetPosition returns the ship to where it was placed
        // in the scene.
        startPosition = transform.position;
        startRotation = transform.rotation;
    }
    // Start is called before the first frame update
    void Start()
    {
        interactable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (interactable)
        {
            // Forces act along the ship's own y axis and scale with frame time; axis input and
            // buttons add up, and pressing up and down together cancels out.
            rigidBody.AddRelativeForce(new Vector2(0, Input.GetAxis("Vertical") * speed * Time.deltaTime));
            rigidBody.AddRelativeForce(new Vector2(0, (buttonUp.buttonPressed ? speed * Time.deltaTime : 0) + (buttonDown.buttonPressed ? -1 * speed * Time.deltaTime : 0)));
            // Turning strength grows with speed, so a ship at rest cannot turn. Example:
            // rotationSpeed 2 at speed 3 gives 6 before the frame-time factor.
            float rotationMod = rotationSpeed * rigidBody.velocity.magnitude;
            // Negative torque turns clockwise, so a positive horizontal axis or the right button
            // steers right.
            rigidBody.AddTorque(-Input.GetAxis("Horizontal") * rotationMod * Time.deltaTime);
            rigidBody.AddTorque((buttonRight.buttonPressed ? -1 * rotationMod * Time.deltaTime : 0) + (buttonLeft.buttonPressed ? 1 * rotationMod * Time.deltaTime : 0));
        }
        // Clamping also runs while input is off, keeping a drifting ship inside the rectangle.
        if (transform.position.x < topLeft.position.x)
        {
            transform.position = new Vector3(topLeft.position.x, transform.position.y, transform.position.z);
        }
        if (transform.position.y > topLeft.position.y)
        {
            transform.position = new Vector3(transform.position.x, topLeft.position.y, transform.position.z);
        }
        if (transform.position.x > bottomRight.position.x)
        {
            transform.position = new Vector3(bottomRight.position.x, transform.position.y, transform.position.z);
        }
        if (transform.position.y < bottomRight.position.y)
        {
            transform.position = new Vector3(transform.position.x, bottomRight.position.y, transform.position.z);
        }
    }

    public void allowInteraction(bool allow)
    {
        interactable = allow;
    }

    public void resetPosition()
    {
        transform.position = startPosition;
        rigidBody.velocity = Vector2.zero;
        transform.rotation = startRotation;


        // Clears held button states so a button held during reset does not keep pushing the ship.
        buttonUp.buttonPressed = false;
        buttonDown.buttonPressed = false;
        buttonLeft.buttonPressed = false;
        buttonRight.buttonPressed = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Passes null when the other collider has no Boje, which bojeTrigger only logs.
        lvlCtrl.bojeTrigger(other.GetComponent<Boje>());
    }

    public void onScreenSizeChange()
    {
        if (Screen.width > Screen.height)
        {
            // Also writes the chosen orientation into the debug screen's pfad text.
            lvlCtrl.debugScreen.GetComponent<DebugScreen>().pfad.text = "Landscape";
            topLeft = topLeftLandscape;
            bottomRight = bottomRightLandscape;
        }
        else
        {
            lvlCtrl.debugScreen.GetComponent<DebugScreen>().pfad.text = "Portrait";
            topLeft = topLeftPortrait;
            bottomRight = bottomRightPortrait;
        }
    }
}
