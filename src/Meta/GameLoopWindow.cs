/*
 * A full-screen window that pops its items in one after another and closes on any click. It also
 * fades out when hidden.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ObroMex.Meta
{
    public class GameLoopWindowOptions : WindowOptions
    {
        public GameLoopWindowOptions()
        {
            // These options set UIHiding for every game loop window.
            UIHiding = true;
        }
    }

    public class GameLoopWindow : BaseWindow, IPointerClickHandler
    {
        [SerializeField] private GameObject[] _animatedItems;

        private CanvasGroup _canvasGroup;

        /// <summary>
        /// Every animated item starts hidden so that AnimateItems can reveal them in order.
        /// </summary>
        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);

            _canvasGroup = GetComponent<CanvasGroup>();

            foreach (var animatedItem in _animatedItems)
            {
                animatedItem.SetActive(false);
            }
        }

        /// <summary>
        /// onComplete is called straight away. The item animation keeps running in the coroutine
        /// after the window counts as shown.
        /// </summary>
        public override void Show(Action onComplete)
        {
            StartCoroutine(AnimateItems());

            PlayShowSound();

            onComplete();
        }

        /// <summary>
        /// Each item grows from 0.1 to 1.1 scale over 0.3 s and then settles to 1 over 0.08 s. A
        /// new item starts every 0.5 s, so three items take about 1.5 s in all.
        /// </summary>
        private IEnumerator AnimateItems()
        {
            foreach (var item in _animatedItems)
            {
                var rectTransform = item.GetComponent<RectTransform>();

                rectTransform.transform.localScale = new Vector3(0.1f, 0.1f);

                item.SetActive(true);

                var sequence = DOTween.Sequence();
                sequence.Insert(0, rectTransform.DOScale(1.1f, 0.3f));
                sequence.Insert(0.3f, rectTransform.DOScale(1f, 0.08f));

                yield return new WaitForSeconds(0.5f);
            }
        }

        /// <summary>
        /// onComplete runs only when the 0.2 s canvas fade finishes, which is unlike Show.
        /// </summary>
        public override void Hide(Action onComplete)
        {
            var sequence = DOTween.Sequence();
            sequence.Insert(0, _canvasGroup.DOFade(0f, 0.2f));
            sequence.OnComplete(() => { onComplete(); });

            PlayHideSound();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Close();
        }
    }
}
