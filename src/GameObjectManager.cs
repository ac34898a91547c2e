/*
 * Holds the scene objects of the tracking exercise and, at start, picks which of three reticles
 * becomes Reticle and ReticleEdge for the current exercise. The choices are the headset reticle, a
 * platform reticle steered by head-axis input around the player, or a reticle carried by a hand
 * controller. GameLoopManager reads Reticle, ReticleEdge, Target and Arrow through the static
 * instance. Each frame, this class points a guide arrow at the target before play begins, moves
 * the platform reticle, and tilts the controller reticle from a UI slider. Its public methods move
 * the reticle between controllers, toggle the path line, and start a loop that hides and shows the
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorreNix.PlatformPackage.StaticVR;
using static Variables;

public class GameObjectManager : MonoBehaviour
{
    [Header("Reticles")]
    public Image Reticle;
    [HideInInspector]
    public GameObject ReticleEdge;
    public LineRenderer LineDrawer;

    [Header("HMD")]
    public Image ReticleHMD;
    public GameObject ReticleHMDEdge;
    [Header("Platform")]
    public Image ReticlePlatform;
    public GameObject ReticlePlatformEdge;
    [Header("Controller")]
    public Image ReticleController;
    public GameObject ReticleControllerEdge;

    public GameObject ControllerRight;
    public GameObject ControllerLeft;

    public GameObject Target;
    public GameObject Arrow;

    public static GameObjectManager instance;

    /// <summary>
    /// A duplicate destroys only this component, so the first stays as the shared instance.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
        }
        else instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if (Variables.Instance.CurrentExercise == Exercise.PoursuiteTete)
        {
            ReticlePlatform.gameObject.SetActive(false);
            ReticleController.gameObject.SetActive(false);
            ReticleHMD.gameObject.SetActive(true);
            Reticle = ReticleHMD;
            ReticleEdge = ReticleHMDEdge;
        }
        else if (Variables.Instance.CurrentExercise == Exercise.PoursuiteCDP)
        {
            ReticleHMD.gameObject.SetActive(false);
            ReticleController.gameObject.SetActive(false);
            ReticlePlatform.gameObject.SetActive(true);
            Reticle = ReticlePlatform;
            ReticleEdge = ReticlePlatformEdge;
        }
        else if(Variables.Instance.CurrentExercise == Exercise.PoursuiteMembreSup)
        {
            // The controller reticle's grandparent is the rig that gets moved between controllers.
            // The right controller wins when both are active.
            if (ControllerRight.activeSelf)
            {
                ReticleController.transform.parent.parent.SetParent(ControllerRight.transform);
            }
            else if (ControllerLeft.activeSelf)
            {
                ReticleController.transform.parent.parent.SetParent(ControllerLeft.transform);
            }
            else
            {
                Debug.LogError("No controller found");
            }
            ReticleHMD.gameObject.SetActive(false);
            ReticlePlatform.gameObject.SetActive(false);
            ReticleController.gameObject.SetActive(true);
            Reticle = ReticleController;
            ReticleEdge = ReticleControllerEdge;
        }
        else
        {
            // An unlisted exercise leaves Reticle and ReticleEdge unchanged.
            Debug.LogError("Did not managed to get current exercise. Current : " + Variables.Instance.CurrentExercise);
        }
    }

    void Update()
    {
        if (!GameLoopManager.instance.hasBegan)
        {
            // Before play, the arrow sits 9 units ahead, just below eye height. It appears only
            // when the target is more than 5 units away from it.
            Arrow.transform.position = new Vector3(0, Camera.main.transform.position.y - 0.05f, 9);

            if (Vector3.Distance(Target.transform.position, Arrow.transform.position) > 5)
            {
                Arrow.SetActive(true);
                Vector3 lookPos = Target.transform.position - Arrow.transform.position;
                // Forward stays +z and the direction is passed as the up vector, so the arrow
                // turns within its plane until its up side points at the target.
                Arrow.transform.rotation = Quaternion.LookRotation(Vector3.forward, lookPos);
            }
            else
            {
                Arrow.SetActive(false);
            }
        }

        if (Variables.Instance.CurrentExercise == Exercise.PoursuiteCDP)
        {
            PlaceReticleAroundPlayer();
        }

        // The slider value over 100 maps to 0 to 90 degrees of tilt, so 50 gives 45 degrees. This
        // overwrites each frame the X rotation that the aimer methods reset.
        ReticleController.transform.parent.parent.localEulerAngles = new Vector3(Mathf.Lerp(0,90, UIManager.instance.ReticleInclinaisonSlider.value/100), 0, 0);
    }

    public void SwitchController()
    {
        Debug.Log("SwitchController called.");
        if (Variables.Instance.CurrentExercise == Exercise.PoursuiteMembreSup)
        {
            // Moves to the left controller only from the right one, and only if the left is
            // active. Otherwise it goes to the right controller when that is active.
            if (ReticleController.transform.parent.parent.parent == ControllerRight.transform && ControllerLeft.activeSelf)
            {
                ReticleController.transform.parent.parent.SetParent(ControllerLeft.transform);
            }
            else if (ControllerRight.activeSelf)
            {
                ReticleController.transform.parent.parent.SetParent(ControllerRight.transform);
            }

            // The rig always ends 5 units in front of its parent with no local rotation, even when
            // it was not moved.
            ReticleController.transform.parent.parent.localPosition = Vector3.forward * 5;
            ReticleController.transform.parent.parent.localEulerAngles = Vector3.zero;
        }
    }

    public void SetRightControllerAsAimer()
    {
        Debug.Log("Set right controller as aimer called.");
        if (Variables.Instance.CurrentExercise == Exercise.PoursuiteMembreSup)
        {
            if (ControllerRight.activeSelf)
            {
                ReticleController.transform.parent.parent.SetParent(ControllerRight.transform);
            }

            ReticleController.transform.parent.parent.localPosition = Vector3.forward * 5;
            ReticleController.transform.parent.parent.localEulerAngles = Vector3.zero;
        }
    }

    public void SetLeftControllerAsAimer()
    {
        Debug.Log("Set left controller as aimer called.");
        if (Variables.Instance.CurrentExercise == Exercise.PoursuiteMembreSup)
        {
            if (ControllerLeft.activeSelf)
            {
                ReticleController.transform.parent.parent.SetParent(ControllerLeft.transform);
            }

            ReticleController.transform.parent.parent.localPosition = Vector3.forward * 5;
            ReticleController.transform.parent.parent.localEulerAngles = Vector3.zero;
        }
    }

    public void PlaceReticleAroundPlayer()
    {
        //Get player head look input on x and y
        float axisX = StaticVR_Manager.Input.GetAxis(true).x * 80f;
        // Full deflection gives 80 degrees of yaw and 45 degrees of pitch.
        float axisY = StaticVR_Manager.Input.GetAxis(true).y * 45f;

        //Place the reticle on the platform around the player
        Reticle.transform.position = new Vector3(0, Camera.main.transform.position.y, 5);
        //Rotate around the player for left and right motion
        if (Variables.Instance.LockedAiming != 2) //Nous oblige de rajouter une condition ici car un décalage est possible entre le calcul de la radiale de la cible et celle du joueur quand il bouge
            Reticle.transform.RotateAround(Vector3.up * Camera.main.transform.position.y, Vector3.up, axisX);
        //create a new vector around the player for the head axis (ex : if the player watches to his left, the vector will be placed at the player's right)
        if (Variables.Instance.LockedAiming != 1)
        {
            // The axis is the reticle position turned -90 degrees about the vertical, minus the
            // camera position. Rotating about it around the eye-height point pitches the reticle.
            // LockedAiming 1 skips this pitch, and 2 skips the yaw above.
            Vector3 ReticleYRotationAxis = Quaternion.AngleAxis(-90, Vector3.up) * Reticle.transform.position - Camera.main.transform.position;
            //Rotate around this newly created axis at the player's height
            Reticle.transform.RotateAround(Vector3.up * Camera.main.transform.position.y, ReticleYRotationAxis, axisY);
        }

        //Look at the player
        Reticle.transform.LookAt(Vector3.up * Camera.main.transform.position.y);
    }

    public void ToggleSphere(bool newValue)
    {
        // Turning the switch on first stops every coroutine on this component, so loops never
        // stack. Turning it off lets the running loop end after its current cycle.
        Variables.Instance.SphereSwitch = newValue;
        //Lance la coroutine qui switch entre deux sphère si on a le droit aux sphères
        if (Variables.Instance.SphereSwitch)
        {
            StopAllCoroutines();
            StartCoroutine(SwitchSphere());
        }
    }

    public void TogglePath(bool newValue)
    {
        LineDrawer.enabled = newValue;
    }

    //Coroutine qui switch entre deux sphères
    public IEnumerator SwitchSphere()
    {
        // Hides the target and then shows it for SphereSwitchTime each, so 0.5 gives a one-second
        // cycle. A fresh cycle starts while SphereSwitch stays true.
        Target.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(Variables.Instance.SphereSwitchTime);

        Target.GetComponent<Renderer>().enabled = true;
        yield return new WaitForSeconds(Variables.Instance.SphereSwitchTime);
        
        if (Variables.Instance.SphereSwitch)
            StartCoroutine(SwitchSphere());
    }
}
