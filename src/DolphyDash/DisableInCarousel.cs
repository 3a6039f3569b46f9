/*
 * Empty marker: HorizontalSwiper deactivates every object carrying it inside its carousel copies.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class DisableInCarousel : MonoBehaviour
    {

    }
}
