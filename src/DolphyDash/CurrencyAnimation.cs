/*
 * Plays on-screen feedback when currency is awarded. For amounts above one it shows a label that
 * pops in and fades, plays burst particles and a sound, and on high quality sends a ring of icons
 * flying outward. For one unit or less it spawns a single half-transparent icon with a sound, but
 * only on high quality. Init must run before callers use the static Instance. Awake builds the
 * label sequences once, and each award replays them with Restart.
 */
using Opencoding.CommandHandlerSystem;
using UnityEngine;
using DG.Tweening;
using Zalvevex.Common;
using TMPro;

namespace Zalvevex.DolphyDash
{
    public class CurrencyAnimation : BaseInitializable
    {
        public static CurrencyAnimation Instance;

        [SerializeField] private GameObject _hardCurrencyPrefab;
        [SerializeField] private GameObject _softCurrencyPrefab;

        [SerializeField] private ParticleSystem _particles;

        [SerializeField] private TextMeshProUGUI _softCurrencyText;
        [SerializeField] private TextMeshProUGUI _hardCurrencyText;

        [SerializeField] private AudioSource _softCurrencySound;
        [SerializeField] private AudioSource _hardCurrencySound;

        private Sequence _softCurrencyTween;
        private Sequence _hardCurrencyTween;

        public override void Init()
        {
            gameObject.SetActive(true);
            Instance = this;
        }
		
        protected override void Awake()
        {
            // Registers the static [CommandHandler] methods of this type, such as AddHCAnimation.
            CommandHandlers.RegisterCommandHandlers(typeof(CurrencyAnimation));

            _softCurrencyTween = DOTween.Sequence();
            // The label scales up from 0 over 0.8s with OutCubic, and a fade to 0 starts at 0.5s,
            // so the whole sequence ends at 1.0s. SetAutoKill(false) keeps the sequence alive so
            // Restart can replay it, and Pause stops it from playing as soon as it is built.
            _softCurrencyTween.Append(_softCurrencyText.transform.DOScale(0, 0.8f).From().SetEase(Ease.OutCubic));
            _softCurrencyTween.Insert(0.5f, _softCurrencyText.DOFade(0, 0.5f));
            _softCurrencyTween.SetAutoKill(false).Pause();

            _hardCurrencyTween = DOTween.Sequence();
            _hardCurrencyTween.Append(_hardCurrencyText.transform.DOScale(0, 0.8f).From().SetEase(Ease.OutCubic));
            _hardCurrencyTween.Insert(0.5f, _hardCurrencyText.DOFade(0, 0.5f));
            _hardCurrencyTween.SetAutoKill(false).Pause();
        }
        
        public void CurrencyAdded(int amount, Vector2 position, AnalyticsManager.CurrencyType aType, int particleCount = 0, bool playSound = true)
        {
            GameObject aObject;
	        
            // Zero particles means the default of 5.
            if (amount > 1)
            {
                if (particleCount == 0)
                    particleCount = 5;
                
                // A random angle rotates the whole ring, so each burst points a different way.
                float randomAngle = Random.Range(0.0f, 2 * Mathf.PI);
    	        
                _particles.Play();
                _particles.transform.position = position;

                // Any type other than Soft uses the hard-currency label, sound and prefab.
                switch (aType)
                {
                    case AnalyticsManager.CurrencyType.Soft:
                        _softCurrencyText.transform.position = position;
                        _softCurrencyText.SetText(amount.ToString());
                        _softCurrencyTween.Restart();
                        if (playSound)
                            _softCurrencySound.Play();
                        break;
                    default:
                        _hardCurrencyText.transform.position = position;
                        _hardCurrencyText.SetText(amount.ToString());
                        _hardCurrencyTween.Restart();
                        if (playSound)
                            _hardCurrencySound.Play();
                        break;
                }

                if (QualityManager.HasLevel(QualityManager.QualityLevel.HIGH))
                {
                    for (int i = 0; i < particleCount; i++)
                    {
                        switch (aType)
                        {
                            case AnalyticsManager.CurrencyType.Soft:
                                aObject = ObjectPoolManager.CreatePooled(_softCurrencyPrefab, position, Quaternion.identity);
                                break;
                            default:
                                aObject = ObjectPoolManager.CreatePooled(_hardCurrencyPrefab, position, Quaternion.identity);
                                break;
                        }
		
                        // Parented under this object, with the scale reset after parenting so the
                        // icon keeps unit scale.
                        aObject.transform.SetParent(transform);
                        aObject.transform.localScale = Vector3.one;
                        // Icon i points at angle 2πi/n plus the random offset, with a speed of
                        // 400. With n = 5, icons are spaced 72° apart. Sin gives x and cos gives
                        // y, so angle 0 points up.
                        aObject.GetComponent<CurrencyAnimationParticle>().SetVelocity(new Vector2(Mathf.Sin(2 * i * Mathf.PI / particleCount + randomAngle), Mathf.Cos(2 * i * Mathf.PI / particleCount + randomAngle)) * 400);
                    }
                }
            }
            else
            {
                if (QualityManager.HasLevel(QualityManager.QualityLevel.HIGH))
                {
                    aObject = ObjectPoolManager.CreatePooled(aType == AnalyticsManager.CurrencyType.Soft ? _softCurrencyPrefab : _hardCurrencyPrefab, position, Quaternion.identity);
                    aObject.GetComponent<CurrencyAnimationParticle>().SetAlpha(0.5f);
                    aObject.transform.SetParent(transform);
                    aObject.transform.localScale = Vector3.one;
                    if (playSound)
                        (aType == AnalyticsManager.CurrencyType.Soft ? _softCurrencySound : _hardCurrencySound).Play();
                }
            }

        }

        /// <summary>
        /// Debug command that shows an award of 100 soft currency at the center of the screen.
        /// </summary>
        [CommandHandler]
        public static void AddHCAnimation()
        {
            Instance.CurrencyAdded(100, new Vector2(Screen.width / 2, Screen.height / 2),
                AnalyticsManager.CurrencyType.Soft, 0);
        }
    }
}
