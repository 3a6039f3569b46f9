/*
 * Serializable per-skin entry with prices, effects and a premium flag. Model stays null until
 * InitResources loads it from Resources under the enum name of Name.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	[System.Serializable]
	public struct SkinData
	{
		[Tooltip("Model name must be the same as Enum Name")]
		public Skin Name;

		public int PriceHard;
		public int LevelForSoftBuy;
		public int PriceSoft;

		public Booster[] Effects;
		public bool IsPremium;

		public GameObject Model { get; private set; }

		public void InitResources()
		{
			Model = Resources.Load<GameObject>("Bodies/Models/" + System.Enum.GetName(typeof(Skin), Name));
		}
	}
}
