/*
 * Declares two generic contracts that differ only in whether NotifySubjects also carries a
 * message. Registration goes through AddObserver and RemoveObserver, which take an
 * ISObserverSubject and return a bool.
 */
using System;

public interface IObserver<T>
{
	void NotifySubjects(T state);
	bool AddObserver(ISObserverSubject<T> subject);
	bool RemoveObserver(ISObserverSubject<T> subject);
}

public interface IObserver<T, U>
{
	void NotifySubjects(T state, U message);
	bool AddObserver(ISObserverSubject<T, U> subject);
	bool RemoveObserver(ISObserverSubject<T, U> subject);
}
