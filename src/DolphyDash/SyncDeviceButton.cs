/*
 * Drives the cloud-sync button. Refresh reads the sync state and the Play Games sign-in to set the
 * button's interactability, material, label and click handler, and it runs on Awake, OnEnable,
 * Start and after each sync. A click walks through one modal window: a no-network notice, or a
 * choice between device and cloud progress, then a warning, then the chosen action. Keeping device
 * progress saves at once. Taking cloud progress starts a load, which finishes in
 * HandleSyncComplete through the PersistentStorage.Loaded callback.
 */
using Zalvevex.Common;
using Zalvevex.Common.GUI;
using Zalvevex.Common.HttpClient;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Button))]
	public class SyncDeviceButton : MonoBehaviour
	{
		[SerializeField]
		protected Sprite _loadingSprite;

		[SerializeField]
		protected bool _forceMode;

		[SerializeField]
		protected Material _inactiveMaterial;

		[SerializeField]
		protected Sprite _activeButton;

		[SerializeField]
		protected LocalizeLabel _label;

		bool _isSyncing;
		ModalWindow _syncModal;
		Image _image;
		Button _button;
		LongPressHandler _longPress;

		void Start()
		{
			PersistentStorage.Loaded.Add(HandleSyncComplete);
			Refresh();
		}

		void OnDestroy()
		{
			PersistentStorage.Loaded.Remove(HandleSyncComplete);
		}

		protected void Refresh()
		{
			// Components are fetched lazily so whichever caller runs Refresh first finds them, and
			// later calls reuse them.
			if (_button == null)
				_button = GetComponent<Button>();
			if (_longPress == null)
				_longPress = GetComponent<LongPressHandler>();
			if (_image == null)
				_image = GetComponent<Image>();
			// _forceMode makes the button show as already synced and stay inactive, whatever the
			// stored sync state is.
			bool isSynced = CloudSaveManager.IsDeviceSynced || _forceMode;
			_button.interactable = !isSynced;
			// Listeners are cleared before being re-added, since Refresh runs many times and would
			// otherwise stack duplicate Click handlers.
			_longPress.onLongPress.RemoveAllListeners();
			_button.onClick.RemoveAllListeners();

			// Without a Play Games sign-in the button is disabled even when unsynced, and Click
			// checks the sign-in again as well.
			if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
				_button.interactable = false;

			if (!isSynced)
			{
				_button.onClick.AddListener(Click);
				_image.material = null;
			}
			else
				_image.material = _inactiveMaterial;
			_label.SetLocalizedText(isSynced ? "sync.isSynced" : "SyncDevice");
		}

		public void OnEnable()
		{
			Refresh();
		}

		public void Awake()
		{
			Refresh();
		}

		public void Click()
		{
			if (enabled && GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
				ShowSyncModal();
		}

		void ShowSyncModal()
		{
			if(!Manager<NetworkManager>.Instance.HasNetworkConnection)
			{
				var modalParams = new ModalWindowParams
				{
					Header = LocalizationManager.GetLocalizedText("attention_header"),
					Content = LocalizationManager.GetLocalizedText("SERVER_ERROR"),
					Position = TextAnchor.MiddleCenter,
					CloseEnable = false
				};
				_syncModal = ModalManager.PushWindow();
				_syncModal.Show(
					modalParams,
					new ButtonSetUp(
						LocalizationManager.GetLocalizedText("Ok")));
			}
			else
			{
				var modalParams = new ModalWindowParams
				{
					Content = LocalizationManager.GetLocalizedText("CloudSync_msg"),
					Header = LocalizationManager.GetLocalizedText("CloudSync_header"),
					Position = TextAnchor.MiddleCenter,
					CloseEnable = true
				};
				// The window is kept in _syncModal so the confirmation step can replace its
				// contents instead of pushing another window.
				_syncModal = ModalManager.PushWindow();
				_syncModal.Show(
					modalParams,
					new ButtonSetUp(
						LocalizationManager.GetLocalizedText("CloudSync_btn_local"),
						() => ShowConfirmationModal(true), ignoreWhenStack: false),
					new ButtonSetUp(
						LocalizationManager.GetLocalizedText("CloudSync_btn_cloud"),
						() => ShowConfirmationModal(false), ignoreWhenStack: false));
			} 
		}

		void ShowConfirmationModal(bool isLocal)
		{
			var modalParams = new ModalWindowParams
			{
				Position = TextAnchor.MiddleCenter,
				Header = LocalizationManager.GetLocalizedText("CloudSync_warning_hdr"),
				Content = LocalizationManager.GetLocalizedText(!isLocal
					? "CloudSync_cloud_warning"
					: "CloudSync_local_warning"),
				CloseEnable = true
			};

			// Reuses the window pushed by ShowSyncModal, so this must run only after that call;
			// the Cancel button passes no action.
			_syncModal.Show(modalParams, 
				new ButtonSetUp(
					LocalizationManager.GetLocalizedText("Ok"),
					() => ShowWaitInfo(isLocal), ignoreWhenStack: false), 
				new ButtonSetUp(
					LocalizationManager.GetLocalizedText("Cancel")));
		}

		void ShowWaitInfo(bool isLocal)
		{
			_syncModal.ClosePanel();
			CloudSaveManager.SetSyncCompleted();
			// The flag lets HandleSyncComplete tell a load started here from any other
			// PersistentStorage load.
			_isSyncing = true;
			if (!isLocal)// Cloud
				PersistentStorage.Load(true);
			else// Local
			{
                CloudSaveManager.SyncThisDevice();
				PersistentStorage.Save();
				Refresh();
			}
		}

		void HandleSyncComplete()
		{
			// Loads not started by this button pass through, and the flag is cleared either way,
			// so one load completes at most one sync.
			if (_isSyncing)
			{
				CloudSaveManager.SyncThisDevice();
				PersistentStorage.Save();
				Refresh();
			}
			_isSyncing = false;
		}
	}
}
