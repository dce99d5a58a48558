using System;

/// <summary>
/// A subscription handed out by EventManager.Subscribe.
/// </summary>
public interface ISubscriber
{
	Action<object[]> Handler { get; set; }

	void Unsubscribe();
}
