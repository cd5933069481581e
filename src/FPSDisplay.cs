/*
 * Shows a frame rate taken from the last frame only, so 0.02 s unscaled gives 50 FPS.
 */
using UnityEngine;
using UnityEngine.UI;


public class FPSDisplay : MonoBehaviour
{

    public int avgFrameRate;
    public Text fpsDisplayText;

    public void Update()
    {
        avgFrameRate = (int)(1f / Time.unscaledDeltaTime);

        fpsDisplayText.text = avgFrameRate.ToString() + " FPS";
    }
}
