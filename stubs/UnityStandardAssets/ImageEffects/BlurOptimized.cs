// Stand-in for Unity Standard Assets' BlurOptimized image effect: OnRenderImage "blurs" source into
// destination; textures hold no pixels here, so that means making sure the destination exists.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour
    {
        public void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (destination != null && !destination.IsCreated())
                destination.Create();
        }
    }
}
