/*
 * Base for the scene tests: it steps the engine at a fixed 1/90 s, loads scenes by running the
 * next frame, and gives each test its own game folder. Parallel test runs are off because scenes,
 * the engine and singletons are shared static state.
 */
using System.IO;
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in the example's Menu scene with fresh Variables and a game folder of its own.
/// </summary>
public abstract class SceneTest
{
    static SceneTest() { SceneManager.sceneLoaded += Scenes.Build; }

    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
    protected static Variables Settings => Variables.Instance;
    protected static GameObjectManager Objects => GameObjectManager.instance;

    protected SceneTest()
    {
        // Putting the data path inside this test's folder makes the game files, such as input.json
        // and gp.lock, resolve there.
        Application.dataPath = folder + "/Data";
        LocalizationManager.CurrentLanguage = "English";
        // Variables survives scene loads, so it is destroyed here to give each test fresh
        // settings.
        if (Settings != null) Object.Destroy(Settings.gameObject);
        Load("Menu");
    }

    protected static void Frame() => Engine.RunFrame(1f / 90);

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frame();
    }

    protected static void Run(float seconds, float frameTime = 1f / 90)
    {
        // The half-frame margin absorbs float drift, so with 1/90 s frames Run(1) runs exactly 90
        // frames.
        for (float time = 0; time < seconds - frameTime / 2; time += frameTime) Engine.RunFrame(frameTime);
    }

    protected static void Play(Variables.Exercise exercise)
    {
        Settings.CurrentExercise = exercise;
        Load("Game");
        UIManager.instance.StartExercise();
    }
}
