/*
 * Generic observable in the global namespace whose Subscribe hands back a disposable for each
 * System IObserver; in this file it takes precedence over System.IObservable.
 */
using System;

public interface IObservable<T>
{
	IDisposable Subscribe(IObserver<T> observer);
}
