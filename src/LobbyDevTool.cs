/*
 * Adds a lobby debug button that makes the pet hungry by resetting its last feed time to zero and
 * then firing the profile save signal.
 */
using Zenject;
using UnityEngine;
using Newtonsoft.Json;

namespace ObroMex
{
    public class LobbyDevTool : DevTool
    {
        [Inject]
        private Player _player;
        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;

        protected override void RenderLobbyPrefs()
        {
            if (GUILayout.Button("Сделать питомца голодным", GUILayout.Width(Screen.width * 0.5f)))
            {
                SetPetHungry();
                ToggleActive();
            }
        }

        private void SetPetHungry()
        {
            // With zero, PetIsHungry holds once Now exceeds FeedPetTimeout and Level reaches
            // FeedPetLevelMin.
            _player.PetLastFeedTime = 0;
            _savePlayerProfileSignal.Fire();
        }
    }
}
