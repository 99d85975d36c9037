/*
 * A store tab for one DecorationType that swaps between its active and inactive visuals and asks
 * listeners to select it when it is pressed. The tab never changes its own state on a press, so a
 * listener has to call UpdateState.
 */
using System;
using ObroMex;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ObroMex.Meta
{
    public class DecorationStoreTabView : View, IPointerDownHandler
    {
        public event Action<DecorationType> RequestTabSelection = delegate { };

        public DecorationType Type;

        [SerializeField] private GameObject _activeState;
        [SerializeField] private GameObject _inactiveState;

        public void Initialize(bool active)
        {
            UpdateState(active);
        }

        public void UpdateState(bool active)
        {
            _activeState.SetActive(active);
            _inactiveState.SetActive(!active);
        }

        /// <summary>
        /// This fires on pointer down rather than on a full click, so the request is raised as soon
        /// as the press starts.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            RequestTabSelection.Invoke(Type);
        }
    }
}
