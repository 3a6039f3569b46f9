/*
 * The component that AdController names to schedule ad caching (its cachingScheduler field).
 * Caching is not scheduled anywhere in the game, so it holds nothing.
 */
using UnityEngine;

namespace Zalvevex.Common
{
	public class Scheduler : MonoBehaviour
	{
	}
}
