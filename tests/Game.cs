using System;
using System.IO;
using System.Numerics;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh start of the game through the host's scene builder, in its own save folder.
public class Game : IDisposable
{
    public readonly string DataDir = Path.Combine(Path.GetTempPath(), "bonsai-test-" + Guid.NewGuid().ToString("N"));

    public Game()
    {
        Boot();
    }

    // Starts the game again on the same saves, as a returning player does.
    public void Boot()
    {
        MainBonsaiScene.Boot(DataDir);
        Frames(1);
    }

    public GameManager Manager { get { return UnityEngine.Object.FindObjectOfType<GameManager>(); } }

    public void Frames(int count, float dt = 1f / 30f)
    {
        for (int i = 0; i < count; i++) Engine.Tick(dt);
    }

    public void Seconds(float seconds) { Frames((int)Math.Round(seconds * 30f)); }

    public void Click(string path)
    {
        Assert.Null(MainBonsaiScene.Click(path));
        Frames(1);
    }

    public void Tap()
    {
        MainBonsaiScene.Tap();
        Frames(1);
    }

    public void Touch(string name)
    {
        Assert.Null(MainBonsaiScene.Touch(name));
        Frames(1);
    }

    public GameObject Find(string path) { return MainBonsaiScene.Find(path); }

    public bool Active(string path)
    {
        GameObject obj = Find(path);
        return obj != null && obj.activeInHierarchy;
    }

    public string Text(string path) { return Find(path).FindComponent<UILabel>().text; }

    // Private members, reached as the project's own code reaches them.
    public T Get<T>(string name) { return (T)Field(name).GetValue(Manager); }
    public void Set(string name, object value) { Field(name).SetValue(Manager, value); }

    public object Call(string name, params object[] args)
    {
        MethodInfo m = typeof(GameManager).GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            return m.Invoke(Manager, args);
        }
        catch (TargetInvocationException e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            throw;
        }
    }

    static FieldInfo Field(string name)
    {
        return typeof(GameManager).GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    public BigInteger Hearts { get { return Get<BigInteger>("heartPoint"); } }

    // A player who has gone through the title and the tutorial.
    public static Game Playing()
    {
        var game = new Game();
        PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 20);
        PlayerPrefs.Save();
        game.Boot();
        return game;
    }

    // A player past the tutorial who comes back to the saves that setup writes.
    public static Game Returning(Action setup)
    {
        Game game = Playing();
        setup();
        PlayerPrefs.Save();
        game.Boot();
        return game;
    }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}
