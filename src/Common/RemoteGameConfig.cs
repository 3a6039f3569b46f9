/*
 * Game-specific settings that a remote config may replace; GetInstanceToSerialize gives the
 * instance whose values are sent or overwritten.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	[System.Serializable, CreateAssetMenu]
	public class RemoteGameConfig : ScriptableObject
	{
		public RemoteGameConfig GetInstanceToSerialize()
		{
			return this;
		}
	}
}
