/*
 * Displays one quest star. The star starts hidden and can be shown at once, or through a DOTween
 * sequence that waits 0.2 seconds, then plays a particle burst and a sound and shows the star.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Zalvevex.DolphyDash
{
	public class QuestStar : MonoBehaviour
	{
		[SerializeField]
		private GameObject _starActive;

		[SerializeField]
		private ParticleSystem _particle;

		private Image _image;

		public const float TweenDuration = 0.3f;

		private void Awake ()
		{
			SetAsActive (false);
			_image = _starActive.GetComponent<Image> ();
		}

		public void SetAsActive (bool val)
		{
			_starActive.SetActive (val);
		}

		/// <summary>
		/// Restores full alpha, fetching the Image if it is not cached yet, in case this runs
		/// before Awake.
		/// </summary>
		private void ResetImage()
		{
			if (_image == null) {
				_image = _starActive.GetComponent<Image> ();
			}
			var color = _image.color;
			color.a = 1;
			_image.color = color;
		}

		/// <summary>
		/// Callers get the sequence back so they can chain or play it; nothing becomes visible
		/// until its callback fires at 0.2 seconds.
		/// </summary>
		public Sequence SetAsActiveTween (AudioSource sfx)
		{
			ResetImage ();
			Sequence seq = DOTween.Sequence ();
			seq.InsertCallback (0.2f,  () => { 
				_particle.Play ();
				sfx.Play ();
				_starActive.SetActive (true);
			});
			return seq;
		}
	}

}
