/*
 * Shows the remaining free spins as a row of icons. Awake creates one icon for each slot of the
 * manager's free-spin stack, and SetupIcons turns on only the last count of them.
 */
using Zalvevex.Common;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class FreeSpinsCountPanel : MonoBehaviour
    {
        [SerializeField] protected GameObject _spinIconPrefab;

        private GameObject[] _spinIcons;

        private void Awake()
        {
            _spinIcons = new GameObject[WheelOfFortuneManager.Instance.freeSpinStackSize];
            for (int i = 0; i < WheelOfFortuneManager.Instance.freeSpinStackSize; i++)
            {
                _spinIcons[i] = Instantiate(_spinIconPrefab, transform);
            }
        }

        public void SetupIcons(int count)
        {
            for (int i = 0; i < WheelOfFortuneManager.Instance.freeSpinStackSize; i++)
            {
                // With a stack size of 5 and a count of 2, only indices 3 and 4 are active, so
                // icons fill from the end. A count at or above the stack size turns all of them
                // on, and zero or less hides them all.
                _spinIcons[i].SetActive(i >= WheelOfFortuneManager.Instance.freeSpinStackSize - count);
            }
        }
    }
}
