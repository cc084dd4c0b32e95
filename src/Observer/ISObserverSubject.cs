/// <summary>
/// Callback contracts that pass a sender string and a state.
/// </summary>
public interface ISObserverSubject<T>
{
	void Callback(string sender, T state);
}

/// <summary>
/// The same callback, plus a message argument.
/// </summary>
public interface ISObserverSubject<T, U>
{
	void Callback(string sender, T state, U message);
}
