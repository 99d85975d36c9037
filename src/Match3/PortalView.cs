/*
 * Sets a portal renderer's sorting order to the shared portal layer so portals draw in a fixed
 * order among the other field sprites.
 */
using UnityEngine;
using Zenject;


namespace ObroMex.Match3 {
    [RequireComponent (typeof (Renderer))]
    public class PortalView : View {
        public void Initialize () {
            var spriteRenderer = GetComponent<Renderer> ();

            spriteRenderer.sortingOrder = FieldViewUtils.Layers.Portals;
        }

        public class Factory : PlaceholderFactory<PortalView> {}
    }
}
