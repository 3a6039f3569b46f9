/*
 * A pushed panel that shows a loading indicator while open. Show and Hide push and pop it through
 * the panel system, and it re-parents itself under whichever PanelManager becomes current.
 */
using UnityEngine;
using Zalvevex.Common.GUI;

namespace Zalvevex.DolphyDash
{
    using Zalvevex.Common;

    public class WaitPanel : Panel
    {
        LoadingIndicator _indicator;
        RectTransform _rectTransform;

        /// <summary>
        /// Must run before OnOpen or OnClose, because they use the indicator found here.
        /// </summary>
        public override void Initialize(PanelManager manager)
        {
            base.Initialize(manager);

            _rectTransform = GetComponent<RectTransform>();
            _indicator = GetComponentInChildren<LoadingIndicator>();

            PanelManager.CurrentManagerChanged += HandlePanelManagerChange;


        }

        public void Show(bool withTips = false)
        {
            Push();
        }

        public void Hide()
        {            
            Pop();
        }

        public override void OnOpen()
        {
           
            base.OnOpen();

            _indicator.On();
        }

        public override void OnClose()
        {

            base.OnClose();
            _indicator.Off();

        }


        private void HandlePanelManagerChange()
        {
            // Passing false keeps the local position, scale and anchors rather than the world
            // placement.
            _rectTransform.SetParent(PanelManager.Current.transformCached, false);

        }

    }
}
