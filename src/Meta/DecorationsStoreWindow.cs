/*
 * Runs a decoration store with one tab per DecorationType and pages of _pageAmount items.
 * Initialize reads the new decorations and wires the tab and arrow buttons. InitializeByMediator
 * then supplies the data and opens a tab, so it must be called after Initialize. ShowTab filters
 * and sorts the tab's decorations, chooses a start page and builds the pagination buttons.
 * ShowPage fills the slots and reports newly seen decorations through DecorationViewed. The static
 * tab filter and page map outlive window instances, so reopening the store returns to the last tab
 * and page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ObroMex.Meta
{
    public class DecorationsStoreWindowOptions : WindowOptions
    {
        public List<DecorationPrototype> NewDecorations { get; set; }
    }
    
    public class DecorationsStoreWindow : Window
    {
        public event Action<int> AcquireDecorationButtonClicked = delegate { };
        public event Action<int> DecorationViewed = delegate { };

        [SerializeField]
        private int _pageAmount;
        [SerializeField]
        private DecorationStoreTabView[] _tabs;
        [SerializeField]
        private DecorationStoreDecorationView _decorationView;
        [SerializeField]
        private Button _previousButton;
        [SerializeField]
        private Button _nextButton;
        [SerializeField]
        private Button _paginationButton;

        private DecorationPrototype[] _decorations;
        private DecorationPrototype[] _currentDecorations;
        private Dictionary<DecorationPrototype, int> _experienceByDecorations;
        private Dictionary<DecorationPrototype, int> _archivedDecorationsCount;
        private List<DecorationPrototype> _newDecorations;
        /// <summary>
        /// Static, so every window instance shares it. It maps each tab type to the page last shown
        /// in that tab.
        /// </summary>
        private static Dictionary<DecorationType, int> _pages = new Dictionary<DecorationType, int>();
        private static DecorationType _activeTypeFilter = DecorationType.Object;
        private int _playerLevel;
        private int _currentPage;
        private int _pagesCount;
        private DecorationStoreDecorationView[] _decorationsViews;
        public List<Button> _paginationButtons;

        private Vector2 _firstPressPos;
        private Vector2 _secondPressPos;
        private Vector2 _currentSwipe;

        private void Awake()
        {
            // Slots start empty and are created lazily on the first ShowPage.
            _decorationsViews = new DecorationStoreDecorationView[_pageAmount];
            _paginationButtons = new List<Button>();
        }

        public override void Initialize(WindowOptions options)
        {
            base.Initialize(options);
            var decorationsStoreWindowOptions = (DecorationsStoreWindowOptions)options;
            _newDecorations = decorationsStoreWindowOptions.NewDecorations;

            foreach (var tab in _tabs)
            {
                tab.RequestTabSelection += ShowTab;
            }

            _previousButton.onClick.AddListener(() => ShowPage(_currentPage - 1));
            _nextButton.onClick.AddListener(() => ShowPage(_currentPage + 1));
            UpdateTabsState();
        }

        public void InitializeByMediator(
            DecorationPrototype[] decorations,
            Dictionary<DecorationPrototype, int> experienceByDecorations,
            Dictionary<DecorationPrototype, int> archivedDecorationsCount,
            int playerLevel)
        {
            _decorations = decorations;
            _experienceByDecorations = experienceByDecorations;
            _archivedDecorationsCount = archivedDecorationsCount;
            _playerLevel = playerLevel;

            // The type of the first new decoration overrides the tab that was remembered.
            if (_newDecorations.Count > 0)
            {
                _activeTypeFilter = _newDecorations[0].DecorationType;
            }
            ShowTab(_activeTypeFilter);
        }

        /// <summary>
        /// If nothing is locked, returns the last page; if the first item is locked, returns page
        /// 0. Otherwise returns the page of the last unlocked item, using integer division. For
        /// example, lockedIndex 7 with 6 per page gives 6 / 6 = page 1.
        /// </summary>
        private int GetActualPage()
        {
            int lockedIndex = Array.FindIndex(_currentDecorations, (DecorationPrototype decoration) => decoration.AccessLevel > _playerLevel);
            if (lockedIndex == -1)
            {
                // With no decorations in the tab, _pagesCount is 0 and this returns page 0.
                return Math.Max(0, _pagesCount - 1);
            }

            if (lockedIndex == 0)
            {
                return 0;
            }

            return (int)Mathf.Floor((lockedIndex - 1) / _pageAmount);
        }

        private int GetPageByDecorationId(int decorationId)
        {
            int index = Array.FindIndex(_currentDecorations, (DecorationPrototype decoration) => decoration.Id == decorationId);
            if (index == -1)
            {
                return 0;
            }
            // Uses integer division, so index 13 with 6 per page gives page 2. An unknown id falls
            // back to page 0.
            return (int)Mathf.Floor(index / _pageAmount);
        }

        private void ShowTab(DecorationType type)
        {
            _activeTypeFilter = type;
            UpdateTabsState();

            _currentDecorations = _decorations.Where(decoration => decoration.DecorationType == _activeTypeFilter).ToArray();

            // Sorts decorations with an archived count above zero first, then by ascending
            // AccessLevel, then by ascending Price. Every decoration in the tab must be a key in
            // _archivedDecorationsCount, or the lookup throws.
            Array.Sort(_currentDecorations, (DecorationPrototype a, DecorationPrototype b) =>
            {
                int aArchived = (!(_archivedDecorationsCount[a] > 0)) ? 0 : 1;
                int bArchived = (!(_archivedDecorationsCount[b] > 0)) ? 0 : 1;
                if (aArchived != bArchived)
                {
                    return bArchived - aArchived;
                }

                if (a.AccessLevel == b.AccessLevel)
                {
                    return a.Price - b.Price;
                }

                return a.AccessLevel - b.AccessLevel;
            });

            // Uses float division before Ceil, so 13 items with 6 per page gives 3 pages.
            _pagesCount = (int)Mathf.Ceil((float)_currentDecorations.Length / _pageAmount);

            // The start page is chosen in order: the page of a new decoration in this tab, then
            // the page remembered for the tab, then GetActualPage.
            int newDecorationIndex = _newDecorations.FindIndex((DecorationPrototype decoration) => decoration.DecorationType == _activeTypeFilter);
            if (newDecorationIndex >= 0)
            {
                _currentPage = GetPageByDecorationId(_newDecorations[newDecorationIndex].Id);
            }
            else if (_pages.ContainsKey(_activeTypeFilter))
            {
                _currentPage = _pages[_activeTypeFilter];
            }
            else
            {
                _currentPage = GetActualPage();
            }

            for (int i = 0; i < _pagesCount; i++)
            {
                if (i >= _paginationButtons.Count)
                {
                    // Buttons build up across tab switches. The first reuses the serialized
                    // template, and later ones are clones. pageId is copied on each iteration so
                    // each closure keeps its own page.
                    Button paginationButton = ((i == 0) ? _paginationButton : Instantiate(_paginationButton, _paginationButton.transform.parent.transform));
                    _paginationButtons.Add(paginationButton);
                    int pageId = i;
                    paginationButton.onClick.AddListener(delegate
                    {
                        ShowPage(pageId);
                    });
                }

                _paginationButtons[i].gameObject.SetActive(true);
                _paginationButtons[i].interactable = _currentPage != i;
            }

            // Hides the extra buttons left from a tab that had more pages.
            for (int j = _pagesCount; j < _paginationButtons.Count; j++)
            {
                _paginationButtons[j].gameObject.SetActive(false);
            }

            ShowPage(_currentPage);
        }

        private void ShowPage(int pageId)
        {
            _previousButton.interactable = pageId > 0;
            _nextButton.interactable = pageId < _pagesCount - 1;
            // Re-enables the button of the page that was current before marking the new one.
            _paginationButtons[_currentPage].interactable = true;
            _currentPage = pageId;
            _pages[_activeTypeFilter] = pageId;
            _paginationButtons[_currentPage].interactable = false;

            for (int i = 0; i < _pageAmount; i++)
            {
                DecorationStoreDecorationView decorationStoreDecorationView = _decorationsViews[i];
                if (!decorationStoreDecorationView)
                {
                    // Slot 0 reuses the template view, and the other slots are clones under the
                    // same parent.
                    decorationStoreDecorationView = ((i == 0) ? _decorationView : Instantiate(_decorationView, _decorationView.transform.parent.transform));
                    // Adds the window event's current delegate value, so clicks reach the handlers
                    // subscribed to the window at this point.
                    decorationStoreDecorationView.AcquireDecorationButtonClicked += AcquireDecorationButtonClicked;
                    _decorationsViews[i] = decorationStoreDecorationView;
                }

                if (pageId * _pageAmount + i < _currentDecorations.Length)
                {
                    var decorationPrototype = _currentDecorations[pageId * _pageAmount + i];
                    int newIndex = _newDecorations.IndexOf(decorationPrototype);
                    if (newIndex >= 0)
                    {
                        // Removing the decoration means DecorationViewed fires only once per
                        // decoration, while newIndex still marks it as new for this render.
                        _newDecorations.RemoveAt(newIndex);
                        DecorationViewed(decorationPrototype.Id);
                    }
                    // A decoration is unlocked when the player level is at least its AccessLevel.
                    // It needs entries in both dictionaries.
                    decorationStoreDecorationView.SetData(decorationPrototype, _experienceByDecorations[decorationPrototype], _archivedDecorationsCount[decorationPrototype], _playerLevel >= decorationPrototype.AccessLevel, newIndex >= 0);
                }
                else
                {
                    // Clears the slots past the end of the list on a last page that is only partly
                    // filled.
                    decorationStoreDecorationView.SetEmpty();
                }
            }
        }

        private void UpdateTabsState()
        {
            foreach (var decorationStoreTabView in _tabs)
            {
                decorationStoreTabView.UpdateState(decorationStoreTabView.Type == _activeTypeFilter);
            }
        }
    }
}
