/*
 * Shows a level number and a row of pooled star objects, one per quest needed for the next level,
 * with the stars for completed quests lit. SetLevel builds the stars. AddStarTween then returns a
 * DOTween sequence that lights the next star. When that star is the last one, the sequence also
 * scales and shakes the level text, and partway through it LevelUpAnimation raises the level and
 * rebuilds the stars. AddStarTween returns an empty sequence until SetLevel has set a positive
 * quest requirement.
 */
using System.Collections.Generic;
using Zalvevex.Common;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;


namespace Zalvevex.DolphyDash
{
    public class LevelPanel : MonoBehaviour
    {
        [SerializeField]
        protected TextMeshProUGUI LevelValue;
        [SerializeField]
        protected Transform StarsContainer;
        [SerializeField]
        private QuestStar _questStarPrefab;
        [SerializeField]
        private ParticleSystem _levelUpParticle;
        [SerializeField]
        private AudioSource _sound;
        [SerializeField]
        AudioSource _starSound;

        /// <summary>
        /// A value of -1 means SetSlider has not run yet. AddStarTween checks this through
        /// _currQuestsRequired.
        /// </summary>
        int _currQuests = -1;
        int _currQuestsRequired = -1;

		int currLevel;

        List<GameObject> _stars;

        void Awake()
        {
            // Removes any star already under the container, so that it holds only the stars
            // SetSlider creates.
            QuestStar template = StarsContainer.GetComponentInChildren<QuestStar>();
            if (template != null)
                Destroy(template.gameObject);
        }

        public void SetLevel(LevelData aLevelData)
        {
            SetSlider(aLevelData.QuestsDone, aLevelData.QuestsNeeded);

            currLevel = aLevelData.Level;
            LevelValue.text = aLevelData.Level.ToString();
        }

        public Sequence AddStarTween(out bool bLevelChanged)
        {
            bLevelChanged = false;

            Sequence seq = DOTween.Sequence();

            // The counters change when the tween is built, not when it plays, so successive calls
            // queue successive stars.
            if (_currQuestsRequired > 0) 
            {
                // Example: with 2 of 3 quests done, 2 + 1 == 3, so the third star lights and this
                // call reports a level change.
                if (_currQuests + 1 == _currQuestsRequired)
                {
                    // level change
                    seq.Append(_stars[_currQuests].GetComponent<QuestStar>().SetAsActiveTween(_starSound));
                    seq.Append(LevelValue.DOScale(2.5f, 1.5f).SetEase(Ease.InExpo));
					// Insert places the shake at an absolute 0.5 s into the sequence, so it
					// overlaps the earlier tweens instead of following them.
					seq.Insert(0.50f, LevelValue.transform.DOShakePosition(1f, 3f, 20, 90, false, true).SetEase(Ease.OutBack));
                    seq.AppendCallback(LevelUpAnimation);
					seq.Append(LevelValue.DOScale(1f, 0.5f).SetEase(Ease.OutExpo));
					

                    bLevelChanged = true;
                    // The counter resets right away. The stars themselves are rebuilt only when
                    // playback reaches LevelUpAnimation.
                    _currQuests = 0;
                }
                else
                {
                    seq.Append(_stars[_currQuests].GetComponent<QuestStar>().SetAsActiveTween(_starSound));
                    ++_currQuests;    
                }
            }
            return seq;
        }

        void SetSlider(int currentQuests, int questsRequired)
        {
            ClearStars();

            for (int i = 0; i < questsRequired; ++i)
            {
				GameObject newStar = ObjectPoolManager.CreatePooled(_questStarPrefab.gameObject);
                _stars.Add(newStar);
                newStar.transform.SetParent(StarsContainer, false);

                // Stars whose index is below currentQuests start lit.
                newStar.GetComponent<QuestStar>().SetAsActive(i < currentQuests);
            }

            _currQuests = currentQuests;
            _currQuestsRequired = questsRequired;
        }

        /// <summary>
        /// Returns live stars to the pool, or creates the list on the first call.
        /// </summary>
        void ClearStars()
        {
            if (_stars != null)
            {
                foreach (var star in _stars)
                    if (star != null)
                        ObjectPoolManager.DestroyPooled(star);
                _stars.Clear();
            }
            else _stars = new List<GameObject>();
        }
        void LevelUpAnimation()
        {
            LevelValue.SetText("{0}", ++currLevel);
            // Each five levels adds one star. Level 9 needs 2 + 9/5 = 3 stars, and level 10 needs
            // 2 + 10/5 = 4.
            SetSlider(0, 2 + currLevel / 5);
            _currQuests = 0;

            _levelUpParticle.Play();
            _sound.Play();
        }
    }
}
