/*
 * Holds clips assigned in the inspector and plays a given clip one-shot through the AudioSource on
 * the object tagged "soundsSource". That object is looked up again on every call.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    #region attributes
    public AudioClip openingLockWithKeys,
                     locked,
                     chest_lock_open,
                     items,
                     blum,
                     open_lock_with_keys,
                     mirror_on_stone,
                     sfx1,
                     sliding_picture,
                     bolt,
                     falling_bolt,
                     vent_cap_falling;
    #endregion

    #region instantiation methods
    /// <summary>
    /// Searches the scene on each access and returns null when no controller exists.
    /// </summary>
    public static SoundController Instance
    {
        get
        {
            return (SoundController)FindObjectOfType(typeof(SoundController));
        }
    }

    #endregion
    #region methods


    /// <summary>
    /// Does nothing when no tagged object exists, when it has no AudioSource, or when the clip is
    /// null. PlayOneShot lets overlapping sounds play together.
    /// </summary>
    public void PlaySound(AudioClip clip)
    {
        GameObject soundSourceStorage = GameObject.FindGameObjectWithTag("soundsSource");
        if (soundSourceStorage != null)
        {
          
        AudioSource audioSource = soundSourceStorage.GetComponent<AudioSource>();
        if (audioSource != null && clip!=null)
        {
            audioSource.PlayOneShot(clip);
          
        }

        }


    }
    #endregion
}
