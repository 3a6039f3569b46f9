/*
 * Drives the player's client screen: it reads a display config, sizes the window, sends button
 * input to the server as "input" messages, and updates three panels from server messages. Start
 * launches LoadRoutine and hooks the on-screen button. LoadRoutine applies the config, seeds the
 * high-score lists and then subscribes to server messages. OnRecieveFromServer keeps score, jump
 * and energy in fields mirrored on the in-game panel, and switches panels on initGame, restart and
 * gameOver. An input value of 1 marks a press and 0 marks a release.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using DG.Tweening;
using Zalvevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    public class PanelInputManager : Manager<PanelInputManager>
    {
        [SerializeField] protected PanelHighscores _panelHighscores;
        [SerializeField] protected PanelIngame _panelIngame;
        [SerializeField] protected GameObject _panelStartGame;
        [SerializeField] protected Button _inputArea;

        /// <summary>
        /// These lists are sorted highest first after each game over, and every game over adds one
        /// entry to each list.
        /// </summary>
        private List<float> _scoreHighscores = new List<float>();
        private List<float> _jumpHighscores = new List<float>();

        private float _fuelLevel = 1f;
        private float _highestJump = 0f;
        private int _score = 0;

        private bool _isPaused = true;

        private const string CONFIG_NAME = "inputConfig.txt";
        private const string KEY_SCREEN_RESOLUTION_X = "screenResolutionX";
        private const string KEY_SCREEN_RESOLUTION_Y = "screenResolutionY";
        private const string KEY_SCREEN_POSITION_X = "screenPositionX";
        private const string KEY_SCREEN_PADDING_TOP = "screenPaddingTop";
        private const string KEY_SCREEN_PADDING_BOT = "screenPaddingBot";
        private const string KEY_SCORE = "score";
        private const string KEY_JUMP = "jump";
        private const string KEY_ENERGY = "energy";
        private const string KEY_START = "start";
        private const string KEY_INIT_GAME = "initGame";
        private const string KEY_RESTART = "restart";
        private const string KEY_GAMEOVER = "gameOver";
        private const string KEY_INPUT = "input";

        //used to lock inputs that steal and send a signal in the same frame
        public bool inputLocked = false;

        /// <summary>
        /// Raised once the config is applied, carrying the window offset in pixels.
        /// </summary>
        public static BetterEvent<Vector2> OffsetChanged = new BetterEvent<Vector2>(10);

        private void Start()
        {
            StartCoroutine(LoadRoutine());

            _inputArea.onClick.AddListener(HandleInput);
        }

        private IEnumerator LoadRoutine()
        {
            // Defers config loading until the frame after Start.
            yield return null;
            int screenResolutionX = 1920;
            int screenResolutionY = 1080;
            float screenPositionX = 0f;
            float screenPaddingTop = 0f;
            float screenPaddingBot = 0f;

            // Any exception stops reading the file, for example a missing file, a malformed
            // number, or a matching key line with no colon. Values parsed before the error are
            // kept, and the rest keep the defaults above.
            try
            {
                using StreamReader srReader = new StreamReader(CONFIG_NAME, Encoding.Default);

                while (!srReader.EndOfStream)
                {
                    // Each line has the form "key:value". Unknown keys are ignored, and the
                    // numbers are parsed with the current culture.
                    string[] lineValues = srReader.ReadLine().Split(':');
                    if (lineValues[0] == KEY_SCREEN_RESOLUTION_X)
                    {
                        screenResolutionX = int.Parse(lineValues[1]);
                    }
                    else if (lineValues[0] == KEY_SCREEN_RESOLUTION_Y)
                    {
                        screenResolutionY = int.Parse(lineValues[1]);
                    }
                    else if (lineValues[0] == KEY_SCREEN_PADDING_TOP)
                    {
                        screenPaddingTop = float.Parse(lineValues[1]);
                    }
                    else if (lineValues[0] == KEY_SCREEN_PADDING_BOT)
                    {
                        screenPaddingBot = float.Parse(lineValues[1]);
                    }
                    else if (lineValues[0] == KEY_SCREEN_POSITION_X)
                    {
                        screenPositionX = float.Parse(lineValues[1]);
                    }
                }

                srReader.Close();
            }
            catch (Exception e)
            {
                Debug.LogError("FAILED TO READ CONFIG: " + e.ToString());
            }

            // The paddings are fractions of the height that are taken off the window. With a
            // height of 1080, top 0.1 and bottom 0.05, the window gets 1080 * 0.85 = 918 rows and
            // runs windowed.
            Screen.SetResolution(screenResolutionX, (int) (screenResolutionY * (1f - screenPaddingTop - screenPaddingBot)), false);
            // The offset converts the fractions to pixels: a position of 0.5 and top padding of
            // 0.1 at 1920x1080 give (960, 108).
            OffsetChanged.Invoke(new Vector2(screenPositionX * screenResolutionX, screenPaddingTop * screenResolutionY));

            // The seed entries give both tables five values before any game ends.
            _jumpHighscores.Add(1.9f);
            _jumpHighscores.Add(1.7f);
            _jumpHighscores.Add(1.5f);
            _jumpHighscores.Add(1.3f);
            _jumpHighscores.Add(1.2f);

            _scoreHighscores.Add(57f);
            _scoreHighscores.Add(53f);
            _scoreHighscores.Add(48f);
            _scoreHighscores.Add(42f);
            _scoreHighscores.Add(40f);

            // Because the subscription happens last, server messages that arrive before the config
            // is applied are not handled here.
            NetworkLink.ClientRecievedFromServer += OnRecieveFromServer;
        }

        private void OnRecieveFromServer(string key, float value)
        {
            if (key == KEY_SCORE)
            {
                // The score arrives as a float and is truncated, so 12.9 shows as 12.
                _score = (int) value;
                _panelIngame.SetScore(_score);
            }
            else if (key == KEY_JUMP)
            {
                _highestJump = value;
                _panelIngame.SetHighJump(_highestJump);
            }
            else if (key == KEY_ENERGY)
            {
                _fuelLevel = value;
                _panelIngame.SetEnergy(_fuelLevel);
            }
            else if (key == KEY_START)
            {
                _isPaused = false;
            }
            else if (key == KEY_INIT_GAME)
            {
                ShowPanelIngame();
            }
            else if (key == KEY_RESTART)
            {
                // Returns to the start panel and resets the three values for a fresh run, updating
                // the labels without the jump pulse.
                ShowPanelStartGame();
                _fuelLevel = 1f;
                _score = 0;
                _highestJump = 0f;
                _panelIngame.SetScore(_score);
                _panelIngame.SetHighJump(_highestJump, false);
                _panelIngame.SetEnergy(_fuelLevel);
            }
            else if (key == KEY_GAMEOVER)
            {
                _isPaused = true;
                // The finished run's values join the lists, which are then sorted in descending
                // order, and FindIndex locates the run's own value. On a tie it finds the first
                // equal entry, which holds the same value. For example, a score of 50 added to
                // 57,53,48,42,40 sorts to 57,53,50,48,42,40 and gives index 2.
                _jumpHighscores.Add(_highestJump);
                _jumpHighscores.Sort((a, b) => -1 * a.CompareTo(b));
                _scoreHighscores.Add(_score);
                _scoreHighscores.Sort((a, b) => -1 * a.CompareTo(b));
                ShowPanelHighscores(_scoreHighscores, _scoreHighscores.FindIndex(val => val == _score), _jumpHighscores, _jumpHighscores.FindIndex(val => val == _highestJump));
            }
        }

        private void ShowPanelHighscores(List<float> scoreHighscores, int scoreIndex, List<float> jumpHighscores, int jumpIndex)
        {
            // Each Show method deactivates the other two panels before activating its own, so one
            // panel of the three is visible afterwards.
            _panelIngame.SetActive(false);
            _panelStartGame.SetActive(false);
            _panelHighscores.SetActive(true);
            _panelHighscores.SetScoreHighscores(scoreHighscores, scoreIndex);
            _panelHighscores.SetJumpHighscores(jumpHighscores, jumpIndex);
        }

        private void ShowPanelIngame()
        {
            _panelStartGame.SetActive(false);
            _panelHighscores.SetActive(false);
            _panelIngame.SetActive(true);
        }

        private void ShowPanelStartGame()
        {
            _panelHighscores.SetActive(false);
            _panelIngame.SetActive(false);
            _panelStartGame.SetActive(true);
        }

        /// <summary>
        /// A Button's onClick fires both for pointer clicks and for submit input. Only clicks that
        /// do not coincide with a mouse release, such as a keyboard or controller submit, send a
        /// press from here.
        /// </summary>
        private void HandleInput()
        {
            // A mouse or touch click was sent by Update already.
            if (!Input.GetMouseButtonUp(0))
                NetworkLink.SendClientToServer(KEY_INPUT, 1f);
        }

        private void Update()
        {
            // A press is sent on mouse down and a release on mouse up. While inputLocked is set,
            // the press is skipped and the next mouse up clears the lock instead of sending a
            // release, so the locked click sends nothing.
            if (Input.GetMouseButtonDown(0) && !inputLocked)
            {
                NetworkLink.SendClientToServer(KEY_INPUT, 1f);
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (!inputLocked)
                    NetworkLink.SendClientToServer(KEY_INPUT, 0f);
                else
                    inputLocked = false;
            }

            // Sonar sends a press and Cancel sends a release; if both go down in the same frame,
            // only Sonar is sent.
            if (Input.GetButtonDown("Sonar"))
            {
                NetworkLink.SendClientToServer(KEY_INPUT, 1f);
            }
            else if (Input.GetButtonDown("Cancel"))
            {
                NetworkLink.SendClientToServer(KEY_INPUT, 0f);
            }
        }
    }
}
