/*
 * Declares Zenject signals that report game events: element replace, fall, emit, removal and
 * spawn, figure, bomb and sun removal, swaps, hints, selection, bonuses, shuffling, tasks, moves,
 * level results, level fetching, boosters, tutorials, floats and screws. Many payloads end with an
 * Action or carry a delegate, and each class only fixes the types and order of its payload.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class ElementReplaceSignal : Signal<IElement, IElement, Action> { }
    
    public class HintShowingSignal : Signal<Hint> { }

    public class HintResetSignal : Signal<Hint> { }

    public class ElementFallingSignal : Signal<IElement, bool, Action> { }

    public class ElementEmitSignal : Signal<IElement, Action> { }

    /// <summary>
    /// Payload order is the chip array, two elements, then the Action.
    /// </summary>
    public class FigureRemovingSignal : Signal<Chip[], IElement, IElement, Action> { }
    
    public class MatchRemovingSignal : Signal<bool> { }

    public class ElementSelectionSignal : Signal<IElement> { }

    public class SelectionResetSignal : Signal<IElement> { }

    public class ElementTouchedSignal : Signal<IElement> { }

    public class AccrueBonusCollectingSignal : Signal<Vector2Int, Action> { }

    public class AccrueBonusProgressSignal : Signal<float> { }

    public class AccrueBonusEmitSignal : Signal<Sun, IElement, Action> { }

    public class FieldShufflingSignal : Signal<IElement[], IElement[], Action> { }

    public class GameFinishingSignal : Signal<bool> { }

    public class CompleteLevelSignal : Signal<int, int, int, int> { }
    
    public class LossLevelSignal : Signal { }

    public class ElementRemovingSignal : Signal<IElement, Action> { }

    public class ElementSpawnSignal : Signal<IElement, Action> { }
    
    public class NodeRemovedSignal: Signal<INode, RemoveElementOptions> { }
    
    public class FloorRemovingSignal : Signal<IFloor, Action> { }

    public class FloorSpawnSignal : Signal<IFloor> { }

    public class TaskUpdateSignal : Signal<ITask> { }
    
    public class TaskCollectSignal : Signal<ITask, INode, Action> { }

    public class ElementsSwappingSignal : Signal<IElement[], bool, Action> { }

    public class MoveMadeSignal : Signal { }

    public class MovesUpdateSignal : Signal<int> { }

    /// <summary>
    /// Besides the bomb and its positions, it carries an Action&lt;int&gt; and a plain Action, so a
    /// receiver gets two callbacks of different shapes.
    /// </summary>
    public class BombElementRemovingSignal : Signal<Bomb, Vector2Int[], Action<int>, Action> { }
    
    public class BombRemovingAnimationSignal : Signal<Bomb, bool> { }

    /// <summary>
    /// Carries a Func that returns elements and an Action that takes elements, so a receiver gets
    /// elements through calls instead of as a value.
    /// </summary>
    public class SunElementRemovingSignal : Signal<Sun, Func<IElement[]>, Action<IElement[]>, Action> { }
    
    /// <summary>
    /// Carries two suns and two separate Actions.
    /// </summary>
    public class ComboSunElementsRemovingSignal : Signal<Sun, Sun, Action, Action> { }

    public class EndMovesSignal : Signal<MovesShopItem> { }
    
    public class LevelFetchedSignal : Signal<Level> { }
    
    public class LevelFetchingErrorSignal : Signal { }
    
    public class BoosterActivationSignal : Signal<BoosterType> { }
    
    public class BoosterDeactivationSignal : Signal<BoosterType> { }
    
    public class BoosterApplySignal : Signal<BoosterType, Slot, Action> { }
    
    public class GameTutorialShowSignal : Signal<GameTutorialOptions> { }

    public class EndFloatsMovesSignal : Signal<FloatsMovesShopItem, int> { }

    public class FloatRaiseUpSignal : Signal<Float, IElement, Action> { }
    
    public class ScrewMovesUpdateSignal : Signal<int> { }
    
    public class ScrewActivateSignal : Signal<Screw, IElement[], Action> { }
}
