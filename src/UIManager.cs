using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The therapist's screen.
/// </summary>
public class UIManager : MonoBehaviour
{
    public Text TimerText;
    public Text PrecisionText;
    // From 0 to 100.
    public Slider ReticleInclinaisonSlider;

    public static UIManager instance;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(this);
        }
        else instance = this;
    }

    /// <summary>
    /// Whole minutes and seconds, e.g. 75.4 gives "01:15".
    /// </summary>
    public void SetTimer(float seconds)
    {
        TimerText.text = ((int)seconds / 60).ToString("00") + ":" + ((int)seconds % 60).ToString("00");
    }

    /// <summary>
    /// A ratio from 0 to 1 as a whole percentage, e.g. 0.75 gives "75 %".
    /// </summary>
    public void SetPrecision(float ratio)
    {
        PrecisionText.text = (ratio * 100).ToString("0") + " %";
    }

    /// <summary>
    /// The Start button.
    /// </summary>
    public void StartExercise()
    {
        GameLoopManager.instance.isPlaying = true;
    }
}
