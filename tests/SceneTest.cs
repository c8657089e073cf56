using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The app has singletons and one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from empty prefs, with the example's scenes registered, and reads what the app
/// prints, the messages traced among it.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly StringWriter output_ = new StringWriter();
    private readonly string prefs_ = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", prefs_);
        Environment.SetEnvironmentVariable("TRACE_MESSAGES", "1");
        Console.SetOut(output_);
        Scenes.Register();
    }

    public void Dispose()
    {
        File.Delete(prefs_);
    }

    /// <summary>Loads the main scene and runs its Start and the frame that it waits for.</summary>
    protected static void StartMain()
    {
        Application.LoadLevel(1);
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>A tap as a button sends it, then one frame.</summary>
    protected static void Tap(string objectName, string method, string argument = null)
    {
        GameObject.Find(objectName).SendMessage(method, argument);
        PlayerLoop.RunFrame();
    }

    protected static ApplicationController app
    {
        get { return (ApplicationController)GameObject.Find("Application").GetComponent("ApplicationController"); }
    }

    protected static T Find<T>(string objectName) where T : Component
    {
        return GameObject.Find(objectName).GetComponent<T>();
    }

    protected string[] Lines
    {
        get { return output_.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries); }
    }

    /// <summary>The names of the messages broadcast to the UI root, progress ticks left out.</summary>
    protected string[] Broadcasts
    {
        get
        {
            return Lines.Where(l => l.StartsWith("message UI <- ")).Select(l => l.Split(' ')[3])
                .Where(m => !m.EndsWith("Progress") && m != "workoutExerciseRepetitionDidChange").ToArray();
        }
    }

    protected void ClearOutput()
    {
        output_.GetStringBuilder().Clear();
    }
}
