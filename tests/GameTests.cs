/*
 * Drives the Game scene frame by frame through SceneTest and checks how the timer, reticle,
 * target, arrow, precision and end-of-exercise popups respond, reading its objects after each
 * step. Tests move the target between two fixed points, one inside the centred reticle and one six
 * units to its left. Time advances with Frame for one 1/90 s step or with Run for a span. Settings
 * written before Load take effect when the Game scene starts.
 */
using System;
using System.IO;
using System.Text.Json;
using LorreNix.PlatformPackage.StaticVR;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Variables;

public class GameTests : SceneTest
{
    /// <summary>
    /// InReticle sits straight ahead at the reticle's height. OutOfReticle is the target's start
    /// point, as the target test asserts after load, and lies left of the reticle.
    /// </summary>
    static readonly Vector3 InReticle = new Vector3(0, 1.7f, 10), OutOfReticle = new Vector3(-6, 1.7f, 10);
    static Transform Target => Objects.Target.transform;

    [Fact]
    public void StartSetsTheTimerReticleAndPathAndPlayHidesTheMessageAndArrow()
    {
        Settings.ReticleSize = 2;
        Load("Game");
        // One frame into the default 60 s, the countdown reads 00:59. A reticle size of 2 scales X
        // and Y only, and the path line starts with two points.
        Assert.Equal(("00:59", new Vector3(2, 2, 1), 2), (UIManager.instance.TimerText.text, Objects.Reticle.transform.localScale, Objects.LineDrawer.positionCount));
        // The arrow's up axis points along -X, toward the target on the left.
        Assert.True(Objects.Arrow.activeSelf && Objects.Arrow.transform.rotation * Vector3.up is { x: < -0.99f });
        // Moving the target into the reticle hides the arrow even before play starts. The target
        // is moved out again before StartExercise, so the last assert shows that play itself hides
        // the arrow.
        Target.position = InReticle;
        Frame();
        Assert.False(Objects.Arrow.activeSelf);
        Target.position = OutOfReticle;
        UIManager.instance.StartExercise();
        Frame();
        Assert.False(GameLoopManager.instance.VRMessageDisplay.activeSelf || Objects.Arrow.activeSelf);
    }

    [Fact]
    public void PrecisionIsTimeInReticleOverTimePlayedAndStopsAfterAShapeChange()
    {
        Settings.ExerciceIsTimed = false;
        Play(Exercise.PoursuiteTete);
        // Speed 0 keeps the target wherever each step puts it.
        MovesManager.instance.speed = 0;
        Target.position = InReticle;
        Run(1);
        Assert.Equal(Color.green, Objects.Reticle.color);
        // While ShapeChanged is set, time out of the reticle is not counted: after 1 s in and 1 s
        // out, precision still reads 100 %.
        GameLoopManager.instance.ShapeChanged = true;
        Target.position = OutOfReticle;
        Run(1);
        Assert.Equal(("100 %", Color.red), (UIManager.instance.PrecisionText.text, Objects.Reticle.color));
        // Re-entering the reticle clears the flag. The next second out then counts, giving 1 s in
        // over 2 s counted, or 50 %, and the timer reads 00:02 after about 3 s of run.
        Target.position = InReticle;
        Frame();
        Assert.False(GameLoopManager.instance.ShapeChanged);
        Target.position = OutOfReticle;
        Run(1);
        Assert.Equal(("50 %", "00:02"), (UIManager.instance.PrecisionText.text, UIManager.instance.TimerText.text));
    }

    [Fact]
    public void TimeOverShowsThePopupsCountsDownAndGoesBackToTheMenu()
    {
        Settings.ExerciceTime = 2;
        Play(Exercise.PoursuiteTete);
        // 2.2 s passes the 2 s limit with frames to spare.
        Run(2.2f);
        GameLoopManager loop = GameLoopManager.instance;
        Assert.True(loop.timeIsOver && loop.PopupEndOfExercice.activeSelf && loop.PopupVREndOfExercice.activeSelf);
        // The countdown drops one step per second, and the scene stays Game until it ends. After
        // the third second Menu is active, and ExerciceTime keeps its value across the load.
        foreach (string count in new[] { "3", "2", "1" })
        {
            Assert.Equal("<b>" + count + "</b>", loop.CountdownToClose.text);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Run(1);
        }
        Assert.Equal(("Menu", 2f), (SceneManager.GetActiveScene().name, Settings.ExerciceTime));
    }

    [Fact]
    public void WithGpLockTheQuitButtonQuitsAndWritesTheResults()
    {
        // With an empty gp.lock in the game folder, Quit leaves the Game scene active and writes
        // output.json, whose Duration matches the 1 s played.
        File.WriteAllText(folder + "/gp.lock", "");
        Play(Exercise.PoursuiteTete);
        Run(1);
        GameLoopManager.instance.Quit();
        Frame();
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        Assert.Equal(1, JsonDocument.Parse(File.ReadAllText(folder + "/output.json")).RootElement.GetProperty("Duration").GetSingle(), 0.02f);
    }

    [Fact]
    public void TheTargetWaitsForPlayThenMovesAtItsSpeedAndChangesShape()
    {
        Load("Game");
        // Before StartExercise the target holds its start point.
        Run(0.5f);
        Assert.Equal(OutOfReticle, Target.position);
        UIManager.instance.StartExercise();
        Run(1);
        // At the default speed, one second of play moves the target one unit, from x = -6 to -5,
        // with no shape change. At speed 12, one more second brings a shape change and a third
        // path point.
        Assert.Equal(-5, Target.position.x, 0.02f);
        Assert.False(GameLoopManager.instance.ShapeChanged);
        MovesManager.instance.speed = 12;
        Run(1);
        Assert.True(GameLoopManager.instance.ShapeChanged);
        Assert.Equal(3, Objects.LineDrawer.positionCount);
    }

    [Theory]
    [InlineData(Exercise.PoursuiteTete)]
    [InlineData(Exercise.PoursuiteCDP)]
    [InlineData(Exercise.PoursuiteMembreSup)]
    public void TheExerciseReticleIsTheActiveOne(Exercise exercise)
    {
        Settings.CurrentExercise = exercise;
        Load("Game");
        Image[] reticles = { Objects.ReticleHMD, Objects.ReticlePlatform, Objects.ReticleController };
        // Reticles are listed in the order of the Exercise values 0, 1 and 2. Only the one at the
        // current exercise's index is active; it becomes Objects.Reticle, and its first child
        // becomes ReticleEdge.
        for (int i = 0; i < 3; i++) Assert.Equal(i == (int)exercise, reticles[i].gameObject.activeSelf);
        Assert.Same(reticles[(int)exercise], Objects.Reticle);
        Assert.Same(reticles[(int)exercise].transform.GetChild(0).gameObject, Objects.ReticleEdge);
    }

    [Theory]
    [InlineData(0, 80, 45)]
    [InlineData(1, 80, 0)]
    [InlineData(2, 0, 45)]
    public void ThePlatformTurnsTheReticleAroundThePlayer(int lockedAiming, double heading, double elevation)
    {
        // A one-frame full push on both axes turns the aim 80° in heading and 45° in elevation.
        // LockedAiming 1 keeps only the heading turn, and 2 keeps only the elevation.
        Settings.LockedAiming = lockedAiming;
        Settings.CurrentExercise = Exercise.PoursuiteCDP;
        Load("Game");
        StaticVR_Manager.Input.Axes = new Vector2(1, 1);
        Frame();
        StaticVR_Manager.Input.Axes = default;
        Vector3 aim = Objects.Reticle.transform.position - Camera.main.transform.position;
        Assert.Equal(heading, Math.Atan2(aim.x, aim.z) * 180 / Math.PI, 0.1);
        Assert.Equal(elevation, Math.Asin(aim.y / aim.magnitude) * 180 / Math.PI, 0.1);
    }

    [Fact]
    public void TheControllerReticleRidesTheChosenControllerTiltedByTheSlider()
    {
        Settings.CurrentExercise = Exercise.PoursuiteMembreSup;
        Load("Game");
        // The aiming transform is the reticle's grandparent. It is reparented under whichever
        // controller aims, 5 units ahead of it.
        Transform aim = Objects.ReticleController.transform.parent.parent;
        Transform right = Objects.ControllerRight.transform, left = Objects.ControllerLeft.transform;
        Assert.Same(right, aim.parent);
        Objects.SwitchController();
        Assert.Same(left, aim.parent);
        Assert.Equal(Vector3.forward * 5, aim.localPosition);
        Objects.SetRightControllerAsAimer();
        Assert.Same(right, aim.parent);
        Objects.SetLeftControllerAsAimer();
        Assert.Same(left, aim.parent);
        // With the left controller inactive, SwitchController goes to the right one. A slider
        // value of 50 tilts the aim 45° about X.
        Objects.ControllerLeft.SetActive(false);
        Objects.SwitchController();
        Assert.Same(right, aim.parent);
        UIManager.instance.ReticleInclinaisonSlider.value = 50;
        Frame();
        Assert.Equal(45, aim.localEulerAngles.x, 0.01f);
    }

    [Fact]
    public void TheTargetBlinksUntilSwitchedOffAndThePathLineToggles()
    {
        Settings.SphereSwitchTime = 0.5f;
        Load("Game");
        Renderer target = Objects.Target.GetComponent<Renderer>();
        // Switching blinking on hides the target at once. With a 0.5 s period it shows after 0.6 s
        // and hides again 0.5 s later; switching blinking off leaves it shown.
        Objects.ToggleSphere(true);
        Assert.False(target.enabled);
        Run(0.6f);
        Assert.True(target.enabled);
        Run(0.5f);
        Assert.False(target.enabled);
        Objects.ToggleSphere(false);
        Run(1.2f);
        Assert.True(target.enabled);
        Objects.TogglePath(false);
        Assert.False(Objects.LineDrawer.enabled);
    }

    [Fact]
    public void RecentringLeavesTheHeadsetAboveTheOriginLookingAlongZ()
    {
        Load("Game");
        Transform head = Camera.main.transform;
        // The headset is offset and turned before recentering. One frame of the coroutine brings
        // it to (0, 1.6, 0) in world space, keeping its height, with no X part in its forward
        // direction.
        head.localPosition = new Vector3(1, 1.6f, 2);
        head.localRotation = Quaternion.Euler(10, 30, 0);
        GameLoopManager.instance.StartCoroutine(head.GetComponent<ResetView>().CallRecenter());
        Frame();
        Vector3 look = head.rotation * Vector3.forward;
        Assert.Equal((0, 1.6, 0, 0), (Math.Round(head.position.x, 3), Math.Round(head.position.y, 3), Math.Round(head.position.z, 3), Math.Round(look.x, 3)));
    }
}
