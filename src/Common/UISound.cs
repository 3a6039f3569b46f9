/*
 * The player of the UI's click sounds: one SoundPlayer on its own object that outlives scene
 * changes, made the first time it is asked for.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public static class UISound
	{
		private static SoundPlayer _player;

		public static SoundPlayer Player
		{
			get
			{
				if (_player == null)
				{
					var holder = new GameObject("UISound");
					Object.DontDestroyOnLoad(holder);
					_player = holder.AddComponent<SoundPlayer>();
				}
				return _player;
			}
		}
	}
}
