/*
 * Button that hides itself when enabled and can show one of two graphics, one for recording and
 * one for not recording.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
	[RequireComponent(typeof(Button))]
	public class ReplayKitButton : MonoBehaviour
	{
		private Button _buttonComponent;

		[SerializeField]
		private GameObject _recordingTurnedOn, _recordingTurnedOff;

		private void OnEnable ()
		{
			gameObject.SetActive (false);
		}

		private void ButtonClicked()
		{
		}

		private void SetButtons(bool isRecording)
		{
			gameObject.SetActive (true);
			// Only one of the two graphics is active: the off graphic when not recording, the on
			// graphic when recording.
			_recordingTurnedOff.SetActive (!isRecording);
			_recordingTurnedOn.SetActive (isRecording);
		}
	}

}
