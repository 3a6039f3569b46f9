/*
 * A pooled scroll list of leaderboard users. Refresh first checks connectivity; offline, it shows
 * only the local player's highscore. If the user is not logged in, it waits for UserUpdated.
 * Otherwise it requests the top players from SocialService. A result fills the list with numbered
 * places, shows the player's own place and name in a separate bar, broadcasts the result, and
 * scrolls to the player when they are within the requested range.
 */
using System.Collections.Generic;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.Common.Http;

namespace Zalvevex.DolphyDash
{
    using System.Collections;
    using Zalvevex.Common.HttpClient;
    using UnityEngine;
    using UnityEngine.UI;
    using TMPro;

    public class ServerHighscoreList : ScrollListPooled<User>
    {
        public static BetterEvent<GetLeaderboardsResult> OnLeaderboardsDownloaded = new BetterEvent<GetLeaderboardsResult>(10);

        private const string ME_LOCCODE = "me_text";

        [SerializeField]
        protected ConnectionErrorIndicator _noInternet;

        [SerializeField]
        protected LoadingIndicator _loadingIndicator;

        [SerializeField] private TextMeshProUGUI _place;
        [SerializeField] private TextMeshProUGUI _score;
        [SerializeField] private TextMeshProUGUI _nick;
        [SerializeField] private GameObject _topBar;
        [SerializeField] private GameObject _botBar;
        protected ScrollRect _scrollRect;
        private bool _initialized;
        /// <summary>
        /// -1 means no known position, and ShowList then does not scroll.
        /// </summary>
        private int _lastPlayerPosition;

        public int TopUsersCount = 50;

        public override void Init()
        {
            // OnEnable calls Init every time, so subscriptions are made only on the first call.
            if (!_initialized)
            {
                base.Init();
                NetworkManager.OnConnectionStatusChanged.Add(NetworkManager_OnConnectionStatusChanged);
                _initialized = true;
                Zalvevex.Common.Manager<UserManager>.Instance.UsernameChanged.Add(RefreshUsername);
            }
        }

        private void RefreshUsername()
        {
            // Falls back to the localized name for the player when no username is set.
            _nick.SetText(Zalvevex.Common.Manager<UserManager>.Instance.Username ?? LocalizationManager.GetLocalizedText(ME_LOCCODE)); 
        }

        private void NetworkManager_OnConnectionStatusChanged(bool obj)
        {
            Refresh();
        }

        protected override void Awake()
        {
            base.Awake();
            _lastPlayerPosition = -1;
            // The list stays hidden until ShowList.
            viewportIfExists.gameObject.SetActive(false);

            ScrolledToTop.Add(OnScrolledToTop);
            ScrolledToBot.Add(OnScrolledToBot);
        }

        private void OnScrolledToTop(bool isOnTop)
        {
            // The top bar shows while more entries lie above the visible area.
            _topBar.SetActive(!isOnTop);
        }
        private void OnScrolledToBot(bool isOnBot)
        {
            // The bottom bar shows while more entries lie below.
            _botBar.SetActive(!isOnBot);
        }

        public override void OnEnable()
        {
            Init();
            base.OnEnable();
            _scrollRect = GetComponent<ScrollRect>();
        }

        public void Refresh()
        {
            // Clears any handler left by an earlier call, so Refresh is never registered twice
            // while it waits for login.
            Manager<UserManager>.Instance.UserUpdated.Remove(Refresh);

            _place.transform.parent.gameObject.SetActive(false);
            _loadingIndicator.On();

            // SetConnectionMessage returns false when there is no network or the server is down;
            // then the local player's score is shown alone.
            if (!_noInternet.SetConnectionMessage())
            {
                LoadOnlyPlayerScore();
                return;
            }

            if (!Manager<UserManager>.Instance.IsLoggedIn)
            {
                // Refresh runs again when the user updates, and its first line removes this
                // handler.
                Manager<UserManager>.Instance.UserUpdated.Add(Refresh);
                return;
            }

            Manager<SocialService>.Instance.GetLeaderboards(TopUsersCount, LoadHighscoresList);
        }

        private void LoadOnlyPlayerScore()
        {
            // A single entry at place 1, with the localized name for the player and the locally
            // stored highscore.
            LoadView(new List<User>()
            {
                new User()
                {
                    Name = LocalizationManager.GetLocalizedText(ME_LOCCODE),
                    Highscore = Manager<Zalvevex.Common.UserManager>.Instance.Highscore,
                    PlaceNo = 1,
                }
            });
            ShowList();
        }

        private void LoadHighscoresList(string error, GetLeaderboardsResult result)
        {
            // A missing or empty response falls back to the offline view.
            if (result == null || result.TopPlayers.Count == 0)
            {
                LoadOnlyPlayerScore();
                return;
            }
            
            OnLeaderboardsDownloaded.Invoke(result);
            LoadView(GetHighscoreListData(result));
            _lastPlayerPosition = result.PlayerPosition;
            LoadUserScore(result);
            ShowList();
        }

        private void LoadUserScore(GetLeaderboardsResult obj)
        {
            if (obj == null) return;

            _place.transform.parent.gameObject.SetActive(true);
            _place.SetText("{0}.", obj.PlayerPosition);
            _score.SetText("{0}", Manager<Zalvevex.Common.UserManager>.Instance.Highscore);
            RefreshUsername();
        }

        private IEnumerable<User> GetHighscoreListData(GetLeaderboardsResult result)
        {
            var list = result.TopPlayers;

            // Places are 1-based and follow list order; they are written into the TopPlayers
            // entries of the result itself.
            for (int i = 0; i < list.Count; i++)
                list[i].PlaceNo = (i + 1);

            return list;
        }

        public void ShowList()
        {
            _loadingIndicator.Off();

            // Scrolls only when the player is within the fetched range; for example, position 7 of
            // 50 scrolls to item 6. The scroll is deferred through a zero-delay timer.
            if (_lastPlayerPosition > -1 && _lastPlayerPosition <= TopUsersCount)
                Zalvevex.Common.Timer.InvokeDelayed(0, () => { ScrollTo(_lastPlayerPosition - 1, 0); });

            viewportIfExists.gameObject.SetActive(true);
        }
    }
}
