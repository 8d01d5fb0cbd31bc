using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in holds global state: one test at a time, each on a fresh app.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test on a clean scene laid out as the example lays it out, with clean saved values,
/// and captures what the scripts and the stand-ins print.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();
    protected readonly Scene Scene;

    protected SceneTest()
    {
        PlayerLoop.Reset();
        GeneralSettings.NoAds = false;
        GooglePlayManager.TopPlayerName = null;
        MenuManager.MenuItem.IsFirstTime = true;
        MenuManager.MenuItem.IsSecondTime = false;
        foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            typeof(PurchaseManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        Console.SetOut(output);
        Scene = Scene.Build();
    }

    protected string Output => output.ToString();

    protected int Stars => PlayerPrefs.GetInt("Star");

    protected int Count(string text)
    {
        return Output.Split(text).Length - 1;
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }
}
