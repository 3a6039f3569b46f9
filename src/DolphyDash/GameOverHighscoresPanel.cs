/*
 * Toggles the game-over top-players view; each time it opens, it refreshes the server list and
 * prompts for a username if needed.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    public class GameOverHighscoresPanel : Base
    {
        [SerializeField] private ServerHighscoreList _list;
        /// <summary>
        /// Tracks the shown state so TopPlayersClicked can toggle between Open and Close.
        /// </summary>
        private bool _highscoresOpened;

        protected override void Awake()
        {
            base.Awake();
        }
        
        public void Init()
        {
            // Init leaves the panel hidden.
            Close();
        }

        public void Open()
        {
            _list.Refresh();
            gameObjectCached.SetActive(true);
            _highscoresOpened = true;
            SetUsernameManager.ShowIfNeeded();
        }

        public void Close()
        {
            gameObjectCached.SetActive(false);
            _highscoresOpened = false;
        }

        public void TopPlayersClicked()
        {
            if (_highscoresOpened)
                Close();
            else
                Open();
        }
    }
}
