/*
 * Starts two endless yoyo tweens when the scene starts, each moving a cube by (-2, 2, 0) from its
 * start over one second and back, after DOTween is initialised with explicit settings.
 */
using DG.Tweening;
using UnityEngine;

public class Basics : MonoBehaviour {
    public Transform cubeA;
    public Transform cubeB;
    
    private void Start() {
        #region MoreEfficient

        DOTween.Init(
            false,      //recycleAllByDefault
            true,       //useSafeMode
            LogBehaviour.ErrorsOnly   //logBehaviour
        );

        #endregion

        cubeA
            .DOMove(new Vector3(-2, 2, 0), 1)
            .SetRelative(true)
            .SetLoops(-1, LoopType.Yoyo);

        DOTween
            .To(() => cubeB.position, x => cubeB.position = x, new Vector3(-2, 2, 0), 1)
            .SetRelative(true)
            .SetLoops(-1, LoopType.Yoyo);
    }
}
