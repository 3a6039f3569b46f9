/*
 * The UI root. On its Start, when its scene is fully built and before the first frame's updates
 * use them, it calls Init once on every BaseInitializable under its root object (the UI scene's
 * tree), inactive ones included, so that their static instances (notification label, currency
 * animation) are ready.
 * isTablet tells a tablet from a phone by the screen's shape.
 */
using UnityEngine;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class UIManager : Manager<UIManager>
	{
		// Phones are 16:9 or longer; tablets are 4:3 to 16:10.
		private const float TabletMaxAspect = 1.7f;

		public static bool isTablet
		{
			get
			{
				float longSide = Mathf.Max(Screen.width, Screen.height);
				float shortSide = Mathf.Min(Screen.width, Screen.height);
				return longSide / shortSide < TabletMaxAspect;
			}
		}

		private void Start()
		{
			foreach (var initializable in transform.root.GetComponentsInChildren<BaseInitializable>(true))
			{
				initializable.Init();
			}
		}
	}
}
