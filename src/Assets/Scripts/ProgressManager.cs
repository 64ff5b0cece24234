/*
 * Fills the two level sliders from the saved state and shows only the marker for the current
 * chapter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressManager : MonoBehaviour
{
    public Slider hoeren;
    public Slider geben;
    public GameObject[] markerHoeren;
    public GameObject[] markerGeben;

    private void OnEnable()
    {
        hoeren.value = SingletonSaver<GlobaleStates>.Instance.levelHoeren;
        geben.value = SingletonSaver<GlobaleStates>.Instance.levelGeben;
        // The loop runs over the chapter count; marker arrays that are shorter or have gaps are
        // tolerated.
        for (int i = 0; i < SingletonSaver<GlobaleStates>.Instance.chapters.Length; i++)
        {
            if (i < markerHoeren.Length && markerHoeren[i] != null)
            {
                markerHoeren[i].SetActive(i == SingletonSaver<GlobaleStates>.Instance.currentChapterId);
            }
            if (i < markerGeben.Length && markerGeben[i] != null)
            {
                markerGeben[i].SetActive(i == SingletonSaver<GlobaleStates>.Instance.currentChapterId);
            }
        }
    }
}
