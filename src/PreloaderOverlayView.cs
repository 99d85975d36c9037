/*
 * Preloader screen UI that shows the version, a loading message, and controls revealed once
 * preloading finishes. Start hides every control. Initialize stores the ToS and update flags and
 * routes button clicks into the view's events. ShowControls later reveals either the update button
 * or the play and Facebook buttons, depending on those flags. Hide fades the whole overlay out.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    [RequireComponent(typeof(CanvasGroup))]
    public class PreloaderOverlayView : View
    {
        /// <summary>
        /// Formats the version string, so "1.2.3" is shown as "v1.2.3".
        /// </summary>
        private const string VersionTemplate = "v{0}";
        
        /// <summary>
        /// Both events start with an empty handler, so they can be raised even when nothing has
        /// subscribed.
        /// </summary>
        public event Action PlayButtonClicked = () => { };
        public event Action UpdateButtonClicked = () => { };

        [SerializeField] 
        private Text _versionLabel;
        
        [SerializeField] 
        private Text _loadingLabel;

        [SerializeField] 
        private PreloaderHidingView _loadingLabelHidingView;

        [SerializeField] 
        private Button _playButton;

        [SerializeField] 
        private Button _updateButton;

        [SerializeField] 
        private Button _facebookButton;

        [SerializeField] 
        private TextMeshProUGUI _tosLabel;

        [SerializeField] 
        private TextMeshProUGUI _updateRequiredLabel;

        [SerializeField] 
        private PreloaderHidingView _playButtonHidingView;

        [SerializeField] 
        private PreloaderHidingView _updateButtonHidingView;

        [SerializeField] 
        private PreloaderHidingView _facebookButtonHidingView;
        
        private CanvasGroup _canvasGroup;
        /// <summary>
        /// Both flags are set in Initialize and read only in ShowControlsRoutine, so Initialize
        /// must run before ShowControls.
        /// </summary>
        private bool _tosAccepted;
        private bool _updateRequired;
        
        private void Awake()
        {
            _canvasGroup = GetComponent<CanvasGroup>();
        }

        private void Start()
        {
            _playButtonHidingView.HideImmediate();
            _updateButtonHidingView.HideImmediate();
            _facebookButtonHidingView.HideImmediate();
            _tosLabel.gameObject.SetActive(false);
            _updateRequiredLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each call adds another click listener to each button.
        /// </summary>
        public void Initialize(string version,
            bool tosAccepted, bool updateRequired)
        {
            _versionLabel.text = string.Format(VersionTemplate, version);
            _tosAccepted = tosAccepted;
            _updateRequired = updateRequired;
            _playButton.onClick.AddListener(() => PlayButtonClicked());
            _updateButton.onClick.AddListener(() => UpdateButtonClicked());
        }

        public void UpdateLoadingLabel(string message)
        {
            _loadingLabel.text = message;
        }

        private IEnumerator ShowControlsRoutine()
        {
            // The loading label starts its 1 s hide. The controls begin appearing at 0.5 s while
            // the label is still shrinking.
            _loadingLabelHidingView.Hide();

            yield return new WaitForSeconds(0.5f);

            // When an update is required, only the update button and its label appear. The play
            // and Facebook buttons stay hidden.
            if (_updateRequired)
            {
                _updateButtonHidingView.Show();
                _updateRequiredLabel.gameObject.SetActive(true);
            }
            else
            {
                _playButtonHidingView.Show();
                yield return new WaitForSeconds(0.2f);
                _facebookButtonHidingView.Show();
                // The ToS notice appears only if the player has not yet accepted it.
                _tosLabel.gameObject.SetActive(!_tosAccepted);
            }
        }

        public void ShowControls()
        {
            StartCoroutine(ShowControlsRoutine());
        }

        public void Hide()
        {
            // Fades the whole overlay to transparent over 0.5 s. The GameObject is not
            // deactivated.
            _canvasGroup.DOFade(0f, 0.5f);
        }

    }
}
