using UnityEngine;
using UnityEngine.UI;

public class LanguageState : MonoBehaviour
{
    public int _textId;
    Text _uiLabel;

    // Start is called before the first frame update
    void Start()
    {
        _uiLabel = this.gameObject.GetComponent<Text>();

        // Unsubscribes in OnDestroy, so a destroyed label is not called on a later language change.
        LanguageDataLoad._languageChange += ChangeLanguage;
        ChangeLanguage();
    }

    void OnDestroy()
    {
        LanguageDataLoad._languageChange -= ChangeLanguage;
    }

    void ChangeLanguage()
    {
        // Throws KeyNotFoundException if _textId is at or beyond _lastTextIdNum.
        _uiLabel.text = LanguageDataLoad._languageDataLoad._languageDb["TRANS_" + _textId];
    }
}
