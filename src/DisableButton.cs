/*
 * Toggles the interactable flag of the Button on this GameObject; if Awake found no Button, Enable
 * and Disable do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableButton : MonoBehaviour
{
    private Button _button;

    private void  Awake()
    {
        _button = GetComponent<Button>();
    }

    public void Enable()
    {
        if (_button != null)
        {
            _button.interactable = true;
        }
    }

    public void Disable()
    {
        if (_button != null)
        {
            _button.interactable = false;
        }
    }
}
