/*
 * Scrolls a cloud horizontally across its parent and wraps it around; in landscape the cloud named
 * Wolke1 starts 200 units lower.
 */
using UnityEngine;

public class Wolke : MonoBehaviour
{
    public float flySpeed;

    private int width;
    private int offset;

    void Start()
    {
        width = (int)(transform.parent.GetComponent<RectTransform>().rect.width) + (int)GetComponent<RectTransform>().rect.width;
        offset = Random.Range(0, width);
        if(Screen.width > Screen.height && this.name == "Wolke1")
        {
            transform.position = new Vector3(transform.position.x, transform.position.y - 200, transform.position.z);
        }
    }

    void Update()
    {
        // The modulo keeps x between -width/2 and width/2; for a parent 800 wide and a cloud 200
        // wide that range is -500 to 500.
        transform.localPosition = new Vector3((Time.time * flySpeed + offset) % width - width/2, transform.localPosition.y, transform.localPosition.z);
    }
}
