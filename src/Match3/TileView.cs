/*
 * Spine view for a floor tile. Initialize picks a skin from the tile's level and puts the view on
 * the Floor layer. RemoveElement plays a sound and a randomly chosen destroy animation, then calls
 * back and disposes the view.
 */
using System;
using System.Collections;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace ObroMex.Match3 {
    public class TileView : BaseFloorView {
        private const string DestroySoundId = "tile_destroy";
        
        [Inject] private IAudioPlayer _audioPlayer;
        
        private static readonly string[] DestroyAnimationNames = { 
            "destroy", 
            "destroy2", 
            "destroy3" 
        };

        private Renderer _renderer;
        
        private SkeletonAnimation _skeletonAnimation;
        
        public override float Alpha {
            get { return _skeletonAnimation.Skeleton.A; }
            set { _skeletonAnimation.Skeleton.A = value; }
        }

        public override int Layer {
            get { return _renderer.sortingOrder; }
            set { _renderer.sortingOrder = value; }
        }

        /// <summary>
        /// Initialize relies on the components cached here, so the object needs both a
        /// SkeletonAnimation and a Renderer.
        /// </summary>
        private void Awake() {
            _skeletonAnimation = GetComponent<SkeletonAnimation>();
            _renderer = GetComponent<Renderer>();
        }

        public void Initialize(Tile tile) {
            _skeletonAnimation.skeleton.SetSkin(GetSkinNameByLevel(tile.Level));
            Layer = FieldViewUtils.Layers.Floor;
        }

        private IEnumerator RemoveElementRoutine(Action onComplete) {
            _audioPlayer.Play(DestroySoundId);
            // One above Floor, so the breaking tile draws over the neighbouring tiles while it
            // animates.
            Layer = FieldViewUtils.Layers.Floor + 1;
            // Integer Random.Range excludes the upper bound, so the index is 0, 1 or 2.
            var destroyAnimationIndex = Random.Range(0, DestroyAnimationNames.Length);
            var destroyAnimationName = DestroyAnimationNames[destroyAnimationIndex];
            TrackEntry track = _skeletonAnimation.state.SetAnimation(0, destroyAnimationName, false);
            yield return new WaitForSpineAnimationComplete(track);
            // The callback waits for the full animation, not for a falldown event.
            onComplete();
            Dispose();
        }

        public override void RemoveElement(Action onComplete) {
            StartCoroutine(RemoveElementRoutine(onComplete));
        }

        /// <summary>
        /// Only levels 1 and 2 have skins; any other level makes Initialize throw.
        /// </summary>
        private static string GetSkinNameByLevel(int level) {
            switch (level) {
                case 1: return "tile";

                case 2: return "tile2";
                
                default: throw new Exception("Wrong element level");
            }
        }
        
        public class Factory : PlaceholderFactory<TileView> { }
    }
}
