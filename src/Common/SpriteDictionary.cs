/*
 * Sprites by id (icons, button faces). The art is not shipped: each id gets the placeholder sprite
 * that Resources gives for "Sprites/<id>", the same object every time it is asked for.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zalvevex.Common
{
	public static class SpriteDictionary
	{
		private static readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

		public static Sprite GetById(string id)
		{
			Sprite sprite;
			if (!_sprites.TryGetValue(id, out sprite))
			{
				sprite = Resources.Load<Sprite>("Sprites/" + id);
				_sprites[id] = sprite;
			}
			return sprite;
		}
	}
}
