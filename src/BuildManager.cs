/*
 * Every frame, also in edit mode, pushes the current exercise's localized software name and logo
 * into the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using LorreNix.Menu;
using static Variables;

[ExecuteInEditMode]
public class BuildManager : MonoBehaviour
{

    [System.Serializable]
    public class Build{
        public Exercise exercise;
        public Sprite icon_FR;
        public Sprite icon_EN;
        public string softwareName_FR;
        public string softwareName_EN;
    }

    public List<Build> builds = new List<Build> ();

    public MainMenu mainMenu;

    // Update is called once per frame
    void Update()
    {
        Variables variables = Variables.Instance;
        if (variables == null) {
            // Falls back to searching the scene when the singleton is not yet set.
            variables = FindObjectOfType<Variables>();
        }
        // Takes the first entry matching the exercise. With no match, the menu keeps its previous
        // name and logo.
        Build myBuild = builds.Find(x => x.exercise == variables.CurrentExercise);
        if (myBuild != null) {
            // Any language other than exactly "French" gets the English name and icon.
            if (I2.Loc.LocalizationManager.CurrentLanguage == "French")
            {
                mainMenu.softwareName = myBuild.softwareName_FR;
                mainMenu.softwareLogo = myBuild.icon_FR;
            }
            else
            {
                mainMenu.softwareName = myBuild.softwareName_EN;
                mainMenu.softwareLogo = myBuild.icon_EN;
            }
        }
        

        
    }
}
