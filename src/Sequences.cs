using DG.Tweening;
using UnityEngine;
 
/// <summary>
/// Demo sequence where an X move spanning the whole timeline runs alongside the stepped tweens.
/// </summary>
public class Sequences : MonoBehaviour {
    public Transform target;

    private void Start(){
        var sequence = DOTween.Sequence();
        sequence.Append(target.DOMoveY(2, 1)); // MoveY - 1second
        sequence.Join(target.DORotate(new Vector3(0, 135, 0), 1)); // Rotate - 1second, inside Append nested with MoveY
        sequence.Append(target.DOScaleY(.2f, 1)); // ScaleY - 1second, inside Append
        
        // Duration() is read after the appends, so the X move lasts 2 seconds and spans both
        // steps.
        sequence.Insert(0, target.DOMoveX(4, sequence.Duration()).SetRelative()); // SetRelative - moves 4 units from the current position over the whole sequence
        
        // Four yoyo loops end at the starting state.
        sequence.SetLoops(4, LoopType.Yoyo);
    }
}
