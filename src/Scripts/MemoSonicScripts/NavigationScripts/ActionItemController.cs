/*
 * Drives an interactive map item. Its first child is a description label that onEnter shows and
 * onExit hides, and onAction invokes the UnityEvent only when freigeschaltet is set.
 * updateDescription translates descriptionText, wraps it to maxWidth, and sizes and offsets the
 * sprite background from the measured lines. It also greys the text when a locked game's sceneName
 * equals descriptionText, and toggles the Treibstoff and Raumschiffteile children using Chapter's
 * rules.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ActionItemController : MonoBehaviour {

	[TextAreaAttribute]
	public string descriptionText;

	public bool freigeschaltet;

	public UnityEvent action;

	public Font fontForDescription;
    public Vector2 factor, padding, factorPosition;
    public float maxWidth;

	GameObject description;

	void OnEnable () {
		// The first child must be the description object. It is looked up again in both OnEnable
		// and Start.
		description = transform.GetChild (0).gameObject;
		updateDescription ();
	}

	void Start () {
		description = transform.GetChild (0).gameObject;
		updateDescription ();
	}

	public void onEnter (){
		description.SetActive (true);
	}

	public void onExit () {
		description.SetActive (false);
	}

	public void onAction () {
		if (freigeschaltet) {
			action.Invoke ();
		}
	}

	public void updateDescription(){
        TextMesh text = description.transform.GetComponentInChildren<TextMesh>();
        SpriteRenderer sr = description.transform.GetComponentInChildren<SpriteRenderer>();

        int height = 1;
        int width = 0;
        // Each wrapping pass can move a word down without counting its width, so the next line
        // repeats passes until none moves a word.
        string textToLang = SingletonSaver<GlobaleEinstellungen>.Instance.lang.gs(descriptionText);
        while (feldgroesseBerechnen(ref textToLang, out width, out height)) ;

        
        foreach (Game g in SingletonSaver<GlobaleStates>.Instance.getGames()) {
			if (g.sceneName == descriptionText){
				// Only a matching game changes the color, so with no match the text keeps its
				// color.
				text.color = g.freigeschaltet? Color.black : Color.gray;
			}
		}
        text.text = textToLang;
        // Example: width 300 and height 2 with factor (0.01, 0.5) and padding (0.2, 0.2) give a
        // size of (3.2, 1.2).
        sr.size = new Vector2(width * factor.x + padding.x, height * factor.y + padding.y);
        description.transform.localPosition = new Vector3(- sr.size.x * factorPosition.x, -sr.size.y * factorPosition.y, description.transform.localPosition.z);

        // Both children must exist under exactly these names.
        transform.Find("Treibstoff").gameObject.SetActive(Chapter.isTreibstoffAllowed(descriptionText));
        transform.Find("Raumschiffteile").gameObject.SetActive(Chapter.isRaumschiffAllowed(descriptionText));

    }

    /// <summary>
    /// One wrapping pass sums glyph advances at font size 50. When the next character would reach
    /// maxWidth, it either turns the last space after the latest newline into a line break
    /// (returning true) or inserts a hard break before the character. It outputs the widest line
    /// and the line count.
    /// </summary>
    private bool feldgroesseBerechnen(ref string formatedString, out int widthWidest, out int height)
    {
        bool retval = false;

        height = 1;
        widthWidest = 0;
        int currentWidth = 0;

        string bufferForFormatedString = formatedString;
        formatedString = string.Empty;

        for (int i = 0; i < bufferForFormatedString.Length; i++) {
            if (bufferForFormatedString[i] == '\n') {
                if (currentWidth > widthWidest) {
                    widthWidest = currentWidth;
                }
                currentWidth = 0;
                height++;
            } else {
                CharacterInfo info;
                fontForDescription.GetCharacterInfo(bufferForFormatedString[i], out info, 50);

                if (currentWidth + info.advance < maxWidth) {
                    currentWidth += info.advance;
                } else {
                    if (currentWidth > widthWidest) {
                        widthWidest = currentWidth;
                    }
                    currentWidth = 0;
                    height++;

                    // LastIndexOf returns -1 when there is no space, so a line without spaces gets
                    // a hard break.
                    if (formatedString.LastIndexOf(' ') > formatedString.LastIndexOf('\n')) {
                        formatedString = formatedString.Substring(0, formatedString.LastIndexOf(' ')) + '\n' + formatedString.Substring(formatedString.LastIndexOf(' ') + 1);
                        retval = true;
                    } else {
                        formatedString += '\n';
                    }
                }
            }
            // The current character is appended after any break, so it starts the new line.
            formatedString += bufferForFormatedString[i];
        }

        if (currentWidth > widthWidest) {
            widthWidest = currentWidth;
        }
        return retval;
    }

	/// <summary>
	/// Built from a Vector2, so z is always 0.
	/// </summary>
	public Vector3 getPosition() {
		return new Vector2 (transform.localPosition.x, transform.localPosition.y);
	}

}
