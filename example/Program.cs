// The start: does the engine's part. It builds in code the objects and fields that the Menu and
// exercise scenes would hold, and runs frames on the engine stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using LorreNix.Menu;
using LorreNix.QLM;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds in code the objects and field links for a scene, chosen by its name, each time
/// SceneManager reports a scene as loaded.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Read in step with NamesEN and with the order of Variables.Exercise: index 0 is
    /// PoursuiteTete, 1 PoursuiteCDP and 2 PoursuiteMembreSup.
    /// </summary>
    static readonly string[] NamesFR = { "Poursuite Tête", "Poursuite CDP", "Poursuite Membre Supérieur" };
    static readonly string[] NamesEN = { "Head Pursuit", "Balance Pursuit", "Upper Limb Pursuit" };

    public static void Build(Scene scene)
    {
        // Every scene not named "Menu" gets the exercise objects, not only "Game".
        if (scene.name == "Menu") BuildMenu();
        else BuildGame();
    }

    static void BuildMenu()
    {
        // Variables.Awake keeps this object across scene loads; if the Menu is built again, the
        // new copy removes its own GameObject and the first copy stays.
        new GameObject("Variables").AddComponent<Variables>();
        // UDIText is set after the switch manager's Awake has already run on AddComponent, but
        // before any Start, which the next RunFrame sends.
        BuildSoftwares().UDIText = new GameObject("UDI").AddComponent<Text>();
        BuildManager buildManager = new GameObject("BuildManager").AddComponent<BuildManager>();
        buildManager.mainMenu = new GameObject("MainMenu").AddComponent<MainMenu>();
        for (int i = 0; i < NamesEN.Length; i++)
        {
            // The cast from i relies on the name arrays and the enum having the same order, so
            // exercise i is shown under NamesFR[i] and NamesEN[i].
            buildManager.builds.Add(new BuildManager.Build { exercise = (Variables.Exercise)i, icon_FR = new Sprite(), icon_EN = new Sprite(), softwareName_FR = NamesFR[i], softwareName_EN = NamesEN[i] });
        }
        FPSCount fpsCount = new GameObject("FPSCount").AddComponent<FPSCount>();
        fpsCount.display_Text = Child("Display", fpsCount.transform).AddComponent<Text>();
        new GameObject("Window").AddComponent<ApplyFullscreen>();
        new GameObject("Logo").AddComponent<SpinFree>().spin = true;
    }

    // One communication handler, licence manager and software information per exercise.
    static ApplicationSwitchManager BuildSoftwares()
    {
        ApplicationSwitchManager switchManager = new GameObject("ApplicationSwitchManager").AddComponent<ApplicationSwitchManager>();
        // Each name matches an index of the name arrays above, so software i belongs to exercise
        // i.
        GameObject[] softwares = { new GameObject("SoftwareTete"), new GameObject("SoftwareCDP"), new GameObject("SoftwareMembreSup") };
        // Deactivated before any component is added, so AddComponent does not wake these
        // components, and FindObjectOfType passes over them while their object stays inactive.
        foreach (GameObject software in softwares) software.SetActive(false);
        // These three arrays are built from the same softwares array, so index i points to the
        // same GameObject in each one.
        switchManager.communicationManagerHandlers = Array.ConvertAll(softwares, s => s.AddComponent<CommunicationManagerHandler>());
        switchManager.qLMLicenseManagers = Array.ConvertAll(softwares, s => s.AddComponent<QLMLicenseManager>());
        switchManager.softwareInformations = Array.ConvertAll(softwares, s => s.AddComponent<SoftwareInformations>());
        for (int i = 0; i < softwares.Length; i++)
        {
            // For example, i = 0 gives "PRD-1" and "1.0.0", and i = 2 gives "PRD-3" and "1.2.0".
            switchManager.softwareInformations[i].productID = "PRD-" + (i + 1);
            switchManager.softwareInformations[i].softwareVersion = "1." + i + ".0";
        }
        return switchManager;
    }

    static void BuildGame()
    {
        // The exercise scene builds its own switch manager and softwares, and passes them to the
        // game loop as GPManager.
        ApplicationSwitchManager switchManager = BuildSoftwares();
        GameObject rig = new GameObject("CameraRig");
        // The camera starts unturned at (0, 1.7, 0), so ResetView's recenter in Start neither
        // turns nor moves the rig: it turns by -0 degrees and shifts by (0, 0, 0).
        GameObject head = Child("Camera", rig.transform, new Vector3(0, 1.7f, 0));
        head.AddComponent<Camera>();
        head.AddComponent<ResetView>();
        GameObject controllerRight = Child("ControllerRight", rig.transform, new Vector3(0.3f, 1.2f, 0.3f));
        GameObject controllerLeft = Child("ControllerLeft", rig.transform, new Vector3(-0.3f, 1.2f, 0.3f));
        // Because the rig is not rotated, this aim point ends up at world (0.3, 1.2, 5.3).
        GameObject aim = Child("ControllerAim", controllerRight.transform, Vector3.forward * 5);

        GameObjectManager objects = new GameObject("GameObjectManager").AddComponent<GameObjectManager>();
        objects.ReticleHMD = Reticle("ReticleHMD", head.transform, out objects.ReticleHMDEdge);
        // With no parent, this reticle sits at world (0, 0, 5), and its edge at (0.5, 0, 5).
        objects.ReticlePlatform = Reticle("ReticlePlatform", null, out objects.ReticlePlatformEdge);
        objects.ReticleController = Reticle("ReticleController", Child("ReticleCanvas", aim.transform).transform, out objects.ReticleControllerEdge);
        objects.ReticleController.transform.localPosition = Vector3.zero;
        objects.ControllerRight = controllerRight;
        objects.ControllerLeft = controllerLeft;
        objects.Target = new GameObject("Target");
        objects.Target.AddComponent<Renderer>();
        objects.Arrow = new GameObject("Arrow");
        // MovesManager.FollowPath fills this line with the points of the current shape.
        objects.LineDrawer = new GameObject("Path").AddComponent<LineRenderer>();

        UIManager ui = new GameObject("UIManager").AddComponent<UIManager>();
        ui.TimerText = new GameObject("Timer").AddComponent<Text>();
        ui.PrecisionText = new GameObject("Precision").AddComponent<Text>();
        ui.ReticleInclinaisonSlider = new GameObject("Inclination").AddComponent<Slider>();

        MovesManager moves = new GameObject("MovesManager").AddComponent<MovesManager>();
        // A 12-unit horizontal run at head height, 10 units ahead. At the default speed of 1 unit
        // per second and 90 frames per second, the target moves 1/90 unit on each playing frame,
        // so it reaches the end after 1080 frames.
        moves.shapes.Add(new MovesManager.Shape { points = new List<Vector3> { new Vector3(-6, 1.7f, 10), new Vector3(6, 1.7f, 10) } });
        // A three-point shape. FollowPath goes through the shapes in list order and starts again
        // at the first one after the last.
        moves.shapes.Add(new MovesManager.Shape { points = new List<Vector3> { new Vector3(0, 4, 10), new Vector3(0, 0, 10), new Vector3(3, 2, 10) } });

        GameLoopManager loop = new GameObject("GameLoopManager").AddComponent<GameLoopManager>();
        loop.GPManager = switchManager;
        loop.PopupEndOfExercice = new GameObject("PopupEndOfExercice");
        loop.PopupVREndOfExercice = new GameObject("PopupVREndOfExercice");
        // Both end-of-exercise popups start hidden.
        loop.PopupEndOfExercice.SetActive(false);
        loop.PopupVREndOfExercice.SetActive(false);
        loop.VRMessageDisplay = new GameObject("VRMessage");
        loop.CountdownToClose = new GameObject("Countdown").AddComponent<Text>();
    }

    // A reticle 5 units ahead of its parent, with its edge 0.5 units to the side.
    static Image Reticle(string name, Transform parent, out GameObject edge)
    {
        Image reticle = Child(name, parent, Vector3.forward * 5).AddComponent<Image>();
        edge = Child(name + "Edge", reticle.transform, new Vector3(0.5f, 0, 0));
        return reticle;
    }

    static GameObject Child(string name, Transform parent, Vector3 localPosition = default)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent);
        child.transform.localPosition = localPosition;
        return child;
    }
}

public static class Program
{
    /// <summary>
    /// 90 frames per second of frame time.
    /// </summary>
    const float FrameTime = 1f / 90;

    public static void Main()
    {
        bool quit = false;
        // Application.Quit sends OnApplicationQuit and then raises this event, and that ends the
        // game loop below.
        Application.quitting += () => quit = true;
        // Subscribed before the first load, so Build runs for the Menu scene as well.
        SceneManager.sceneLoaded += Scenes.Build;
        SceneManager.LoadScene("Menu");
        // One second of frame time; Start and Update run for the Menu objects.
        for (int i = 0; i < 90; i++) Engine.RunFrame(FrameTime);
        Console.WriteLine("UDI: " + Object.FindObjectOfType<ApplicationSwitchManager>().UDIText.text);
        Console.WriteLine("Menu: " + Object.FindObjectOfType<MainMenu>().softwareName);
        // The same folder, one level above the data path, is where CommunicationManagerHandler
        // reads and writes its JSON files.
        bool gpLock = File.Exists(Application.dataPath + "/../gp.lock");
        if (gpLock) Object.FindObjectOfType<ApplicationSwitchManager>().RefreshInput();

        SceneManager.LoadScene("Game");
        // RunFrame first handles the pending scene load and then sends Start to the new
        // behaviours, so the exercise objects exist before StartExercise is called.
        Engine.RunFrame(FrameTime);
        UIManager.instance.StartExercise();
        // The loop ends when the application quits or the active scene is no longer "Game".
        for (int frame = 1; !quit && SceneManager.GetActiveScene().name == "Game"; frame++)
        {
            // An exercise without a timer is ended after 20 seconds of frame time (20 × 90 = 1800
            // frames).
            if (frame == 20 * 90 && !Variables.Instance.ExerciceIsTimed) GameLoopManager.instance.Quit();
            Engine.RunFrame(FrameTime);
            // Prints the timer, the precision and the reticle colour once every 90 frames, that
            // is, once per second.
            if (frame % 90 == 0 && UIManager.instance != null)
                Console.WriteLine(UIManager.instance.TimerText.text + "  " + UIManager.instance.PrecisionText.text + "  " + GameObjectManager.instance.Reticle.color);
        }
        Console.WriteLine(quit ? "Ended: the application quit" : "Ended: back to " + SceneManager.GetActiveScene().name);
        // Reads the file named by the handler's outputFileName, in the same folder as gp.lock.
        if (gpLock) Console.WriteLine("Output: " + File.ReadAllText(Application.dataPath + "/../" + Object.FindObjectOfType<CommunicationManagerHandler>().outputFileName));
    }
}
