/// <summary>
/// Receives a stream of values of type T, then completion or an error.
/// </summary>
public interface IObserver<T>
{
	void OnNext(T info);
	void OnCompleted();
	void OnError();
}
