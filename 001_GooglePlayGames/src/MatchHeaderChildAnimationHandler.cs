/*
 * Relays animator callbacks from a header child to its parent MatchHeaderAnimationHandler, which
 * sets Parent in its own OnValidate; this class only caches its Animator.
 */
using UnityEngine;

public class MatchHeaderChildAnimationHandler : MonoBehaviour {

    [HideInInspector]
    public MatchHeaderAnimationHandler Parent;
    [HideInInspector]
    public Animator Animator;

    void OnValidate() {
        Animator = GetComponent<Animator>();
    }

    public void PlayLensFlare() {
        Parent.PlayLensFlare();
    }

    public void PlayCommentaryIn() {
        Parent.PlayCommentaryIn();
    }

    public void PlayCommentaryOut() {
        Parent.PlayCommentaryOut();
    }

    public void OnEventOut() {
        Parent.OnEventOut();
    }
}
