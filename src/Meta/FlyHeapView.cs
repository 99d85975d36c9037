/*
 * Spawns a heap of coin or gem items at a start point, tosses each one sideways with a bounce,
 * then flies every item along a Bezier curve to the target and reports completion. Initialize must
 * run first: it fixes the currency type, the item count capped at five, and the side the items
 * scatter to. The heap starts hiding on its own 4 s (gems) or 5 s (coins) after the last item
 * spawns, or sooner on a click, and _hideStarted makes later clicks do nothing. After the flight
 * the completion callback runs once and the view disposes itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;

namespace ObroMex.Meta
{
    public class FlyHeapView : BaseFlyBonusView, IPointerClickHandler
    {
        public class Factory : PlaceholderFactory<FlyHeapView>
        {}
        
        /// <summary>
        /// Separate factories, keyed by Zenject ids, give the gem and coin items.
        /// </summary>
        [Inject(Id = "Coin")]
        private CurrencyBonusView.Factory _coinBonusViewFactory;
        [Inject(Id = "Gem")]
        private CurrencyBonusView.Factory _gemBonusViewFactory;
        
        [SerializeField] private AmountFieldView _amountFieldView;

        private List<CurrencyBonusView> _items;

        private Vector3 _startPosition;

        private bool _isHardCurrency;
        private int _offsetX;
        private int _offsetY;
        private int _sideValue;
        private int _count;
        private bool _hideStarted;

        public void Initialize(bool isHardCurrency, int amount, Vector3 startPosition, int offsetX, int offsetY = 0)
        {
            _amountFieldView.Initialize(isHardCurrency, amount);
            _amountFieldView.gameObject.SetActive(false);
            
            _offsetX = offsetX;
            _offsetY = offsetY;
            _startPosition = startPosition;
            // Items scatter toward the screen centre: a start left of the middle gets 1 (to the
            // right), otherwise -1 (to the left).
            _sideValue = _startPosition.x < Screen.width / 2 ? 1 : -1;
            _isHardCurrency = isHardCurrency;
            // At most five items are shown whatever the amount; an amount of 0 or less spawns
            // none.
            _count = Math.Min(amount, 5);
            _items = new List<CurrencyBonusView>();
        }

        /// <summary>
        /// Inverse of this view's local scale, so a child scaled to it ends at unit size despite
        /// the parent's scale; e.g. a parent scale of 2 gives 0.5.
        /// </summary>
        private Vector2 GetScale()
        {
            var scale = transform.localScale;
            return new Vector2(1 / scale.x, 1 / scale.y);
        }

        protected override void Animate()
        {
            StartCoroutine(AnimateCoroutine());
        }

        private IEnumerator AnimateCoroutine()
        {
            // Each item lands a little lower than the last: the first 1% of screen height above
            // _offsetY, each next one 0.2% to 0.4% of height lower, since integer Random.Range(2,
            // 5) gives 2 to 4.
            float offsetY = _offsetY + Screen.height * 0.01f;
            for (int i = 0; i < _count; i++)
            {
                // Random 0 to 90 ms stagger between items, as integer Range excludes 10.
                yield return new WaitForSeconds(UnityEngine.Random.Range(0, 10) * 0.01f);
                // Horizontal distance is _offsetX within ±3% of screen width, applied in the
                // _sideValue direction below.
                float offsetX = UnityEngine.Random.Range(_offsetX - Screen.width * 0.03f, _offsetX + Screen.width * 0.03f);
                var item = _isHardCurrency ? _gemBonusViewFactory.Create() : _coinBonusViewFactory.Create();
                item.transform.SetParent(transform, false);
                // SetParent with worldPositionStays false leaves the world position unset, so it
                // is placed at the start point here.
                item.transform.position = _startPosition;
                item.transform.localScale = new Vector2(0.01f, 0.01f);
                    
                // initialize alpha anim params
                var colorShadow = item.Shadow.color;
                colorShadow.a = 0;
                item.Shadow.color = colorShadow;

                var graphic = item.GetComponentInChildren<SkeletonGraphic>();
                var color = graphic.color;
                color.a = 0;
                graphic.color = color;
                
                var sequence = DOTween.Sequence();
                //animate icons
                sequence.Insert(0, graphic.DOFade(1, 0.3f));
                sequence.Insert(0, item.transform.DOScale(GetScale(), 0.5f));
                sequence.Insert(0, item.transform.DOMoveX(_startPosition.x + _sideValue * offsetX,
                    1.5f));
                // Y rises 20% of screen height in 0.5 s, then from 0.5 s falls with a bounce to
                // its landing height over 1 s, while X drifts sideways over the full 1.5 s.
                sequence.Insert(0,item.transform.DOMoveY(_startPosition.y + Screen.height * 0.2f + offsetY, 0.5f)
                    .SetEase(Ease.OutSine));
                sequence.Insert(0.5f,item.transform.DOMoveY(_startPosition.y + offsetY, 1f)
                    .SetEase(Ease.OutBounce));
                // The shadow fades in near the end of the bounce.
                sequence.Insert(1.3f,item.Shadow.DOFade(1, 0.2f));
            
                _items.Add(item);
                offsetY -= UnityEngine.Random.Range(2, 5) * Screen.height * 0.001f;
            }

            yield return new WaitForSeconds(_isHardCurrency ? 4f : 5f); 
            StartCoroutine(HideCoroutine());
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_hideStarted)
            {
                return;
            }

            // This also stops the spawn coroutine, so a click during spawning flies only the items
            // created so far.
            StopAllCoroutines();
            StartCoroutine(HideCoroutine());        
        }

        private IEnumerator HideCoroutine()
        {
            var canvasGroup = GetComponent<CanvasGroup>();
            var sequence = DOTween.Sequence();
            _hideStarted = true;
            
            // Each item gets its own sequence, and the variable ends up holding the last item's,
            // which the wait below uses.
            foreach (var item in _items)
            {
                // Control points lie 30%/20% and 70%/80% of the way to the target in x/y; e.g.
                // from (0, 0) to a target at (100, 100) they are (30, 20) and (70, 80).
                Vector3[] waypoints = new[]
                {
                    item.transform.position,
                    new Vector3(
                        item.transform.position.x + (_targetTransform.position.x + _targetOffset.x - item.transform.position.x) * 0.3f,
                        item.transform.position.y + (_targetTransform.position.y + _targetOffset.y - item.transform.position.y) * 0.2f
                    ),
                    new Vector3(
                        item.transform.position.x + (_targetTransform.position.x + _targetOffset.x - item.transform.position.x) * 0.7f,
                        item.transform.position.y + (_targetTransform.position.y + _targetOffset.y - item.transform.position.y) * 0.8f
                    )
                };

                sequence = DOTween.Sequence();
                // Scale grows to 0.8 over 0.8 s, then from 1 s shrinks to 0.24 over 0.2 s, so each
                // flight lasts 1.2 s.
                sequence.Insert(0, item.transform.DOScale(0.8f, 0.8f)
                    .SetEase(Ease.OutQuad));
                sequence.Insert(1, item.transform.DOScale(0.8f * 0.3f, 0.2f)
                    .SetEase(Ease.InQuad));
                
                sequence.OnUpdate(() =>
                {
                    // The target is read on every update, so a moving target is followed.
                    item.transform.position = Utils.Bezier(sequence.ElapsedPercentage(), 
                        waypoints[0], waypoints[1], waypoints[2], _targetTransform.position + _targetOffset);
                });
                
            }

            // Only the last item's sequence is awaited; every item's sequence is 1.2 s long and
            // they are all started in the same frame.
            yield return sequence.WaitForCompletion();

            if (_onComplete != null)
            {
                _onComplete();
                _onComplete = null;
            }

            Dispose();
        }
    }
}
