/*
 * Each frame, passes a light's forward direction to the water material as its world light
 * direction, also in edit mode.
 */
using UnityEngine;
using DG.Tweening;

namespace UnityStandardAssets.Water
{
	[RequireComponent (typeof(WaterBase))]
	[ExecuteInEditMode]
	public class SpecularLighting : MonoBehaviour
	{
		public Transform specularLight;
		
		private WaterBase m_WaterBase;

		public void Start ()
		{
			m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
		}

		public void Update ()
		{
			// Re-fetches the WaterBase when the cached reference is missing or destroyed.
			if (!m_WaterBase)
			{
				m_WaterBase = (WaterBase)gameObject.GetComponent(typeof(WaterBase));
			}
			if (specularLight && m_WaterBase.sharedMaterial) {
				m_WaterBase.sharedMaterial.SetVector ("_WorldLightDir", specularLight.transform.forward);
			}
		}
	}
}
