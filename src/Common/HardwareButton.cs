/*
 * Lets a key, Escape by default, act as a submit on this object, but only while the static
 * IsActive flag is set and the nearest parent Panel is PanelManager's current panel.
 */
using UnityEngine;
using Zalvevex.Common.GUI;

namespace Zalvevex.Common
{
	public class HardwareButton : MonoBehaviour
	{
		public static bool IsActive = true;
		[SerializeField]
		protected KeyCode _buttonKeycode = KeyCode.Escape;
		Panel _panel;
		
		void Start()
		{
			Debug.Log("====>HardwareButton.Start");
			_panel = GetComponentInParent<Panel>();
		}
		
		protected virtual void Update()
		{
			if(IsActive && Input.GetKeyDown(_buttonKeycode) && PanelManager.Current.CurrentPanel == _panel)
			{
				// A fresh pointer event is enough here: the key press reaches any ISubmitHandler
				// on this object, such as a Button.
				var pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
				UnityEngine.EventSystems.ExecuteEvents.Execute(gameObject, pointer, UnityEngine.EventSystems.ExecuteEvents.submitHandler);
			}
		}
	}
}
