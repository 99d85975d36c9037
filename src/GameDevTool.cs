/*
 * Adds debug actions for a running match-three level to the DevTool panel: showing a hint,
 * shuffling the field, completing every task, zeroing the move count, and starting a bot for one
 * level or a chain. Each handler triggers the matching injected command or signal and then calls
 * ToggleActive. The complete and zero-moves actions change game state first and then request a
 * game iteration.
 */
using System;
using Zenject;
using ObroMex.Match3;
using UnityEngine;
using Newtonsoft.Json;
using ObroMex;

namespace ObroMex
{
    public class GameDevTool : DevTool
    {
        [Inject]
        private Game _game;
        [Inject]
        private TryShowBestHintCommand _tryShowBestHintCommand;
        [Inject]
        private ShuffleFieldSignal _shuffleFieldSignal;
        [Inject]
        private RequestGameIterationCommand _requestGameIterationCommand;
        [Inject]
        private ActivateBotModeCommand _activateBotModeCommand;
        [Inject]
        private TaskUpdateSignal _taskUpdateSignal;
        [Inject]
        private MovesUpdateSignal _movesUpdateSignal;

        private void ShowMoveHint()
        {
            _tryShowBestHintCommand.Execute();
            ToggleActive();
        }

        private void ShuffleField()
        {
            _shuffleFieldSignal.Fire(true);
            ToggleActive();
        }
        
        /// <summary>
        /// Every task is completed and announced before the iteration is requested, so that
        /// iteration runs with all tasks already complete.
        /// </summary>
        private void CompleteLevel()
        {
            foreach(var task in _game.Tasks)
            {
                task.Complete();
                _taskUpdateSignal.Fire(task);
            }
            _requestGameIterationCommand.Execute();
            ToggleActive();
        }
        
        /// <summary>
        /// Moves are zeroed and the new count is announced before the iteration request, so the
        /// iteration sees zero moves.
        /// </summary>
        private void LossLevel()
        {
            _game.Moves = 0;
            _movesUpdateSignal.Fire(_game.Moves);
            _requestGameIterationCommand.Execute();
            ToggleActive();
        }

        private void ActivateGameBot(BotMode mode)
        {
            _activateBotModeCommand.Execute(mode);
            ToggleActive();
        }

        /// <summary>
        /// Draws one row per action with Unity's immediate-mode layout. Each button is checked on
        /// every GUI pass and runs its action in the pass where it was clicked. Widths are
        /// fractions of the screen width; for example, 0.2 of a 1080-pixel screen is 216 pixels.
        /// </summary>
        protected override void RenderGamePrefs()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Отображение подсказки", GUILayout.Width(Screen.width * 0.2f));
            if (GUILayout.Button("Выполнить", GUILayout.Width(Screen.width * 0.2f)))
            {
                ShowMoveHint();
            }
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label("Перемешивание поля", GUILayout.Width(Screen.width * 0.2f));
            if (GUILayout.Button("Выполнить", GUILayout.Width(Screen.width * 0.2f)))
            {
                ShuffleField();
            }
            GUILayout.EndHorizontal();

            
            GUILayout.BeginHorizontal();
            GUILayout.Label("Выполнить все цели", GUILayout.Width(Screen.width * 0.2f));
            if (GUILayout.Button("Выполнить", GUILayout.Width(Screen.width * 0.2f)))
            {
                CompleteLevel();
            }
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label("Обнулить кол-во ходов", GUILayout.Width(Screen.width * 0.2f));
            if (GUILayout.Button("Выполнить", GUILayout.Width(Screen.width * 0.2f)))
            {
                LossLevel();
            }
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label("Активировать бота", GUILayout.Width(Screen.width * 0.2f));
            if (GUILayout.Button("Для уровня", GUILayout.Width(Screen.width * 0.2f)))
            {
                ActivateGameBot(BotMode.Single);
            }
            if (GUILayout.Button("Последовательно", GUILayout.Width(Screen.width * 0.2f)))
            {
                ActivateGameBot(BotMode.Chain);
            }
            GUILayout.EndHorizontal();
        }
    }
}
