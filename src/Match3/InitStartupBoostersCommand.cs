/*
 * Places the level's startup boosters on random plain chips, once, when the field is at rest and
 * no move tutorial is active. Execute starts a coroutine that replaces chips one at a time with a
 * 0.15 second pause. The run is bracketed by Animate(true) and Release(true), and each booster
 * type is added to UsedStartupBoosters after all its elements are placed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace ObroMex.Match3 {
    public class InitStartupBoostersCommand : ICommand {
        [Inject] private Game _game;
        [Inject] private IRoutineRunner _routineRunner;
        [Inject] private ElementReplaceSignal _elementReplaceSignal;

        private IEnumerator ExecuteRoutine() {
            // Set first, so Execute calls made while the coroutine runs do not start a second one.
            _game.StartupBoostersProcessed = true;
            _game.Animate(true);

            // Candidates are idle chips that are not marked chips. They are collected once and
            // shared by all booster types.
            var slots = _game.Field.
                Where(slot => slot?.Element is Chip && !(slot.Element is MarkedChip) && slot.Element.NotBusy).
                ToList();

            foreach (var boosterType in _game.StartupBoosters) {
                var boosters = GetSpawningElementsByBoosterType(boosterType);

                // A type whose elements outnumber the remaining candidates is skipped whole and
                // not recorded as used. For example, StartWithBombs needs 2 slots.
                if (slots.Count < boosters.Length) continue;

                foreach (var booster in boosters) {
                    var index = Random.Range(0, slots.Count);
                    var slot = slots[index];

                    // Removing the picked slot keeps two boosters off the same slot.
                    slots.RemoveAt(index);

                    var previousElement = slot.Element;

                    slot.SetElement(booster);
                    // The booster stays caught until the replace animation calls its Release.
                    booster.Catch();
                    _elementReplaceSignal.Fire(previousElement, booster, booster.Release);

                    yield return new WaitForSeconds(0.15f);
                }

                _game.UsedStartupBoosters.Add(boosterType);
            }

            _game.Release(true);
        }

        public void Execute() {
            if (_game.StartupBoostersProcessed) return;
            if (!_game.FieldAtRest()) return;
            if (_game.GetCurrentMoveTutorial() != null) return;

            _routineRunner.StartCoroutine(ExecuteRoutine());
        }

        private static IElement[] GetSpawningElementsByBoosterType(BoosterType type) {
            switch (type) {
                case BoosterType.StartWithBombs:
                    return new IElement[] {
                        new Bomb() {Level = 2},
                        new Bomb() {Level = 2}
                    };
                case BoosterType.StartWithSun:
                    return new IElement[] {
                        new Sun()
                    };
                case BoosterType.StartWithSunAndBombs:
                    return new IElement[] {
                        new Sun(),
                        new Bomb() {Level = 3}
                    };
                default:
                    // Any booster type not listed above throws.
                    throw new System.Exception("Unknown booster type");
            }
        }
    }
}
