/*
 * Lets the player enter a name and send it to the server. Opening the panel shows the back button
 * only in the settings flow. In any other flow, the panel closes at once if there is no network or
 * the server is not running. The field is prefilled, and each edit enables accept only when the
 * name is long enough. Accept shows a loading indicator and calls UserManager.SetUsername.
 * RequestFinished turns the indicator off and shows a success or failure modal, whose OK button
 * leads back to settings or pops this panel. OpenedFromSettings starts true and returns to true on
 * every close, so the other flow must set it to false before each open.
 */
using TMPro;
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.Common.Http;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zalvevex.Common.HttpClient;

namespace Zalvevex.DolphyDash
{
    /// <summary>
    /// Panel where user can set his name
    /// </summary>
    public class SetUsernamePanel : Panel
    {
        [SerializeField]
        private TMP_InputField _inputField;

        [SerializeField]
        private Button _acceptButton;

        [SerializeField]
        private GameObject _errorsLabel;

        [SerializeField]
        private LoadingIndicator _loadingIndicator;

        [SerializeField]
        private Panel _menuPanel;

        [SerializeField]
        private Panel _settingsPanel;

        [SerializeField]
        private Button _backButton;

        /// <summary>
        /// UsernameValid uses this: "ab" (2 characters) disables accept, "abc" (3) enables it.
        /// </summary>
        public const int USERNAME_MIN_LEN = 3;

        private const string DefaultUsernameLoccode = "default_username";
        private bool _usernameValid = false;
        private Panel _openedFrom = null;
        /// <summary>
        /// This field is public and read on every open; OnClose sets it back to true.
        /// </summary>
        public bool OpenedFromSettings = true;
        /// <summary>
        /// Opens the current panel.
        /// </summary>
        public override void OnOpen()
        {
            // Base runs first, so the object is active, the pause is applied and Opened has been
            // raised even when the check below pops the panel straight away.
            base.OnOpen();

            _backButton.gameObject.SetActive(OpenedFromSettings);

            // Don't open if there's no network connection or the server is not responding
            if (!OpenedFromSettings && (!NetworkManager.Instance.HasNetworkConnection || !RequestRunner.Instance.ServerRunning))
            {
                // Returning here skips the wiring below, so an instance popped this way has no
                // click handler added.
                Pop();
                return;
            }

            // Clearing first leaves exactly one click handler after repeated opens; without it,
            // one click would send one request per past open.
            _acceptButton.onClick.RemoveAllListeners();
            _acceptButton.onClick.AddListener(() => AcceptButtonClicked());
            SetNameText();            
            // The error label and button are reset after the prefill, so the panel always opens
            // with accept enabled, whatever the prefilled length.
            _errorsLabel.SetActive(false);
            _acceptButton.interactable = true;
            _inputField.onValueChanged.RemoveAllListeners();
            _inputField.onValueChanged.AddListener(OnInputValueChanged);
        }

        private void SetNameText() 
        {
            // Precedence: a logged-in user's non-empty server name, then the authenticated
            // platform user's name from Unity's Social API, then the localized default text.
            if (UserManager.Instance.IsLoggedIn && !string.IsNullOrEmpty(UserManager.Instance.LoggedUser.Name))
            {
                _inputField.text = UserManager.Instance.LoggedUser.Name;
            }
            else
            {
                if (Social.localUser.authenticated && !string.IsNullOrEmpty(Social.localUser.userName))
                {
                    _inputField.text = Social.localUser.userName;
                }
                else
                {
                    _inputField.text = LocalizationManager.GetLocalizedText(DefaultUsernameLoccode);
                }
            }
        }

        /// <summary>
        /// Closes the current panel.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            // This restores the default so that the next opener uses the settings flow unless it
            // sets the flag again.
            OpenedFromSettings = true;
        }

        /// <summary>
        /// Initializes the panel with supplied manager.
        /// </summary>
        /// <param name="manager">Panel manager.</param>
        public override void Initialize(PanelManager manager)
        {
            base.Initialize(manager);
        }

        /// <summary>
        /// Called when the username changes.
        /// </summary>
        /// <param name="inputString">InputString text.</param>
        private void OnInputValueChanged(string inputString)
        {
            bool valid = UsernameValid(inputString);
            
            // The error label is visible exactly when the accept button is disabled.
            _errorsLabel.SetActive(!valid);
            _acceptButton.interactable = valid;
        }

        /// <summary>
        /// Called when the accept button is clicked.
        /// </summary>
        private void AcceptButtonClicked()
        {
            // The indicator stays on until RequestFinished runs.
            _loadingIndicator.On();
            // The raw field text is sent without trimming; the length check only controls the
            // button and is not repeated here.
            UserManager.Instance.SetUsername(_inputField.text, RequestFinished);
        }

        /// <summary>
        /// Called when the set username HTTP request finishes.
        /// </summary>
        /// <param name="error">Error message.</param>
        /// <param name="result">Result of operation.</param>
        private void RequestFinished(string error, OperationResultResponse result)
        {
            _loadingIndicator.Off();

            // Success needs both an empty error and a true OperationResult; a non-empty error
            // short-circuits the && and result is not read.
            if (string.IsNullOrEmpty(error) && result.OperationResult)
            {
                DisplayOperationSucceeded();
            }
            else
            {
                DisplayOperationFailed();
            }
        }

        /// <summary>
        /// Displays that the username change succeeded.
        /// </summary>
        private void DisplayOperationSucceeded()
        {
            // Success and failure build the same modal apart from the text, and both route through
            // OpenPreviousPanel when OK is pressed.
            ModalWindow modal = ModalManager.PushWindow();
            modal.Show(
                ModalWindowParams.Default.SetContent(LocalizationManager.GetLocalizedText("operation_succeded"))
                    .SetCloseEnable(false),
                new ButtonSetUp("OK", () => OpenPreviousPanel(modal))
            );
        }

        /// <summary>
        /// Displays that the username change failed.
        /// </summary>
        private void DisplayOperationFailed()
        {
            ModalWindow modal = ModalManager.PushWindow();
            modal.Show(
                ModalWindowParams.Default.SetContent(LocalizationManager.GetLocalizedText("operation_failed"))
                    .SetCloseEnable(false),
                new ButtonSetUp("OK", () => OpenPreviousPanel(modal))
            );
        }

        /// <summary>
        /// Closes the modal and opens previous panel.
        /// </summary>
        /// <param name="modal">Modal window.</param>
        private void OpenPreviousPanel(ModalWindow modal)
        {
            // The modal is closed before navigating, so it does not stay over the next panel.
            modal.ClosePanel();

            // The settings flow reopens the settings panel through its own Open; any other flow
            // pops this panel off its manager's stack.
            if (OpenedFromSettings)
            {
                _settingsPanel.Open();
            }
            else
            {
                Pop();
            }
        }

        private void ValidateUsername()
        {
            if(_inputField.text.Length > 20 || _inputField.text.Length < USERNAME_MIN_LEN)
            {
                _usernameValid = false;
            }
            else
            {
                _usernameValid = true;
            }
        }

        private static bool UsernameValid(string inputString)
        {
            // Only length is tested, so any characters are accepted: "abc" passes and "ab" fails.
            return inputString.Length >= USERNAME_MIN_LEN;
        }
    }
}
