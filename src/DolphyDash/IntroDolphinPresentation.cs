/*
 * Shows the currently equipped skin model, spinning, through a camera that draws into a shared
 * 1024x1024 texture. Awake creates that texture once and points the camera at it. Setup replaces
 * any earlier model, hides its DisableInCarousel parts, parents it here and turns the camera on.
 * Pause turns the camera off and destroys the model.
 */
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class IntroDolphinPresentation : MonoBehaviour
	{
		/// <summary>
		/// Static, so it is shared by every instance: the first Awake creates it and every later
		/// camera of this type draws into the same texture.
		/// </summary>
		public static RenderTexture RenderTexture;

		public Camera AssosiatedCamera;
		GameObject dolphyObject;

		public IntroDolphinPresentation ()	
		{
		}

		public void Setup()
		{
			// Destroying the earlier model first stops repeated Setup calls from stacking several
			// models at the origin.
			if(dolphyObject != null) {
				Destroy(dolphyObject);
			}
			dolphyObject = Instantiate( Common.Manager<SkinManager>.Instance.CurrentlyEquippedSkin.Model, Vector3.zero, Quaternion.identity);
			{
				DisableInCarousel[] disabled = dolphyObject.GetComponentsInChildren<DisableInCarousel> ();
				foreach( DisableInCarousel disable in disabled)
				{
					disable.gameObject.SetActive(false);
				}
			}
			SettleObjectsInContainer ();
			AssosiatedCamera.enabled = true;
		}

		public void Pause()
		{
			
			AssosiatedCamera.enabled =false;
			if (dolphyObject != null) {
				Destroy (dolphyObject);
			}
		}

		void SettleObjectsInContainer ()
		{
			// Passing false keeps the spawn position (zero) and rotation (identity) as local
			// values under this object.
			dolphyObject.transform.SetParent (gameObject.transform, false);
			dolphyObject.AddComponent<RotateSkinOverTime>();
		}

		private void Awake()
		{
			if (RenderTexture == null) {
				var rt = new RenderTexture(1024, 1024, 24, RenderTextureFormat.ARGB32);
				rt.antiAliasing = 4;
				RenderTexture = rt; 
			}
			AssosiatedCamera.targetTexture = RenderTexture;
		}
	}
}
