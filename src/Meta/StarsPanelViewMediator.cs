/*
 * Feeds StarsPanelView from the Player model. It derives slider progress, remaining experience and
 * the next star's reward from the player's star thresholds. These go to Initialize on registration
 * and to the animated UpdateView on each experience update. Experience-collect requests are
 * forwarded to the view's fly animation.
 */
using System;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class StarsPanelViewMediator : Mediator<StarsPanelView>
    {
        [Inject]
        private Player _player;
        [Inject]
        private PlayerExperienceUpdateSignal _playerExperienceUpdateSignal;
        [Inject]
        private ExperienceCollectSignal _experienceCollectSignal;
        
        public override void OnRegister()
        {
            _playerExperienceUpdateSignal.Listen(OnPlayerExperienceUpdate);
            _experienceCollectSignal.Listen(OnExperienceCollect);
            
            CalcUpdateParams(out var progress, out var nextStarNeededExperience, out var nextStarReward);
            
            View.Initialize(_player.Stars, progress, nextStarNeededExperience, nextStarReward);
        }

        public override void OnRemove()
        {
            _playerExperienceUpdateSignal.Unlisten(OnPlayerExperienceUpdate);
            _experienceCollectSignal.Unlisten(OnExperienceCollect);
        }
        
        /// <summary>
        /// Only the position is used; the Vector2 widens to the view's Vector3 with z 0. The panel
        /// redraws later, on the experience update signal, rather than here.
        /// </summary>
        private void OnExperienceCollect(int experience, Vector2 position, Action onComplete)
        {
            View.CollectExperience(position, onComplete);
        }

        private void UpdatePlayerExperience()
        {
            CalcUpdateParams(out var progress, out var nextStarNeededExperience, out var nextStarReward);
            
            View.UpdateView(_player.Stars, progress, nextStarNeededExperience, nextStarReward);
        }

        private void OnPlayerExperienceUpdate(int experience)
        {
            UpdatePlayerExperience();
        }
        
        /// <summary>
        /// Experience is treated as a running total. For example, thresholds of 100 for the current
        /// star and 300 for the next, with 250 experience, give 50 remaining and progress 1 -
        /// 50/200 = 0.75.
        /// </summary>
        private void CalcUpdateParams(out float progress, out int nextStarNeededExperience, out StarReward nextStarReward)
        {
            var curStarNeededExperience = _player.GetNeededExperience(_player.Stars);
            var nextStarNeededExperienceTotal = _player.GetNeededExperience(_player.Stars + 1);
                
            // Clamped at 0 so experience past the next threshold shows a full bar; a remaining
            // value of 0 makes the tooltip show its all-earned caption.
            nextStarNeededExperience = Math.Max(0, nextStarNeededExperienceTotal - _player.Experience);
            progress = 1.0f - nextStarNeededExperience / (float)(nextStarNeededExperienceTotal - curStarNeededExperience);
            
            nextStarReward = _player.GetRewardForStar(_player.Stars + 1);
        }
    }
}
