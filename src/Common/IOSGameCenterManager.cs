/*
 * Game Center's social service, for the iOS build. The Android build needs only the type, for
 * GameCenterManager's field.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class IOSGameCenterManager : MonoBehaviour
	{
	}
}
