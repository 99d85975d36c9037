/*
 * Connects the sun toolbar to the accruing bonus signals: progress and collecting go straight to
 * view methods, emit goes through an adapter, and all three listeners are removed in OnRemove.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3
{
    public class SunToolbarViewMediator : Mediator<SunToolbarView>
    {
        [Inject]
        private AccrueBonusProgressSignal _accrueBonusProgressSignal;

        [Inject]
        private AccrueBonusEmitSignal _accrueBonusEmitSignal;

        [Inject]
        private AccrueBonusCollectingSignal _accrueBonusCollectingSignal;

        public override void OnRegister()
        {
            _accrueBonusProgressSignal.Listen(View.DrawProgress);
            _accrueBonusEmitSignal.Listen(OnAccrueBonusEmit);
            _accrueBonusCollectingSignal.Listen(View.CollectAccrueBonus);
        }

        public override void OnRemove()
        {
            // Unlisten with the same method groups works because delegates with the same target
            // and method compare equal.
            _accrueBonusProgressSignal.Unlisten(View.DrawProgress);
            _accrueBonusEmitSignal.Unlisten(OnAccrueBonusEmit);
            _accrueBonusCollectingSignal.Unlisten(View.CollectAccrueBonus);
        }

        /// <summary>
        /// Adapts the three-argument emit signal to the view by passing the sun along.
        /// </summary>
        private void OnAccrueBonusEmit(Sun sun, IElement element, Action onComplete)
        {
            View.EmitAccrueBonus(sun);
        }
    }
}
