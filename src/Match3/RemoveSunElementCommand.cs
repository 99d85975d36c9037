/*
 * Removes a sun element together with every element of one color. The color comes from the reagent
 * if it is colored, and otherwise is the most common color on the field; it is stored on the sun.
 * The removing signal gets three callbacks. The first collects and locks matching elements, the
 * second unlocks each one and removes it with the sun as source, and the third finishes the sun's
 * own removal. In this class's override, the third also hits the sun's floor and neighbours.
 */
using System.Linq;

using Zenject;

namespace ObroMex.Match3
{
    public class RemoveSunElementCommand : RemoveElementCommand
    {
        [Inject] private SunElementRemovingSignal _sunElementRemovingSignal = default;

        protected override void InternalExecute(IElement element, RemoveElementOptions options)
        {
            var sunElement = (Sun)element;

            sunElement.Remove();

            var removingOptions = new RemoveElementOptions()
            {
                Source = sunElement,
            };
            // A reagent that is not a ColoredElement, or a missing one, falls back to the field's
            // most common color.
            var color = (options.Reagent as ColoredElement)?.Color ?? GetMostUsedElementColor();
            sunElement.Color = color;
            // The collecting step is passed as a lambda, so the field is scanned when the signal's
            // handler calls it, not now.
            _sunElementRemovingSignal.Fire(sunElement, () => GetElementsForRemoving(color, removingOptions),
                (elements) => OnRemoveElements(elements, removingOptions),
                () => OnElementRemoved(sunElement, options));
        }

        private IElement[] GetElementsForRemoving(ElementColor color, RemoveElementOptions options) =>
            Game.Field
                .Where(slot =>
                {
                    if (slot?.Element == null)
                    {
                        return false;
                    }

                    // Elements that refuse removal under the sun's options are skipped.
                    if (!slot.Element.CanBeRemoved(options))
                    {
                        return false;
                    }

                    var resultElement = slot.Element;
                    var decorator = resultElement as IDecorator;
                    if (decorator != null)
                    {
                        // Box and dirt decorators shield their primary element from the sun, even
                        // when its color matches.
                        if (decorator is BoxDecorator || decorator is DirtDecorator)
                        {
                            return false;
                        }

                        // Other decorators are matched by their primary element's color, but the
                        // decorator itself is collected.
                        resultElement = decorator.GetPrimaryElement();
                    }

                    // A non-colored element gives null, which never equals a color.
                    return (resultElement as ColoredElement)?.Color == color;
                })
                .Select(slot =>
                {
                    // ToArray runs this once for each selected slot, locking falling and catching
                    // the element until OnRemoveElements releases them.
                    slot.LockFall();
                    slot.Element.Catch();
                    return slot.Element;
                })
                .ToArray();

        private ElementColor GetMostUsedElementColor()
        {
            var colors = new System.Collections.Generic.List<ElementColor>();
            foreach (var slot in Game.Field)
            {
                if (slot?.Element == null)
                {
                    continue;
                }

                var element = slot.Element;
                var decorator = element as IDecorator;
                if (decorator != null)
                {
                    element = decorator.GetPrimaryElement();
                }

                if (element is ColoredElement coloredElement)
                {
                    colors.Add(coloredElement.Color);
                }
            }

            var groupedColors = colors.GroupBy(n => n);
            // OrderByDescending is stable, so among tied colors the one met first in field order
            // wins. For Red, Blue, Blue, Red both count 2, so the result is Red. An empty field
            // gives default(ElementColor).
            return groupedColors.OrderByDescending(g => g.Count()).Select(g => g.Key).FirstOrDefault();
        }

        private void OnRemoveElements(IElement[] lockedElements, RemoveElementOptions options)
        {
            foreach (var element in lockedElements)
            {
                // Each element is unlocked and released before going through the removal signal,
                // so Execute's checks run with the sun as source.
                element.Slot.ReleaseFall();
                element.Release();
                RemoveElementSignal.Fire(element, options);
            }
        }

        protected override void OnElementRemoved(IElement element, RemoveElementOptions options)
        {
            // The sun's floor and neighbours are hit only here, when its removal completes, using
            // the caller's original options.
            RemoveSideElements(element, options);
            base.OnElementRemoved(element, options);
        }
    }
}
