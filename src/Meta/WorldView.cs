/*
 * Renders a world's decorations and its pet, turns pointer input into dragging, selecting and pet
 * walking, and reports decoration changes as events in model coordinates. Initialize must run
 * first: it builds the decoration views from the world, scans the pathfinding grid and hands the
 * pet this view, and Update then reads the mouse every frame. Model positions are normalized with
 * y pointing down, while view positions are centered on zero with y up, and two translate methods
 * convert between them. The grid is rescanned whenever a decoration is added or moved, and the
 * cached walkable nodes feed random positions. A newly added decoration stays the acquiring one
 * until it is accepted or removed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using Zenject;

namespace ObroMex.Meta
{
    public class WorldView : View
    {
        /// <summary>
        /// Polygon queried for WorldArea.Access; it is left disabled after every query in
        /// CheckInArea and GetDistanceToArea.
        /// </summary>
        [SerializeField]
        private PolygonCollider2D _accessArea;
        [SerializeField]
        private PolygonCollider2D _unscaleArea;
        /// <summary>
        /// Returned unchanged by GetUnscaleValue; nothing in this class applies it.
        /// </summary>
        [SerializeField]
        private float _unscaleValue;

        [Inject]
        private BaseDecorationView.Factory _decorationViewFactory;

        private Transform _decorationsContainer;
        /// <summary>
        /// Maps each model decoration to its view. Entries are added once in InitializeDecoration,
        /// and Dictionary.Add throws on a duplicate. RemoveDecoration drops an entry before the
        /// hide animation finishes, so later lookups already miss it.
        /// </summary>
        private Dictionary<Decoration, BaseDecorationView> _decorationsViewRegistry;

        private AstarPath _accessGrid;
        private PetView _pet;
        /// <summary>
        /// Holds the view under the pointer between press and release, and null otherwise.
        /// </summary>
        private BaseDecorationView _draggingDecoration;
        /// <summary>
        /// The newly added view awaiting accept or removal. While it is set, presses only drag or
        /// teleport this view.
        /// </summary>
        private BaseDecorationView _acquiringDecoration;
        private SpriteRenderer _denyIcon;

        /// <summary>
        /// Walkable nodes from the last scan, rebuilt by UpdateGrid and empty until Initialize has
        /// run it.
        /// </summary>
        private List<GridNode> _walkableNodes;

        /// <summary>
        /// True when the world's PrototypeId is 0. Together with an empty registry, this gives the
        /// first spawn a fixed position.
        /// </summary>
        private bool _isFirst;

        /// <summary>
        /// Both private events start with an empty handler, so they can be raised without a null
        /// check.
        /// </summary>
        private event Action<Decoration, Vector2, bool> _decorationMoved = (a, b, c) => { };
        private event Action<Decoration> _decorationSelected = (a) => { };

        public event Action<Decoration, Vector2, bool> DecorationMoved
        {
            add { _decorationMoved += value; }
            remove { _decorationMoved -= value; }
        }

        public event Action<Decoration> DecorationSelected
        {
            add { _decorationSelected += value; }
            remove { _decorationSelected -= value; }
        }

        /// <summary>
        /// Raised when a press hits the pet or hits nothing draggable.
        /// </summary>
        public Action DecorationUnselected = () => { };

        public Vector2 WorldSize
        {
            get;
            private set;
        }

        /// <summary>
        /// Must run before Update or any decoration method, because it creates the registry, the
        /// walkable-node list and the container. Views are built from their model positions before
        /// the single grid scan, so the scan sees all of them, and the pet receives the world last.
        /// </summary>
        public void Initialize(World world, AstarPath accessGrid, PetView pet, SpriteRenderer denyIcon, Vector2 worldSize)
        {
            WorldSize = worldSize;

            _accessGrid = accessGrid;
            _pet = pet;
            _walkableNodes = new List<GridNode>();

            _isFirst = world.PrototypeId == 0;

            _denyIcon = denyIcon;
            _denyIcon.enabled = false;

            _decorationsViewRegistry = new Dictionary<Decoration, BaseDecorationView>();
            _decorationsContainer = new GameObject("DecorationsContainer").transform;
            _decorationsContainer.SetParent(transform);

            foreach (var decoration in world.Decorations)
            {
                InitializeDecoration(decoration, TranslatePositionToView(decoration.Position));
            }
            UpdateGrid();
            _pet.SetWorld(this);
        }

        public void Hide()
        {
            _pet.Hide();
        }

        private BaseDecorationView InitializeDecoration(Decoration decoration, Vector2 position)
        {
            var decorationView = _decorationViewFactory.Create(decoration);
            // worldPositionStays is false, so the localPosition set next is relative to the
            // container.
            decorationView.transform.SetParent(_decorationsContainer, false);
            decorationView.transform.localPosition = position;
            decorationView.Scale(decoration.Scale);
            decorationView.Reflect(decoration.Reflection);
            // The save flag is evaluated when the view raises the event. It is false while this
            // view is still the acquiring one and true once AcceptDecoration has cleared it.
            decorationView.DecorationMoved += (currentPosition) => OnDecorationMoved(decoration, currentPosition, decorationView != _acquiringDecoration);
            decorationView.DecorationSelected += () => OnDecorationSelected(decoration);
            decorationView.OnInitialized(this);

            _decorationsViewRegistry.Add(decoration, decorationView);
            return decorationView;
        }

        private void OnDecorationSelected(Decoration decoration)
        {
            _decorationSelected(decoration);
        }

        /// <summary>
        /// Each move rescans the grid so the walkable nodes match the new layout, then reports the
        /// position in model coordinates.
        /// </summary>
        private void OnDecorationMoved(Decoration decoration, Vector2 position, bool save)
        {
            UpdateGrid();
            _decorationMoved(decoration, TranslatePositionToModel(position), save);
        }

        /// <summary>
        /// The first decoration of a PrototypeId-0 world gets a fixed position; any other spawn
        /// uses a random node from GetEmptyPosition.
        /// </summary>
        private Vector2 GetSpawnPosition()
        {
            if (_isFirst && _decorationsViewRegistry.Count == 0)
            {
                return new Vector2(0.48f, 0.06f);
            }
            return GetEmptyPosition();
        }

        /// <summary>
        /// Picks a random walkable node from the last scan, or returns null when no node was
        /// walkable.
        /// </summary>
        public Vector2? GetWalkablePosition()
        {
            if (_walkableNodes.Count > 0)
            {
                return (Vector2)(Vector3)_walkableNodes[UnityEngine.Random.Range(0, _walkableNodes.Count)].position;
            }
            return null;
        }

        /// <summary>
        /// Prefers a random walkable node. If none exist, it picks from every node in the grid,
        /// walkable or not.
        /// </summary>
        public Vector2 GetEmptyPosition()
        {

            GraphNode node;
            if (_walkableNodes.Count > 0)
            {
                node = _walkableNodes[UnityEngine.Random.Range(0, _walkableNodes.Count)];
            }
            else
            {
                node = _accessGrid.data.gridGraph.nodes[UnityEngine.Random.Range(0, _accessGrid.data.gridGraph.CountNodes())];
            }

            return (Vector2)(Vector3)node.position;
        }

        /// <summary>
        /// Inverse of TranslatePositionToView. With WorldSize (10, 6), view (-5, 3) gives x = 0/10
        /// = 0 and y = 1 - 6/6 = 0.
        /// </summary>
        private Vector2 TranslatePositionToModel(Vector2 position)
        {
            return new Vector2((position.x + WorldSize.x / 2) / WorldSize.x, 1 - ((position.y + WorldSize.y / 2) / WorldSize.y));
        }

        /// <summary>
        /// Converts model coordinates (origin top-left, y down, 0 to 1) into view coordinates
        /// centered on zero. With WorldSize (10, 6), model (0, 0) gives (-5, 3) and model (0.5,
        /// 0.5) gives (0, 0).
        /// </summary>
        private Vector2 TranslatePositionToView(Vector2 position)
        {
            return new Vector2(position.x * WorldSize.x - WorldSize.x / 2, (1 - position.y) * WorldSize.y - WorldSize.y / 2);
        }

        /// <summary>
        /// Unknown ids return null, which both area queries treat as no area.
        /// </summary>
        private PolygonCollider2D GetAreaByType(WorldArea areaId)
        {
            switch (areaId)
            {
                case WorldArea.Access:
                    return _accessArea;
                case WorldArea.Unscale:
                    return _unscaleArea;
                default:
                    return null;
            }
        }

        public float GetUnscaleValue()
        {
            return _unscaleValue;
        }

        /// <summary>
        /// Points outside the camera view fail before the polygon test runs.
        /// </summary>
        public bool CheckInArea(WorldArea areaId, Vector2 position)
        {
            if (!CheckInScreen(position))
            {
                return false;
            }

            var area = GetAreaByType(areaId);
            if (!area)
            {
                return false;
            }
            //по умолчанию _accessArea не enabled, включаем чтобы OverlapPoint работал корректно. в конце возвращем как и было
            area.enabled = true;
            var result = area.OverlapPoint(position);
            area.enabled = false;
            return result;
        }

        /// <summary>
        /// Compares the point against the main camera's screen corners converted to world space;
        /// points exactly on an edge count as inside.
        /// </summary>
        public bool CheckInScreen(Vector2 position)
        {
            var bottomLeft = Camera.main.ScreenToWorldPoint(Vector2.zero);
            var topRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));
            if (position.x > topRight.x || position.x < bottomLeft.x || position.y > topRight.y || position.y < bottomLeft.y)
            {
                return false;
            }

            return true;
        }

        //установка pos внутрь экрана
        public Vector2 ChangePosInScreen(Vector2 position)
        {
            var bottomLeft = Camera.main.ScreenToWorldPoint(Vector2.zero);
            var topRight = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

            // Clamps each axis separately. With corners (-5, -3) and (5, 3), position (7, -4)
            // becomes (5, -3).
            return new Vector2(Math.Min(topRight.x, Math.Max(bottomLeft.x, position.x)), Math.Min(topRight.y, Math.Max(bottomLeft.y, position.y)));
        }

        /// <summary>
        /// Returns the vector from objectPoint to the nearest point of the area's axis-aligned
        /// bounds, not of the polygon itself. It is zero when the point lies inside those bounds or
        /// when the area is unknown.
        /// </summary>
        public Vector2 GetDistanceToArea(WorldArea areaId, Vector3 objectPoint)
        {
            var area = GetAreaByType(areaId);
            if (!area)
            {
                return Vector2.zero;
            }
            // A disabled collider reports empty bounds, so it is enabled for the read and disabled
            // again afterwards.
            area.enabled = true;
            var closestPoint = area.bounds.ClosestPoint(objectPoint);
            area.enabled = false;
            return closestPoint - objectPoint;
        }

        public void AddDecoration(Decoration decoration)
        {
            // The new view becomes the acquiring decoration before the grid is rescanned, so its
            // moves report save as false.
            _acquiringDecoration = InitializeDecoration(decoration, GetSpawnPosition());
            _acquiringDecoration.Spawn();
            UpdateGrid();
        }

        /// <summary>
        /// Ends the acquiring state, then passes the view's model position and its world position
        /// to onAccepted. If the decoration has no view, onAccepted is not called.
        /// </summary>
        public void AcceptDecoration(Decoration decoration, Action<Vector2, Vector2> onAccepted)
        {
            _acquiringDecoration.StopFade();
            _acquiringDecoration = null;

            if (_decorationsViewRegistry.TryGetValue(decoration, out var view))
            {
                onAccepted(TranslatePositionToModel(view.transform.localPosition), view.transform.position);
            }
        }

        /// <summary>
        /// Clears _acquiringDecoration whether or not a view is found, which also ends an
        /// acquisition declined through the mediator. The GameObject is destroyed only when the
        /// hide animation calls back.
        /// </summary>
        public void RemoveDecoration(Decoration decoration)
        {
            if(_decorationsViewRegistry.TryGetValue(decoration, out var view))
            {
                view.Unselect();
                _decorationsViewRegistry.Remove(decoration);
                view.Hide(() => Destroy(view.gameObject));
            }
            _acquiringDecoration = null;
        }

        public void ScaleDecoration(Decoration decoration)
        {
            if (_decorationsViewRegistry.TryGetValue(decoration, out var view))
            {
                view.Scale(decoration.Scale);
                view.AnimateScale();
            }
        }

        public void ReflectDecoration(Decoration decoration)
        {
            if (_decorationsViewRegistry.TryGetValue(decoration, out var view))
            {
                view.Reflect(decoration.Reflection);
                // Reflection is applied with ApplyScale, unlike the animated path that
                // ScaleDecoration uses.
                view.ApplyScale();
            }
        }

        public void SelectDecoration(Decoration decoration)
        {
            if (_decorationsViewRegistry.TryGetValue(decoration, out var view))
            {
                view.Select();
            }
        }

        public void UnselectDecoration(Decoration decoration)
        {
            if (_decorationsViewRegistry.TryGetValue(decoration, out var view))
            {
                view.Unselect();
            }
        }

        public void ShowDenyIcon(Vector2 position)
        {
            // A single shared icon is moved to a world position and shown; HideDenyIcon only hides
            // it.
            _denyIcon.transform.position = position;
            _denyIcon.enabled = true;
        }

        public void HideDenyIcon()
        {
            _denyIcon.enabled = false;
        }

        /// <summary>
        /// Scan rebuilds the whole graph from the current scene, and it runs on every add and move.
        /// The walkable nodes are then cached for random picks.
        /// </summary>
        private void UpdateGrid()
        {
            _accessGrid.Scan();
            _walkableNodes.Clear();
            foreach (GridNode node in _accessGrid.data.gridGraph.nodes)
            {
                if (node.Walkable)
                    _walkableNodes.Add(node);
            }
        }


        /// <summary>
        /// True when the mouse pointer, or any active touch by its fingerId, is over an EventSystem
        /// object, so presses on UI never reach the world.
        /// </summary>
        private bool IsPointerOverGameObject()
        {
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                return true;

            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touches.Length; i++)
                {
                    if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.touches[i].fingerId))
                        return true;
                }
            }

            return false;
        }



        /// <summary>
        /// Returns the sorting order of a decoration view on the hit collider, or of a PetView on
        /// the collider or one of its parents. Any other hit counts as 0.
        /// </summary>
        private int GetSortingOrder(RaycastHit2D hit)
        {
            if (hit.collider != null)
            {
                if (hit.collider.GetComponent<BaseDecorationView>() != null)
                {
                    return hit.collider.GetComponent<BaseDecorationView>().GetSortingOrder();
                }
                else if (hit.collider.GetComponentInParent<PetView>() != null)
                {
                    return hit.collider.GetComponentInParent<PetView>().GetSortingOrder();
                }
            }

            return 0;
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press over UI returns from Update at once, so that frame also skips the
                // release and drag checks below.
                if (IsPointerOverGameObject())
                {
                    return;
                }

                var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                // A zero direction turns RaycastAll into a point query against colliders on the
                // DraggingObjects layer.
                var hits = Physics2D.RaycastAll(mousePosition, Vector2.zero, Mathf.Infinity, 1 << LayerMask.NameToLayer("DraggingObjects"));
                // Sorts the hits by descending sorting order, so hits[0] is the topmost decoration
                // or pet under the pointer.
                Array.Sort(hits, (a, b) =>
                {
                    var aSortingOrder = GetSortingOrder(a);
                    var bSortingOrder = GetSortingOrder(b);

                    if (aSortingOrder < bSortingOrder)
                        return 1;
                    if (aSortingOrder > bSortingOrder)
                        return -1;

                    return 0;
                });

                // While acquiring, a press on the acquiring view starts dragging it. Any other
                // press teleports that view to the pointer and ignores other decorations and the
                // pet.
                if (_acquiringDecoration != null)
                {
                    if (hits.Length > 0 && hits[0].collider && hits[0].collider.gameObject)
                    {
                        var hitDecoration = hits[0].collider.GetComponent<BaseDecorationView>();
                        if (hitDecoration == _acquiringDecoration)
                        {
                            _draggingDecoration = _acquiringDecoration;
                            _draggingDecoration.OnDecorDown();
                            return;
                        }
                    }
                    _draggingDecoration = null;
                    _acquiringDecoration.OnDecorTeleport(mousePosition);
                }
                else
                {
                    // A pet hit clears the selection, lets the pet react and starts no drag.
                    if (hits.Length > 0 && hits[0].collider && hits[0].collider.GetComponentInParent<PetView>())
                    {
                        DecorationUnselected();

                        _pet.OnClick();
                        return;
                    }

                    else if (hits.Length > 0 && hits[0].collider && hits[0].collider.gameObject)
                    {
                        // GetComponent yields null when the top hit has no decoration view, and
                        // that case falls through to the unselect path below.
                        _draggingDecoration = hits[0].collider.GetComponent<BaseDecorationView>();
                        if (_draggingDecoration != null)
                        {
                            _draggingDecoration.OnDecorDown();
                        }
                    }
                    if (_draggingDecoration == null)
                    {
                        // Clicks inside the pathfinding grid's rectangle, centered at center with
                        // size unclampedSize, send the pet walking to the clicked point; clicks
                        // outside it only unselect.
                        DecorationUnselected();

                        //движение гнома процедурно
                        if (mousePosition.x >= _accessGrid.data.gridGraph.center.x - _accessGrid.data.gridGraph.unclampedSize.x / 2 && mousePosition.x <= _accessGrid.data.gridGraph.center.x + _accessGrid.data.gridGraph.unclampedSize.x / 2
                            && mousePosition.y >= _accessGrid.data.gridGraph.center.y - _accessGrid.data.gridGraph.unclampedSize.y / 2 && mousePosition.y <= _accessGrid.data.gridGraph.center.y + _accessGrid.data.gridGraph.unclampedSize.y / 2)
                        {
                            _pet.TryWalk((Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition));
                        }
                    }
                }
            }

            // Release ends the drag and clears it, so the held-button check below stops forwarding
            // drag calls.
            if (Input.GetMouseButtonUp(0) && _draggingDecoration != null)
            {
                _draggingDecoration.OnDecorUp();
                _draggingDecoration = null;
            }

            if (Input.GetMouseButton(0) && _draggingDecoration != null)
            {
                _draggingDecoration.OnDecorDrag();
            }
        }

        /// <summary>
        /// Zenject factory that creates a WorldView from a World.
        /// </summary>
        public class Factory : PlaceholderFactory<World, WorldView>
        {

        }
    }
}
