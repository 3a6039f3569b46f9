/*
 * The wheel panel's extras: the free-spin icons follow the spins the player has, and after a spin
 * the double button offers the won reward once more for a rewarded video. The video bridge calls
 * VideoCallBack on this object; then the won reward on the wheel is doubled, which grants it again.
 * The doubled label shows the segment's own reward again when the next spin starts.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zalvevex.Common;
using Zalvevex.DolphyDash;

namespace Zalvevex.Scenes
{
	public class ProgressionWheelDouble : MonoBehaviour
	{
		[SerializeField]
		private WheelOfFortuneRewards _rewards;

		[SerializeField]
		private FreeSpinsCountPanel _freeSpins;

		[SerializeField]
		private Button _doubleButton;

		private Reward _won;
		private bool _doubling;
		private TextMeshProUGUI _doubledLabel;

		private void Awake()
		{
			_doubleButton.onClick.AddListener(WatchVideo);
			WheelOfFortune.SpinStarted.Add(SpinStarted);
			WheelOfFortune.SpinEnded.Add(() => _doubleButton.gameObject.SetActive(true));
			WheelOfFortune.RewardGained.Add(RewardGained);
			WheelOfFortuneManager.SpinCountChanged.Add(_freeSpins.SetupIcons);
			_doubleButton.gameObject.SetActive(false);
		}

		private void Start()
		{
			_freeSpins.SetupIcons(Manager<WheelOfFortuneManager>.Instance.SpinCount);
		}

		private void SpinStarted()
		{
			_doubleButton.gameObject.SetActive(false);
			if (_doubledLabel != null)
			{
				_doubledLabel.SetText(Manager<RewardManager>.Instance.GetRewardText(_won));
				_doubledLabel = null;
			}
		}

		private void RewardGained(Reward reward)
		{
			if (!_doubling)
			{
				_won = reward;
			}
			_doubling = false;
		}

		private void WatchVideo()
		{
			_doubleButton.gameObject.SetActive(false);
			new AndroidJavaClass("edu.Ka").CallStatic("showKds", "video", 5, name + ",VideoCallBack,adID");
		}

		public void VideoCallBack(string adId)
		{
			if (adId.Contains("adfail"))
			{
				new AndroidJavaClass("edu.Ka").CallStatic("toast", "暂未开启广告");
				return;
			}

			var segments = Manager<GameConfigManager>.Instance.WheelOfFortuneConfig.segments;
			int index = Array.FindIndex(segments, s => s.reward.type == _won.type && s.reward.value == _won.value);
			_doubling = true;
			var segment = _rewards.transform.GetChild(index);
			_doubledLabel = segment.GetComponentInChildren<TextMeshProUGUI>();
			segment.GetComponent<WheelOfFortuneReward>().DoubleReward(_won);
		}
	}
}
