using UnityEngine;
using UnityEngine.UI;


public class FPSDisplay : MonoBehaviour
{

    public int avgFrameRate;
    public Text fpsDisplayText;

    public void Update()
    {
        float current = 0f;
        // Reads a single frame's time, truncated, so the figure jumps frame to frame. Unscaled
        // time means Time.timeScale has no effect on it.
        current = (int)(1f / Time.unscaledDeltaTime);
        avgFrameRate = (int)current;

        fpsDisplayText.text = avgFrameRate.ToString() + " FPS";
    }
}
