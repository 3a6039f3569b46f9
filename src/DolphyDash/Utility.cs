/*
 * Static helpers that build an object's rectangle in world position and round integers to their
 * leading digits.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class Utility : MonoBehaviour
	{
		public static Rect GetPositionRect(GameObject aObject)
		{
			var localPosition = Zalvevex.Common.Manager<DelfinekComponentCache>.Instance.TransformCache.Get(aObject).localPosition;
			return GetPositionRect(Zalvevex.Common.Manager<DelfinekComponentCache>.Instance.RectTransformCache.Get(aObject).rect, localPosition.x, localPosition.y);
		}
		
		public static Rect GetPositionRect(Rect aBaseRect, float aTransformX, float aTransformY)
		{
			aBaseRect.x += aTransformX;
			aBaseRect.y += aTransformY;
			return aBaseRect;
		}
		
		/// <summary>
		/// Keeps the leading digits and zeros the rest. For example, 12345 has 5 digits, so the
		/// divisor is 1000 and the result is 12000. Values of 0 or less, or with no more digits
		/// than requested, are returned unchanged.
		/// </summary>
		public static int Round(int value, int digits = 2)
		{
			int intDigitsCount = 0;
			for (int i = 1; i <= value; i *= 10)
				intDigitsCount++;

			int divisor = (int) Mathf.Pow(10, Mathf.Max(intDigitsCount - digits, 0));
			return value / divisor * divisor;
		}
	}
}
