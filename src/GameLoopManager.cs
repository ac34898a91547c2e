/*
 * Runs one tracking exercise. It starts the target's path, waits for play to begin, then measures
 * each frame how long the target stays inside the reticle, updates precision and the timer
 * display, and ends with a three-second countdown. Play moves through stages driven by isPlaying,
 * hasBegan and timeIsOver, and isPlaying is set from outside. GameObjectManager supplies the
 * reticle, its edge and the target, and Variables holds the settings and results. Depending on a
 * gp.lock file, the end either closes the application or returns to the Menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;


public class GameLoopManager : MonoBehaviour
{
    [HideInInspector]
    public bool hasBegan = false;
    [HideInInspector]
    public bool isPlaying = false;

    public GameObject PopupEndOfExercice;
    public bool timeIsOver = false;
    public Text CountdownToClose;

    public GameObject PopupVREndOfExercice;

    public GameObject VRMessageDisplay;

    public ApplicationSwitchManager GPManager;

    public bool ShapeChanged;

    public static GameLoopManager instance;

    float playingTimer;
    float timeWithTargetInReticle;

    private Coroutine _couroutine;

    /// <summary>
    /// A second instance destroys only this component and leaves the first as the shared instance.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
        }
        else instance = this;
    }

    void Start()
    {
        isPlaying = false;
        hasBegan = false;
        instance.timeIsOver = false;
        Variables.Instance.Duration = 0;
        playingTimer = 0;

        //Displaying timer begin
        if (Variables.Instance.ExerciceIsTimed) {
            // Duration is 0 at this point, so the first value shown is ExerciceTime minus one
            // frame.
            UIManager.instance.SetTimer(Variables.Instance.ExerciceTime - (Variables.Instance.Duration += Time.deltaTime));
        }

        GameObjectManager.instance.Reticle.transform.localScale = new Vector3(Variables.Instance.ReticleSize, Variables.Instance.ReticleSize, 1);

        PlayMovingCoroutine();
        StartCoroutine(Camera.main.GetComponent<ResetView>().CallRecenter()); //Fait de recentrer à chaque début de run. Sinon la fonction Start du ResetView fonctionne pas je sais pas pourquoi
    }

    void Update()
    {
        GameObjectManager.instance.Reticle.transform.localScale = new Vector3(Variables.Instance.ReticleSize, Variables.Instance.ReticleSize, 1);

        // The first playing frame starts the run and hides the start message and the guide arrow.
        if(!hasBegan && isPlaying)
        {
            hasBegan = true;
            VRMessageDisplay.SetActive(false);
            GameObjectManager.instance.Arrow.SetActive(false);
        }
        else if(hasBegan && !instance.timeIsOver && isPlaying)
        {
            // After a shape change, both timers pause until the target is back inside the reticle,
            // and that clears the flag.
            if (!ShapeChanged)
            {
                playingTimer += Time.deltaTime;
                if (TargetIsInReticle())
                {
                    timeWithTargetInReticle += Time.deltaTime;
                }
            }
            else if (TargetIsInReticle()) ShapeChanged = false;

            if (playingTimer != 0)
            {
                // The ratio stays between 0 and 1, because reticle time only grows together with
                // playing time. For example, 3 s in the reticle out of 4 s gives 0.75.
                Variables.Instance.Precision = Mathf.Clamp(timeWithTargetInReticle / playingTimer, 0, 100);
            }
            else
                Variables.Instance.Precision = 0;


            UIManager.instance.SetPrecision(Variables.Instance.Precision);

            //Displaying countdown or timer
            if (Variables.Instance.ExerciceIsTimed)
            {
                // Duration is advanced once per frame inside this argument. Timed runs show the
                // remaining time, and untimed runs show the elapsed time.
                UIManager.instance.SetTimer(Variables.Instance.ExerciceTime - (Variables.Instance.Duration += Time.deltaTime));
            }
            else
            {
                UIManager.instance.SetTimer(Variables.Instance.Duration += Time.deltaTime);
            }
            

            if (Variables.Instance.ExerciceIsTimed && (Variables.Instance.Duration > Variables.Instance.ExerciceTime))
            {
                instance.timeIsOver = true;
            }
        }
        else if(instance.timeIsOver && isPlaying)
        {
            // CountdownToQuit stops play at once, so the countdown starts only once.
            StartCoroutine(CountdownToQuit());
        }

        if (TargetIsInReticle())
        {
            GameObjectManager.instance.Reticle.color = Color.green;
        }
        else
        {
            GameObjectManager.instance.Reticle.color = Color.red;
        }
    }

    void PlayMovingCoroutine()
    {
        if (_couroutine == null)
        {
            _couroutine = StartCoroutine(MovesManager.instance.FollowPath());
        }
    }

    public bool TargetIsInReticle()
    {
        float angleReticleMax = Vector3.Angle(GameObjectManager.instance.Reticle.transform.position - Camera.main.transform.position, GameObjectManager.instance.ReticleEdge.transform.position - Camera.main.transform.position);
        float angleTarget = Vector3.Angle(GameObjectManager.instance.Reticle.transform.position - Camera.main.transform.position, GameObjectManager.instance.Target.transform.position - Camera.main.transform.position);

        // angleReticleMax is the reticle's angular radius as seen from the camera, and the target
        // needs a 2.5 degree margin to count as inside. With a 5 degree radius, a target at 2
        // degrees is inside (5 < 4.5 is false), but one at 3 degrees is outside (5 < 5.5).
        if(angleReticleMax < angleTarget + 2.5f){
            return false;
        }
        return true;
    }

    public IEnumerator CountdownToQuit()
    {
        Debug.Log("Quitting coroutine called");
        isPlaying = false;
        PopupEndOfExercice.SetActive(true);
        PopupVREndOfExercice.SetActive(true);
        // Shows 3, 2, 1 for one real second each, unaffected by the time scale.
        for (int i = 3; i > 0; i--)
        {
            CountdownToClose.text = "<b>" + i + "</b>";
            yield return new WaitForSecondsRealtime(1f);
        }
        Quit();
    }

    public void Quit()
    {
        // The lock file sits in the parent of the data folder. When it is present, the run closes
        // the application instead of loading the menu.
        if (File.Exists(Application.dataPath + @"/../gp.lock"))
        {
            Debug.Log("Application closed");
            Application.Quit();
        }
        else
        {
            Debug.Log("Loading menu");
            SceneManager.LoadScene("Menu");
        }

    }

    public void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit() called");
        if (File.Exists(Application.dataPath + @"/../gp.lock"))
        {
            Debug.Log("gp.lock found and refreshoutput() called");
            // Output is refreshed only when the lock file is present.
            GPManager.RefreshOutput();
        }
        else
        {
            Debug.Log("gp.lock not found, refreshoutput() not called");
        }
    }
}
