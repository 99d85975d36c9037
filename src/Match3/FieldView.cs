/*
 * Draws a match-3 field and animates model events on it. Initialize builds element, floor and
 * portal views from a slot matrix and keeps dictionaries from model elements and floors to their
 * views. The public methods look views up through those dictionaries and run DOTween sequences or
 * coroutines for swaps, falls, removals, bombs, suns, shuffles and hints, reporting the end
 * through callbacks. Pointer input is converted to grid coordinates and raised as SlotToggle
 * events. Initialize must run before any other method, because it creates the registries every
 * lookup reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace ObroMex.Match3
{
    /// <summary>
    /// Awake reads this collider, and Initialize sizes it to cover the whole grid so that pointer
    /// events land anywhere on the field.
    /// </summary>
    [RequireComponent(typeof(BoxCollider2D))]
    public class FieldView : View, IDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        private const string CompletedJingleSoundId = "all_tasks_completed_jingle";
        private const string SwapSoundId = "chips_swipe";
        private const string WrongSwapSoundId = "chips_to_wrong_will_unswipe";

        /// <summary>
        /// Format strings filled with _matchSoundLevel in RemoveMatch; for example, level 3 with a
        /// splashed match gives "splash3".
        /// </summary>
        private const string MatchLeafSoundId = "leaf_splash{0}";
        private const string MatchSplashSoundId = "splash{0}";

        private const string PortalSoundId = "portal_teleport";
        
        private const string ReshuffleSoundId = "resuffle_elements_flying";
        private const string NoMovesSoundId = "resuffle_nomoves_alarm";
        
        private const string SunSpawnStartSoundId = "sun_jump_start";
        private const string SunSpawnEndSoundId = "sun_jump_end";

        #region Injection

        // Factories

        [Inject] private BaseElementView.Factory _elementViewFactory;

        [Inject] 
        private BaseFloorView.Factory _floorViewFactory;

        [Inject]
        private BoosterAnimationView.Factory _boosterAnimationViewFactory;
        
        [Inject]
        private IAudioPlayer _audioPlayer;

        /// <summary>
        /// Portal factories are told apart by binding Id, and SpawnPortals creates one entry view
        /// and one exit view for each portal slot.
        /// </summary>
        [Inject(Id = "Entry")]
        private PortalView.Factory _portalEntryViewFactory;
        [Inject(Id = "Exit")]
        private PortalView.Factory _portalExitViewFactory;

        /// <summary>
        /// Popup factories are told apart by binding Id, and each one is used by the animation that
        /// matches its message.
        /// </summary>
        [Inject(Id = "LevelCompleted")]
        private PopupMessageView.Factory _levelCompletedPopupMessageViewFactory;
        [Inject(Id = "NoMoves")]
        private PopupMessageView.Factory _noMovesPopupMessageViewFactory;
        [Inject(Id = "Reshuffle")]
        private PopupMessageView.Factory _reshufflePopupMessageViewFactory;

        [Inject(Id = "Nice")]
        private PopupMessageView.Factory _nicePopupMessageViewFactory;

        [Inject(Id = "Amazing")]
        private PopupMessageView.Factory _amazingPopupMessageViewFactory;

        [Inject(Id = "Boom")]
        private PopupMessageView.Factory _boomPopupMessageViewFactory;

        [Inject(Id = "BoomX")]
        private PopupMessageView.Factory _boomXPopupMessageViewFactory;

        [Inject] 
        private CommonDirtView _commonDirtView;

        [Inject] 
        private CommonPlagueView _commonPlagueView;

        // Scene components
        [SerializeField] private FieldBackgroundView _fieldBackgroundView;
        [SerializeField] private FieldWaterBackgroundView _fieldWaterBackgroundView;
        [SerializeField] private Transform _fieldWrapper;
        [SerializeField] private Transform _fieldContainer;
        [SerializeField] private Transform _fieldFrame;
        /// <summary>
        /// Indexed by _explodeLevel - 1 in ShowBombRemovingAnimation, and chain levels past the
        /// array length get no sprite.
        /// </summary>
        [SerializeField] private Sprite[] _boomXSprites;
        [SerializeField] private GameObject _backdrop;

        #endregion

        /// <summary>
        /// Maps model elements to their views, and all lookups go through GetElementView.
        /// SpawnElement adds entries; the remove, replace and shuffle methods take them out, some
        /// at once and some when an animation ends.
        /// </summary>
        private Dictionary<IElement, BaseElementView> _elementsViewRegistry;
        /// <summary>
        /// Same as the element registry but for floors, filled by SpawnFloor and emptied by
        /// RemoveFloor once its animation ends.
        /// </summary>
        private Dictionary<IFloor, BaseFloorView> _floorElementsViewRegistry;

        private BoxCollider2D _fieldCollider;

        /// <summary>
        /// Slot under the pointer at the last press or drag step. It is null while nothing is
        /// pressed, so OnDrag ignores movement that did not start with a press.
        /// </summary>
        private Vector2Int? _lastInteractingSlot;
        /// <summary>
        /// Bomb chain depth: reset to 0 by a bomb that was not set off by another element, and
        /// raised by one for each bomb after it in the chain.
        /// </summary>
        private int _explodeLevel;
        /// <summary>
        /// Set when a chain starts and cleared once the praise popup has been shown, so there is at
        /// most one praise popup per chain.
        /// </summary>
        private bool _firstBombInChain;

        /// <summary>
        /// Multiplier popup that is currently showing. Later bombs in the chain only swap its
        /// sprite, and its Show callback clears it.
        /// </summary>
        private PopupMessageView _boomXMessageView;

        #region Events

        /// <summary>
        /// Starting with an empty handler lets the input methods raise the event without a null
        /// check when no one has subscribed.
        /// </summary>
        public event Action<Vector2Int, SlotInteractionType> SlotToggle = (a, b) => { };
        public event Action<Vector2Int> DebugSlotToggle = (a) => { };

        #endregion

        private void Awake()
        {
            _fieldCollider = GetComponent<BoxCollider2D>();
        }

        /// <summary>
        /// Must be called after Awake, since it resizes _fieldCollider, and before any spawn or
        /// lookup, since it creates both registries.
        /// </summary>
        public void Initialize(DataMatrix2<Slot> field)
        {
            _elementsViewRegistry = new Dictionary<IElement, BaseElementView>();
            _floorElementsViewRegistry = new Dictionary<IFloor, BaseFloorView>();

            // The collider size is the tile size times the grid size; for example, tiles of (1,1)
            // and a 8×9 grid give a 8×9 collider.
            _fieldCollider.size = Vector2.Scale(FieldViewUtils.TileSize, field.Size);
            // Moves the wrapper back by half the field so the grid is centered on this object.
            // GridToWorldPosition and GetLocalFieldPosition both measure from the wrapper.
            _fieldWrapper.localPosition = -Vector2.Scale(FieldViewUtils.TileSize, field.Size) / 2f;

            _fieldBackgroundView.Initialize(field);
            _fieldWaterBackgroundView.Initialize(field);

            _commonDirtView.Initialize(field);
            _commonPlagueView.Initialize(field);

            foreach (var slot in field)
            {
                // Null slots are holes in the grid, and nothing is spawned for them.
                if (slot == null) continue;

                if (slot.Element != null)
                {
                    SpawnElement(slot.Element);
                }

                if (slot.Floor != null)
                {
                    SpawnFloor(slot.Floor);
                }
                
                if(slot.Portal != null)
                {
                    SpawnPortals(slot);
                }
            }
        }

        public Vector2 GridToWorldPosition(Vector2Int position)
        {
            return (Vector2) _fieldWrapper.position + FieldViewUtils.ToWorldCoords(position);
        }

        /// <summary>
        /// Creates, parents, places and registers the view, then calls Install, but plays no spawn
        /// animation; the overload below adds that. Assigning by indexer replaces any view already
        /// stored for the same element.
        /// </summary>
        public BaseElementView SpawnElement(IElement element)
        {
            var view = _elementViewFactory.Create(element);

            view.transform.SetParent(_fieldContainer);
            view.transform.localPosition = FieldViewUtils.ToWorldCoords(element.Slot.Position);

            _elementsViewRegistry[element] = view;

            view.Install();

            return view;
        }

        public void SpawnElement(IElement element, Action<BaseElementView> onComplete)
        {
            var elementView = SpawnElement(element);

            // onComplete gets the view only after its spawn animation has finished.
            elementView.SpawnElement(()=>
            {
                onComplete(elementView);
            });
        }

        public BaseFloorView SpawnFloor(IFloor floor)
        {
            var view = _floorViewFactory.Create(floor);

            view.transform.SetParent(_fieldContainer);
            view.transform.localPosition = FieldViewUtils.ToWorldCoords(floor.Slot.Position);

            _floorElementsViewRegistry[floor] = view;

            return view;
        }

        /// <summary>
        /// The registry entry is removed only after the removal animation ends, so the element can
        /// still be looked up while it plays. Throws if the element has no view.
        /// </summary>
        public void RemoveElement(IElement element, Action onComplete)
        {
            var elementView = GetElementView(element);

            elementView.RemoveElement(() =>
            {
                _elementsViewRegistry.Remove(element);

                onComplete();
            });
        }
   
        /// <summary>
        /// For example, a bomb set off directly gets _explodeLevel 0 and no boom popup. The next
        /// bomb it sets off gets 1 and sprite index 0, and the one after that gets 2 and index 1.
        /// The praise popup depends on the bomb's own Level: 3 shows "Amazing" and 4 or more shows
        /// "Nice".
        /// </summary>
        public void ShowBombRemovingAnimation(Bomb element, bool removedByAnotherElement)
        {
            // Returns before touching the chain counters when the bomb has no view.
            var elementView = GetElementView(element, false);
            
            if(elementView == null)
                return;
            
            // The increment comes before the reset so that chained bombs count up from the
            // previous value, while a direct bomb always ends at 0.
            _explodeLevel++;

            if (!removedByAnotherElement)
            {
                _explodeLevel = 0;

                _firstBombInChain = true;
            }
            
            var position = elementView.transform.localPosition;
            
            if (_firstBombInChain && element.Level > 2)
            {
                var niceMessageView = element.Level != 3 ?  
                    _nicePopupMessageViewFactory.Create() : _amazingPopupMessageViewFactory.Create();
                niceMessageView.transform.SetParent(_fieldWrapper);
                niceMessageView.Layer = FieldViewUtils.Layers.Messages;
                niceMessageView.transform.localPosition = position;
                niceMessageView.Show();
                _firstBombInChain = false;
            }
            
            if (_explodeLevel > 0)
            {
                // The sprite is null when the chain is deeper than the array; for example, with 3
                // sprites, level 4 yields null.
                var sprite = _boomXSprites.Length < _explodeLevel ? null : _boomXSprites[_explodeLevel - 1];
                
                // With no multiplier popup on screen, a plain boom popup is shown. If the sprite
                // is null, no multiplier popup is created, so the next chained bomb shows another
                // boom popup.
                if (_boomXMessageView == null)
                {
                    var boomMessageView = _boomPopupMessageViewFactory.Create();
                    boomMessageView.transform.SetParent(_fieldWrapper);
                    boomMessageView.Layer = FieldViewUtils.Layers.Messages;
                    boomMessageView.transform.localPosition = position;
                    boomMessageView.Show();

                    if (sprite != null)
                    {
                        _boomXMessageView = _boomXPopupMessageViewFactory.Create();
                        _boomXMessageView.transform.SetParent(_fieldWrapper);
                        // Places the multiplier 1.2 units to the right of the boom popup.
                        _boomXMessageView.transform.localPosition = position + new Vector3(1.2f, 0f);
                        _boomXMessageView.Sprite = sprite;
                        _boomXMessageView.Layer = FieldViewUtils.Layers.Messages;
                        _boomXMessageView.Show(()=>
                        {
                            // Clearing the field when the popup ends lets the next chain create a
                            // fresh one.
                            _boomXMessageView = null;
                        });
                    }   
                }
                else if (sprite != null)
                {
                    _boomXMessageView.Sprite = sprite;
                }
            }
        }

        /// <summary>
        /// Casts to BombView, whose animation drives the wave callbacks; the registry entry is
        /// dropped only when the whole animation completes.
        /// </summary>
        public void RemoveBombElement(Bomb element, Vector2Int[] slots, Action<int> onWaveExplode, Action onComplete)
        {
            var elementView = GetElementView(element) as BombView;
            
            elementView.RemoveBombElement(element, slots, onWaveExplode, () =>
            {
                _elementsViewRegistry.Remove(element);

                onComplete();
            });
        }

        /// <summary>
        /// The sun view calls getRemovingElementViews when it needs targets. Each call queries the
        /// model again and adds the result to totalElements, so onRemoveElements receives every
        /// element gathered over all calls. Elements without views are left out of the view list
        /// but are still reported to the model.
        /// </summary>
        public void RemoveSunElement(Sun element, Func<IElement[]> getRemovingElements, Action<IElement[]> onRemoveElements, Action onComplete)
        {
            var elementView = GetElementView(element) as SunView;
            var totalElements = new List<IElement>();

            Func<BaseElementView[]> getRemovingElementViews = () =>
            {
                var removingElements = getRemovingElements();
                totalElements.AddRange(removingElements);
                return removingElements.Select(e => GetElementView(e, false))
                    .Where(view => view != null)
                    .ToArray();
            };

            elementView.RemoveSunElement(element.Color, getRemovingElementViews, 
                () =>
                {
                    onRemoveElements(totalElements.ToArray());
                },
                () =>
                {
                    _elementsViewRegistry.Remove(element);

                    onComplete();
                });
        }

        /// <summary>
        /// Both suns must have views, or GetElementView throws. This sun glides in 0.3 s to the
        /// midpoint between itself and the other sun, and the secondary one is hidden at scale zero
        /// when it arrives.
        /// </summary>
        public void ComboRemoveSunElements(IElement sunElement, IElement reagentSunElement, Action onRemoveElements, Action onComplete)
        {
            var sunView = GetElementView(sunElement) as SunView;
            var element = (Sun)sunElement;
            var targetBonusView = GetElementView(reagentSunElement);
            // The midpoint is target + (sun - target) / 2; for example, a target at (0,0) and a
            // sun at (2,0) give (1,0).
            var center = targetBonusView.transform.position + (sunView.transform.position - targetBonusView.transform.position) / 2f;
            var moveTween = sunView.transform.DOMove(center, 0.3f);
            if (element.Secondary)
                moveTween.OnComplete(() => { sunView.transform.localScale = Vector3.zero; });
            sunView.ComboRemoveSunElement(onRemoveElements, onComplete);
        }
        
        /// <summary>
        /// Throws if the floor has no view; the entry is removed once the floor's removal animation
        /// ends.
        /// </summary>
        public void RemoveFloor(IFloor floor, Action onComplete)
        {
            var floorView = GetFloorView(floor);            

            floorView.RemoveElement(() =>
            {
                _floorElementsViewRegistry.Remove(floor);

                onComplete();
            });
        }
        
        /// <summary>
        /// Handle of the pending reset, kept so that each new match can restart the 2-second
        /// window.
        /// </summary>
        private Coroutine _matchSoundCoroutine;
        private int _matchSoundLevel;

        private IEnumerator ResetMatchSoundLevelRoutine()
        {
            yield return new WaitForSeconds(2f);
            _matchSoundLevel = 0;
        }

        /// <summary>
        /// Each call restarts the 2-second reset timer and raises the sound level, capped at 8.
        /// Three matches in quick succession play variants 1, 2 and 3, and a pause longer than 2 s
        /// starts again at 1.
        /// </summary>
        public void RemoveMatch(bool isSplashed)
        {
            if (_matchSoundCoroutine != null)
                StopCoroutine(_matchSoundCoroutine);
            _matchSoundCoroutine = StartCoroutine(ResetMatchSoundLevelRoutine());
            
            _matchSoundLevel++;
            if (_matchSoundLevel > 8)
            {
                _matchSoundLevel = 8;
            }
                
            _audioPlayer.Play(string.Format(isSplashed ? MatchSplashSoundId : MatchLeafSoundId, _matchSoundLevel));
        }

        /// <summary>
        /// The countdown waits for two signals: the bonus element's spawn animation and the chips'
        /// collapse sequence. Any element already on the bonus slot is hidden and disposed at once.
        /// The chips leave the registry immediately and their views are disposed only after the
        /// collapse.
        /// </summary>
        public void RemoveFigure(Chip[] chips, IElement bonusElement, IElement elementToRemoving, Action onComplete)
        {
            var countdown = new CountdownAction(2, onComplete);
            
            if (elementToRemoving != null)
            {
                var removingElementView = GetElementView(elementToRemoving, false);
                if (removingElementView != null)
                {
                    _elementsViewRegistry.Remove(elementToRemoving);
                    
                    removingElementView.gameObject.SetActive(false);
                    removingElementView.Dispose();
                }
            }

            SpawnElement(bonusElement, e =>
            {
                countdown.Signal();
            });

            var sequence = DOTween.Sequence();
            var toHoldPosition = FieldViewUtils.ToWorldCoords(bonusElement.Slot.Position);

            var removingChipViews = new List<BaseElementView>();

            foreach (var element in chips)
            {
                var chipView = GetElementView(element, false);

                if (chipView != null)
                {
                    _elementsViewRegistry.Remove(element);

                    removingChipViews.Add(chipView);

                    // Nominal timing ends at 0.499 s (0.466 + 0.033), so at 1.75× speed the
                    // collapse lasts about 0.285 s. The speed is set only when at least one chip
                    // has a view.
                    sequence.timeScale = 1.75f;

                    sequence
                        .Insert(0f, chipView.transform.DOLocalMove(toHoldPosition, 0.48f).SetEase(Ease.InBack))
                        .Insert(0.16f, chipView.transform.DOScale(0.9f, 0.22f))
                        .Insert(0.4f, chipView.transform.DOScale(0.3f, 0.083f))
                        .Insert(0.466f, DOTween.To(() => chipView.Alpha, v => chipView.Alpha = v, 0f, 0.033f));
                }
            }

            // An appended callback runs after every inserted tween has ended; if no chip had a
            // view, the sequence is empty and the callback fires as soon as it plays.
            sequence.AppendCallback(() =>
            {
                countdown.Signal();

                foreach (var chipView in removingChipViews)
                {
                    chipView.Dispose();
                }
            });
        }

        /// <summary>
        /// The model slot is already the destination. Through a portal, the view shrinks to zero
        /// and back (two yoyo loops of 0.1 s) while dropping half a tile. It then jumps to half a
        /// tile above its target slot and accelerates down into place.
        /// </summary>
        public void FallElement(IElement element, bool portal, Action onComplete)
        {
            var elementView = GetElementView(element);
            var position = FieldViewUtils.ToWorldCoords(element.Slot.Position);
            
            if (portal)
            {
                var y = elementView.transform.localPosition.y - FieldViewUtils.TileSize.y / 2f;
                
                elementView.transform.DOScale(0f, 0.1f).SetLoops(2, LoopType.Yoyo);
                elementView.transform.DOLocalMoveY(y, 0.1f).OnComplete(() =>
                {
                    // For example, a target y of 3 with tiles 1 unit high places the view at 3.5
                    // before the final fall.
                    elementView.transform.localPosition = new Vector2(position.x, position.y + FieldViewUtils.TileSize.y / 2f);
                    elementView.MoveToPointWithAcceleration(position, onComplete);
                });
                _audioPlayer.Play(PortalSoundId);
            }
            else
            {
                elementView.MoveToPointWithAcceleration(position, onComplete);
            }
        }
        
        /// <summary>
        /// The new element fades in from alpha 0 over 0.25 s while it falls from one tile above its
        /// slot; the check on the view uses Unity's object-to-bool test.
        /// </summary>
        public void EmitElement(IElement element, Action onComplete)
        {
            var elementView = SpawnElement(element);

            if (elementView)
            {
                DOTween.To(() => elementView.Alpha, v => elementView.Alpha = v, 0f, 0.25f).From();

                elementView.transform.localPosition += new Vector3(0f, FieldViewUtils.TileSize.y);
                elementView.MoveToPointWithAcceleration(FieldViewUtils.ToWorldCoords(element.Slot.Position), onComplete);
            }
        }

        /// <summary>
        /// The model slots already hold the swapped positions. Each view moves at velocity 5 toward
        /// its slot, and onComplete fires once every element has signalled the shared countdown.
        /// </summary>
        public void SwapElements(IElement[] elements, bool isBack, Action onComplete)
        {
            var countdown = new CountdownAction(elements.Length, onComplete);
            
            // isBack marks a swap being reverted, which plays the wrong-swap sound instead of the
            // normal one.
            _audioPlayer.Play(!isBack ? SwapSoundId :  WrongSwapSoundId);
            
            foreach (var element in elements)
            {
                GetElementView(element)
                    .MoveToPointWithVelocity(FieldViewUtils.ToWorldCoords(element.Slot.Position), 5f, countdown.Signal);
            }
        }

        private IEnumerator EmitAccrueBonusRoutine(Sun bonus, IElement element,Action onComplete)
        {
            _audioPlayer.Play(SunSpawnStartSoundId);
            // These waits are fixed timings between the start and end sounds: 2.9 s, then the old
            // element's view is disposed and taken out of the registry, then 0.6 s more before the
            // sun appears.
            yield return new WaitForSeconds(2.9f);
            // The old element may have no view by now; disposal is skipped in that case, and
            // removing a missing key does nothing.
            var elementView = GetElementView(element, false);
            elementView?.Dispose();
            _elementsViewRegistry.Remove(element);
            yield return new WaitForSeconds(0.6f);
            _audioPlayer.Play(SunSpawnEndSoundId);
            SpawnElement(bonus);
            onComplete();
        }

        /// <summary>
        /// Runs as a coroutine on this component, so the timing depends on this object staying
        /// active.
        /// </summary>
        public void EmitAccrueBonus(Sun bonus, IElement element, Action onComplete)
        {
            StartCoroutine(EmitAccrueBonusRoutine(bonus, element, onComplete));
        }
        
        /// <summary>
        /// Portal views are not registered. The entry sits two thirds of a tile (TileSize.y / 1.5)
        /// below the source slot, and the exit sits the same distance above slot.Portal.Position.
        /// </summary>
        private void SpawnPortals(Slot slot)
        {
            var entryView = _portalEntryViewFactory.Create();

            entryView.transform.SetParent(_fieldContainer);
            entryView.transform.localPosition = FieldViewUtils.ToWorldCoords(slot.Position) - new Vector2(0f, FieldViewUtils.TileSize.y / 1.5f);
            entryView.Initialize();
            
            var exitView = _portalExitViewFactory.Create();
            
            exitView.transform.SetParent(_fieldContainer);
            exitView.transform.localPosition = FieldViewUtils.ToWorldCoords(slot.Portal.Position) + new Vector2(0f, FieldViewUtils.TileSize.y / 1.5f);
            exitView.Initialize();
        }

        /// <summary>
        /// Yields on each popup's Show result before moving on, then animates everything as one
        /// sequence. Elements with views slide to their new slots over 0.8 s; elements without
        /// views are spawned and fade in over 0.3 s. Elements to remove fade out, and onComplete
        /// runs when the sequence finishes.
        /// </summary>
        private IEnumerator ShuffleFieldRoutine(IElement[] elements, IElement[] elementsToRemove, Action onComplete)
        {
            _audioPlayer.Play(NoMovesSoundId);
            
            var noMovesMessageView = _noMovesPopupMessageViewFactory.Create();
            noMovesMessageView.transform.SetParent(transform);
            noMovesMessageView.Layer = FieldViewUtils.Layers.Messages;
            yield return noMovesMessageView.Show();
            
            var reshuffleMessageView = _reshufflePopupMessageViewFactory.Create();
            reshuffleMessageView.transform.SetParent(transform);
            reshuffleMessageView.Layer = FieldViewUtils.Layers.Messages;
            yield return reshuffleMessageView.Show();
            
            _audioPlayer.Play(ReshuffleSoundId);
            
            var sequence = DOTween.Sequence();
            
            foreach (var element in elements)
            {
                var elementView = GetElementView(element, false);
                if (elementView != null)
                {
                    var toPosition = FieldViewUtils.ToWorldCoords(element.Slot.Position);
                    sequence
                        .Insert(0f, elementView.transform.DOLocalMove(toPosition, 0.8f).SetEase(Ease.OutExpo));
                }
                else
                {
                    elementView = SpawnElement(element);
                    sequence
                        .Insert(0f, DOTween.To(() => elementView.Alpha, v => elementView.Alpha = v, 0f, 0.3f).From());
                }
            }
            
            foreach (var element in elementsToRemove)
            {
                var elementView = GetElementView(element, false);
                if (elementView != null)
                {
                    sequence
                        .Insert(0f, DOTween.To(() => elementView.Alpha, v => elementView.Alpha = v, 0f, 0.3f));
                    // The 5-second delay lets the 0.3 s fade play before the object is destroyed,
                    // while the registry entry goes at once so later lookups no longer find it.
                    Destroy(elementView.gameObject, 5f);
                    _elementsViewRegistry.Remove(element);
                }
            }
            
            yield return sequence.WaitForCompletion();
            
            onComplete();
        }

        public void ShuffleField(IElement[] elements, IElement[] elementsToRemove, Action onComplete)
        {
            StartCoroutine(ShuffleFieldRoutine(elements, elementsToRemove, onComplete));
        }
        
        /// <summary>
        /// Only a win shows the popup and plays the jingle; a loss does nothing here.
        /// </summary>
        public void ShowGameFinishingAnimation(bool win)
        {
            if (win)
            {
                var messageView = _levelCompletedPopupMessageViewFactory.Create();
                messageView.transform.SetParent(transform);
                messageView.Layer = FieldViewUtils.Layers.Messages;
                messageView.Show();
                _audioPlayer.Play(CompletedJingleSoundId);
            }
        }

        /// <summary>
        /// Moves the frame onto the selected view; if the element has no view, neither the view nor
        /// the frame changes.
        /// </summary>
        public void SelectElement(IElement element)
        {
            var elementView = GetElementView(element, false);
            if (elementView)
            {
                elementView.Select();
                _fieldFrame.gameObject.SetActive(true);
                _fieldFrame.localPosition = elementView.transform.localPosition;
            }
        }

        public void TouchElement(IElement element)
        {
            if (GetElementView(element, false) is not { } elementView)
                return;
            
            elementView.Touch();
        }

        /// <summary>
        /// The frame is hidden even when the element has no view.
        /// </summary>
        public void ResetSelection(IElement element)
        {
            if (GetElementView(element, false) is { } elementView)
            {
                elementView.CancelSelection();
            }

            _fieldFrame.gameObject.SetActive(false);
        }
        
        private void ShowSimpleHint(Hint hint)
        {
            if (GetElementView(hint.Element, false) is not { } elementView)
                return;
                
            elementView.Highlight();
        }

        /// <summary>
        /// Holds the looping swap-hint sequence, so that CancelSwapHint can rewind and kill it.
        /// </summary>
        private Sequence _hintTween;

        /// <summary>
        /// One cycle takes 1.36 s. The view moves 0.15 toward the target in 0.48 s, back to 0.12 in
        /// 0.16 s, out to 0.15 in 0.16 s and home in 0.48 s, then waits 0.08 s. The highlighted
        /// views blink at 0.4 s and 0.72 s.
        /// </summary>
        private void ShowSwapHint(Hint hint)
        {
            var elementView = GetElementView(hint.Element, false);

            if (elementView == null)
                return;

            // Raises the hinted view one layer so it draws over its neighbours while it moves;
            // OnKill lowers it again.
            elementView.Layer += 1;
            
            var highlightedElementViews = hint.HighlightedElements
                .Select(e => GetElementView(e, false))
                .Where(view => view != null)
                .ToArray();

            var endPosition = FieldViewUtils.ToWorldCoords(hint.TargetSlot.Position);
            // Unit direction toward the target slot; for example, a target one tile to the right
            // gives (1,0), so the view moves 0.15 and 0.12 along x.
            var normal = (endPosition - (Vector2)elementView.transform.localPosition).normalized;
            var moveDistance = normal * 0.12f;
            var startPosition = elementView.transform.localPosition;
            var endMovePosition = elementView.transform.localPosition + (Vector3)moveDistance;

            var stepBack = elementView.transform.localPosition + (Vector3)(normal * 0.15f);

            TweenCallback blink = () =>
            {
                foreach (var view in highlightedElementViews)
                {
                    view.Blink();
                }
            };

            var sequence = DOTween.Sequence();

            sequence
                .Insert(0f, elementView.transform.DOLocalMove(stepBack, 0.48f).SetEase(Ease.InOutSine))
                .Append(elementView.transform.DOLocalMove(endMovePosition, 0.16f))
                .Append(elementView.transform.DOLocalMove(stepBack, 0.16f).SetEase(Ease.InOutSine))
                .Append(elementView.transform.DOLocalMove(startPosition, 0.48f).SetEase(Ease.InOutSine))
                .AppendInterval(0.08f)
                .InsertCallback(0.4f, blink)
                .InsertCallback(0.72f, blink);

            sequence.OnKill(() => {
                elementView.Layer -= 1;
            });
            
            // -1 loops without end, until CancelSwapHint kills the sequence.
            sequence.SetLoops(-1);

            _hintTween = sequence;
        }

        public void ShowHint(Hint hint)
        {
            if (hint.Type == HintType.Simple)
            {
                ShowSimpleHint(hint);
            }
            else if (hint.Type == HintType.Swap)
            {
                ShowSwapHint(hint);
            }
        }

        private void CancelSimpleHint(Hint hint)
        {
            if (GetElementView(hint.Element, false) is not { } elementView)
                return;
            
            elementView.CancelHighlight();
        }

        private void CancelSwapHint()
        {
            if (_hintTween != null)
            {
                // Rewinding to time 0 puts the element back at its start position before Kill, and
                // Kill's OnKill restores the layer.
                _hintTween.Goto(0f);
                _hintTween.Kill();
                _hintTween = null;
            }
        }

        /// <summary>
        /// Both views must exist, or GetElementView throws. The float view reports a midpoint, at
        /// which the element starts accelerating to its slot; onComplete waits for both the float's
        /// completion and the element's arrival.
        /// </summary>
        public void RaiseUpFloat(Float floatElement, IElement element, Action onComplete)
        {
            var floatView = GetElementView(floatElement) as FloatView;
            var elementView = GetElementView(element);

            var countdown = new CountdownAction(2, onComplete);
            
            floatView.RaiseUpElement(
                FieldViewUtils.ToWorldCoords(floatElement.Slot.Position), 
                () =>
                {
                    elementView.MoveToPointWithAcceleration(FieldViewUtils.ToWorldCoords(element.Slot.Position),
                        countdown.Signal);
                }, 
                countdown.Signal);
        }

        public void CancelHint(Hint hint)
        {
            if (hint.Type == HintType.Simple)
            {
                CancelSimpleHint(hint);
            }
            else if (hint.Type == HintType.Swap)
            {
                CancelSwapHint();
            }
        }

        /// <summary>
        /// The old view is disposed at once, and onComplete runs after the replacement's spawn
        /// animation.
        /// </summary>
        public void ReplaceElement(IElement element, IElement replacementElement, Action onComplete)
        {
            var elementView = GetElementView(element, false);

            elementView?.Dispose();
            _elementsViewRegistry.Remove(element);

            SpawnElement(replacementElement, e => onComplete());
        }

        public void ApplyBooster(BoosterType boosterType, Slot slot, Action onComplete)
        {
            var boosterView = _boosterAnimationViewFactory.Create(boosterType);

            // Passing false keeps the local transform values, so the local position set next
            // places the booster on the slot; the booster view is never registered.
            boosterView.transform.SetParent(_fieldContainer, false);
            boosterView.transform.localPosition = FieldViewUtils.ToWorldCoords(slot.Position);

            boosterView.Emit(onComplete);
        }

        public void Highlight()
        {
            _backdrop.SetActive(true);
        }

        public void CancelHighlight()
        {
            _backdrop.SetActive(false);
        }

        /// <summary>
        /// Positions are taken for every element, while views are collected only for elements that
        /// still have one.
        /// </summary>
        public void ActivateScrew(Screw screw, IElement[] elements, Action onComplete)
        {
            var screwView = GetElementView(screw) as ScrewView;

            if (screwView is null)
                return;

            var elementViews = elements.Select(e => GetElementView(e, false)).Where(view => view != null).ToArray();
            var worldPositions = elements.Select(element => FieldViewUtils.ToWorldCoords(element.Slot.Position)).ToArray();
            
            screwView.ActivateElement(elementViews, worldPositions, onComplete);
        }

        /// <summary>
        /// Sends the move count to every screw view in the registry.
        /// </summary>
        public void UpdateScrewMoves(int amount)
        {
            foreach (var view in _elementsViewRegistry.Values)
            {
                if (view is not ScrewView screw)
                    continue;
                
                screw.UpdateMoves(amount);
            }
        }

        #region Input

        /// <summary>
        /// Raises Swipe only when the pointer enters a different slot, so there is one event per
        /// slot crossed between press and release.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            if(_lastInteractingSlot == null)
                return;

            var slotPosition = GetLocalFieldPosition(eventData.position);

            if (!slotPosition.Equals(_lastInteractingSlot))
            {
                SlotToggle(slotPosition, SlotInteractionType.Swipe);

                _lastInteractingSlot = slotPosition;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            var slotPosition = GetLocalFieldPosition(eventData.position);
            
            SlotToggle(slotPosition, SlotInteractionType.PointerDown);

            _lastInteractingSlot = slotPosition;
        }

        /// <summary>
        /// Clears the tracked slot so that drags after release are ignored.
        /// </summary>
        public void OnPointerUp(PointerEventData eventData)
        {
            var slotPosition = GetLocalFieldPosition(eventData.position);

            SlotToggle(slotPosition, SlotInteractionType.PointerUp);

            _lastInteractingSlot = null;
        }

        /// <summary>
        /// Converts the screen point through Camera.main, measures it from the wrapper (the grid
        /// origin) and converts the result to grid coordinates.
        /// </summary>
        private Vector2Int GetLocalFieldPosition(Vector2 position)
        {
            var worldPosition = Camera.main.ScreenToWorldPoint(position);
            var localPosition = (Vector2)worldPosition - (Vector2) _fieldWrapper.position;

            return FieldViewUtils.ToGridCoords(localPosition);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Throws by default; callers that accept a missing view pass false and check the result
        /// for null.
        /// </summary>
        private BaseElementView GetElementView(IElement element, bool throwIfMissing = true)
        {
            if (_elementsViewRegistry.TryGetValue(element, out var elementView))
            {
                return elementView;
            }

            if (throwIfMissing)
            {
                throw new Exception("Unknown element");
            }

            return null;
        }

        private BaseFloorView GetFloorView(IFloor floor, bool throwIfMissing = true)
        {
            if (_floorElementsViewRegistry.TryGetValue(floor, out var floorView))
            {
                return floorView;
            }

            if (throwIfMissing)
            {
                throw new Exception("Unknown floor element");
            }

            return null;
        }

        #endregion
    }
}
