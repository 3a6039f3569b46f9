/*
 * Each time it is enabled, shows the shared swiper RenderTexture in the RawImage on this object.
 */
using System;
using UnityEngine;
using Object = System.Object;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    [RequireComponent(typeof(RawImage))]
    public class CarouselRenderTexture : MonoBehaviour
    {
        protected void OnEnable()
        {
            GetComponent<RawImage>().texture = HorizontalSwiper.SwiperRenderTexture;
        }
    }
}
