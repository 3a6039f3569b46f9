// Stand-in for UnityEngine.UI's ScrollRect: the game only looks the component up, so it holds nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
    }
}
