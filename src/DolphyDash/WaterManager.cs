/*
 * Animates two ocean materials with one shared wave setup. On Awake, it reads the wave speed,
 * strength and length vectors from the main ocean material into static properties and copies them
 * to the second material, so both move the same way. Each frame, both materials get the same time
 * value.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	class WaterManager : Manager<WaterManager>
	{
		public static Vector4 wavesSpeed { get; protected set; }
		public static Vector4 wavesStrength { get; protected set; }
		public static Vector4 wavesLength { get; protected set; }
		
		[SerializeField]
		protected Material _oceanMaterial;
		
		[SerializeField]
		protected Material _oceanRantMaterial;

		/// <summary>
		/// Time.time is scaled time, so this value follows Time.timeScale; after 40 seconds of play
		/// it returns 2.
		/// </summary>
		public static float WaterTime => Time.time / 20f;
		
		protected override void Awake()
		{
			base.Awake();

			// Without the main material, the static wave vectors keep their default zero value and
			// the second material is not touched.
			if (_oceanMaterial != null)
			{
				wavesSpeed = _oceanMaterial.GetVector("_wavesSpeed");
				wavesStrength = _oceanMaterial.GetVector("_wavesStrength");
				wavesLength = _oceanMaterial.GetVector("_wavesLength");
				
				if(_oceanRantMaterial != null)
				{
					_oceanRantMaterial.SetVector("_wavesSpeed", wavesSpeed);
					_oceanRantMaterial.SetVector("_wavesStrength", wavesStrength);
					_oceanRantMaterial.SetVector("_wavesLength", wavesLength);
				}
			}
		}

		public void Update()
		{
			float waterTime = WaterTime;
			
			if ( _oceanMaterial != null )
			{
				_oceanMaterial.SetFloat("_UTime", waterTime);
			}
			
			if( _oceanRantMaterial != null )
			{
				_oceanRantMaterial.SetFloat("_UTime", waterTime);
			}
		}
	}
}
