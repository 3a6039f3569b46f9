/*
 * Animates a projector material's "_ShadowTex": Start begins cycling it through _frames at _fps,
 * Update scrolls its offset by _velocity, and MoveCaustics adds horizontal scroll for distance
 * travelled, with both scrolls sharing _offset.
 */
using UnityEngine;
using Zalvevex;
using Zalvevex.Common;

namespace Zalvevex.DolphyDash
{
	public class ProjectorMaterial : Manager<ProjectorMaterial>
	{
		#region Fields
		[SerializeField] protected float _fps = 30f;

		[SerializeField]
		protected Vector2 _velocity;

		[SerializeField]
		protected Texture2D[] _frames = default;

		[SerializeField]
		protected Material _material;

		private int _frameIndex;
		private Vector2 _offset;
		private float _velocityMultiplier;

		#endregion

		#region Register Methods
		private void Start()
		{
			// Offset per unit of distance: with a texture scale x of 4, moving 1 unit shifts the
			// offset by 0.5.
			_velocityMultiplier = 2f / _material.GetTextureScale ("_ShadowTex").x;
			_offset = Vector2.zero;
			// A _fps of zero or less never calls NextFrame, so the material keeps its assigned
			// texture.
			if (_fps > 0f)
			{
				InvokeRepeating("NextFrame", 0f, 1f / _fps);
			}
		}
		private void NextFrame()
		{
			_material.SetTexture ("_ShadowTex", _frames [_frameIndex]);
			_frameIndex = (_frameIndex + 1) % _frames.Length;
		}
		private void Update()
		{
			_offset += _velocity * Time.deltaTime;
			if (_offset.x >= 1f){
				_offset.x -= 1f;
			}
			if (_offset.y >= 1f) {
				_offset.y -= 1f;
			}

			_material.SetTextureOffset ("_ShadowTex", _offset);
		}
		#endregion

		#region 
		public void MoveCaustics(float distance)
		{
			_offset += distance * _velocityMultiplier * Vector2.right;
			if (_offset.x >= 1f){
				_offset.x -= 1f;
			}

			_material.SetTextureOffset ("_ShadowTex", _offset);
		}
		#endregion

	}
}
