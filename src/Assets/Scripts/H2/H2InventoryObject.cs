/*
 * Lets a scene object be picked up into the inventory. Activate makes it clickable by attaching a
 * mouse receiver whose click callback is OnNext, and starts any child particle emitter. In Common
 * game mode, OnNext adds the object only when the click lands on it. AddSelfToInventory clears
 * objectActive before starting the coroutine, so repeated calls start it only once. The coroutine
 * may play a generated fly-to-inventory animation, then registers resourceId with the inventory
 * and runs actionWhenAdded.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("H2/Inventory Object")]
public class H2InventoryObject : MonoBehaviour {

    public string resourceId;
    /// <summary>
    /// Both OnNext and AddSelfToInventory check this flag, so the object ignores pickup until
    /// Activate sets it.
    /// </summary>
    public bool objectActive = false;
    public H2Action actionWhenAdded;

	// Use this for initialization
	public void Start () {

	}
	
    public void OnNext(Vector2 info) {
        if (Globals.gm() == GameMode.Common) {
            if (objectActive) {
                if (Globals.GetObjectNameFromScreenPoint(Camera.main, info) == name) {
                    AddSelfToInventory();
                }
            }
        }
    }

    public void Activate() {
        objectActive = true;
        // A receiver is added only if none exists, so repeated Activate calls don't stack
        // receivers; an existing receiver keeps its own callback.
        if(!GetComponent<H2MouseReceiver>()) {
            gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
        }
        ParticleEmitter pEmitter = GetComponentInChildren<ParticleEmitter>();
        if (pEmitter) {
            pEmitter.emit = true;
            pEmitter.Emit();
        }
    }

    public void AddSelfToInventory() {
        if (objectActive) {
            objectActive = false;
            StartCoroutine(AddToInventory());
        }
    }

    IEnumerator AddToInventory() {
        // Once unparented, localPosition equals the world position, so the curves below can target
        // the mover's world coordinates.
        if (transform.parent) {
            transform.parent = null;
        }

        if(animation) {
            // Height rises 60 units by t=1, then drops to the mover's height at t=2.
            Keyframe[] frames = new Keyframe[] {
                new Keyframe(0, transform.position.y),
                new Keyframe(1, transform.position.y + 60),
                new Keyframe(2, H2Inventory.Instance.Mover.transform.position.y)
            };

            // X starts at t=1 and ends 60 units right of the mover at t=2.
            Keyframe[] xFrames = new Keyframe[] {
                new Keyframe(1, transform.localPosition.x),
                new Keyframe(2, H2Inventory.Instance.Mover.transform.position.x + 60)
            };

            Keyframe[] zFrames = new Keyframe[] {
                new Keyframe(0, transform.localPosition.z),
                new Keyframe(1, H2Inventory.Instance.Mover.transform.position.z - 5),
                new Keyframe(2, H2Inventory.Instance.Mover.transform.position.z - 5)
            };

            // Alpha fades from the sprite's current alpha to 0 between t=1 and t=2.
            Keyframe[] aFrames = new Keyframe[] {
                new Keyframe(1, GetComponent<SpriteBase>().color.a),
                new Keyframe(2, 0.0f)
            };

            AnimationCurve curve = new AnimationCurve(frames);
            AnimationCurve xCurve = new AnimationCurve(xFrames);
            AnimationCurve zCurve = new AnimationCurve(zFrames);
            AnimationCurve aCurve = new AnimationCurve(aFrames);

            // Scale grows to 1.5 at t=1, then shrinks to 0.5 at t=2.
            AnimationCurve lsxCurve = new AnimationCurve(
                new Keyframe(0, 1),
                new Keyframe(1, 1.5f),
                new Keyframe(2, 0.5f)
                );
            AnimationCurve lsyCurve = new AnimationCurve(
                new Keyframe(0, 1),
                new Keyframe(1, 1.5f),
                new Keyframe(2, 0.5f)
                );

            AnimationClip clip = new AnimationClip();
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", curve);
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xCurve);
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zCurve);

            clip.SetCurve(string.Empty, typeof(Material), "_Color.a", aCurve);

            clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", lsxCurve);
            clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", lsyCurve);

            animation.AddClip(clip, "Clip1");
            animation.Play("Clip1");

            // The clip ends at its last keyframe, t=2, so registration waits about two seconds.
            yield return new WaitForSeconds(animation.GetClip("Clip1").length);
        }

        H2Inventory.Instance.AddToInventory(resourceId);
        if(actionWhenAdded != null) {
            actionWhenAdded();
        }
        print("add to inventory called");
        // Particles keep emitting for two more seconds before they are stopped.
        yield return new WaitForSeconds(2f);
        ParticleEmitter particles = GetComponentInChildren<ParticleEmitter>();
        if (particles) {
            particles.emit = false;
        }
    }
}
