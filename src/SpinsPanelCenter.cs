/*
 * On enable, shifts this rect right by half of the parent's width minus its height. For a 1600 by
 * 800 parent, that is 400.
 */
using UnityEngine;

public class SpinsPanelCenter : MonoBehaviour
{
    private void OnEnable()
    {
        var window = transform.parent.GetComponent<RectTransform>().rect;
        GetComponent<RectTransform>().anchoredPosition = new Vector2((window.width - window.height) / 2, 0);
    }
}
