/*
 * Shows rotating localized tips; each ShowTip uses the next key from tip1 to tip19, then wraps
 * back to tip1.
 */
using UnityEngine;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using TMPro;

namespace Zalvevex.DolphyDash
{
    public class InfoPanel : Base
    {
        public TextMeshProUGUI dolphinInfoText;
        private const int _tipCount = 19;
        private int _tipNum = 1;

        protected override void Start()
        {
            base.Start();
            // Hidden until ShowTip is called.
            HideTip();
        }

        public void ShowTip()
        {
            gameObjectCached.SetActive(true);
            Debug.Log("====>dolphinInfoText:"+dolphinInfoText.font.name);
            dolphinInfoText.SetText(LocalizationManager.GetLocalizedText("tip"+_tipNum));
            ++_tipNum;

            if (_tipNum > _tipCount)
            {
                _tipNum = 1;
            }
        }

        public void HideTip()
        {
            gameObjectCached.SetActive(false);
        }
    }
}
