/*
 * Checks the Menu scene's objects: which software handler is active for the current exercise, how
 * input.json and output.json map to Variables, the menu's name and logo per language, the window
 * size, the FPS display and the spinning transform. Switch looks up the ApplicationSwitchManager
 * anew on each access, so it still finds one after a scene load.
 */
using System.IO;
using System.Linq;
using I2.Loc;
using LorreNix.Menu;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Variables;
using Object = UnityEngine.Object;

public class MenuTests : SceneTest
{
    static ApplicationSwitchManager Switch => Object.FindObjectOfType<ApplicationSwitchManager>();

    [Fact]
    public void OnlyTheCurrentSoftwareIsActiveAndTheMenuShowsItsUDI()
    {
        Settings.CurrentExercise = Exercise.PoursuiteCDP;
        Frame();
        // Only the handler at the current exercise's index is active.
        Assert.Equal(new[] { false, true, false }, Switch.communicationManagerHandlers.Select(h => h.gameObject.activeSelf));
        Assert.Equal("PRD-2 - v1.1.0", Switch.UDIText.text);
    }

    [Fact]
    public void ShorterLicenceAndInformationArraysAreSkippedOutsideTheMenu()
    {
        Load("Game");
        // With the licence array cut to one entry and the information array to two, selecting
        // exercise 2 in the Game scene still activates handler 2 and deactivates information entry
        // 0.
        Switch.qLMLicenseManagers = Switch.qLMLicenseManagers.Take(1).ToArray();
        Switch.softwareInformations = Switch.softwareInformations.Take(2).ToArray();
        Settings.CurrentExercise = Exercise.PoursuiteMembreSup;
        Frame();
        Assert.True(Switch.communicationManagerHandlers[2].gameObject.activeSelf);
        Assert.False(Switch.softwareInformations[0].gameObject.activeSelf);
    }

    [Fact]
    public void TheInputFileSetsOnlyTheFieldsItNamesAndTheOutputFileGetsThemAll()
    {
        // Without input.json the exercise stays at its default. A file naming two fields sets only
        // those and leaves ExerciceTime at 60, while output.json lists every field in order,
        // including Duration at 0.
        Switch.RefreshInput();
        Assert.Equal(Exercise.PoursuiteTete, Settings.CurrentExercise);
        File.WriteAllText(folder + "/input.json", "{\"CurrentExercise\":2,\"ReticleSize\":2.5}");
        Switch.RefreshInput();
        Assert.Equal((Exercise.PoursuiteMembreSup, 2.5f, 60f), (Settings.CurrentExercise, Settings.ReticleSize, Settings.ExerciceTime));
        Settings.Precision = 0.75f;
        Switch.RefreshOutput();
        Assert.Contains("\"CurrentExercise\":2,\"ExerciceIsTimed\":true,\"ExerciceTime\":60,\"Duration\":0,\"Precision\":0.75", File.ReadAllText(folder + "/output.json"));
    }

    [Fact]
    public void TheMenuBrandingFollowsTheExerciseAndLanguage()
    {
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        BuildManager buildManager = Object.FindObjectOfType<BuildManager>();
        Settings.CurrentExercise = Exercise.PoursuiteCDP;
        // French picks the French name and icon_FR. German gets the English name and icon_EN.
        // After build 2 is removed, selecting exercise 2 leaves the name unchanged.
        LocalizationManager.CurrentLanguage = "French";
        Frame();
        Assert.Equal("Poursuite CDP", menu.softwareName);
        Assert.Same(buildManager.builds[1].icon_FR, menu.softwareLogo);
        LocalizationManager.CurrentLanguage = "German";
        Frame();
        Assert.Equal("Balance Pursuit", menu.softwareName);
        Assert.Same(buildManager.builds[1].icon_EN, menu.softwareLogo);
        buildManager.builds.RemoveAt(2);
        Settings.CurrentExercise = Exercise.PoursuiteMembreSup;
        Frame();
        Assert.Equal("Balance Pursuit", menu.softwareName);
    }

    [Fact]
    public void TheWindowTakesTheScreenSizeInWindowedMode()
    {
        Assert.False(Screen.fullScreen);
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
    }

    [Fact]
    public void FTogglesTheFpsDisplayAndItsColourFollowsTheRate()
    {
        Text text = Object.FindObjectOfType<FPSCount>().display_Text;
        // The display starts hidden, and each F press flips it.
        foreach (bool shown in new[] { false, true })
        {
            Engine.PressKey(KeyCode.F);
            Frame();
            Assert.Equal(shown, text.gameObject.activeSelf);
        }
        // One second at fixed frame times gives 1 / 0.01 = 100 FPS in green, 1 / 0.0117 ≈ 85 FPS
        // in orange, and 1 / 0.02 = 50 FPS in red.
        Run(1, 0.01f);
        Assert.Equal(("100 FPS", Color.green), (text.text, text.color));
        Run(1, 0.0117f);
        Assert.Equal(("85 FPS", new Color(1f, 140f / 255f, 0f)), (text.text, text.color));
        Run(1, 0.02f);
        Assert.Equal(("50 FPS", Color.red), (text.text, text.color));
    }

    [Fact]
    public void SpinTurnsAboutUpAndEasesBackAfterAReversal()
    {
        SpinFree spin = Object.FindObjectOfType<SpinFree>();
        Transform parent = new GameObject("Parent").transform;
        spin.transform.SetParent(parent);
        spin.transform.localRotation = Quaternion.identity;
        // The spin runs at 10° a second about up, so 1 s turns the object to 10°. With spinParent
        // set the parent turns instead. Anticlockwise for 2 s, each goes back 20°, from 10° to
        // 350°.
        Run(1);
        Assert.Equal(10, spin.transform.localEulerAngles.y, 0.1f);
        spin.spinParent = true;
        Run(1);
        Assert.Equal(10, spin.transform.localEulerAngles.y, 0.1f);
        Assert.Equal(10, parent.eulerAngles.y, 0.1f);
        spin.clockwise = false;
        spin.spinParent = false;
        Run(2);
        Assert.Equal(350, spin.transform.localEulerAngles.y, 0.1f);
        spin.spinParent = true;
        Run(2);
        Assert.Equal(350, parent.eulerAngles.y, 0.1f);
        Assert.Equal(350, spin.transform.localEulerAngles.y, 0.1f);
        // A direction of -1 eases back to 0 within one second.
        spin.direction = -1;
        Run(1);
        Assert.Equal(0, spin.direction, 0.02f);
    }
}
