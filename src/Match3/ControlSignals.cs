/*
 * Declares Zenject signals for player and control input: hitting and removing slots, elements and
 * floors, toggling and swapping, hints and selection, buying or rejecting moves, boosters, bot
 * mode, instant exit and floats. Each class only fixes the types and order of its payload, such as
 * a Slot with RemoveElementOptions.
 */
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class HitSlotSignal : Signal<Slot, RemoveElementOptions> { }

    public class RemoveElementSignal : Signal<IElement, RemoveElementOptions> { }

    public class RemoveFloorSignal : Signal<IFloor, RemoveElementOptions> { }

    public class ResetHintSignal : Signal { }

    /// <summary>
    /// Carries a grid position and an interaction type instead of a Slot.
    /// </summary>
    public class ToggleSlotSignal : Signal<Vector2Int, SlotInteractionType> { }

    /// <summary>
    /// Carries the slots of a swap as an array.
    /// </summary>
    public class MakeSwapMoveSignal : Signal<Slot[]> { }
    
    public class MakeToggleMoveSignal : Signal<Slot> { }
    
    public class DebugRemoveElementSignal : Signal<Vector2Int> { }
    
    public class AccrueBonusSignal : Signal<Bomb, RemoveElementOptions> { }

    public class RequestGameFinishSignal : Signal { }

    public class TryShowBestHintSignal : Signal { }

    public class ShowHintSignal : Signal<Hint> { }

    public class ResetSelectionSignal : Signal { }

    public class BuyMovesSignal : Signal { }

    public class RejectMovesBuyingSignal : Signal { }

    public class ActivateBoosterSignal : Signal<BoosterType> { }

    public class DeactivateBoosterSignal : Signal { }

    public class ApplyBoosterSignal : Signal<Slot> { }

    public class ActivateBotModeSignal : Signal<BotMode> { }
    
    public class ProcessInstantExitSignal : Signal { }

    public class SaveFloatsSignal : Signal { }

    public class BuyFloatsMovesSignal : Signal { }
    
    public class RejectFloatsMovesBuyingSignal : Signal { }
}
