// The renderer's stand-in: prints what the screen shows, as text. Each active canvas with its
// active children (the panels among them): texts, buttons, toggles, sliders, image fills, the
// size of a sprite of its own and the fade of canvas groups.
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class ScreenPrinter
{
    public static string Print()
    {
        var text = new StringBuilder();
        foreach (var canvas in Object.FindObjectsOfType<Canvas>())
        {
            if (canvas.transform.parent == null || canvas.transform.parent.GetComponentInParent<Canvas>() == null)
                PrintTree(canvas.transform, 0, text);
        }
        return text.ToString();
    }

    static void PrintTree(Transform node, int depth, StringBuilder text)
    {
        if (!node.gameObject.activeInHierarchy)
            return;
        var parts = new StringBuilder();
        var label = node.GetComponent<Text>();
        if (label != null)
            parts.Append(" \"" + label.text + "\"");
        var tmp = node.GetComponent<TMP_Text>();
        if (tmp != null)
            parts.Append(" \"" + tmp.text + "\"");
        var button = node.GetComponent<Button>();
        if (button != null)
            parts.Append(button.interactable ? " [button]" : " [button, disabled]");
        var toggle = node.GetComponent<Toggle>();
        if (toggle != null)
            parts.Append(toggle.isOn ? " [on]" : " [off]");
        var input = node.GetComponent<TMP_InputField>();
        if (input != null)
            parts.Append(" [input \"" + input.text + "\"]");
        var slider = node.GetComponent<Slider>();
        if (slider != null)
            parts.Append(" [slider " + slider.value.ToString("0.##") + "]");
        var image = node.GetComponent<Image>();
        if (image != null && image.type == Image.Type.Filled)
            parts.Append(" [fill " + image.fillAmount.ToString("0.##") + "]");
        // A sprite of its own (e.g. downloaded) by its size; the 2x2 art placeholders are left out.
        if (image != null && image.sprite != null && image.sprite.rect.width > 2)
            parts.Append(" [image " + image.sprite.rect.width + "x" + image.sprite.rect.height + "]");
        var group = node.GetComponent<CanvasGroup>();
        if (group != null)
            parts.Append(" [alpha " + group.alpha.ToString("0.##") + "]");
        text.Append(' ', depth * 2).Append(node.name).Append(parts).AppendLine();
        foreach (Transform child in node)
            PrintTree(child, depth + 1, text);
    }
}
