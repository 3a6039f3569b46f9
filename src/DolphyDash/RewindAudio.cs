/*
 * Lets any code restart every audio source of a given type. The static Rewind broadcasts the type,
 * and each instance registered in Start resets its source to time zero if its type matches.
 * Instances unsubscribe when destroyed.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
    [RequireComponent(typeof(AudioSource))]
    /// <summary>
    /// Provides functionality for rewinding certain types of AudioSource playback.
    /// </summary>
    public class RewindAudio : MonoBehaviour
    {
        private static BetterEvent<AudioType> Rewinded = new BetterEvent<AudioType>(10);

        [SerializeField]
        protected AudioType _type;

        protected AudioSource _audioSource;

        private void Start()
        {
            _audioSource = GetComponent<AudioSource>();
            Rewinded.Add(RewindClip);
        }

        private void OnDestroy()
        {
            Rewinded.Remove(RewindClip);
        }

        private void RewindClip(AudioType aType)
        {
            if (_type == aType)
            {
                // Only the playback position changes; a stopped source stays stopped.
                _audioSource.time = 0;
            }
        }

        public static void Rewind(AudioType aType)
        {
            Rewinded.Invoke(aType);
        }

    }
}
