/*
 * A window that lists every world, marks the current one, and dims the ones the player's star
 * count has not unlocked. It reports the id of the world whose switch button was pressed.
 */
using System;
using UnityEngine;

namespace ObroMex.Meta
{
    public class LocationsWindowOptions : WindowOptions
    {
        public int CurrentWorldId { get; set; }
        public int Stars { get; set; }
    }

    public class LocationsWindow : Window
    {
        public event Action<int> SwitchWorldButtonClicked = delegate { };

        [SerializeField] private LocationsWindowLocationView _locationView;

        /// <summary>
        /// Item views follow the order of worldPrototypes. The first world reuses the serialized
        /// template, and each later world gets a clone under the same parent. A world counts as
        /// available when stars &gt;= NeedStars, so 12 stars unlock a world that needs 12.
        /// </summary>
        public void InitializeByMediator(int currentWorldId, int stars, WorldPrototype[] worldPrototypes)
        {
            for (var index = 0; index < worldPrototypes.Length; index++)
            {
                var worldView = index == 0 ? _locationView : Instantiate(_locationView, _locationView.transform.parent.transform);
                var world = worldPrototypes[index];

                worldView.Initialize(world, world.Id == currentWorldId, stars >= world.NeedStars);
                // world is declared inside the loop, so each handler keeps its own world id.
                worldView.SwitchButtonClicked += () => { SwitchWorldButtonClicked(world.Id); };
            }
        }
    }
}
