/*
 * A window marked Fixed whose single continue button just closes it; nothing is reported outward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

namespace ObroMex.Match3
{
    public class EndLevelsWindowOptions : WindowOptions
    {
        public EndLevelsWindowOptions()
        {
            Fixed = true;
        }
    }

    public class EndLevelsWindow : Window
    {
        [SerializeField] private Button _continueButton;

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            _continueButton.onClick.AddListener(Close);
        }
    }
}
