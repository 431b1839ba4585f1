/*
 * Sets the TextMeshProUGUI text on the same object once at Start: the Japanese string when the
 * system language is Japanese, and the English string for every other language.
 */
using UnityEngine;
using TMPro;

public class TextChangeLangage : MonoBehaviour
{
    [SerializeField]
    private string JapaneseText;
    [SerializeField]
    private string EnglishText;
    void Start()
    {
        string currentLanguage = Application.systemLanguage.ToString();
        if (currentLanguage == "Japanese") {
            gameObject.GetComponent<TextMeshProUGUI>().text = JapaneseText;
        } else {
            gameObject.GetComponent<TextMeshProUGUI>().text = EnglishText;
        }
    }
}
