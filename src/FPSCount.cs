/*
 * Shows a frame-rate readout that is refreshed about once a second, coloured by thresholds, and
 * shown or hidden with the F key.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCount : MonoBehaviour {

    //FPS measurment and display
    private float timer = 0.5f;
    public Text display_Text;

    public void Update() {
        //timer display
        if (Input.GetKeyDown(KeyCode.F)) {
            transform.GetChild(0).gameObject.SetActive(!transform.GetChild(0).gameObject.activeSelf);
        }
        
        if (timer <= 0)
        {
            // Uses only the current frame, truncated, so a deltaTime of 0.0125 gives 80.
            float fps = (int)(1 / Time.deltaTime);
            display_Text.text = fps.ToString() + " FPS";
            // Below 80 is red, above 89 is green, and 80 to 89 is orange.
            if (fps < 80) {
                display_Text.color = Color.red;
            } else if (fps > 89) {
                display_Text.color = Color.green;
            } else {
                display_Text.color = new Color(1f, 140f / 255f, 0f);
            }
            
            timer = 1f;
        }
        else
        {
            timer -= Time.deltaTime;
        }
    }

}
