/*
 * Moves one monster sideways and by movingSpeedVertical each frame while the level runs, turns the
 * whole formation at the screen edges through LevelController_SpaceInvaders, and fires a shot
 * after a random delay. A hit by a spaceship shot plays the hit animation and sound, disables the
 * collider and reports the monster's index to the controller. The controller positions the monster
 * with reset, and the animator then stays off until start.
 */
using UnityEngine;

public class SpaceInvadersMonster : MonoBehaviour
{
    //inspector
    public float shootDelayMin;
    public float shootDelayMax;
    float shootDelay;
    float zeitstempelShoot;
    public GameObject waffenfeuerPrefab;

    LevelController_SpaceInvaders lvlCtrl;
    Animator anim;
    Camera cam;
    AudioSource audioSource;

    public float movingSpeedHorizontal;
    public float movingSpeedVertical;
    public bool movingLeft;

    public int index;
    public bool abgeschossen;

    /// <summary>
    /// The animator trigger is hashed once instead of on every hit.
    /// </summary>
    int idTriggerBoom = Animator.StringToHash("Trigger_Boom");
    // Start is called before the first frame update
    void Awake()
    {
        lvlCtrl = FindObjectOfType<LevelController_SpaceInvaders>();
        anim = GetComponent<Animator>();
        cam = FindObjectOfType<Camera>();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // Each activation draws a new delay between shootDelayMin and shootDelayMax and starts
        // timing from now.
        shootDelay = UnityEngine.Random.Range(shootDelayMin, shootDelayMax);
        zeitstempelShoot = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (lvlCtrl.state == State.running)
        {
            if (movingLeft)
            {
                transform.Translate( - movingSpeedHorizontal * Time.deltaTime,  movingSpeedVertical * Time.deltaTime, 0);
            }
            else
            {
                transform.Translate( movingSpeedHorizontal * Time.deltaTime, movingSpeedVertical * Time.deltaTime, 0);
            }

            //bordercheck
            if (transform.position.x < cam.ViewportToWorldPoint(Vector3.one * 0.1f).x)
            {
                // The edges are at 10% and 90% of the viewport width; crossing either one flips
                // the direction of every monster.
                lvlCtrl.changeMonsterDirectionToRight();
            }
            else if (transform.position.x > cam.ViewportToWorldPoint(Vector3.one * 0.9f).x)
            {
                lvlCtrl.changeMonsterDirectionToLeft();
            }
            // Below 10% of the viewport height the vertical step is taken back, so the monster
            // only moves sideways there.
            if (transform.position.y < cam.ViewportToWorldPoint(Vector3.one * 0.1f).y)
            {
                transform.Translate(0,  - movingSpeedVertical * Time.deltaTime, 0);
            }

            //shoot
            if (Time.time > zeitstempelShoot + shootDelay)
            {
                // A new random delay is drawn after each shot.
                zeitstempelShoot = Time.time;
                shoot();
                shootDelay = UnityEngine.Random.Range(shootDelayMin, shootDelayMax);
            }
        }
        else{
            // While the round is not running the timer follows the clock, so a full delay must
            // pass after play resumes before the next shot.
            zeitstempelShoot = Time.time;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only shots marked isSpaceship count; the other collider is expected to carry a
        // SpaceInvadersWaffe.
        if (other.GetComponent<SpaceInvadersWaffe>().isSpaceship)
        {
            anim.SetTrigger(idTriggerBoom);
            // Disabling the collider keeps a second shot from hitting the same monster.
            GetComponent<BoxCollider2D>().enabled = false;
            other.gameObject.SetActive(false);
            audioSource.Play();
            lvlCtrl.monsterAbgeschossen(index);
        }
    }

    public void reset(int posX, int posY)
    {
        gameObject.SetActive(true);
        // Starts at 10% across the view and at its top edge, with z -10, then shifts in local
        // units. Example: column 2, row 1 moves 125 right and 45 down.
        transform.position = new Vector3(cam.ViewportToWorldPoint(new Vector3(0.1f, 0.9f, 0)).x, cam.ViewportToWorldPoint(new Vector3(0, 1, 0)).y,  - 10);
        transform.Translate(posX * 50 + 25, -posY*30 -15, 0);
        abgeschossen = false;
        anim.Play("Wait");
        // Plays the Wait state, then freezes the animator until start() enables it.
        anim.enabled = false;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void start()
    {
        anim.enabled = true;
    }

    public void stop()
    {
        anim.enabled = false;
    }

    private void hit()
    {
        gameObject.SetActive(false);
    }

    public void shoot()
    {
        if (gameObject.activeInHierarchy)
        {
            // Each shot is a new copy created under the monster's parent.
            SpaceInvadersWaffe bullet = Instantiate(waffenfeuerPrefab, transform.parent).GetComponent<SpaceInvadersWaffe>();
            bullet.shoot(transform.position);
            bullet.gameObject.SetActive(true);
        }
    }
}
