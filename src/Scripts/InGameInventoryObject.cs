/*
 * Turns a tap on this scene object into adding its item to an inventory, and can also play a hint
 * effect when asked. Tap positions arrive through OnNext after Start registers the component for
 * input. OnTouches compares the name of the object under the touch with this object's name. On a
 * match it calls the inventory method that actionOnTap selects.
 */
using UnityEngine;
using System;

public class InGameInventoryObject : MonoBehaviour, IObserver<Vector2>
{
  public InventoryItem inventoryItem;
  public Inventory inventory;  
  public ActionOnTap actionOnTap;
  public ParticleEmitter hintParticleEmitter;
  public AudioSource hintSoundSource;
  public AudioClip hintSoundClip;

  public enum ActionOnTap
  {
       FadeAndAddToInventory,
       FadeAndAddToInventory2,
  }

  void Start () 
  {
    Globals.RegisterInput(this);
  }

  public void OnTouches(Vector2 pos)
  {
    // Objects are matched by name only, so any object with this object's name under the touch
    // point counts as a hit.
    if(Globals.GetObjectNameFromScreenPoint(Camera.main, pos) == gameObject.name)
    {
      switch(actionOnTap)
      {
        case ActionOnTap.FadeAndAddToInventory:
         FadeAndAddToInventory();
        break;
        case ActionOnTap.FadeAndAddToInventory2:
         FadeAndAddToInventory2();
        break;
      }
    }
  }

   private void FadeAndAddToInventory()
   {
     inventory.AddWithoutAnimation(inventoryItem);
   }
 
  private void FadeAndAddToInventory2()
  {
      inventory.Add(inventoryItem);
  }



	public void PlayHintParticles()
	{
		if(hintParticleEmitter != null)
		{
			hintParticleEmitter.Emit();	
		}
		if(hintSoundSource != null && hintSoundClip != null)
		{
		  hintSoundSource.PlayOneShot(hintSoundClip);
		}
	}

	#region = IObserver implement
	public void OnNext(Vector2 info)
	{
	  OnTouches(info);
	}

	public void OnCompleted()
	{
	}

	public void OnError()
	{
	}

  #endregion
}
