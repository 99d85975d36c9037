/*
 * Declares a node that is itself an element and wraps another Element.
 */
namespace ObroMex.Match3 {
    public interface IDecorator : IElement, INode
    {
        IElement Element { get; set; }

        IElement GetPrimaryElement();
        void SetPrimaryElement(IElement element);
        void RecursiveDispose();
    }
}
