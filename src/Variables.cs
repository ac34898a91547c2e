using UnityEngine;

/// <summary>
/// The exercise's settings and results, kept from the Menu to the exercise and back.
/// </summary>
public class Variables : MonoBehaviour
{
    public enum Exercise { PoursuiteTete, PoursuiteCDP, PoursuiteMembreSup }

    public static Variables Instance;

    public Exercise CurrentExercise;
    public bool ExerciceIsTimed = true;
    public float ExerciceTime = 60;
    public float Duration;
    public float Precision;
    public float ReticleSize = 1;
    // 0 none, 1 keeps the platform reticle level, 2 keeps its heading.
    public int LockedAiming;
    public bool SphereSwitch;
    public float SphereSwitchTime = 1;

    /// <summary>
    /// The first instance is kept across scene loads; a later one removes its own GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
