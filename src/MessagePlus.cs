using System;
using System.Collections.Generic;

/// <summary>
/// 消息类
/// </summary>
public class Message
{
    /// <summary>
    /// 事件
    /// </summary>
    public int Type { get; private set; }
    /// <summary>
    /// 内容
    /// </summary>
    public object Body { get; private set; }

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="body">Body.</param>
    public Message(int type, object body)
    {
        this.Type = type;
        this.Body = body;
    }
}

/// <summary>
/// 消息管理器
/// </summary>
public class MessageCenter : MessageSingleton<MessageCenter>
{
    /// <summary>
    /// 消息委托
    /// </summary>
    /// <param name="message">Message.</param>
    public delegate void messageDelHandle(Message message);
    /// <summary>
    /// Holds one multicast delegate per id. Every enum overload casts to int, so GameType,
    /// BattleEvent and ProtocolEvent ids share this map and collide when their values match.
    /// </summary>
    private Dictionary<int, messageDelHandle> messageMap = new Dictionary<int, messageDelHandle>();

    /// <summary>
    /// MessageSingleton finds this non-public parameterless constructor by reflection, so it must
    /// stay.
    /// </summary>
    private MessageCenter() { }
    /// <summary>
    /// 注册监听时间
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RegisterListener(int messageType, messageDelHandle handle)
    {
        if (handle == null)
        {
            return;
        }

        // A missing key leaves null, and null + handle is just handle, so the first registration
        // creates the entry. Registering the same handle twice makes it run twice per send.
        messageDelHandle messageDelHandle = null;
        messageMap.TryGetValue(messageType, out messageDelHandle);
        messageMap[messageType] = messageDelHandle + handle;
    }
    /// <summary>
    /// 移除监听事件
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RemoveListener(int messageType, messageDelHandle handle)
    {
        if (handle == null)
        {
            return;
        }

        // An id not in the map, for example after Clear, has nothing to remove. Removing the last
        // handler leaves a null entry, not a removed key.
        messageDelHandle messageDelHandle;
        if (messageMap.TryGetValue(messageType, out messageDelHandle))
            messageMap[messageType] = messageDelHandle - handle;
    }

    /// <summary>
    /// 全局数据清空
    /// </summary>
    public void Clear()
    {
        // Drops every listener of every message type.
        messageMap.Clear();
    }

    /// <summary>
    /// 发消息
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="body">Body.</param>
    public void SendMessage(int messageType, object body = null)
    {
        messageDelHandle messageFunc;
        if (messageMap.TryGetValue(messageType, out messageFunc))
        {
            Message message = new Message(messageType, body);

            // Each handler runs in turn, so an exception in one is logged and the handlers after it
            // still run. The null check covers entries left null by RemoveListener.
            if (messageFunc != null)
                foreach (messageDelHandle handle in messageFunc.GetInvocationList())
                {
                    try
                    {
                        handle(message);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                }
        }
    }

    /// <summary>
    /// 注册监听时间(GameType)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RegisterListener(GameType messageType, messageDelHandle handle)
    {
        RegisterListener((int)messageType, handle);
    }

    /// <summary>
    /// 移除监听事件(GameType)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RemoveListener(GameType messageType, messageDelHandle handle)
    {
        RemoveListener((int)messageType, handle);
    }

    /// <summary>
    /// 发消息(GameType)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="body">Body.</param>
    public void SendMessage(GameType messageType, object body = null)
    {
        SendMessage((int)messageType, body);
    }

    /// <summary>
    /// 注册监听时间(BattleEvent)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RegisterListener(BattleEvent messageType, messageDelHandle handle)
    {
        RegisterListener((int)messageType, handle);
    }

    /// <summary>
    /// 移除监听事件(BattleEvent)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RemoveListener(BattleEvent messageType, messageDelHandle handle)
    {
        RemoveListener((int)messageType, handle);
    }

    /// <summary>
    /// 发消息(BattleEvent)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="body">Body.</param>
    public void SendMessage(BattleEvent messageType, object body = null)
    {
        SendMessage((int)messageType, body);
    }

    /// <summary>
    /// 注册监听时间(ProtocolEvent)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RegisterListener(ProtocolEvent messageType, messageDelHandle handle)
    {
        RegisterListener((int)messageType, handle);
    }

    /// <summary>
    /// 移除监听事件(ProtocolEvent)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="handle">Handle.</param>
    public void RemoveListener(ProtocolEvent messageType, messageDelHandle handle)
    {
        RemoveListener((int)messageType, handle);
    }

    /// <summary>
    /// 发消息(ProtocolEvent)
    /// </summary>
    /// <param name="messageType">Message type.</param>
    /// <param name="body">Body.</param>
    public void SendMessage(ProtocolEvent messageType, object body = null)
    {
        SendMessage((int)messageType, body);
    }
}
