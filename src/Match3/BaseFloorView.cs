using System;

namespace ObroMex.Match3
{
    /// <summary>
    /// Base implementation of floor view. 
    /// Derive all views of floors from BaseFloorView
    /// </summary>
    public abstract class BaseFloorView : View, IDisposable
    {
        /// <summary>
        /// Zenject factory that builds a floor view for a given IFloor.
        /// </summary>
        public class Factory : Zenject.PlaceholderFactory<IFloor, BaseFloorView>
        {
        }

        /// <summary>
        /// Gets or sets element alpha
        /// </summary>
        public abstract float Alpha { get; set; }

        /// <summary>
        /// Gets or sets element order in layer
        /// </summary>
        public abstract int Layer { get; set; }

        /// <summary>
        /// Remove element
        /// </summary>
        /// <param name="onComplete">Callback on visuals end</param>
        public virtual void RemoveElement(Action onComplete)
        {
        }

        /// <summary>
        /// Dispose element view, destroy this element
        /// </summary>
        public virtual void Dispose()
        {
            // Destroys the GameObject; subclasses that unregister elsewhere must call this last.
            Destroy(gameObject);
        }
    }
}
