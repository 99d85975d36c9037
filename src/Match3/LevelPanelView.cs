/*
 * Shows a level number as text in a UI label.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Match3
{
    public class LevelPanelView : View
    {
        [SerializeField]
        private Text _levelLabel;

        public void Initialize(int level)
        {
            _levelLabel.text = level.ToString();
        }
    }
}
