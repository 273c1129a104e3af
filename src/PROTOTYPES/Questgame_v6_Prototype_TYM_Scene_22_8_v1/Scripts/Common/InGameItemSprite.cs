/*
 * Hidden-object item in the scene. Action, when State is NotFounded and actionOnTap selects it,
 * greys the matching name in the on-screen list and plays the found sound at most once. A
 * coroutine then plays any animation, bumps a per-scene found counter and deactivates the item.
 * PlayHintParticles spawns a hint emitter over the item and plays a hint clip, and AddToInventory
 * pushes the item's name into a ScrollListManager.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Global game object on scene
/// </summary>
[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Item))]
[AddComponentMenu("HG/Common/Game item")]
public class InGameItemSprite : MonoBehaviour
{
    public ActionOnTap actionOnTap;
    public string ViewItemName = string.Empty;
    public int ViewItemId = 0;
    /// <summary>
    /// Only NotFounded lets Action do anything.
    /// </summary>
    public ItemGameState State;
    public ParticleEmitter hintParticleEmitter;
    public AudioClip audioClip;

    public AudioSource soundSource;
    public AudioClip hintSoundClip;

    /// <summary>
    /// Looked up in Start; the found-item path reads it, so a scn_controller must exist before
    /// Action runs.
    /// </summary>
    scn_controller scn;

    /// <summary>
    /// add current game item to inventory object
    /// </summary>
    public void AddToInventory()
    {
        // The name comes from the required Item component; if no ScrollListManager is in the scene
        // nothing happens.
        string itemName = gameObject.GetComponent<Item>().itemName;
        ScrollListManager sm = (ScrollListManager)FindObjectOfType(typeof(ScrollListManager));

        if (sm != null)
        {
            sm.AddListItemWithName(itemName);
        }
    }

    /// <summary>
    /// Cleared the first time the found sound plays, so repeated calls stay silent.
    /// </summary>
    bool onlyOneTimesPlayFlag = true;

    void Start()
    {
        scn = (scn_controller)FindObjectOfType(typeof(scn_controller));

        if (scn == null)
        {
            print ("scn controller is null");
        }
    }

    /// <summary>
    /// We need to change text on the menu 
    /// </summary>
    private void ChangeTextOnMenuAndRemoveSelfFromScene()
    {
        // Runs when there is no search helper or the mode is anything but Menu; in Menu mode the
        // tap is ignored.
        if (scn.searchHelper == null || scn.searchHelper.Mode != SearchHelper.SearchMode.Menu)
        {
            string text = gameObject.GetComponent<Item>().itemName;

            TextItemContainer[] container = (TextItemContainer[])FindObjectsOfType(typeof(TextItemContainer));

            // Only the first TextItemContainer found is searched, so at least one must exist, and
            // each SpriteText under it must carry an Item.
            SpriteText[] spriteTexts = container[0].gameObject.GetComponentsInChildren<SpriteText>(); // returns array with one object

            foreach (SpriteText spriteText in spriteTexts)
            {
                // The match is case-insensitive and ignores outer spaces, so " Key " matches
                // "key".
                if (spriteText.gameObject.GetComponent<Item>().itemName.Trim().ToLower() == text.Trim().ToLower())
                {
                    spriteText.SetColor(Color.gray);
                }
            }

            //fx : plays: boop boop sloup
            if (onlyOneTimesPlayFlag && audioClip != null)
            {
                onlyOneTimesPlayFlag = false;
                Globals.SoundSource.PlayOneShot(audioClip);
            }
            else if (soundSource != null && audioClip != null && onlyOneTimesPlayFlag)
            {
                soundSource.volume = Globals.GetSound();
                onlyOneTimesPlayFlag  = false;
                soundSource.PlayOneShot(audioClip);
                
            }


            StartCoroutine(PlayAnimationAndDiactivate());                        
        }
    }

    /// <summary>
    /// If we have animation on the object, then has to play it and only then disable object in the scene
    /// </summary>
    /// <returns></returns>
    IEnumerator PlayAnimationAndDiactivate()
    {
        if (gameObject.animation != null)
        {
            gameObject.animation.Play();

            // Waits the default clip's full length so the animation is seen before the object is
            // hidden.
            yield return new WaitForSeconds(gameObject.animation.clip.length);
        }

        // Scene-specific bookkeeping chosen by the loaded level name; other scenes skip all three
        // counters.
        if (Application.loadedLevelName == "Scene10")
        {
            ((scn_10_controller)scn_controller.GetController()).IncrementFoundedItems();            
        }

        if (Application.loadedLevelName == "Scene29")
        {            
            ((scn29_controller)scn_controller.GetController()).SearchHelper.IncrementCollectedItems();
        }

        if (Application.loadedLevelName == "Scene37")
        {
            scn_controller.ControllerInstance.SearchHelper.IncrementCollectedItems();
        }        

        // Runs last; it hides the item and all of its children.
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Call this method to start action on the object
    /// </summary>
    public void Action()
    {
        if (State == ItemGameState.NotFounded)
        {
            switch (actionOnTap)
            {
                case ActionOnTap.ChangeTextOnMenuAndRemoveSelfFromScene:
                    {
                        ChangeTextOnMenuAndRemoveSelfFromScene();
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// To play particles 
    /// </summary>
    public void PlayHintParticles()
    {
        if (hintParticleEmitter != null)
        {
            // Spawns at the item's x and y with a fixed z of -30, putting the effect at that depth
            // whatever the item's own depth.
            Vector3 position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -30);
            // A new emitter instance is created on every call and emits once.
            ParticleEmitter temp = (ParticleEmitter)Instantiate(hintParticleEmitter, position, Quaternion.identity);

            temp.GetComponent<ParticleEmitter>().Emit();
        }

        if (soundSource != null && hintSoundClip != null)
        {
            soundSource.PlayOneShot(hintSoundClip);
        }
    }
}
