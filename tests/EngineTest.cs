using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs the scenes the start builds, from a fresh working folder with no settings file.</summary>
public abstract class EngineTest
{
    static EngineTest()
    {
        Scenes.Register();
    }

    protected EngineTest()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
        Time.timeScale = 1;
        Host.SetAxis("Horizontal", 0);
        Random.InitState(1);
        Data.Load();
    }

    protected static DataManager Data => Singleton<DataManager>.Instance;

    protected static SoundManager Sound => Singleton<SoundManager>.Instance;

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Commands.Run(command);
        }
    }

    protected static void LoadMenu()
    {
        Host.LoadScene("MainMenu");
        Run("frames 1");
    }

    protected static GameManager StartLevel(int level)
    {
        Data.Temp.CurrentLevel = level;
        Host.LoadScene("Game");
        Run("frames 1");
        return GameManager.Instance;
    }

    protected static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    protected static string TextOf(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }
}
