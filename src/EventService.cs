/*
 * A process-wide registry that creates one instance per event class on first request and returns
 * that same instance afterwards, so publishers and subscribers meet by asking for the same type.
 * ClearAll empties and forgets every event.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class EventService
{
    private EventService() { }

    private static readonly EventService _instance = new EventService();
    public static EventService Instance
    {
        get { return _instance; }
    }

    private readonly Dictionary<Type, EventBase> _eventBases = new Dictionary<Type, EventBase>();

    //通过类型 获得事件
    public T GetEvent<T>() where T : EventBase
    {
        var eventType = typeof(T);
        if (!_eventBases.ContainsKey(eventType))
        {
            // Activator.CreateInstance<T> needs a public parameterless constructor, and the
            // protected base constructors leave that to each subclass.
            T item = Activator.CreateInstance<T>();
            _eventBases.Add(eventType, item);
        }
        return (T)_eventBases[eventType];

    }

    //清楚所有事件
    public void ClearAll()
    {
        foreach (var eventBase in _eventBases.Values)
        {
            eventBase.Clear();
        }
        _eventBases.Clear();
    }

    /// <summary>
    /// newLevelId is not read here. Cleared events stay registered, so a later GetEvent returns the
    /// same instance, now with no subscribers.
    /// </summary>
    public void ClearOnLevelChanging(int newLevelId)
    {
        foreach (var eventBase in _eventBases.Values.Where(e => !e.KeepOnLevelChanging))
        {
            eventBase.Clear();
        }
    }

}
