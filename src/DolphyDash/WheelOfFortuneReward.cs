/*
 * Shows one wheel slot's reward icon and text, and can animate that reward being doubled.
 * SetReward fills the slot from RewardManager and chooses a text material by index. DoubleReward
 * plays a DOTween sequence in three steps: grow the text, swap in the doubled amount, then shrink
 * it back.
 */
using DG.Tweening;
using Zalvevex.Common;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	public class WheelOfFortuneReward : MonoBehaviour
	{
		[SerializeField]
		protected Image _rewardImage;
		[SerializeField]
		protected TextMeshProUGUI _rewardText;
		[SerializeField]
		protected MaterialWithGrayOut[] _textMaterials;
		[SerializeField]
		ParticleSystem _doubleParticle;
		public Transform RewardPosition { get; set; }

		Transform transformCached;
		public void Awake()
		{
			transformCached = transform;
			RewardPosition = _rewardImage.transform;

		}
		public void SetReward(Reward aReward, int material)
		{
			// Local scale is 3.3 divided by the current world x scale. For example, a lossy x of
			// 1.5 gives a local scale of 2.2.
			transform.localScale = Vector3.one * 3.3f / transform.lossyScale.x;
			_rewardImage.sprite = Manager<RewardManager>.Instance.GetRewardImage(aReward.type);
			// The material index must fall inside _textMaterials.
			_rewardText.GetComponent<GrayOutText>().SetMaterial(_textMaterials[material]);
			_rewardText.SetText(Manager<RewardManager>.Instance.GetRewardText(aReward));
		}

		public void DoubleReward(Reward baseReward)
		{
			var sequence = DOTween.Sequence();
			// The text grows to 2.5x over 0.5s. The callback fires at its peak, and a further 0.5s
			// brings it back to 1.
			sequence.Append(_rewardText.DOScale(2.5f, .5f).SetEase(Ease.InExpo));
			sequence.AppendCallback(() => 
			{
				_rewardText.SetText(Manager<RewardManager>.Instance.GetRewardText(baseReward.GetDoubled()));
				_doubleParticle.Play();
				// RewardGained receives the base reward, not the doubled value shown in the text.
				WheelOfFortune.RewardGained.Invoke(baseReward);
			});
			sequence.Append(_rewardText.DOScale(1, .5f).SetEase(Ease.OutExpo));

			sequence.Play();
		}
	}
}
