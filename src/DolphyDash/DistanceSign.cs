/*
 * Shows a given string on the TextMeshPro label assigned in the inspector.
 */
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
	public class DistanceSign : MonoBehaviour
	{
		[SerializeField] protected TextMeshPro _text;

		public void SetText(string aText)
		{
			_text.SetText(aText);
		}
	}
}
