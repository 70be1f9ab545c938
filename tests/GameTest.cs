using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program anew: the example's scene, empty saved data, a fixed random seed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        Restart();
    }

    // Every exception that a script threw during the test is a failure.
    public void Dispose() => Assert.Empty(EngineHost.errors);

    // A new start of the program: statics are fresh, as in a new process; saved data is read from the file.
    protected static void Restart()
    {
        PlayerPrefs.Save();
        PlayerPrefs.Reload();
        EngineHost.Clear();
        typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(IAPManager).GetField("m_StoreExtensionProvider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UnityEngine.Random.InitState(7);
        GameScene.Build();
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Assert.DoesNotContain(Host.Execute(line), answer => answer.StartsWith("unknown"));
    }

    // What the scripts log while the commands run.
    protected static string Logged(params string[] lines)
    {
        StringWriter log = new StringWriter();
        TextWriter standardError = Console.Error;
        Console.SetError(log);
        try { Do(lines); }
        finally { Console.SetError(standardError); }
        return log.ToString();
    }

    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static bool Shown(string name) => Host.Find(name).activeInHierarchy;
    protected static void Wait(float seconds) => EngineHost.Run(seconds);
    protected static MainManager Save => Singleton<MainManager>.Instance;
    protected static DailyChallengeManager Challenges => Singleton<DailyChallengeManager>.Instance;
    protected static SpawnManager Spawner => Singleton<SpawnManager>.Instance;
    protected static Player ThePlayer => Singleton<Player>.Instance;
}
