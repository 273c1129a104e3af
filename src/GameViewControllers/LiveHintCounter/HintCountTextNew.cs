/*
 * Shows the hint counter and spends hints to point at a target object. Update first adds a click
 * receiver, resolves the cameras, the tagged sound source and the child HintBar. Once the HintBar
 * reports itself initialized, it wires the bar to the global hint count if hintBarEnabled is set.
 * A full bar grants a hint. A count of zero starts the refill, and any other count resets the bar.
 * A click on this object in Search mode spends one hint and marks the first object of the type
 * chosen by gameType with particles and a sound.
 */
using UnityEngine;

public class HintCountTextNew : MonoBehaviour 
{
	public enum SceneGameType
	{
		FindItemsByName,
		FindItemsByCount,
		FindItemsBySilhouette,
		FindItemsByCountMouseTouch,
		None,
		H2TextSearch,
	}	
	
	public Camera wc;
	public Camera worldCamera;
	
	public ParticleEmitter hintParticleEmitter;
	public AudioClip hintSoundClip;
	public SceneGameType gameType = SceneGameType.None;
	
	public bool hintBarEnabled = false;
	
	private bool initialized = false;

	private AudioSource soundSource;	

	
	private HintBar hintBar;
	/// <summary>
	/// Makes the event wiring in Update run only once, after the child HintBar has finished its own
	/// setup. Running it again would subscribe duplicate handlers.
	/// </summary>
	private bool needInitHintBar = true;

	private void Initialize()
	{
		
		this.gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
		
		if(!wc)
		{
			wc = Camera.main;
		}
		if(!worldCamera)
		{
			worldCamera = Camera.main;
		}
		// The scene needs an object tagged soundsSource. Without one, FindGameObjectWithTag yields
		// null and this line throws.
		soundSource = GameObject.FindGameObjectWithTag("soundsSource").
					GetComponent<AudioSource>();		
		hintBar = this.GetComponentInChildren<HintBar>();
		
		initialized = true;
	}
	
	private void Update()
	{
		if(!initialized)
		{
			Initialize();
		}
		
		// Checked every frame until hintBar.initialized becomes true. hintBar must be found among
		// the children, or this access throws.
		if(needInitHintBar && hintBar.initialized)
		{
			if(hintBarEnabled)
			{
				// Set the bar yellow on reload if we have hints
				if(Globals.GetHintCount() > 0)
				{
					hintBar.SetDestColor();
				}
				
				/// Handler for when the bar reaches the end
				hintBar.HintBarCompleted += 
					delegate(object sender, System.EventArgs e) 
					{ 
						if(hintBar.initialized)
						{
							// Each completed fill adds exactly one hint. The guard skips this once
							// the bar is no longer initialized.
							Globals.IncrementHintCount(1); 
						}}; 
				/// Handler for when the hint counter is changed (note that we don't use a direct call to StartFill because
				/// the HintCountChanged event is always guaranteed to occur first when the hint count becomes 0).
				
				Globals.HintCountChanged += delegate(object sender, Globals.HintCountEventArgs e) 
											{ 
												if(hintBar.initialized)
												{  
													// For example, spending the last hint (1 to 0)
													// starts filling the bar toward the next free hint.
													// A count above zero empties the bar and shows the
													// destination color.
													if(e.hintCount == 0)
													{   
														hintBar.StartFill();
													}
													else
													{
														hintBar.Reset();
														hintBar.SetDestColor();
													}
												} }; 
				
				
				// To force the hint Globals status to an initial value (needed for proper hint functionality)
				Globals.IncrementHintCount(0);
			}
			
			needInitHintBar = false;
		}

	}
	
	public void OnNext(Vector2 info)
	{
		if(Globals.GetGameMode() == SearchHelper.SearchMode.Search 
			&& Globals.GetObjectNameFromScreenPoint(wc, info) == gameObject.name
			&& Globals.GetGameMode() != SearchHelper.SearchMode.Menu)
		{
			// The hint is deducted before the target search, so it is spent even when no matching
			// object is found.
			if(Globals.GetHintCount() > 0)
			{
				Globals.DecrementHintCount(1);
				
				// None and H2TextSearch have no case here, so for them a click only decrements the
				// count.
				switch(gameType)
				{
				case SceneGameType.FindItemsByName:
					var items = GameObject.FindObjectsOfType(typeof(InGameItemSprite)) 
						as InGameItemSprite[];
					
					if(items.Length > 0)
					{			
						worldCamera.GetComponent<CameraPositioner>().SetToStart();
						// The first element is simply whichever object the scene search returned
						// first. The camera is reset to its start position before the effect
						// plays.
						PlayHintParticles(items[0].gameObject);
					}
					break; 

				case SceneGameType.FindItemsByCount:
					var counterItems = GameObject.FindObjectsOfType(typeof(CounterItem)) 
						as CounterItem[];
					
					if(counterItems.Length > 0)
					{			
					    worldCamera.GetComponent<CameraPositioner>().SetToStart();
						PlayHintParticles(counterItems[0].gameObject);
					}
					break;
					
				case SceneGameType.FindItemsBySilhouette:
					ElementForSilhouette[] silhouettes = GameObject.FindObjectsOfType(typeof(ElementForSilhouette)) 
						as ElementForSilhouette[];
					
					if(silhouettes.Length > 0)
					{			
						worldCamera.GetComponent<CameraPositioner>().SetToStart();
						PlayHintParticles(silhouettes[0].gameObject);
					}
					break;

				case SceneGameType.FindItemsByCountMouseTouch:
					TouchMouseCounterItem[] touchCounterItems = GameObject.FindObjectsOfType(typeof(TouchMouseCounterItem)) 
						as TouchMouseCounterItem[];
					
					if(touchCounterItems.Length > 0)
					{			
					    worldCamera.GetComponent<CameraPositioner>().SetToStart();
						PlayHintParticles(touchCounterItems[0].gameObject);
					}
					break;
				}
			}
		}
	}
	
	public void OnCompleted()
	{}
	
	public void OnError()
	{ } 
	
	private void PlayHintParticles(GameObject obj )
	{
		if(hintParticleEmitter != null)
		{
			// x and y follow the target, while z is fixed at -30. Every hint instantiates a new
			// emitter copy.
			Vector3 emitterPosition = new Vector3(obj.transform.position.x, 
											      obj.transform.position.y, -30);
			ParticleEmitter p = (ParticleEmitter)Instantiate(hintParticleEmitter, emitterPosition, 
							Quaternion.identity);
			p.Emit();
		}
		
		if(soundSource != null && hintSoundClip != null)
		{
			soundSource.PlayOneShot(hintSoundClip);
		}
	}
	
	// Use this for accessing hint counter depending on the currently used scene
	public void SetHintCount(int val)
	{
		// Writes the value as plain text into the SpriteText on this object. It does nothing if
		// there is no such component.
		SpriteText text = gameObject.GetComponent<SpriteText>();
		if(text != null)
			text.Text = val.ToString();
	}
}
