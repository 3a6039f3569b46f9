/*
 * Shows and replays both the jump and dash mini tutorials every time a game starts. It subscribes
 * to game start in Start.
 */
using UnityEngine;

using Zalvevex.DolphyDash;

namespace Zalvevex
{
    public class GameplayShortTutorial : MonoBehaviour 
    {
        
		[SerializeField]
		protected JumpMiniTutorial _jumpTutorial;

		[SerializeField]
		protected DashMiniTutorial _dashTutorial;

		protected void Start () 
        {
			GameMaster.GameStarted.Add(OnGameStarted);
		}

		private void OnGameStarted()
		{
			// Each object is activated before its sequence restarts, so the animation is visible
			// from its first frame.
			_jumpTutorial.gameObject.SetActive (true);
			_jumpTutorial.PlayTween ();
			_dashTutorial.gameObject.SetActive (true);
			_dashTutorial.PlayTween ();
		}
    }
}
