/*
 * Toolbar sun for the accruing bonus: a fill bar tracks progress, a copy of the sun graphic flies
 * to the board cell where a Sun bonus is placed, and particles are emitted toward a collected
 * bonus. The mediator calls all three public methods from signals.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace ObroMex.Match3
{
    public class SunToolbarView : View
    {
        private const string AccumulationAnimationName = "accum";
        private const string RespawnAnimationName = "respawn";
        private const string EmitAnimationName = "move";
        private const string StartMoveEventName = "startMove";
        private const string ProgressSoundId = "sun_bonus_progressbar_grow";

        [Inject]
        private IAudioPlayer _audioPlayer;

        [Inject]
        private FieldView _fieldView;

        [Inject]
        private SunParticlesView.Factory _sunParticlesViewFactory;

        [SerializeField] 
        private Image _bar;

        [SerializeField] 
        private SkeletonGraphic _sunSkeletonGraphic;

        public void DrawProgress(float progress)
        {
            _sunSkeletonGraphic.AnimationState.SetAnimation(0, AccumulationAnimationName, false);

            // A target below the current fill means the bar wrapped, so one is added and the
            // setter stores v % 1: going from 0.8 to 0.2, the tween runs 0.8 to 1.2, fills to the
            // end, restarts at 0 and stops at 0.2.
            if (progress < _bar.fillAmount)
            {
                progress++;
            }

            // The duration equals the fill distance, one second per full bar, so 0.4 s in that
            // example.
            DOTween.To(() => _bar.fillAmount, v => _bar.fillAmount = v % 1, progress, progress - _bar.fillAmount);
            _audioPlayer.Play(ProgressSoundId, false);
        }

        private IEnumerator EmitAccrueBonusRoutine(Sun bonus)
        {
            // A clone makes the flight so that the toolbar's own sun can stay hidden and later
            // respawn in place.
            var animatedSunGraphic = Instantiate(_sunSkeletonGraphic, transform);
            animatedSunGraphic.gameObject.SetActive(true);

            _sunSkeletonGraphic.gameObject.SetActive(false);

            var track = animatedSunGraphic.AnimationState.SetAnimation(0, EmitAnimationName, false);
            // The clone starts moving only when the emit animation raises startMove.
            yield return new WaitForSpineEvent(animatedSunGraphic.AnimationState, StartMoveEventName);

            var worldPosition = _fieldView.GridToWorldPosition(bonus.Slot.Position);
            var screenPosition = Camera.main.WorldToScreenPoint(worldPosition);

            // The move takes 1.5 s, and the emit animation must also finish before the clone is
            // destroyed and the original reappears with respawn.
            yield return animatedSunGraphic.rectTransform.DOMove(screenPosition, 1.5f).SetEase(Ease.InOutSine).WaitForCompletion();
            yield return new WaitForSpineAnimationComplete(track);

            Destroy(animatedSunGraphic.gameObject);
            _sunSkeletonGraphic.AnimationState.SetAnimation(0, RespawnAnimationName, false);
            _sunSkeletonGraphic.gameObject.SetActive(true);
        }

        public void EmitAccrueBonus(Sun bonus)
        {
            StartCoroutine(EmitAccrueBonusRoutine(bonus));
        }

        public void CollectAccrueBonus(Vector2Int position, Action onComplete)
        {
            var worldPosition = _fieldView.GridToWorldPosition(position);
            var particlesPosition = Camera.main.WorldToScreenPoint(worldPosition);

            var particles = _sunParticlesViewFactory.Create();
            // The particles start at the toolbar's own origin and are given the cell's screen
            // point.
            particles.transform.SetParent(transform);
            particles.transform.localPosition = Vector3.zero;
            particles.Emit(particlesPosition, onComplete);
        }
    }
}
