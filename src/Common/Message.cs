/*
 * The UNET message that the game's server side sends to every client (NetworkLink): a key naming
 * what happened ("score", "jump", "gameOver"...) and its value.
 */
using UnityEngine.Networking;

namespace Zalvevex.Common
{
	public class Message : MessageBase
	{
		public const short CUSTOM_MESSAGE = 1000;

		public string key;
		public float value;

		public Message()
		{
		}

		public Message(string key, float value)
		{
			this.key = key;
			this.value = value;
		}
	}
}
