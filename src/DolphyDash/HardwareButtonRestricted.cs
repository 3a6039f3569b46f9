/*
 * A HardwareButton whose per-frame handling runs only while GameMaster is in the state chosen in
 * _workInState.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zalvevex.Common;
using UnityEngine.UI;

namespace Zalvevex.DolphyDash
{
    public class HardwareButtonRestricted : HardwareButton
    {
        public eGameState _workInState;

        protected override void Update()
        {
            if (Manager<GameMaster>.Instance.gameState == _workInState)
                base.Update();
        }
    }

}
