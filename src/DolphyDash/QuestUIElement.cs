/*
 * Displays one quest as a row in a scrolled list: the description, progress text and fill bar, the
 * reward and a one-time new badge. In swap mode a per-row button asks QuestManager to swap this
 * row's quest. RemoveQuest asks for confirmation in a modal before skipping the quest. Rows are
 * refilled through SetData, which first leaves swap mode so a reused row never keeps an old swap
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using TMPro;
using Zalvevex;
using Zalvevex.DolphyDash;


namespace Zalvevex.DolphyDash
{
    public class QuestUIElement : ScrolledListElement<QuestImplementation>
    {
        public TextMeshProUGUI Description;
        public TextMeshProUGUI ProgressLabel;
        public Image ProgressSlider;
        public GameObject NewLabel;
        public Button SwapQuestButton;
        public TextMeshProUGUI RewardAmount;

        const string Reward_Label_Loc = "quest_reward_label";
        const string NewQuestLocCode = "new";

        public override void SetData(ScrolledList<QuestImplementation> list, QuestImplementation questImpl, Transform parentTransform)
        {
            EndSwapMode();
            // The incoming list is not passed on; the base receives null in its place.
            base.SetData(null, questImpl, parentTransform);
            Description.SetText(questImpl.ToString());
            var questRequiredItemsCount = questImpl.GoalProgress;
            var questCurrentItemProgress = questImpl.CurrentProgress;
            SetSlider(questRequiredItemsCount, questCurrentItemProgress);
            RewardAmount.SetText(questImpl.Specification.reward);

            if (NewLabel != null)
            {
                NewLabel.GetComponentInChildren<TextMeshProUGUI>().SetText(LocalizationManager.GetLocalizedText(NewQuestLocCode));
                NewLabel.SetActive(questImpl.IsNew);
            }

            // Clearing IsNew after the badge is shown means the badge appears only on the first
            // fill for this quest. Later refills hide it unless SetAsNew is called.
            questImpl.IsNew = false;
        }

        public void SetAsNew()
        {
            if (NewLabel != null)
            {
                NewLabel.SetActive(true);
            }
        }

        public void StartSwapMode()
        {
            if (SwapQuestButton != null)
            {
                // Clearing listeners first keeps exactly one SwapQuestClicked handler, even if
                // swap mode starts twice.
                SwapQuestButton.onClick.RemoveAllListeners();
                SwapQuestButton.onClick.AddListener(SwapQuestClicked);
                SwapQuestButton.gameObject.SetActive(true);
            }
        }

        public void EndSwapMode()
        {
            if (SwapQuestButton != null)
            {
                SwapQuestButton.onClick.RemoveAllListeners();
                SwapQuestButton.gameObject.SetActive(false);
            }
        }

        void SwapQuestClicked()
        {
            QuestManager.Instance.SwapQuest(DataCache);
        }

        void QuestCancelClicked()
        {
            QuestManager.Instance.SkipQuest(DataCache);
        }

        void SetSlider(int maxQuestItems, int currentQuestProgress)
        {
            ProgressLabel.SetText("{0}/{1}", currentQuestProgress, maxQuestItems);
            // Float division gives the fill ratio; for example, 3 of 10 items fills 0.3 of the bar
            // while the label reads 3/10.
            ProgressSlider.fillAmount = ((float)currentQuestProgress) / maxQuestItems;
        }

        public void RemoveQuest()
        {
            ModalWindow modalWindow = ModalManager.PushWindow();
            var modalWindowParams = new ModalWindowParams();
            modalWindowParams.Header = LocalizationManager.GetLocalizedText("Remove_quest_header");
            modalWindowParams.Content = LocalizationManager.GetLocalizedText("Remove_quest_content");
            modalWindowParams.Position = TextAnchor.MiddleCenter;
            modalWindowParams.CloseEnable = false;

            // Only YES skips the quest. NO has no action and only closes the window, using the
            // blue flat sprite.
            modalWindow.Show(modalWindowParams, new ButtonSetUp(LocalizationManager.GetLocalizedText("YES"), () => QuestManager.Instance.SkipQuest(DataCache), null, true, true), new ButtonSetUp(LocalizationManager.GetLocalizedText("NO"), null, SpriteDictionary.GetById("ButtonFlatBlue"), true, true));
        }

        protected override void Refresh()
        {
        }
    }
}
