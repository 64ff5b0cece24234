/*
 * Moves a shot along its local y axis for shootDuration seconds after shoot() places it. Monster
 * shots are destroyed afterwards, while the spaceship shot is hidden and returned to its start
 * position for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceInvadersWaffe : MonoBehaviour
{

    public int shootSpeed;
    public float shootDuration;
    public bool isSpaceship;

    Vector3 startPos;
    // Start is called before the first frame update
    public void Awake()
    {
        startPos = transform.position;
    }

    public void shoot(Vector3 pos)
    {
        transform.position = pos;
        // Activation must come before StartCoroutine, because Unity cannot start coroutines on an
        // inactive object.
        gameObject.SetActive(true);
        StartCoroutine(shootCoroutine());
    }

    private IEnumerator shootCoroutine()
    {
        float timestamp = Time.time;
        // Waits one frame before the first move.
        yield return null;
        while (timestamp + shootDuration > Time.time)
        {
            transform.Translate(0, shootSpeed * Time.deltaTime, 0);
            yield return null;
        }

        if (!isSpaceship)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
            transform.position = startPos;
        }
    }
}
