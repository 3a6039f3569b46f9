/*
 * Shows the reached level number on a card and scales the card in from zero, playing sparks when
 * the tween completes. Close hides the card.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class LevelUpRewardLevel : MonoBehaviour
{
    [SerializeField]
    private Transform _container = null;
    [SerializeField]
    private TextMeshProUGUI _levelValue = null;
    [SerializeField]
    private ParticleSystem _sparks = null;

    private Tween _containerTween = null;

    void Awake()
    {
        // Kept paused and alive, so that ShowLevel can Restart it every time.
        _containerTween = _container.DOScale(0, 0.5f).From().SetEase(Ease.OutQuad).
        SetAutoKill(false).Pause().
        OnComplete(PlaySparks);
    }

    void PlaySparks()
    {
        _sparks.Play();
    }

    public void ShowLevel(int level)
    {
        _levelValue.text = level.ToString();

        gameObject.SetActive(true);

        _containerTween.Restart();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
