/*
 * A social service that only logs, for builds without a platform service. The Android build needs
 * only the type, for GameCenterManager's field.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class LoggerGameCenterManager : MonoBehaviour
	{
	}
}
