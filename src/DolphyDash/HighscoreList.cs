/*
 * Fills the three top rows from a score list, highlights the player's row if it is among them, and
 * shows the player's own score in a separate counting-up row.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class HighscoreList : MonoBehaviour
    {
        [SerializeField]
        protected Highscore _highscore1;

        [SerializeField]
        protected Highscore _highscore2;

        [SerializeField]
        protected Highscore _highscore3;

        [SerializeField]
        protected Highscore _playerScore;

        public void SetHighscores(List<float> highscores, int index, bool decimals)
        {
            // Rows are numbered 1 to 3, and GetHighscore maps any other number to the third row.
            for (int i = 1; i <= 3; ++i)
                GetHighscore(i).Clear();

            for (int i = 0; i < 3; ++i)
            {
                if (i >= highscores.Count)
                {
                    break;
                }

                GetHighscore(i + 1).SetHighscore(i + 1, highscores[i], decimals, false);

                // Only the row at the player's index pulses.
                if (i == index)
                    GetHighscore(i + 1).Animate();
            }

            // index must be a valid position in highscores, even beyond the top three; for
            // example, index 4 shows rank 5 with the fifth score.
            _playerScore.SetHighscore(index + 1, highscores[index], decimals, true);
        }

        private Highscore GetHighscore(int i)
        {
            if (i == 1)
                return _highscore1;
            if (i == 2)
                return _highscore2;
            return _highscore3;
        }
    }
}
