/*
 * Declares an empty component in the global namespace with no behaviour.
 */
using UnityEngine;
using UnityEngine.Video;
using Zalvevex.Common;

public class VideoPlayer : MonoBehaviour
{
}
