/*
 * Shows a position among all players on a slider. Each time the leaderboards are downloaded, the
 * handle jumps to the end at PlayersCount and then eases toward PlayerPosition. Until that first
 * download the handle stays hidden, so no stale position is shown.
 */
using DG.Tweening;
using Zalvevex.Common;
using Zalvevex.Common.Http;
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    [RequireComponent(typeof(Slider))]
    public class HighscoresSlider : MonoBehaviour
    {
        private Slider _slider;

        void Awake()
        {
            _slider = GetComponent<Slider>();
            // The event is static, so removing the handler in OnDestroy stops it from calling a
            // destroyed slider.
            ServerHighscoreList.OnLeaderboardsDownloaded.Add(Load);

            
        }

        void OnDestroy()
        {
            ServerHighscoreList.OnLeaderboardsDownloaded.Remove(Load);
        }

        void OnEnable()
        {
            _slider.handleRect.gameObject.SetActive(false);
        }

        public void Load(GetLeaderboardsResult result)
        {
            
            _slider.minValue = 1;
            _slider.value = _slider.maxValue = result.PlayersCount;
            _slider.handleRect.gameObject.SetActive(true);

            // The duration grows with position. For example, position 50 of 200 gives 2 * 50 / 200
            // = 0.5 s. The 2f makes the whole expression float, so it is not cut down by integer
            // division.
            _slider.DOValue(result.PlayerPosition, 2f * result.PlayerPosition/result.PlayersCount).SetEase(Ease.InOutBack);
        }
    }
}
