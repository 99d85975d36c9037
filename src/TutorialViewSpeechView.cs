/*
 * Presents the narrator: a speech text, an optional confirm button, an optional image, and a Spine
 * character animation. UpdateView fills in the content, and Show and Hide start and reset the
 * character's animation. TutorialView drives these calls from its tween.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex
{
    public class TutorialViewSpeechView : View
    {
        private const string IdleAnimationName = "idle";
        private const string SpawnAnimationName = "spawn";

        [SerializeField] private Text _speechLabel;
        [SerializeField] private SkeletonGraphic _skeletonGraphic;
        [SerializeField] private Button _confirmButton;
        [SerializeField] private Text _confirmButtonLabel;
        [SerializeField] private Image _messageImage;

        public event Action ConfirmButtonClicked = () => { };

        public void Initialize()
        {
            // Initialize should run once, or each click raises the event several times.
            _confirmButton.onClick.AddListener(() => ConfirmButtonClicked());
        }

        public void UpdateView(string speech, string confirmText = "", Sprite sprite = null)
        {
            _speechLabel.text = speech;

            // A null or empty confirm text hides the button, so the step has no confirm action in
            // the speech box.
            if (string.IsNullOrEmpty(confirmText))
            {
                _confirmButton.gameObject.SetActive(false);
            }
            else
            {
                _confirmButton.gameObject.SetActive(true);
                _confirmButtonLabel.text = confirmText;
            }

            // A null sprite leaves the previous image in place instead of clearing it.
            if (sprite != null )
            {
                _messageImage.sprite = sprite;
            }
        }

        public void Show()
        {
            // Plays the spawn clip once on track 0, then queues idle to loop once spawn ends,
            // because the delay of 0 is measured from the end of the previous entry.
            _skeletonGraphic.AnimationState.SetAnimation(0, SpawnAnimationName, false);
            _skeletonGraphic.AnimationState.AddAnimation(0, IdleAnimationName, true, 0f);
            // Applying right away poses the skeleton at the first frame of spawn, before the next
            // update.
            _skeletonGraphic.AnimationState.Apply(_skeletonGraphic.Skeleton);
        }

        public void Hide()
        {
            // Resets the skeleton to its setup pose and empties all tracks, so the next Show
            // starts from a clean state.
            _skeletonGraphic.Skeleton.SetToSetupPose();
            _skeletonGraphic.AnimationState.ClearTracks();
        }
    }
}
