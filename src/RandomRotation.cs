/*
 * Gives the object a random local rotation on every enable, each Euler angle drawn between its own
 * min and max.
 */
using UnityEngine;

using Zalvevex.Common;

public class RandomRotation : Base 
{
	[SerializeField]
	protected float minX, maxX, minY, maxY, minZ, maxZ;

	private void OnEnable()
	{
		transformCached.localRotation = Quaternion.Euler(Random.Range(minX, maxX), Random.Range(minY, maxY), Random.Range(minZ, maxZ));
	}
}
