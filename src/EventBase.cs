/*
 * Parameterless and single-payload event channels. Subscribers sit in lazily created lists, are
 * added at most once and are called in subscription order on Publish. EventBase<T> keeps its own
 * Action<T> list beside the inherited Action list. KeepOnLevelChanging tells EventService which
 * events keep their subscribers across a level change.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 事件基类,用于UI和数据，UI和UI的交互
/// </summary>
public abstract class EventBase
{
    /// <summary>
    /// Stays null until the first Subscribe, so Publish, Unsubscribe and Clear treat null as empty.
    /// </summary>
    private List<Action> _actions;

    /// <summary>
    /// 在场景改变的时候是否依然保留这个事件，如果这个事件在场景改变的时候仍然保留则需要它为true
    /// </summary>
    public bool KeepOnLevelChanging { get; protected set; }

    protected EventBase()
    {
    }

    public void Publish()
    {
        if ( _actions == null )
            return;

        // Iterates the live list, so a handler that subscribes or unsubscribes on this event
        // during Publish makes List enumeration throw InvalidOperationException.
        foreach ( var action in _actions )
        {
            action();
        }
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="action"></param>
    public void Subscribe( Action action )
    {
        if ( _actions == null )
        {
            _actions = new List<Action>();
        }

        // Delegate equality means the same method on the same target is stored once, and a second
        // Subscribe is ignored.
        if ( !_actions.Contains( action ) )
            _actions.Add( action );
    }

    /// <summary>
    /// 反注册事件
    /// </summary>
    /// <param name="action"></param>
    public void Unsubscribe( Action action )
    {
        if ( _actions == null )
            return;

        if ( _actions.Contains( action ) )
        {
            _actions.Remove( action );
        }
    }

    //清楚事件的所有注册方法
    public void Clear()
    {
        if ( _actions == null )
            return;
        _actions.Clear();
    }
}

public abstract class EventBase<T> : EventBase
{
    /// <summary>
    /// Publish(T) calls only these handlers, and the parameterless Publish calls only the inherited
    /// Action handlers.
    /// </summary>
    private List<Action<T>> _actions;

    protected EventBase()
    {
    }

    public void Publish( T payload )
    {
        if ( _actions == null )
            return;

        foreach ( var action in _actions )
        {
            action( payload );
        }
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    /// <param name="action"></param>
    public void Subscribe( Action<T> action )
    {
        if ( _actions == null )
        {
            _actions = new List<Action<T>>();
        }

        if ( !_actions.Contains( action ) )
            _actions.Add( action );
    }

    /// <summary>
    /// 反注册事件
    /// </summary>
    /// <param name="action"></param>
    public void Unsubscribe( Action<T> action )
    {
        if ( _actions == null )
            return;

        if ( _actions.Contains( action ) )
        {
            _actions.Remove( action );
        }
    }
    /// <summary>
    /// Empties the Action&lt;T&gt; list first, then the inherited Action list.
    /// </summary>
    new public void Clear()
    {
        if (_actions != null)
            _actions.Clear();
        base.Clear();
    }
}
