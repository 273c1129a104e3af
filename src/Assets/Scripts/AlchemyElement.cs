/*
 * Drives one draggable element sprite in the alchemy mini-game, which moves, fades and rescales
 * itself with legacy Animation clips built at runtime. Each animate coroutine first removes any
 * earlier clip under its per-object name. It then builds linear curves from the current local
 * transform to a target, plays the clip, and waits for it to finish before calling DestroySelf.
 * Durations grow with distance, so elements travel at a steady speed. The object needs both an
 * Animation and a SpriteBase component.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/MG/Alchemy Element")]
public class AlchemyElement : MonoBehaviour {

    public AlchemySlot.SlotType alchemyElementType;

    /// <summary>
    /// Seconds taken to travel maxAnimatedDist units; shorter or longer trips scale linearly from
    /// this pair.
    /// </summary>
    float maxAnimatedTime = 0.4f;
    float maxAnimatedDist = 640.0f;

    /// <summary>
    /// The SpriteBase is deleted before the GameObject is destroyed, so the sprite's own cleanup
    /// runs while its object still exists.
    /// </summary>
    public void DestroySelf() {
        GetComponent<SpriteBase>().Delete();
        Destroy(gameObject);
    }

    /// <summary>
    /// Slides the element back to localPos while fading its material alpha from 1 to 0, then
    /// destroys it; AlchemySlot uses this when a drop misses every merge position.
    /// </summary>
    public IEnumerator AnimateInPositionAndDestroy(Vector3 localPos) {
        // The object name makes the clip name unique per element, and removing an earlier clip
        // lets a new one with fresh curves be added under the same name.
        string clipName = "returnanddestroy" + name;
        AnimationClip oldClip = animation.GetClip(clipName);
        if(oldClip) {
            animation.RemoveClip(oldClip);
        }

        // A zero distance gives a zero-length clip, so the element vanishes almost at once.
        float time = GetAnimatedTime(localPos);

        AnimationCurve xc = 
            AnimationCurve.Linear(0, transform.localPosition.x, time, localPos.x);
        AnimationCurve yc =
            AnimationCurve.Linear(0, transform.localPosition.y, time, localPos.y);
        AnimationCurve zc =
            AnimationCurve.Linear(0, transform.localPosition.z, time, localPos.z);

        AnimationCurve ac = AnimationCurve.Linear(0, 1, time, 0);


        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);
        // Fades the material's colour alpha together with the move.
        clip.SetCurve(string.Empty, typeof(Material), "_Color.a", ac);
        animation.AddClip(clip, clipName);

        animation.Play(clipName);
        // Waits the clip length first, then polls once per frame in case playback is still running
        // before the element is destroyed.
        yield return new WaitForSeconds(animation.GetClip(clipName).length);
        while(animation.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        DestroySelf();
    }

    /// <summary>
    /// Same move-and-fade as AnimateInPositionAndDestroy, but three times slower, preceded by a
    /// particle burst and a 0.3 second pause.
    /// </summary>
    public IEnumerator AnimateInResultAndDestroy(Vector3 localPos) {
        string clipName = "moveinresultanddestroy" + name;
        AnimationClip oldClip = animation.GetClip(clipName);
        if(oldClip) {
            animation.RemoveClip(oldClip);
        }

        float time = GetAnimatedTime2(localPos);

        AnimationCurve xc =
            AnimationCurve.Linear(0, transform.localPosition.x, time, localPos.x);
        AnimationCurve yc =
            AnimationCurve.Linear(0, transform.localPosition.y, time, localPos.y);
        AnimationCurve zc =
            AnimationCurve.Linear(0, transform.localPosition.z, time, localPos.z);

        AnimationCurve ac = AnimationCurve.Linear(0, 1, time, 0);


        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);
        clip.SetCurve(string.Empty, typeof(Material), "_Color.a", ac);
        animation.AddClip(clip, clipName);

        // The child emitter is optional; when present it is switched on and one burst is emitted
        // at once.
        ParticleEmitter pe = GetComponentInChildren<ParticleEmitter>();
        if(pe) {
            pe.emit = true;
            pe.Emit();
        }

        yield return new WaitForSeconds(0.3f);

        animation.Play(clipName);
        yield return new WaitForSeconds(animation.GetClip(clipName).length);
        while(animation.isPlaying) {
            yield return new WaitForEndOfFrame();
        }

        // Hides the emitter's object before the element itself is destroyed.
        if(pe) {
            pe.gameObject.SetActiveRecursively(false);
        }

        DestroySelf();
    }

    /// <summary>
    /// Animates only localScale: x and y go to destScale over 0.1 seconds while z keeps its value.
    /// The coroutine ends right after starting the clip and never waits or destroys; the caller
    /// sets the position beforehand.
    /// </summary>
    public IEnumerator AnimatedScaleAndSetPosition(float destScale) {
        string clipName = "largescale" + name;
        AnimationClip oldClip = animation.GetClip(clipName);
        if(oldClip) {
            animation.RemoveClip(oldClip);
        }

        AnimationCurve xc = AnimationCurve.Linear(
            0, transform.localScale.x, 0.1f, destScale);
        AnimationCurve yc = AnimationCurve.Linear(
            0, transform.localScale.y, 0.1f, destScale);
        AnimationCurve zc = AnimationCurve.Linear(
            0, transform.localScale.z, 0.1f, transform.localScale.z);

        AnimationClip clip = new AnimationClip();
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", xc);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", yc);
        clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", zc);
        animation.AddClip(clip, clipName);

        animation.Play(clipName);

        yield break;
    }

    /// <summary>
    /// Example: a distance of 320 gives 0.4 * (320 / 640) = 0.2 s, and a distance of 1280 gives 0.8
    /// s. The result has no upper cap.
    /// </summary>
    public float GetAnimatedTime(Vector3 localPos) {
        Vector3 dist = transform.localPosition - localPos;
        return maxAnimatedTime * (dist.magnitude / maxAnimatedDist);
    }
    /// <summary>
    /// Triple the GetAnimatedTime duration; a distance of 640 gives 1.2 s.
    /// </summary>
    public float GetAnimatedTime2(Vector3 localPos) {
        Vector3 dist = transform.localPosition - localPos;
        return 3.0f * maxAnimatedTime * (dist.magnitude / maxAnimatedDist);
    }
}
