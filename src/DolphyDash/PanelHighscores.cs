/*
 * Shows or hides the high-score panel and forwards two value lists, each with an index into it, to
 * separate HighscoreList widgets. The two setters differ only in the target widget and the flag
 * they pass.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Zalvevex.DolphyDash
{
    public class PanelHighscores : MonoBehaviour
    {
        [SerializeField] protected HighscoreList _scoreHighscores;
        [SerializeField] protected HighscoreList _jumpHighscores;

        public void SetActive(bool aNewActive)
        {
            this.gameObject.SetActive(aNewActive);
        }

        public void SetScoreHighscores(List<float> highscores, int index)
        {
            _scoreHighscores.SetHighscores(highscores, index, false);
        }

        public void SetJumpHighscores(List<float> highscores, int index)
        {
            _jumpHighscores.SetHighscores(highscores, index, true);
        }
    }
}
