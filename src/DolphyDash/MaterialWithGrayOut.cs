/*
 * A text material and its grayed-out variant, as a pair set in the inspector.
 */
using System;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[Serializable]
	public class MaterialWithGrayOut
	{
		public Material normal;
		public Material grayedOut;
	}
}
