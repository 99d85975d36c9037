/*
 * Takes a placed decoration out of the current world and keeps only its prototype id in the
 * player's archive. It then fires the archived signal and hides the control panel through the
 * unselect command. Finally it requests saves of the world and the profile.
 */
using Zenject;

namespace ObroMex.Meta
{
    public class ArchiveDecorationCommand : ICommand<Decoration>
    {
        [Inject] 
        private MetaGame _metaGame;
        
        [Inject] 
        private Player _player;
        
        [Inject] 
        private SavePlayerProfileSignal _savePlayerProfileSignal;
        
        [Inject] 
        private SaveCurrentWorldSignal _saveCurrentWorldSignal;
        
        [Inject] 
        private UnselectDecorationCommand _unselectDecorationCommand;
        
        [Inject] 
        private DecorationArchivedSignal _decorationArchivedSignal;
        
        public void Execute(Decoration decoration)
        {
            _metaGame.CurrentWorld.Decorations.Remove(decoration);
            // Position, scale and reflection are dropped, so a later acquire of this id creates a
            // fresh decoration at scale 1 with no reflection.
            _player.ArchivedDecorations.Add(decoration.PrototypeId);
            
            _decorationArchivedSignal.Fire(decoration);
            
            _unselectDecorationCommand.Execute();
            
            _saveCurrentWorldSignal.Fire();
            _savePlayerProfileSignal.Fire();
        }
    }
}
