/*
 * Each frame, Update starts or stops a looping one-second recording from the default microphone,
 * depending on the setting and on whether any device exists. It then writes the amplified peak of
 * the latest 128 samples, clamped to 0..1, into the static MicLoudness; OnDisable stops recording
 * and zeroes the value. MicLoudness is shared, so several instances overwrite each other.
 */
using UnityEngine;

/// <summary>
/// Lautstärke des Mikrofons (0..1), solange useMicInput an ist; sonst 0
/// </summary>
public class MicInput : MonoBehaviour
{
    public static float MicLoudness;

    private const int SAMPLE_RATE = 44100;
    private const int SAMPLE_ANZAHL = 128;

    private AudioClip clip;
    private bool nimmtAuf;
    private float[] samples = new float[SAMPLE_ANZAHL];

    private void Update()
    {
        bool sollAufnehmen = GlobaleEinstellungen.Instance.useMicInput && Microphone.devices.Length > 0;
        if (sollAufnehmen && !nimmtAuf)
        {
            // A null device means the default microphone; with loop set, the one-second clip at
            // 44100 Hz is a ring buffer of 44100 samples whose write position wraps.
            clip = Microphone.Start(null, true, 1, SAMPLE_RATE);
            nimmtAuf = true;
        }
        else if (!sollAufnehmen && nimmtAuf)
        {
            aufnahmeBeenden();
        }

        if (nimmtAuf && clip != null)
        {
            // Example: a peak of 0.2 with micAmplifier 3 gives 0.6, and a peak of 0.5 gives 1.5,
            // which is clamped to 1.
            MicLoudness = Mathf.Clamp01(spitzenwert() * GlobaleEinstellungen.Instance.micAmplifier);
        }
        else
        {
            MicLoudness = 0;
        }
    }

    private void OnDisable()
    {
        aufnahmeBeenden();
        MicLoudness = 0;
    }

    private void aufnahmeBeenden()
    {
        if (nimmtAuf)
        {
            Microphone.End(null);
            nimmtAuf = false;
            clip = null;
        }
    }

    // der größte Ausschlag der letzten Samples
    private float spitzenwert()
    {
        // The read window ends at the current write position; for example, position 1000 reads
        // samples 873 to 1000. Just after a wrap the start is negative, and 0 is returned instead
        // of reading across the buffer end.
        int position = Microphone.GetPosition(null) - SAMPLE_ANZAHL + 1;
        if (position < 0)
        {
            return 0;
        }
        clip.GetData(samples, position);
        float spitze = 0;
        foreach (float sample in samples)
        {
            spitze = Mathf.Max(spitze, Mathf.Abs(sample));
        }
        return spitze;
    }
}
