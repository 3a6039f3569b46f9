/*
 * The player's user on the game server and the local best score. Initialize reads the best score
 * and the device id (made once and stored), then logs the device in; the server registers an
 * unknown device. UserUpdated fires when the user arrives, UsernameChanged when the server has
 * taken a new name. IsHighscore(score) records a score above the best one as the new best score,
 * stores it and sends it to the server; it answers true while that new best score has not been
 * celebrated (IsNewHighscore, which the game-over screen clears).
 */
using System;
using Zalvevex.Common.Http;
using Zalvevex.Common.HttpClient;

namespace Zalvevex.Common
{
	public class UserManager : Manager<UserManager>
	{
		private const string HIGHSCORE_KEY = "tbs.user.highscore";
		private const string DEVICE_ID_KEY = "tbs.user.deviceId";

		public BetterEvent UserUpdated = new BetterEvent(10);
		public BetterEvent UsernameChanged = new BetterEvent(10);

		public User LoggedUser { get; private set; }

		public bool IsLoggedIn
		{
			get { return LoggedUser != null; }
		}

		public string Username
		{
			get { return LoggedUser != null ? LoggedUser.Name : null; }
		}

		public int Highscore { get; private set; }

		public bool IsNewHighscore { get; set; }

		public string DeviceId { get; private set; }

		protected override void Initialize()
		{
			base.Initialize();
			Load();
			PersistentStorage.Loaded.Add(HandleStorageLoaded);
			NetworkManager.OnConnectionStatusChanged.Add(HandleConnectionChanged);
			Login();
		}

		private void Load()
		{
			Highscore = PersistentStorage.GetInt(HIGHSCORE_KEY);
			DeviceId = PersistentStorage.GetString(DEVICE_ID_KEY);
			if (string.IsNullOrEmpty(DeviceId))
			{
				DeviceId = Guid.NewGuid().ToString("N");
				PersistentStorage.SetString(DEVICE_ID_KEY, DeviceId);
				PersistentStorage.Save();
			}
		}

		private void HandleStorageLoaded()
		{
			// A cloud load may bring another device id and best score: log in again with them.
			Load();
			Login();
		}

		private void HandleConnectionChanged(bool connected)
		{
			if (connected && !IsLoggedIn)
				Login();
		}

		private void Login()
		{
			RequestRunner.Instance.Send<User>("login?device=" + Uri.EscapeDataString(DeviceId), LoginFinished);
		}

		private void LoginFinished(string error, User user)
		{
			if (!string.IsNullOrEmpty(error) || user == null)
				return;

			LoggedUser = user;
			// The server keeps the best score it was sent; a better local one is sent again.
			if (Highscore > user.Highscore)
				PostScore(Highscore);
			UserUpdated.Invoke();
		}

		public bool IsHighscore(int score)
		{
			if (score > Highscore)
			{
				Highscore = score;
				IsNewHighscore = true;
				PersistentStorage.SetInt(HIGHSCORE_KEY, score);
				PersistentStorage.Save();
				PostScore(score);
			}
			return IsNewHighscore && score == Highscore;
		}

		private void PostScore(int score)
		{
			RequestRunner.Instance.Send<OperationResultResponse>(
				"score?device=" + Uri.EscapeDataString(DeviceId) + "&score=" + score,
				(error, result) =>
				{
					if (string.IsNullOrEmpty(error) && LoggedUser != null && score > LoggedUser.Highscore)
						LoggedUser.Highscore = score;
				});
		}

		public void SetUsername(string name, Action<string, OperationResultResponse> callback)
		{
			RequestRunner.Instance.Send<OperationResultResponse>(
				"setname?device=" + Uri.EscapeDataString(DeviceId) + "&name=" + Uri.EscapeDataString(name),
				(error, result) =>
				{
					if (string.IsNullOrEmpty(error) && result.OperationResult)
					{
						if (LoggedUser == null)
							LoggedUser = new User { Highscore = Highscore };
						LoggedUser.Name = name;
						UsernameChanged.Invoke();
					}
					callback(error, result);
				});
		}
	}
}
