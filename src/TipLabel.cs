/*
 * At start, shows one randomly chosen localized tip code through the required LocalizeLabel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;

[RequireComponent(typeof(LocalizeLabel))]
public class TipLabel : Base
{
    LocalizeLabel _label;

    [SerializeField]
    List<string> _tipCodes;

    protected override void Start()
    {
        _label = GetComponent<LocalizeLabel>();
        ChangeTip();
    }

    private void ChangeTip()
    {
        if (_tipCodes.Count == 0)
        {
            return;
        }

        // The int overload of Range excludes its upper bound, so index runs from 0 to Count - 1.
        int index = Random.Range(0, _tipCodes.Count);
        _label.SetLocalizedText(_tipCodes[index]);
    }
}
