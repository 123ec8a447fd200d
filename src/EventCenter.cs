/*
 * Keeps one multicast delegate per event in a static table that lasts as long as the program.
 * AddListener has OnListenerAdding check the type, then appends with +. RemoveListener returns
 * early when OnListenerRemoving finds nothing, otherwise subtracts with -, and OnListenerRemoved
 * drops the emptied key. Broadcast gets the delegate through GetCallBack and invokes it. Listeners
 * stay in the table until they are removed.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Game-wide events keyed by EventTypeEnum. Each event holds listeners of one delegate type, so a
/// listener or a broadcast with another argument list for the same event throws. Broadcasting
/// an event that has no listener does nothing, and so does removing a listener never added.
/// </summary>
public static class EventCenter
{
    private static Dictionary<EventTypeEnum, Delegate> m_EventTable = new Dictionary<EventTypeEnum, Delegate>();

    private static void OnListenerAdding(EventTypeEnum eventType, Delegate callBack)
    {
        if (!m_EventTable.ContainsKey(eventType))
        {
            // The null placeholder lets the indexer reads below succeed. Casting null to a
            // CallBack type and adding the new listener gives just that listener: the first
            // AddListener turns null + cb into cb.
            m_EventTable.Add(eventType, null);
        }
        Delegate d = m_EventTable[eventType];
        // A null entry has no listeners yet, so it accepts any type. Because the key is dropped
        // with its last listener, an event can later take listeners of another type.
        if (d != null && d.GetType() != callBack.GetType())
        {
            throw new Exception(string.Format("尝试为事件{0}添加不同类型的委托，当前事件所对应的委托是{1}，要添加的委托类型为{2}", eventType, d.GetType(), callBack.GetType()));
        }
    }

    /// <summary>
    /// False when the event has no listener, so there is nothing to remove.
    /// </summary>
    private static bool OnListenerRemoving(EventTypeEnum eventType, Delegate callBack)
    {
        Delegate d;
        if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
        {
            return false;
        }
        if (d.GetType() != callBack.GetType())
        {
            throw new Exception(string.Format("移除监听错误：尝试为事件{0}移除不同类型的委托，当前委托类型为{1}，要移除的委托类型为{2}", eventType, d.GetType(), callBack.GetType()));
        }
        return true;
    }

    private static void OnListenerRemoved(EventTypeEnum eventType)
    {
        // The key goes with its last listener, so a later Broadcast finds nothing.
        if (m_EventTable[eventType] == null)
        {
            m_EventTable.Remove(eventType);
        }
    }

    /// <summary>
    /// The listeners of eventType as T, or null when there are none. Listeners of another type
    /// throw.
    /// </summary>
    private static T GetCallBack<T>(EventTypeEnum eventType) where T : class
    {
        Delegate d;
        if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
        {
            return null;
        }
        // The entry is known to be non-null here, so a null from as can only mean a type mismatch.
        // For example, listeners added as CallBack<float> and a Broadcast<int> make the
        // CallBack<int> cast fail, and this throws.
        T callBack = d as T;
        if (callBack == null)
        {
            throw new Exception(string.Format("广播事件错误：事件{0}对应委托具有不同的类型", eventType));
        }
        return callBack;
    }

    #region 添加监听
    public static void AddListener(EventTypeEnum eventType, CallBack callBack)
    {
        OnListenerAdding(eventType, callBack);
        // Combining appends to the invocation list. The same callback added twice runs twice per
        // Broadcast and needs two RemoveListener calls to go.
        m_EventTable[eventType] = (CallBack)m_EventTable[eventType] + callBack;
    }
    public static void AddListener<T>(EventTypeEnum eventType, CallBack<T> callBack)
    {
        OnListenerAdding(eventType, callBack);
        m_EventTable[eventType] = (CallBack<T>)m_EventTable[eventType] + callBack;
    }
    public static void AddListener<T, X>(EventTypeEnum eventType, CallBack<T, X> callBack)
    {
        OnListenerAdding(eventType, callBack);
        m_EventTable[eventType] = (CallBack<T, X>)m_EventTable[eventType] + callBack;
    }
    public static void AddListener<T, X, Y>(EventTypeEnum eventType, CallBack<T, X, Y> callBack)
    {
        OnListenerAdding(eventType, callBack);
        m_EventTable[eventType] = (CallBack<T, X, Y>)m_EventTable[eventType] + callBack;
    }
    #endregion

    #region 移除监听
    public static void RemoveListener(EventTypeEnum eventType, CallBack callBack)
    {
        if (!OnListenerRemoving(eventType, callBack)) return;
        // Subtracting removes the last matching entry. A callback not in the list leaves it
        // unchanged, and removing the only listener leaves null for OnListenerRemoved.
        m_EventTable[eventType] = (CallBack)m_EventTable[eventType] - callBack;
        OnListenerRemoved(eventType);
    }
    public static void RemoveListener<T>(EventTypeEnum eventType, CallBack<T> callBack)
    {
        if (!OnListenerRemoving(eventType, callBack)) return;
        m_EventTable[eventType] = (CallBack<T>)m_EventTable[eventType] - callBack;
        OnListenerRemoved(eventType);
    }
    public static void RemoveListener<T, X>(EventTypeEnum eventType, CallBack<T, X> callBack)
    {
        if (!OnListenerRemoving(eventType, callBack)) return;
        m_EventTable[eventType] = (CallBack<T, X>)m_EventTable[eventType] - callBack;
        OnListenerRemoved(eventType);
    }
    public static void RemoveListener<T, X, Y>(EventTypeEnum eventType, CallBack<T, X, Y> callBack)
    {
        if (!OnListenerRemoving(eventType, callBack)) return;
        m_EventTable[eventType] = (CallBack<T, X, Y>)m_EventTable[eventType] - callBack;
        OnListenerRemoved(eventType);
    }
    #endregion

    #region 广播事件
    public static void Broadcast(EventTypeEnum eventType)
    {
        // Delegates are immutable, so a listener that adds or removes listeners while this runs
        // does not change which ones this call invokes. Listeners run in the order they were
        // added, and an exception in one stops the rest.
        CallBack callBack = GetCallBack<CallBack>(eventType);
        if (callBack != null) callBack();
    }
    public static void Broadcast<T>(EventTypeEnum eventType, T arg)
    {
        CallBack<T> callBack = GetCallBack<CallBack<T>>(eventType);
        if (callBack != null) callBack(arg);
    }
    public static void Broadcast<T, X>(EventTypeEnum eventType, T arg1, X arg2)
    {
        CallBack<T, X> callBack = GetCallBack<CallBack<T, X>>(eventType);
        if (callBack != null) callBack(arg1, arg2);
    }
    public static void Broadcast<T, X, Y>(EventTypeEnum eventType, T arg1, X arg2, Y arg3)
    {
        CallBack<T, X, Y> callBack = GetCallBack<CallBack<T, X, Y>>(eventType);
        if (callBack != null) callBack(arg1, arg2, arg3);
    }
    #endregion
}
