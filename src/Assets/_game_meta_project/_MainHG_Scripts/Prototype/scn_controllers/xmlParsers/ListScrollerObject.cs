/*
 * Scrolls a UIScrollList continuously. On the first Update it grabs the list and starts a
 * coroutine. Every deltaTime seconds, the coroutine adds scrollDelta to the list's current
 * position and wraps it, from above 1 to 0 and from below 0 to 1. PauseProcess stops the loop
 * after its current wait.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIScrollList))]
public class ListScrollerObject : MonoBehaviour
{
	private float listScrollPosition;
	private UIScrollList slist;
	
	private bool initialized = false;
	public float scrollDelta = 0.001f;
	public float deltaTime = 0.001f;
	bool started = true;

	void Initialize()
	{
		slist = GetComponent<UIScrollList>();
		StartProcess();
		initialized = true;
	}
	
	void Update()
	{
		if (!initialized)
		{
			Initialize();	
		}
	}
	
	public void StartProcess()
	{
		started = true;
			StartCoroutine(ScrollList());
	}
	
	public void PauseProcess()
	{
		started = false;
	}
		
	IEnumerator ScrollList()
	{

		while(started)
		{
			listScrollPosition = slist.ScrollPosition;
			listScrollPosition += scrollDelta;
			
			// With the default step of 0.001, a position of 0.9995 becomes 1.0005 and wraps to 0.
			if (listScrollPosition > 1f)
			{
				listScrollPosition = 0;	                
			}
			else if (listScrollPosition < 0f)
			{
				listScrollPosition = 1f;
			}
			
			slist.ScrollListTo(listScrollPosition);
			yield return new WaitForSeconds(deltaTime);
			if (!started)
			{
				yield break;
			}
		}
	}

}
