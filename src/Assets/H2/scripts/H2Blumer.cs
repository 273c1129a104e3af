/*
 * Counts clicks made in Search mode, and after numberClicks clicks that each miss every object
 * marked with H2BlumerExcludeObject, plays a sound and shows the blumer sprite for blumTime
 * seconds with the game mode switched to Blum, then restores the previous mode. A click on an
 * excluded object resets the count, as do EnableBlum and DisableBlum. Clicks arrive through an
 * H2MouseReceiver that OnEnable attaches.
 */
using UnityEngine; 
using System.Collections;

public class H2Blumer : MonoBehaviour {
	
	public GameObject blumerSpriteWithCollider;
	public AudioClip blumSound;
	
	private bool enabled = true;
	
	/**
	 * H2 blumer quantity of clicks
	 */
	public int numberClicks = 5;
	public float blumTime = 2f;
	
	private int clickCount = 0;
	
	private static H2Blumer _instance;
	
	public static H2Blumer Instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(H2Blumer)) as H2Blumer;
			}
			return _instance;
		}
	}
	
	public void EnableBlum()
	{
		this.enabled = true;
		this.clickCount = 0;
	}
	
	public void DisableBlum()
	{
		this.enabled = false;
		this.clickCount = 0;
	}
	
	public void OnNext(Vector2 info)
	{
		
		if (this.enabled)
		{
			if (Globals.Instance.GetH2GameMode() == GameMode.Search)
			{
				if (!ExistsExcludesInClick(info))
				{
					clickCount++;
					// With numberClicks 5, the fifth counted click resets the count to 0 and
					// starts the coroutine.
					if (clickCount == numberClicks)
					{
						clickCount = 0;
						StartCoroutine(BlumProcess());
					}
				}
				else
				{
					clickCount = 0;
				}
			}
		}
	}
	
	public bool ExistsExcludesInClick(Vector2 mPos2d)
	{
		Vector3 mPos = Camera.main.ScreenToWorldPoint(mPos2d);
		// Casts along world forward from the camera's depth at the click's x and y, so the first
		// collider under the cursor decides the result.
		Vector3 orig = new Vector3(mPos.x, mPos.y, Camera.main.transform.position.z);
		Ray ray = new Ray(orig, Vector3.forward);
		RaycastHit hitInfo;
		Physics.Raycast(ray, out hitInfo);
		if (hitInfo.collider != null)
		{
			if (hitInfo.transform.GetComponent<H2BlumerExcludeObject>())
			{
				return true;
			}
		}
		return false;
	}
	
	private IEnumerator BlumProcess()
	{
		if (SoundController.Instance)
		{
			SoundController.Instance.PlaySound(blumSound);
		}
		GameMode oldMode = Globals.Instance.GetH2GameMode();
		Globals.Instance.SetH2GameMode(GameMode.Blum);
		blumerSpriteWithCollider.SetActiveRecursively(true);
		yield return new WaitForSeconds(blumTime);
		blumerSpriteWithCollider.SetActiveRecursively(false);
		Globals.Instance.SetH2GameMode(oldMode);
	}
	
	public void OnEnable()
	{
		transform.position = new Vector3(transform.position.x, transform.position.y,
			Camera.main.transform.position.z + 1f);
		if (!GetComponent<H2MouseReceiver>())
			gameObject.AddComponent<H2MouseReceiver>().actionWhenClick = OnNext;
	}
}
[AddComponentMenu("H2/Blumer Exclude Object")]
public class H2BlumerExcludeObject : MonoBehaviour
{
}
