/*
 * Keeps one callback per message name in a static dictionary, so anything can register a handler
 * and anything else can fire it by name. Registering a name again replaces the earlier callback.
 * Looking up or playing a name that was never registered, or was removed, gives null or does
 * nothing.
 */
using System.Collections.Generic;

/// <summary>
/// 按名字登记的消息回调
/// </summary>
public static class MessageCentre
{
    public delegate bool MessUpdate();

    private static readonly Dictionary<string, MessUpdate> messages = new Dictionary<string, MessUpdate>();

    /// <summary>登记（同名的替换）</summary>
    public static void AddMessage(string name, MessUpdate callback)
    {
        messages[name] = callback;
    }

    /// <summary>登记的回调，没有则为null</summary>
    public static MessUpdate GetMessage(string name)
    {
        MessUpdate callback;
        messages.TryGetValue(name, out callback);
        return callback;
    }

    public static void RemoveMessage(string name)
    {
        messages.Remove(name);
    }

    /// <summary>有登记就调用</summary>
    public static void PlayMessage(string name)
    {
        // The callback's bool result is discarded.
        GetMessage(name)?.Invoke();
    }
}
