/*
 * Door with four locks. Each bolt accepts its key only when all four keys skey1 to skey4 are held;
 * otherwise the door collider is disabled. Opening the fourth bolt hides the inventory and loads
 * Scene18. A static Instance exposes the controller.
 */
using UnityEngine;

[AddComponentMenu("H2/SC/Scene8_RightWind_Door")]
public class S8RD : scn_controller {

	[HideInInspector]
	public bool gameAllowed;
	public AudioClip openLockClip;
	public GameObject backPointer;	
	public H2DraggableActionReceiver[] bolts;
	public Collider door_collider;
	
	
	
	
	static S8RD _inst;
	private int counter;	
	
	
	
	
	private void Awake() {
		_inst=Globals.FindObjectOfType<S8RD>();
	}
	
	
	
	void Start() {
		H2Inventory.Instance.hintsAllowed=false;
		if (!H2Inventory.Instance.inventoryVisible) {
			H2Inventory.Instance.ShowInv(0.01f, null);	
		}
		
		// Bolts get actionOnLement only when all four keys are held, and gameAllowed is set to
		// true only here.
		if (H2Inventory.Instance.ContainsId("skey1") && H2Inventory.Instance.ContainsId("skey2") && H2Inventory.Instance.ContainsId("skey3") && H2Inventory.Instance.ContainsId("skey4")) {
			gameAllowed=true;
			for (int i=0; i<bolts.Length; i++) {
				bolts[i].paramAction=actionOnLement;
			}
			backPointer.gameObject.SetActiveRecursively(false);   
		}
		else {
			door_collider.gameObject.SetActiveRecursively(false);	
		}
	}
	
	
	
	void Update () {
	}
	
	
	/// <summary>
	/// Looks the component up again when the cache is empty, for example before Awake or after the
	/// object was destroyed.
	/// </summary>
	public static S8RD Instance {
		get {
			if (!_inst) {
				_inst=Globals.FindObjectOfType<S8RD>();
			}
			return _inst;
		}
	}
	
	
	/// <summary>
	/// Какое-то действие после успешного присоединения инвентарного объекта к ключу
	/// </summary>
	/// <param name='de'>
	/// Ключ
	/// </param>
	private void actionOnLement(H2DraggableActionReceiver de) {
		if (gameAllowed && H2Quest.Get("Quest1")==0) {
			H2Inventory.Instance.DeselectAll();
			H2Inventory.Instance.RemoveInventoryElement(de.inventoryResourceId);
			
			if (SoundController.Instance) {
				SoundController.Instance.PlaySound(openLockClip);	
			}
			H2DoorBolt db=de.GetComponent<H2DoorBolt>();
			if (db) {
				db.SetOpenTexture();
				counter++;
				// counter only grows within this scene, so the fourth opened bolt ends the lock.
				// Setting Quest1 to 10 then blocks any further bolt action.
				if (counter==4) {
					H2Quest.Set("Quest1", 10);
					H2Inventory.Instance.Hide(0.5f, delegate() {
							// Resetting tag to 0 sends S8S into the branch that shows only the
							// door pointer.
							H2Inventory.Instance.tag=0;
							H2Inventory.Instance.hintsAllowed=true;
							GoToLvl("Scene18");
					});
				}
			}
		}
	}

}
