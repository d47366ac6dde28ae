/*
 * Replaces a Text component's content on Start according to the system language. Any Chinese
 * variant uses chaiText, and any language other than Japanese uses englishText. Japanese keeps the
 * text as authored.
 */
using UnityEngine;
using UnityEngine.UI;
public class LocalizeTextBox : MonoBehaviour {
    [Multiline]
    public string englishText;

    [Multiline]
    public string chaiText;

	// Use this for initialization
	void Start () {
        Text thisText = GetComponent<Text>();
        if (Application.systemLanguage == SystemLanguage.Chinese
            || Application.systemLanguage == SystemLanguage.ChineseSimplified
            || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            // An empty translation leaves the existing text in place.
            if(chaiText.Length != 0)
            {
                thisText.text = chaiText;
            }
        }
        else if (Application.systemLanguage != SystemLanguage.Japanese)
        {
            if (englishText.Length != 0)
            {
                thisText.text = englishText;
            }
          
        }
    }
}
