/*
 * Finds the planar reflection and water base on the tile's parent, or on the tile itself without
 * one, and notifies both whenever a camera is about to render the tile.
 */
using UnityEngine;
using Zalvevex.Common;

namespace UnityStandardAssets.Water
{
	[ExecuteInEditMode]
	public class WaterTile : Base
	{
		public PlanarReflection reflection;
		public WaterBase waterBase;
		
		protected override void Start ()
		{
			base.Start ();
			AcquireComponents ();
		}
		
		void AcquireComponents ()
		{
			// Only fills fields left empty, so Inspector-set references win.
			if (!reflection)
			{
				if (transformCached.parent)
				{
					reflection = transformCached.parent.GetComponent<PlanarReflection>();
				}
				else
				{
					reflection = transformCached.GetComponent<PlanarReflection>();
				}
			}
			
			if (!waterBase)
			{
				if (transformCached.parent)
				{
					waterBase = transformCached.parent.GetComponent< WaterBase >();
				}
				else
				{
					waterBase = transformCached.GetComponent< WaterBase >();
				}
			}
		}
		
		public void OnWillRenderObject ()
		{
			// Either component may be missing; each is notified only if found.
			if (reflection)
			{
				reflection.WaterTileBeingRendered (transformCached, Camera.current);
			}
			if (waterBase)
			{
				waterBase.WaterTileBeingRendered (transformCached, Camera.current);
			}
		}
	}
}
