/*
 * Removes one Vector2 observer from a list it shares with its creator when disposed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DisposeObserver : IDisposable
{
	private List<IObserver<Vector2>> observers;
	private IObserver<Vector2> disposableObject;

	public DisposeObserver(List<IObserver<Vector2>> observers, IObserver<Vector2> dObj)
	{
	  this.observers = observers;
	  disposableObject = dObj;
	}

	public void Dispose()
	{
	  // List.Remove takes out only the first matching entry, and a repeated Dispose does nothing
	  // once no match remains.
	  observers.Remove(disposableObject);
	}
}
