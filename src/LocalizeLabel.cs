/*
 * Localizes a Text or TextMeshProUGUI label and rewrites it whenever the language changes. The key
 * comes from SetLocalizedText or, if none is set, from the label's own text the first time it is
 * localized. The result is uppercased by default.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using TMPro;

public class LocalizeLabel : Base
{
    public bool textMeshPro;

    private Text _text;
    private TextMeshProUGUI _tmText;

    public bool uppercaseMode = true;

    private string _localizeCode = string.Empty;
    
    protected override void Awake()
    {
        base.Awake();
        Initialize();
    }

    private void Initialize()
    {
        ChangeText();
        LocalizationManager.OnLanguageChange += ChangeText;
    }

   void OnDestroy()
    {
        LocalizationManager.OnLanguageChange -= ChangeText;
    }

    public void SetLocalizedText(string code)
    {
        _localizeCode = code;
        ChangeText();
    }

    public void ChangeText()
    {
        // Unity's overloaded bool check stops here once the GameObject has been destroyed while
        // still subscribed.
        if (!gameObject)
            return;

        if (textMeshPro)
            ChangeTextMesh();
        else
            ChangeUGUIText();
    }

    private void ChangeUGUIText()
    {
        if (_text == null)
        {
            _text = GetComponent<Text>();
        }

        if (string.IsNullOrEmpty(_localizeCode))
        {
            // The key is captured once, and later calls reuse it instead of the already translated
            // text.
            _localizeCode = _text.text;
        }

        string localized = LocalizationManager.GetLocalizedText(_localizeCode);

        // A missing translation leaves the current text unchanged.
        if (!string.IsNullOrEmpty(localized))
            _text.text = uppercaseMode ? localized.ToUpper() : localized;
    }

    private void ChangeTextMesh()
    {
        if (_tmText == null)
        {
            _tmText = GetComponent<TextMeshProUGUI>();
        }

        if (string.IsNullOrEmpty(_localizeCode))
        {
            _localizeCode = _tmText.text;
            // Only the TextMeshPro path trims the key taken from the label text, so surrounding
            // whitespace there does not break the lookup.
            _localizeCode = _localizeCode.Trim();
        }

        string localized = LocalizationManager.GetLocalizedText(_localizeCode);

        if (!string.IsNullOrEmpty(localized))
            _tmText.text = uppercaseMode ? localized.ToUpper() : localized;
    }

}
