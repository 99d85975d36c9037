/*
 * Buys a decoration by prototype id or restores one from the player's archive, in two phases.
 * Execute checks funds and builds a new Decoration at scale 1 with no reflection. It then fires
 * the started signal with the experience the decoration would give and with accept and decline
 * callbacks, and changes no player state itself. OnAccept charges the player or takes the id out
 * of the archive, adds the decoration to the current world, and fires the accepted signal with a
 * placement callback. That callback sets the position, saves the world and saves the profile. For
 * purchases it also first reports currency, experience, stars and an analytics transaction.
 */
using System.Linq;
using ObroMex.Clicker;
using UnityEngine;
using Zenject;

namespace ObroMex.Meta
{
    public class AcquireDecorationCommand : ICommand<int>
    {
        [Inject] 
        private MetaGame _metaGame;
        
        [Inject] 
        private Player _player;

        [Inject] 
        private ClickerEvents _clicker;

        [Inject]
        private SavePlayerProfileSignal _savePlayerProfileSignal;
        
        [Inject]
        private SaveCurrentWorldCommand _saveCurrentWorldCommand;
        
        [Inject]
        private SoftCurrencyUpdateSignal _softCurrencyUpdateSignal;
        
        [Inject]
        private SoftCurrencyLackSignal _softCurrencyLackSignal;
        
        [Inject]
        private PlayerExperienceUpdateSignal _playerExperienceUpdateSignal;
        
        [Inject] 
        private ItemBoughtSignal _itemBoughtSignal;
        
        [Inject] 
        private DecorationAcquireStartedSignal _decorationAcquireStartedSignal;
        
        [Inject] 
        private DecorationAcquireAcceptedSignal _decorationAcquireAcceptedSignal;
        
        [Inject] 
        private DecorationAcquireDeclinedSignal _decorationAcquireDeclinedSignal;
        
        [Inject] 
        private StarEarnedSignal _starEarnedSignal;
        
        [Inject]
        private ExperienceCollectSignal _experienceCollectSignal;
            
        public void Execute(int decorId)
        {
            // First throws when no prototype has this id.
            var prototype = _metaGame.DecorationPrototypes.First(proto => proto.Id == decorId);
            
            // Archived decorations come back free, so the funds check covers only ones not in the
            // archive. For example, price 100 with 80 soft currency and no archived copy fires the
            // lack signal and stops.
            if (!_player.ArchivedDecorations.Contains(decorId) && _player.SoftCurrency < prototype.Price)
            {
                _softCurrencyLackSignal.Fire();
                return;
            }
        
            // Restoring an archived decoration shows 0 experience, which matches OnAccept: it
            // accrues none on that branch.
            var experience = !_player.ArchivedDecorations.Contains(decorId) ? _metaGame.ConvertPriceToExperience(prototype.Price) : 0;
        
            var decoration = new Decoration(prototype)
            {
                Scale = 1,
                Reflection = false                
            };

            _decorationAcquireStartedSignal.Fire(decoration, experience, () => OnAccept(decoration), () => OnDecline(decoration));   
        }

        private void OnAccept(Decoration decoration)
        {
            var decorId = decoration.PrototypeId;
            var purchased = false;
            var newStarEarned = false;
            
            // The archive is checked again here rather than reusing the result from Execute,
            // because this runs later, when the callback is invoked.
            if (_player.ArchivedDecorations.Contains(decorId))
            {
                _player.ArchivedDecorations.Remove(decorId);
            }
            else
            {
                // The balance is taken for real only now, and the take can still fail. In that
                // case the decline handling runs before the lack signal, and the decoration is
                // never added to the world.
                if (!_player.TakeSoftCurrency(decoration.Price))
                {
                    OnDecline(decoration);
                    _softCurrencyLackSignal.Fire();
            
                    return;
                }

                // Comparing the star count before and after accruing shows whether this purchase
                // crossed a star threshold. For example, 2 before and 3 after sets newStarEarned.
                var oldStars = _player.Stars;
                _player.AccrueExperience(_metaGame.ConvertPriceToExperience(decoration.Price));
                
                newStarEarned = oldStars < _player.Stars;
                purchased = true;
            }
        
            // The decoration joins the world before it has a position; its position is set only
            // inside the placement callback below.
            _metaGame.CurrentWorld.Decorations.Add(decoration);
        
            // The callback gets the chosen position and a world position; the world position is
            // used only as an argument to the experience collect signal.
            _decorationAcquireAcceptedSignal.Fire(decoration, (position, worldPosition) =>
            {
                decoration.Position = position;
            
                // Saving after the position is set means the stored JSON includes the placement.
                _saveCurrentWorldCommand.Execute();
            
                if (purchased)
                {
                    _softCurrencyUpdateSignal.Fire(_player.SoftCurrency);

                    // The experience update and star signals wait for the collect signal's
                    // callback rather than firing straight away.
                    _experienceCollectSignal.Fire(_player.Experience, worldPosition, () =>
                    {
                        _playerExperienceUpdateSignal.Fire(_player.Experience);

                        if (newStarEarned)
                        {
                            _starEarnedSignal.Fire(_player.Stars);
                        }
                    });
            
                    _itemBoughtSignal.Fire();

                    // Amount is the prototype price and RefId the prototype id of the decoration
                    // bought.
                    _clicker.PushEvent(new TransactionEvent()
                    {
                        LevelId = _player.Level,
                        Cohort = _player.Cohort,
                        Debit = Constants.DebitSink,
                        Type = (int)BalanceType.SOFT,
                        Amount = decoration.Price,
                        Ref = (int)TransactionRef.DECOR,
                        RefId = decorId,
                    });
                }
            
                // The profile is saved on both branches, since either the archive list or the
                // currency and experience changed.
                _savePlayerProfileSignal.Fire();
            });
        }

        private void OnDecline(Decoration decoration)
        {
            _decorationAcquireDeclinedSignal.Fire(decoration);
        }
    }
}
