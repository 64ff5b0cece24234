/*
 * Demo settings panel that copies the stored receive and send speeds and the microphone flag into
 * its sliders and toggle on start, and writes slider and toggle changes back to
 * GlobaleEinstellungen. The two level labels are re-read from GlobaleStates every frame, which is
 * why the level up and down buttons only forward the call. Start skips any speed object or mic
 * toggle that is unassigned.
 */
using UnityEngine.UI;
using UnityEngine;

public class DemoEinstellungen : UnityEngine.MonoBehaviour
{
    public Text hoeren;
    public Text geben;

    public Toggle useMicCheckbox;
    public GameObject zeichengeschwindigkeit;
    public GameObject gebenGeschwindigkeit;

    void Start()
    {
        // Sliders are set before the labels; each label joins a localized caption from lang.gs
        // with the stored value, a colon, and a trailing newline.
        if (zeichengeschwindigkeit)
        {
            zeichengeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit;
        }
        if (gebenGeschwindigkeit)
        {
            gebenGeschwindigkeit.GetComponentInChildren<Slider>().value = SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit;
        }

        if (zeichengeschwindigkeit)
        {
            zeichengeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("receive_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit + "\n";
        }
       
        if (gebenGeschwindigkeit)
        {
            gebenGeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("send_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit + "\n";
        }

        if (useMicCheckbox)
        {
            useMicCheckbox.isOn = SingletonSaver<GlobaleEinstellungen>.Instance.useMicInput;
        }
    }

    void Update()
    {
        // Rewritten every frame, so the labels follow level changes made by the buttons below or
        // anywhere else.
        hoeren.text = SingletonSaver<GlobaleStates>.Instance.levelHoeren.ToString();
        geben.text = SingletonSaver<GlobaleStates>.Instance.levelGeben.ToString();
    }

    public void levelUpHoeren()
    {
        SingletonSaver<GlobaleStates>.Instance.levelUpHoeren();
    }
    public void levelDownHoeren()
    {
        SingletonSaver<GlobaleStates>.Instance.levelDownHoeren();
    }

    public void levelUpGeben()
    {
        SingletonSaver<GlobaleStates>.Instance.levelUpGeben();
    }
    public void levelDownGeben()
    {
        SingletonSaver<GlobaleStates>.Instance.levelDownGeben();
    }

    public void setZeichengeschwindigkeit()
    {
        // The slider's float value is truncated when stored, so 12.7 becomes 12; the label is
        // rebuilt from the stored integer, not from the slider.
        SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit = (int)zeichengeschwindigkeit.GetComponentInChildren<Slider>().value;
        zeichengeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("receive_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.zeichengeschwindigkeit + "\n";
    }

    public void setGebenGeschwindigkeit()
    {
        // Same as the receive speed, using the send speed field and the send_wpm caption.
        SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit = (int)gebenGeschwindigkeit.GetComponentInChildren<Slider>().value;
        gebenGeschwindigkeit.GetComponentInChildren<Text>().text = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs("send_wpm") + ": " + SingletonSaver<GlobaleEinstellungen>.Instance.gebenGeschwindigkeit + "\n";
    }
    public void toggleMicInput(bool useMic)
    {
        // The mic choice is stored first; the line below then turns listening off while the mic is
        // on and back on when the mic is switched off.
        SingletonSaver<GlobaleEinstellungen>.Instance.toggleUseMicInput(useMic);
        //demo has hoeren and geben, so they cant be used at the same time
        SingletonSaver<GlobaleEinstellungen>.Instance.morseMithoeren = !useMic;
    }
}
