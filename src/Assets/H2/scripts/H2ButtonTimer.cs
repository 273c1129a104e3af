/*
 * Runs a countdown that holds a UIButton disabled: the first Update disables it, StartTimer starts
 * a coroutine that grows spriteForward's x scale with elapsed time, and at zero the button is
 * re-enabled and runs actionWhenTimePassed once.
 */
using UnityEngine;
using System.Collections;

public class H2ButtonTimer : MonoBehaviour
{
	public float gameDuration = 200f;
	private float currentTimeInterval = 0f;
	private float startTime = 0f;
	private int currentTime = 0;
	
	public SpriteBase spriteForward;
	
	public H2Action actionWhenTimePassed;
	
	private bool initialized = false;
	
	private bool clicked = false;
	
	public void StartTimer()
	{
		startTime = Time.time;
		// Overrides the inspector value, so every started timer lasts 75 seconds.
		gameDuration = 75f;
		StartCoroutine(TimerWork());
	}
	
	private void Initialize()
	{
		GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		initialized = true;
	}
	
	void Update()
	{
		if (!initialized)
		{
			Initialize();
		}
	}
	
	private IEnumerator TimerWork()
	{
		while (true)
		{
			currentTimeInterval = Time.time - startTime;
			currentTime = (int)(gameDuration - currentTimeInterval);
			float scaleVal = (currentTimeInterval * 1f) / gameDuration;
			spriteForward.gameObject.transform.localScale = new Vector3(
				scaleVal,
				spriteForward.gameObject.transform.localScale.y,
				spriteForward.gameObject.transform.localScale.z);
			// Truncation counts under a second as zero: 74.6 s elapsed of 75 gives (int)0.4 = 0,
			// with scale near 0.995.
			if (currentTime == 0)
			{
				GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.NORMAL);
				GetComponent<UIButton>().SetValueChangedDelegate(TimePassed);
				yield break;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	private void TimePassed(IUIObject obj)
	{
		// Only the first value change runs the action.
		if (!clicked)
		{
			clicked = true;
			if (actionWhenTimePassed != null)
			{
				actionWhenTimePassed();
			}
		}
	}
}
