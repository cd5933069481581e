/*
 * Each frame, tints this object's UI Image between white and the GameController's current color,
 * with the blend weight going 0→1→0 every two seconds of Time.time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPingPong : MonoBehaviour
{
    private GameController gC;
    private float colorValue;
    private Color lerpColor;
    private Image image;

    void Start()
    {
        gC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        image = GetComponent<Image>();
    }
    void Update()
    {
        colorValue = Mathf.PingPong(Time.time, 1f);
        lerpColor = Color.Lerp(Color.white, gC.currentColor, colorValue);
        image.color = lerpColor;
    }

 
}
