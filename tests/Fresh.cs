using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A new start for each test: a fresh engine, the game's own static state as at launch, the log captured.
/// </summary>
static class Fresh
{
    public static StringWriter Log;

    public static void Start(int seed = 1)
    {
        Log = new StringWriter();
        // Tests search this log for scene loads, ad rewards and exceptions, so each test needs a
        // new, empty writer.
        Console.SetOut(Log);
        Host.Begin();
        BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
        // Static fields outlive Host.Begin, so this singleton and the message table are reset by
        // reflection.
        typeof(PvpMananger).GetField("instance", flags).SetValue(null, null);
        ((IDictionary)typeof(MessageCentre).GetField("messages", flags).GetValue(null)).Clear();
        TweenMananger.KillTween();
        SaveData.Instance.HasBuySubscrip = false;
        UnityEngine.Random.InitState(seed);
    }
}
