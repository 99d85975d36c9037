/*
 * Drives one basket: its button reports the basket's id, and its Spine skeleton plays the
 * animations. Spawn plays "spawn" after a random delay. ShowReward plays "action" and then pops
 * the won view in with a scale and pivot bounce. ShowOtherReward waits longer, plays "action2" and
 * attaches its view with SetReward, without tweening.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    [RequireComponent(typeof(Button))]
    public class DailyBonusWindowBasketView : View
    {
        public event Action<int> BasketClicked = delegate { };
        
        [SerializeField]
        private Button _button;
        [SerializeField]
        private SkeletonGraphic _skeletonGraphic;

        public void Initialize(int id)
        {
            // The lambda captures id. Each call adds another listener, so calling Initialize twice
            // raises BasketClicked twice per click.
            _button.onClick.AddListener(() => BasketClicked(id));
        }

        public void Spawn()
        {
            StartCoroutine(SpawnCoroutine());
        }

        /// <summary>
        /// Disables only the Button component, so onClick stops firing while the basket stays
        /// visible.
        /// </summary>
        public void Lock() => _button.enabled = false;

        private IEnumerator SpawnCoroutine()
        {
            // Random.Range(0, 60) returns an int from 0 to 59, giving a delay of 0 to 0.59s that
            // staggers the baskets.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0, 60) * 0.01f);
            _skeletonGraphic.AnimationState.SetAnimation(0, "spawn", false);
        }

        private void SetReward(GameObject rewardView)
        {
            rewardView.transform.SetParent(transform);
            rewardView.transform.localPosition = new Vector2(0f, 50f);
            var animator = rewardView.GetComponent<Animator>();
            if (animator)
            {
                animator.SetBool("Spawned", true);
            }
        }

        public void ShowReward(GameObject rewardView)
        {
            StartCoroutine(ShowRewardCoroutine(rewardView));
        }

        private IEnumerator ShowRewardCoroutine(GameObject rewardView)
        {
            _skeletonGraphic.AnimationState.SetAnimation(0, "action", false);
            yield return new WaitForSeconds(0.2f);

            var rt = rewardView.GetComponent<RectTransform>();
            rt.SetParent(transform);
            rt.localPosition = new Vector2(0f, 50f);
            rt.localScale = new Vector2(0.1f, 0.1f);
            rt.pivot = new Vector2(0.5f, 0.5f);
            
            // The scale grows from 0.1 to 1.2 over 0.4s. Meanwhile pivot Y jumps to -2.5 and then
            // moves through 0.7, 0.45 and 0.53, settling at 0.5 at 1.1s. Moving the pivot shifts
            // the rect up and down, which makes a bounce without changing localPosition.
            var seq = DOTween.Sequence();
            seq.Insert(0f, rt.DOScale(1.2f, 0.4f));
            seq.Insert(0f, rt.DOPivotY(-2.5f, 0.1f));
            seq.Insert(0.1f, rt.DOPivotY(0.7f, 0.2f));
            seq.Insert(0.3f, rt.DOPivotY(0.45f, 0.15f));
            seq.Insert(0.45f, rt.DOPivotY(0.53f, 0.54f));
            seq.Insert(0.99f, rt.DOPivotY(0.5f, 0.11f));
        }
        
        public void ShowOtherReward(GameObject rewardView)
        {
            StartCoroutine(ShowOtherRewardCoroutine(rewardView));
        }

        private IEnumerator ShowOtherRewardCoroutine(GameObject rewardView)
        {
            // The range 60–99 gives a delay of 0.6 to 0.99s, so the other baskets open after the
            // chosen one has started.
            yield return new WaitForSeconds(UnityEngine.Random.Range(60, 100) * 0.01f);
            _skeletonGraphic.AnimationState.SetAnimation(0, "action2", false);
            yield return new WaitForSeconds(0.2f);

            SetReward(rewardView);
        }
    }
}
