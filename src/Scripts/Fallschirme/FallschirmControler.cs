/*
 * Keeps a fixed pool of parachute objects created under this object and launches them one at a
 * time by reusing an inactive one.
 */
using UnityEngine;

public class FallschirmControler : MonoBehaviour
{
    public int anzFallschirme;
    public GameObject fallschirmPrefab;

    private GameObject[] fallschirme;

    // Use this for initialization
    void Start() {
        fallschirme = new GameObject[anzFallschirme];
        for (int i = 0; i < fallschirme.Length; i++)
        {
            GameObject fallschirm = Instantiate(fallschirmPrefab);
            // Passing false keeps the prefab's local layout relative to the new parent.
            fallschirm.transform.SetParent(gameObject.transform, false);
            fallschirme[i] = fallschirm;
        }
    }

    public void fallschirmeLoeschen()
    {
        for (int i = 0; i < fallschirme.Length; i++)
        {
            fallschirme[i].SetActive(false);
        }
    }

    public void fallschirmLosschicken()
    {
        bool fliegt = false;

        // The loop stops at the first inactive parachute, so each call launches at most one; when
        // none is free it only prints a message.
        for (int i = 0; i < fallschirme.Length && !fliegt; i++)
        {
            if (!fallschirme[i].activeInHierarchy)
            {
                fallschirme[i].GetComponent<Fallschirm>().fliegLos();
                fliegt = true;
            }
        }

        if (!fliegt)
        {
            print("Zu wenig Fallschirme!");
        }
    }

    
}
