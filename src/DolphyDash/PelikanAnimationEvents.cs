/*
 * Exposes two parameterless public methods that play the wing sound and the growl sound, a shape
 * that Unity animation events can call.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class PelikanAnimationEvents : MonoBehaviour
    {
        [SerializeField]
        protected SoundPlayer _wingSound;

        [SerializeField]
        protected AudioSource _growlSound;

        public void GrowlSound()
        {
            _growlSound.Play();
        }

        public void WingSound()
        {
            _wingSound.Play(true, true);
        }
    }
}
