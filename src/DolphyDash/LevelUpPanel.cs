/*
 * A component that holds serialized references to a quests container, a next button, a level
 * panel, a level label and a score label, with a Show entry point that takes the new level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class LevelUpPanel : Zalvevex.Common.Base
    {
        [SerializeField] Transform _questsContainer;
        [SerializeField] Button _nextButton;
        [SerializeField] LevelPanel _levelPanel;
        [SerializeField] TextMeshProUGUI _levelLabel;
		[SerializeField] Transform _scoreCumulatedLabel;

        public void Show(int newLevel)
        {
        }
    }
}
