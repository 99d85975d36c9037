/*
 * Shows a pet's name over the pet for a while. It fades in over 0.8 s, holds for _timeShowName
 * seconds, then fades out over 0.8 s. While shown it follows the pet each LateUpdate, so
 * Initialize must supply the pet first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ObroMex.Meta
{
    public class DogNameView : View
    {
        [SerializeField]
        private CanvasGroup _canvasGroup;

        [SerializeField]
        private Text _petNameLabel;

        [SerializeField]
        private float _timeShowName = 4;

        private PetView _petView;

        private bool _isShow;

        public void Initialize(PetView petView, string petName)
        {
            _petView = petView;

            UpdatePetNameValue(petName);
        }

        private void LateUpdate()
        {
            if (!_isShow)
            {
                return;
            }

            transform.position = _petView.transform.position;
        }

        public void ShowName()
        {
            // Calls during fade-in, hold or fade-out are ignored, because _isShow clears only when
            // the fade-out completes.
            if(_isShow)
            {
                return;
            }

            _isShow = true;

            _petNameLabel.gameObject.SetActive(true);

            // Starting from alpha 0 makes each showing fade in from invisible.
            _canvasGroup.alpha = 0;

            var sequence = DOTween.Sequence();

            sequence.Append(_canvasGroup.DOFade(1, 0.8f));

            sequence.AppendInterval(_timeShowName);

            sequence.OnComplete(HideName);
        }

        private void HideName()
        {
            _canvasGroup.DOFade(0, 0.8f).OnComplete(() => 
            {
                _petNameLabel.gameObject.SetActive(false);

                _isShow = false;
            });
        }

        public void UpdatePetName(string petName)
        {
            UpdatePetNameValue(petName);
        }

        private void UpdatePetNameValue(string petName)
        {
            _petNameLabel.text = petName;
        }
    }
}
