/*
 * Shows a smoothed frame rate, capped at 60, to one decimal place.
 */
using TMPro;
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    public TextMeshProUGUI textMeshPro;
    private float deltaTime;

    private float lastDisplayedFps = -1;

    void Update()
    {
        // Moves the average frame time 10% of the way toward the latest unscaled frame. Example:
        // 0.02 averaged with a 0.03 frame gives 0.021, about 47.6 FPS.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f; 
        float _fps = Mathf.Clamp(1.0f / deltaTime, 0 , 60);

        // The text is rewritten only when the clamped value changes, for example not while it
        // stays at 60.
        if (_fps != lastDisplayedFps)
        {
            textMeshPro.text = string.Format("FPS: {0}", _fps.ToString("0.0"));
            lastDisplayedFps = _fps; 
        }
    }
}
