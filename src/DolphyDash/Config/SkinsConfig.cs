/*
 * Game config section for the skins: each skin's prices and perks, and the score bonus in percent
 * that every owned skin beyond the first adds. InitResources loads each skin's model.
 */
using System;
using UnityEngine;

namespace Zalvevex.DolphyDash.Config
{
	[Serializable, CreateAssetMenu]
	public class SkinsConfig : ScriptableObject
	{
		public SkinData[] skins = new SkinData[0];

		[SerializeField]
		private int scoreMultiplierPercentForSkin = 10;

		public int ScoreMultiplierPercentForSkin { get { return scoreMultiplierPercentForSkin; } }

		public void InitResources()
		{
			// SkinData is a struct: each entry is set up in place.
			for (int i = 0; i < skins.Length; i++)
			{
				skins[i].InitResources();
			}
		}
	}
}
