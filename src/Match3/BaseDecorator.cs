namespace ObroMex.Match3
{
    /// <summary>
    /// A cover over another element (Element), possibly over another cover. A hit above level 1
    /// leaves the same cover one level lower over the same element; a hit at level 1 leaves the
    /// element itself.
    /// </summary>
    public abstract class BaseDecorator : BaseElement, IDecorator
    {
        protected BaseDecorator(int level)
        {
            // Level data may omit the level, which reads as 0.
            Level = level < 1 ? 1 : level;
        }

        public int Level { get; private set; }
        public IElement Element { get; set; }

        public IElement GetPrimaryElement()
        {
            return Element is IDecorator decorator ? decorator.GetPrimaryElement() : Element;
        }

        public void SetPrimaryElement(IElement element)
        {
            if (Element is IDecorator decorator)
                decorator.SetPrimaryElement(element);
            else
                Element = element;
        }

        /// <summary>
        /// Disposes the covered elements too; plain Dispose leaves them alone, since the covered
        /// element lives on as the next state.
        /// </summary>
        public void RecursiveDispose()
        {
            if (Element is IDecorator decorator)
                decorator.RecursiveDispose();
            else
                Element?.Dispose();
            Dispose();
        }

        /// <summary>
        /// Copies the covered elements too, so changing the copy's primary element leaves the
        /// original alone.
        /// </summary>
        public override IElement Clone()
        {
            var clone = (BaseDecorator) base.Clone();
            clone.Element = Element?.Clone();
            return clone;
        }

        public override IElement NextState()
        {
            if (Level <= 1)
                return Element;

            var next = (BaseDecorator) base.Clone();
            next.Level = Level - 1;
            return next;
        }
    }
}
