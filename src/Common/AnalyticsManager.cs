/*
 * Builds one flat key/value record for each player, ad, store, social, tutorial and level event
 * and passes it, with a fixed event name, to LogEvent. Every event method takes the same path:
 * clear the shared m_EventData dictionary, return early if a required argument is null or empty,
 * add the built-in keys, merge the caller's extra data through AddCustomEventData, then log. Enum
 * arguments become text, and most pass through SplitCamelCase first. Initialize must run before
 * any method that walks analyticProviders, because that array is only filled there. All methods
 * reuse one dictionary, so calls must not overlap, and a logged dictionary must not be kept across
 * calls.
 */
namespace Zalvevex.Common
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using UnityEngine;

    /// <summary>
    /// Manages information about user sessions and activity to provide insight into user behavior.
    /// </summary>
    /// <seealso cref="Zalvevex.Common.Manager{AnalyticsManager}" />
    public class AnalyticsManager : Manager<AnalyticsManager>
    {
        /// <summary>
        /// Sources are recorded as their member name passed through SplitCamelCase, so RewardedAd
        /// is sent as Rewarded_Ad and Store stays Store; renaming a member changes the recorded
        /// text.
        /// </summary>
        public enum AcquisitionSource
        {
            None,
            Store,
            Earned,
            Promotion,
            Gift,
            RewardedAd,
            TimedReward,
            SocialReward
        }

        /// <summary>
        /// UserSignup records this as the raw member name with no splitting, so GameCenter stays
        /// GameCenter.
        /// </summary>
        public enum AuthorizationNetwork
        {
            None,
            Internal,
            Facebook,
            Twitter,
            Google,
            GameCenter
        }
        
        /// <summary>
        /// Serves both as the currency kind of the acquisition events and as the store kind of the
        /// store events; each value is a single word, so SplitCamelCase leaves it unchanged.
        /// </summary>
        public enum CurrencyType
        {
            Soft,
            Premium
        }

        /// <summary>
        /// Share types go through SplitCamelCase, so TextOnly is recorded as Text_Only.
        /// </summary>
        public enum ShareType
        {
            None,
            TextOnly,
            Image,
            Video,
            Invite,
            Achievement
        }

        /// <summary>
        /// Recorded as the raw member name without splitting, so GooglePlus and OK_ru reach
        /// LogEvent exactly as written here.
        /// </summary>
        public enum SocialNetwork
        {
            None,
            Facebook,
            Twitter,
            Instagram,
            GooglePlus,
            Pinterest,
            WeChat,
            Weibo,
            QQ,
            Zhihu,
            VK,
            OK_ru
        }

        /// <summary>
        /// The analytic providers.
        /// </summary>
        protected AnalyticsProvider[] analyticProviders;
        /// <summary>
        /// The m_ event data.
        /// </summary>
        private readonly Dictionary<string, object> m_EventData = new Dictionary<string, object>();
        
        /// <summary>
        /// Calls the base setup first, then collects and starts the providers, and only then
        /// records the start and device events.
        /// </summary>
        protected override void Initialize()
        {
            // Base Manager<MonoBehaviour> Initialize Required.
            base.Initialize();

            // Start the analytics service provider
            analyticProviders = GetComponentsInChildren<AnalyticsProvider>();
            // GetComponentsInChildren searches this GameObject and its children and by default
            // skips inactive ones, so a provider on a disabled child is never initialized or given
            // data.
            StartAnalyticsSession();

            // Logged after every provider's Initialize has run, so the first events come after
            // provider setup.
            LogEvent(CommonEvents.START_ANALYTICS);
            // The device model is attached as the single parameter device.
            LogEvent(CommonEvents.USER_DEVICE, "device", SystemInfo.deviceModel);
        }

        /// <summary>
        /// Calls Initialize on each provider in the order GetComponentsInChildren returned them; an
        /// empty array does nothing.
        /// </summary>
        private void StartAnalyticsSession()
        {
            foreach (var analyticsProvider in analyticProviders)
                analyticsProvider.Initialize();
        }

        /// <summary>
        /// Sets the advanced analytics data.
        /// </summary>
        /// <param name="gender">The gender.</param>
        /// <param name="birthYear">The birth year.</param>
        public void SetAdvancedAnalyticsData(string gender = null, int birthYear = 0)
        {
            if (!string.IsNullOrEmpty(gender))
                SetGender(gender);

            // A birth year of 0 is the default and means not supplied, so the providers are not
            // called for it.
            if (birthYear != 0)
                SetBirthYear(birthYear);
        }

        /// <summary>
        /// Sets the gender.
        /// </summary>
        /// <param name="gender">The gender.</param>
        public void SetGender(string gender)
        {
            // Forwards the value unchanged to every provider; the loop throws if Initialize has
            // not yet filled analyticProviders.
            foreach (var analyticsProvider in analyticProviders)
                analyticsProvider.SetGender(gender);
        }

        /// <summary>
        /// Sets the birth year.
        /// </summary>
        /// <param name="birthYear">The birth year.</param>
        public void SetBirthYear(int birthYear)
        {
            // Same forwarding as SetGender, with the same need for Initialize to have run first.
            foreach (var analyticsProvider in analyticProviders)
                analyticsProvider.SetBirthYear(birthYear);
        }

        // Common Events
        /// <summary>
        /// Ads the offer.
        /// </summary>
        /// <param name="rewarded">if set to <c>true</c> [rewarded].</param>
        /// <param name="advertisingNetwork">The advertising network.</param>
        /// <param name="placementId">The placement identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void AdOffer(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            // The dictionary is shared by every event method, so it is cleared first; otherwise
            // keys from the previous event would carry over and Add would throw on a repeated key.
            m_EventData.Clear();
            // rewarded is always present, even when false, so non-rewarded ads are recorded with
            // an explicit value.
            m_EventData.Add("rewarded", rewarded);

            // Optional strings are added only when non-empty, so a null or empty network leaves
            // the key out instead of sending an empty value.
            if (!string.IsNullOrEmpty(advertisingNetwork))
                m_EventData.Add("network", advertisingNetwork);

            if (!string.IsNullOrEmpty(placementId))
                m_EventData.Add("placement_id", placementId);

            // Caller data is merged after the built-in keys, so it cannot replace them. Example:
            // AdOffer(true, eventData: {rewarded: false, score: 10}) records rewarded true and
            // score 10.
            AddCustomEventData(eventData);

            // The same dictionary instance is handed over, so its contents change on the next
            // event call.
            LogEvent("ad_offer", m_EventData);
        }

        /// <summary>
        /// Ads the start.
        /// </summary>
        /// <param name="rewarded">if set to <c>true</c> [rewarded].</param>
        /// <param name="advertisingNetwork">The advertising network.</param>
        /// <param name="placementId">The placement identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void AdStart(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            // Same keys and optional-value rules as AdOffer.
            m_EventData.Clear();
            m_EventData.Add("rewarded", rewarded);

            if (!string.IsNullOrEmpty(advertisingNetwork))
                m_EventData.Add("network", advertisingNetwork);

            if (!string.IsNullOrEmpty(placementId))
                m_EventData.Add("placement_id", placementId);

            AddCustomEventData(eventData);

            // Only the event name differs from ad_offer.
            LogEvent("ad_start", m_EventData);
        }

        /// <summary>
        /// Ads the complete.
        /// </summary>
        /// <param name="rewarded">if set to <c>true</c> [rewarded].</param>
        /// <param name="advertisingNetwork">The advertising network.</param>
        /// <param name="placementId">The placement identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void AdComplete(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            m_EventData.Add("rewarded", rewarded);

            if (!string.IsNullOrEmpty(advertisingNetwork))
                m_EventData.Add("network", advertisingNetwork);

            if (!string.IsNullOrEmpty(placementId))
                m_EventData.Add("placement_id", placementId);

            AddCustomEventData(eventData);

            LogEvent("ad_complete", m_EventData);
        }

        /// <summary>
        /// Ads the failed.
        /// </summary>
        /// <param name="rewarded">if set to <c>true</c> [rewarded].</param>
        /// <param name="advertisingNetwork">The advertising network.</param>
        /// <param name="placementId">The placement identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void AdFailed(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            // Same keys and optional-value rules as AdOffer.
            m_EventData.Clear();
            m_EventData.Add("rewarded", rewarded);

            if (!string.IsNullOrEmpty(advertisingNetwork))
                m_EventData.Add("network", advertisingNetwork);

            if (!string.IsNullOrEmpty(placementId))
                m_EventData.Add("placement_id", placementId);

            AddCustomEventData(eventData);

            LogEvent("ad_failed", m_EventData);
        }

        /// <summary>
        /// Ads the skip.
        /// </summary>
        /// <param name="rewarded">if set to <c>true</c> [rewarded].</param>
        /// <param name="advertisingNetwork">The advertising network.</param>
        /// <param name="placementId">The placement identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void AdSkip(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            // Same keys and optional-value rules as AdOffer.
            m_EventData.Clear();
            m_EventData.Add("rewarded", rewarded);

            if (!string.IsNullOrEmpty(advertisingNetwork))
                m_EventData.Add("network", advertisingNetwork);

            if (!string.IsNullOrEmpty(placementId))
                m_EventData.Add("placement_id", placementId);

            AddCustomEventData(eventData);

            LogEvent("ad_skip", m_EventData);
        }

        /// <summary>
        /// Posts the ad action.
        /// </summary>
        /// <param name="rewarded">if set to <c>true</c> [rewarded].</param>
        /// <param name="advertisingNetwork">The advertising network.</param>
        /// <param name="placementId">The placement identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void PostAdAction(bool rewarded, string advertisingNetwork = null, string placementId = null, IDictionary<string, object> eventData = null)
        {
            // Same keys and optional-value rules as AdOffer.
            m_EventData.Clear();
            m_EventData.Add("rewarded", rewarded);

            if (!string.IsNullOrEmpty(advertisingNetwork))
                m_EventData.Add("network", advertisingNetwork);

            if (!string.IsNullOrEmpty(placementId))
                m_EventData.Add("placement_id", placementId);

            AddCustomEventData(eventData);

            LogEvent("post_ad_action", m_EventData);
        }

        /// <summary>
        /// Achievements the unlocked.
        /// </summary>
        /// <param name="achievementId">The achievement identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void AchievementUnlocked(string achievementId, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // achievement_id is added even when null or empty; this method has no
            // required-argument check.
            m_EventData.Add("achievement_id", achievementId);
            AddCustomEventData(eventData);

            LogEvent("achievement_unlocked", m_EventData);
        }

        /// <summary>
        /// Chats the message sent.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void ChatMessageSent(IDictionary<string, object> eventData = null)
        {
            // There are no built-in keys; the event carries only what the caller passes, possibly
            // nothing.
            m_EventData.Clear();
            AddCustomEventData(eventData);

            LogEvent("chat_msg_sent", m_EventData);
        }

        /// <summary>
        /// Consumables the acquired.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        /// <param name="source">The source.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="balance">The balance.</param>
        /// <param name="eventData">The event data.</param>
        public void ConsumableAcquired(string name, CurrencyType type, AcquisitionSource source, float amount, float balance, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // A null or empty name ends the call before anything is logged, so no event is
            // recorded and the dictionary stays empty.
            if (string.IsNullOrEmpty(name))
                return;

            m_EventData.Add("consumable_name", name);
            // Example: CurrencyType.Premium stays Premium and AcquisitionSource.TimedReward
            // becomes Timed_Reward.
            m_EventData.Add("type", SplitCamelCase(type.ToString()));
            m_EventData.Add("source", SplitCamelCase(source.ToString()));
            // Amount and balance are stored as float values, not text; neither their sign nor the
            // balance arithmetic is checked.
            m_EventData.Add("consumable_amount", amount);
            m_EventData.Add("consumable_balance", balance);
            AddCustomEventData(eventData);

            LogEvent("consumable_acquired", m_EventData);
        }

        /// <summary>
        /// Consumables the spent.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="balance">The balance.</param>
        /// <param name="itemPurchased">The item purchased.</param>
        /// <param name="eventData">The event data.</param>
        public void ConsumableSpent(string name, float amount, float balance, string itemPurchased = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // The name is required here too: null or empty returns without logging
            // consumable_spent.
            if (string.IsNullOrEmpty(name))
                return;

            m_EventData.Add("consumable_name", name);
            m_EventData.Add("consumable_amount", amount);
            m_EventData.Add("consumable_balance", balance);

            // The purchased item is optional and left out when empty.
            if (!string.IsNullOrEmpty(itemPurchased))
                m_EventData.Add("item_purchased", itemPurchased);

            AddCustomEventData(eventData);

            LogEvent("consumable_spent", m_EventData);
        }

        /// <summary>
        /// Currencies the acquired.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        /// <param name="source">The source.</param>
        /// <param name="amount">The amount.</param>
        /// <param name="balance">The balance.</param>
        /// <param name="purchaseId">The purchase identifier.</param>
        /// <param name="purchaseName">Name of the purchase.</param>
        /// <param name="purchaseQty">The purchase qty.</param>
        /// <param name="eventData">The event data.</param>
        public void CurrencyAcquired(string name, CurrencyType type, AcquisitionSource source, float amount, float balance, string purchaseId = null, string purchaseName = null, int purchaseQty = 1, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Without a currency name nothing is recorded.
            if (string.IsNullOrEmpty(name))
                return;

            m_EventData.Add("currency_name", name);
            m_EventData.Add("type", SplitCamelCase(type.ToString()));
            m_EventData.Add("source", SplitCamelCase(source.ToString()));
            m_EventData.Add("currency_amount", amount);
            m_EventData.Add("currency_balance", balance);

            if (!string.IsNullOrEmpty(purchaseId))
                m_EventData.Add("purchase_id", purchaseId);

            if (!string.IsNullOrEmpty(purchaseName))
                m_EventData.Add("purchase_name", purchaseName);

            // purchase_qty is always added and defaults to 1, while the purchase id and name are
            // left out when empty.
            m_EventData.Add("purchase_qty", purchaseQty);

            AddCustomEventData(eventData);

            LogEvent("currency_acquired", m_EventData);
        }

        /// <summary>
        /// Items the acquired.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        /// <param name="source">The source.</param>
        /// <param name="resourceType">Type of the resource.</param>
        /// <param name="eventData">The event data.</param>
        public void ItemAcquired(string name, CurrencyType type, AcquisitionSource source, string resourceType = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Without an item name nothing is recorded; resource_type is the only optional key.
            if (string.IsNullOrEmpty(name))
                return;

            m_EventData.Add("item_name", name);

            if (!string.IsNullOrEmpty(resourceType))
                m_EventData.Add("resource_type", resourceType);

            m_EventData.Add("type", SplitCamelCase(type.ToString()));
            m_EventData.Add("source", SplitCamelCase(source.ToString()));
            AddCustomEventData(eventData);

            LogEvent("item_acquired", m_EventData);
        }

        /// <summary>
        /// Stores the item click.
        /// </summary>
        /// <param name="storeType">Type of the store.</param>
        /// <param name="itemId">The item identifier.</param>
        /// <param name="itemName">Name of the item.</param>
        /// <param name="eventData">The event data.</param>
        public void StoreItemClick(CurrencyType storeType, string itemId, string itemName = null, Dictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // type is added before the itemId check, but an empty itemId still returns without
            // logging, and the next event call clears the leftover key.
            m_EventData.Add("type", SplitCamelCase(storeType.ToString()));

            if (string.IsNullOrEmpty(itemId))
                return;

            m_EventData.Add("item_id", itemId);

            if (!string.IsNullOrEmpty(itemName))
                m_EventData.Add("item_name", itemName);

            AddCustomEventData(eventData);

            LogEvent("store_item_click", m_EventData);
        }

        public void StoreOpened(CurrencyType storeType, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Only the store kind is recorded; Soft and Premium pass through SplitCamelCase
            // unchanged.
            m_EventData.Add("type", SplitCamelCase(storeType.ToString()));
            AddCustomEventData(eventData);

            LogEvent("store_opened", m_EventData);
        }

        /// <summary>
        /// Cutscenes the skip.
        /// </summary>
        /// <param name="cutsceneName">Name of the cutscene.</param>
        /// <param name="eventData">The event data.</param>
        public void CutsceneSkip(string cutsceneName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // A cutscene name is required; null or empty records nothing.
            if (string.IsNullOrEmpty(cutsceneName))
                return;

            // Both cutscene events store the name under the key scene_name.
            m_EventData.Add("scene_name", cutsceneName);
            AddCustomEventData(eventData);

            LogEvent("cutscene_skip", m_EventData);
        }

        /// <summary>
        /// Cutscenes the start.
        /// </summary>
        /// <param name="cutsceneName">Name of the cutscene.</param>
        /// <param name="eventData">The event data.</param>
        public void CutsceneStart(string cutsceneName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Same required-name rule as CutsceneSkip.
            if (string.IsNullOrEmpty(cutsceneName))
                return;

            m_EventData.Add("scene_name", cutsceneName);
            AddCustomEventData(eventData);

            LogEvent("cutscene_start", m_EventData);
        }

        /// <summary>
        /// Pushes the notification click.
        /// </summary>
        /// <param name="messageId">The message identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void PushNotificationClick(string messageId, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // A message id is required; null or empty records nothing.
            if (string.IsNullOrEmpty(messageId))
                return;

            m_EventData.Add("message_id", messageId);
            AddCustomEventData(eventData);

            LogEvent("push_notification_click", m_EventData);
        }

        /// <summary>
        /// Pushes the notification enable.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void PushNotificationEnable(IDictionary<string, object> eventData = null)
        {
            // There are no built-in keys, only the caller's data.
            m_EventData.Clear();
            AddCustomEventData(eventData);

            LogEvent("push_notification_enable", m_EventData);
        }

        /// <summary>
        /// Users the signup.
        /// </summary>
        /// <param name="authorizationNetwork">The authorization network.</param>
        /// <param name="eventData">The event data.</param>
        public void UserSignup(AuthorizationNetwork authorizationNetwork, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Unlike most enum keys, this one is not split: AuthorizationNetwork.GameCenter is
            // recorded as GameCenter.
            m_EventData.Add("authorization_network", authorizationNetwork.ToString());
            AddCustomEventData(eventData);

            LogEvent("user_signup", m_EventData);
        }

        /// <summary>
        /// Socials the share.
        /// </summary>
        /// <param name="shareType">Type of the share.</param>
        /// <param name="socialNetwork">The social network.</param>
        /// <param name="senderId">The sender identifier.</param>
        /// <param name="recipientId">The recipient identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void SocialShare(ShareType shareType, SocialNetwork socialNetwork, string senderId = null, string recipientId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Example: ShareType.TextOnly becomes Text_Only, while the network on the next line is
            // not split, so GooglePlus stays GooglePlus.
            m_EventData.Add("share_type", SplitCamelCase(shareType.ToString()));
            m_EventData.Add("social_network", socialNetwork.ToString());

            // Sender and recipient ids are optional and left out when empty.
            if (!string.IsNullOrEmpty(senderId))
                m_EventData.Add("sender_id", senderId);

            if (!string.IsNullOrEmpty(recipientId))
                m_EventData.Add("recipient_id", recipientId);

            AddCustomEventData(eventData);

            LogEvent("social_share", m_EventData);
        }

        /// <summary>
        /// Socials the share accept.
        /// </summary>
        /// <param name="shareType">Type of the share.</param>
        /// <param name="socialNetwork">The social network.</param>
        /// <param name="senderId">The sender identifier.</param>
        /// <param name="recipientId">The recipient identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void SocialShareAccept(ShareType shareType, SocialNetwork socialNetwork, string senderId = null, string recipientId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Records the same keys as SocialShare under the accept event name.
            m_EventData.Add("share_type", SplitCamelCase(shareType.ToString()));
            m_EventData.Add("social_network", socialNetwork.ToString());

            if (!string.IsNullOrEmpty(senderId))
                m_EventData.Add("sender_id", senderId);

            if (!string.IsNullOrEmpty(recipientId))
                m_EventData.Add("recipient_id", recipientId);

            AddCustomEventData(eventData);

            LogEvent("social_share_accept", m_EventData);
        }

        // Tutorial Events
        /// <summary>
        /// Tutorials the complete.
        /// </summary>
        /// <param name="tutorialId">The tutorial identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void TutorialComplete(string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // The tutorial id is optional; tutorial_complete is always logged, even with no keys
            // at all.
            if (!string.IsNullOrEmpty(tutorialId))
                m_EventData.Add("tutorial_id", tutorialId);

            AddCustomEventData(eventData);

            LogEvent("tutorial_complete", m_EventData);
        }

        /// <summary>
        /// Tutorials the skip.
        /// </summary>
        /// <param name="tutorialId">The tutorial identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void TutorialSkip(string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Same optional-id rule as TutorialComplete.
            if (!string.IsNullOrEmpty(tutorialId))
                m_EventData.Add("tutorial_id", tutorialId);

            AddCustomEventData(eventData);

            LogEvent("tutorial_skip", m_EventData);
        }

        /// <summary>
        /// Tutorials the start.
        /// </summary>
        /// <param name="tutorialId">The tutorial identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void TutorialStart(string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Same optional-id rule as TutorialComplete.
            if (!string.IsNullOrEmpty(tutorialId))
                m_EventData.Add("tutorial_id", tutorialId);

            AddCustomEventData(eventData);

            LogEvent("tutorial_start", m_EventData);
        }

        /// <summary>
        /// Tutorials the step.
        /// </summary>
        /// <param name="stepIndex">Index of the step.</param>
        /// <param name="tutorialId">The tutorial identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void TutorialStep(int stepIndex, string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // This overload records a numeric step_index; the string overload records step_code
            // under the same event name tutorial_step, so each record carries one or the other.
            m_EventData.Add("step_index", stepIndex);

            if (!string.IsNullOrEmpty(tutorialId))
                m_EventData.Add("tutorial_id", tutorialId);

            AddCustomEventData(eventData);

            LogEvent("tutorial_step", m_EventData);
        }

        /// <summary>
        /// Tutorials the step.
        /// </summary>
        /// <param name="stepCode">The step code.</param>
        /// <param name="tutorialId">The tutorial identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void TutorialStep(string stepCode, string tutorialId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // stepCode is added even when null or empty; only tutorialId is optional.
            m_EventData.Add("step_code", stepCode);

            if (!string.IsNullOrEmpty(tutorialId))
                m_EventData.Add("tutorial_id", tutorialId);

            AddCustomEventData(eventData);

            LogEvent("tutorial_step", m_EventData);
        }

        // UiEvents
        /// <summary>
        /// Firsts the interaction.
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        /// <param name="eventData">The event data.</param>
        public void FirstInteraction(string actionId = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // actionId is optional; first_interaction is logged either way.
            if (!string.IsNullOrEmpty(actionId))
                m_EventData.Add("action_id", actionId);

            AddCustomEventData(eventData);

            LogEvent("first_interaction", m_EventData);
        }

        /// <summary>
        /// Fires the first-boot event.
        /// </summary>
        public void FirstBoot()
        {
            // Carries no parameters; BootStrapper calls this only on the first run, right after
            // GameLoaded.
            LogEvent("first_boot");
        }

        /// <summary>
        /// Screens the visit.
        /// </summary>
        /// <param name="screenName">Name of the screen.</param>
        /// <param name="eventData">The event data.</param>
        public void ScreenVisit(string screenName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Same required-name rule as LevelComplete: no screen name, no screen_visit.
            if (string.IsNullOrEmpty(screenName))
                return;

            m_EventData.Add("screen_name", screenName);
            AddCustomEventData(eventData);

            LogEvent("screen_visit", m_EventData);
        }

        // Engagement and Monetization Events
        /// <summary>
        /// Games the over.
        /// </summary>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void GameOver(string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // The level name is optional in this overload, so game_over is always logged.
            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("game_over", m_EventData);
        }
        
        /// <summary>
        /// Games the over.
        /// </summary>
        /// <param name="levelIndex">Index of the level.</param>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void GameOver(int levelIndex, string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // The index overload always adds level_index, including 0, and logs even when no name
            // is given.
            m_EventData.Add("level_index", levelIndex);

            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("game_over", m_EventData);
        }

        /// <summary>
        /// Games the start.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        public void GameStart(IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            AddCustomEventData(eventData);

            LogEvent("game_start", m_EventData);
        }

        /// <summary>
        /// Levels the complete.
        /// </summary>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelComplete(string levelName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // The name overload needs a name: null or empty returns without recording
            // level_complete, whereas the index overload below always records.
            if (string.IsNullOrEmpty(levelName))
                return;

            m_EventData.Add("level_name", levelName);
            AddCustomEventData(eventData);

            LogEvent("level_complete", m_EventData);
        }

        /// <summary>
        /// Levels the complete.
        /// </summary>
        /// <param name="levelIndex">Index of the level.</param>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelComplete(int levelIndex, string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // level_index is always added; the name is optional here.
            m_EventData.Add("level_index", levelIndex);

            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("level_complete", m_EventData);
        }

        /// <summary>
        /// Levels the fail.
        /// </summary>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelFail(string levelName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Same required-name rule as the name overload of LevelComplete.
            if (string.IsNullOrEmpty(levelName))
                return;

            m_EventData.Add("level_name", levelName);
            AddCustomEventData(eventData);

            LogEvent("level_fail", m_EventData);
        }
        
        /// <summary>
        /// Levels the fail.
        /// </summary>
        /// <param name="levelIndex">Index of the level.</param>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelFail(int levelIndex, string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Always logs level_fail with the index, adding the name only when present.
            m_EventData.Add("level_index", levelIndex);

            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("level_fail", m_EventData);
        }

        /// <summary>
        /// Levels the quit.
        /// </summary>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelQuit(string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Unlike LevelComplete, LevelFail, LevelSkip and LevelStart, the name overload of
            // LevelQuit treats the name as optional and always logs.
            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("level_quit", m_EventData);
        }

        /// <summary>
        /// Levels the quit.
        /// </summary>
        /// <param name="levelIndex">Index of the level.</param>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelQuit(int levelIndex, string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Always logs level_quit with the index, adding the name only when present.
            m_EventData.Add("level_index", levelIndex);

            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("level_quit", m_EventData);
        }

        /// <summary>
        /// Levels the skip.
        /// </summary>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelSkip(string levelName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Same required-name rule as LevelComplete.
            if (string.IsNullOrEmpty(levelName))
                return;

            m_EventData.Add("level_name", levelName);
            AddCustomEventData(eventData);

            LogEvent("level_skip", m_EventData);
        }

        /// <summary>
        /// Levels the skip.
        /// </summary>
        /// <param name="levelIndex">Index of the level.</param>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelSkip(int levelIndex, string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Always logs level_skip with the index, adding the name only when present.
            m_EventData.Add("level_index", levelIndex);

            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("level_skip", m_EventData);
        }

        /// <summary>
        /// Levels the start.
        /// </summary>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelStart(string levelName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            // Same required-name rule as LevelComplete.
            if (string.IsNullOrEmpty(levelName))
                return;

            m_EventData.Add("level_name", levelName);
            AddCustomEventData(eventData);

            LogEvent("level_start", m_EventData);
        }

        /// <summary>
        /// Levels the start.
        /// </summary>
        /// <param name="levelIndex">Index of the level.</param>
        /// <param name="levelName">Name of the level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelStart(int levelIndex, string levelName = null, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Always logs level_start with the index, adding the name only when present.
            m_EventData.Add("level_index", levelIndex);

            if (!string.IsNullOrEmpty(levelName))
                m_EventData.Add("level_name", levelName);

            AddCustomEventData(eventData);

            LogEvent("level_start", m_EventData);
        }

        /// <summary>
        /// Levels the up.
        /// </summary>
        /// <param name="oldLevelName">Name of the old level.</param>
        /// <param name="newLevelName">Name of the new level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelUp(string oldLevelName, string newLevelName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();

            if (string.IsNullOrEmpty(oldLevelName))
                return;

            m_EventData.Add("old_level_name", oldLevelName);

            if (string.IsNullOrEmpty(newLevelName))
                return;

            m_EventData.Add("new_level_name", newLevelName);
            AddCustomEventData(eventData);

            LogEvent("level_up", m_EventData);
        }

        /// <summary>
        /// Games the loaded.
        /// </summary>
        public void GameLoaded()
        {
            // Carries no parameters, like FirstBoot; BootStrapper calls it once the boot is done.
            LogEvent(CommonEvents.BOOT_DONE);
        }

        /// <summary>
        /// Levels the up.
        /// </summary>
        /// <param name="oldLevelIndex">Index of the old level.</param>
        /// <param name="newLevelIndex">Index of the new level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelUp(int oldLevelIndex, int newLevelIndex, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            // Both indices are recorded as given; nothing checks that the new index is greater
            // than the old one.
            m_EventData.Add("old_level_index", oldLevelIndex);
            m_EventData.Add("new_level_index", newLevelIndex);
            AddCustomEventData(eventData);

            LogEvent("level_up", m_EventData);
        }

        /// <summary>
        /// Levels the up.
        /// </summary>
        /// <param name="oldLevelIndex">Index of the old level.</param>
        /// <param name="newLevelIndex">Index of the new level.</param>
        /// <param name="oldLevelName">Name of the old level.</param>
        /// <param name="newLevelName">Name of the new level.</param>
        /// <param name="eventData">The event data.</param>
        public void LevelUp(int oldLevelIndex, int newLevelIndex, string oldLevelName, string newLevelName, IDictionary<string, object> eventData = null)
        {
            m_EventData.Clear();
            m_EventData.Add("old_level_index", oldLevelIndex);
            m_EventData.Add("new_level_index", newLevelIndex);

            // An empty old name returns after the two indices are added but before logging, and an
            // empty new name does the same after old_level_name is added, so level_up is only
            // recorded when both names are present.
            if (string.IsNullOrEmpty(oldLevelName))
                return;

            m_EventData.Add("old_level_name", oldLevelName);

            if (string.IsNullOrEmpty(newLevelName))
                return;

            m_EventData.Add("new_level_name", newLevelName);
            AddCustomEventData(eventData);

            LogEvent("level_up", m_EventData);
        }

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="evt">The evt.</param>
        public void LogEvent(string evt)
        {
            foreach (var analyticsProvider in analyticProviders)
                analyticsProvider.LogEvent(evt);
        }

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="evt">The evt.</param>
        /// <param name="paramKey">The param key.</param>
        /// <param name="paramValue">The param value.</param>
        public void LogEvent(string evt, string paramKey, string paramValue)
        {
            foreach (var analyticsProvider in analyticProviders)
                analyticsProvider.LogEvent(evt, paramKey, paramValue);
        }

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="evt">The evt.</param>
        /// <param name="paramKey">The param key.</param>
        /// <param name="paramValue">The param value.</param>
        public void LogEvent(string evt, string paramKey, object paramValue)
        {
            foreach (var analyticsProvider in analyticProviders)
                analyticsProvider.LogEvent(evt, paramKey, paramValue);
        }

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="evt">The evt.</param>
        /// <param name="parameters">The parameters.</param>
        public void LogEvent(string evt, Dictionary<string, object> parameters)
        {
            // The providers get the shared dictionary itself, so they must use it before the next
            // event call clears it.
            foreach (var analyticsProvider in analyticProviders)
                analyticsProvider.LogEvent(evt, parameters);
        }

        /// <summary>
        /// Logs the event.
        /// </summary>
        /// <param name="evt">The evt.</param>
        /// <param name="transId">The trans identifier.</param>
        /// <param name="productId">The product identifier.</param>
        /// <param name="price">The price.</param>
        /// <param name="currencyCode">The currency code.</param>
        /// <param name="receipt">The receipt.</param>
        /// <param name="signature">The signature.</param>
        public void LogInAppPurchase(string evt, string transId, string productId, double price, string currencyCode, string receipt = null, string signature = null)
        {
        }

        /// <summary>
        /// Adds the custom event data.
        /// </summary>
        /// <param name="eventData">The event data.</param>
        private void AddCustomEventData(IDictionary<string, object> eventData)
        {
            // Null caller data adds nothing; an empty dictionary also adds nothing.
            if (eventData == null)
                return;

            // Walks the caller's entries by position with the LINQ ElementAt, so added keys follow
            // the caller's enumeration order.
            for (var i = 0; i < eventData.Count; i++)
            {
                var kv = eventData.ElementAt(i);

                // Keys already set by the event method are kept and the caller's value for the
                // same key is dropped without error, so a duplicate key never throws.
                if (!m_EventData.ContainsKey(kv.Key))
                    m_EventData.Add(kv.Key, kv.Value);
            }
        }

        /// <summary>
        /// Splits the camel case.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        private string SplitCamelCase(string input)
        {
            // The first pass appends an underscore after every lowercase letter that is directly
            // followed by an uppercase one: RewardedAd becomes Rewarded_Ad and TextOnly becomes
            // Text_Only.
            input = Regex.Replace(input, @"([a-z](?=[A-Z]))", "$0_");
            // The second pass puts an underscore before an uppercase letter followed by a
            // lowercase one, unless it is at the start or already follows an underscore, which
            // splits runs of capitals: XMLData becomes XML_Data and Rewarded_Ad is left as it is.
            // Letter case is never changed.
            return Regex.Replace(input, @"(?<!_|^)[A-Z][a-z]", "_$0");
        }
    }
}
