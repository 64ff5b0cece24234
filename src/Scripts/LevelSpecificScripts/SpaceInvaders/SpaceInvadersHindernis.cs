using UnityEngine;

public class SpaceInvadersHindernis : MonoBehaviour
{
    // Start is called before the first frame update
    void Awake()
    {
        
    }

    /// <summary>
    /// Any trigger contact deactivates both the obstacle and the other object, such as a bullet.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        other.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    public void reset()
    {
        gameObject.SetActive(true);
    }
}
