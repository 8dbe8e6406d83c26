/*
 * Pulses the alpha of this renderer's material back and forth between minValue and maxValue at
 * speed units per second, starting from minValue. For example, with min 0, max 1 and speed 0.5, it
 * takes two seconds to fade in and two to fade out.
 */
using UnityEngine;

public class MaterialAlphaControll : MonoBehaviour
{
    public float maxValue = 1.0f;
    public float minValue;
    public float speed = 1.0f;

    private bool increasing = true;
    private float currentValue;
    private float targetValue;

    private Renderer _renderer;

    void Awake()
    {
        _renderer = GetComponent<Renderer>();
    }

    void Start()
    {
        currentValue = minValue;
        targetValue = maxValue;
    }

    void Update()
    {
        currentValue = Mathf.MoveTowards(currentValue, targetValue, speed * Time.deltaTime);

        UpdateMaterialAlpha();

        // MoveTowards never overshoots and returns the target exactly, so this equality test
        // reliably flips the direction.
        if (currentValue == targetValue)
        {
            ToggleTargetValue();
        }
    }

    void UpdateMaterialAlpha()
    {
        Color newColor = _renderer.material.color;
        newColor.a = currentValue;
        _renderer.material.color = newColor;
    }

    void ToggleTargetValue()
    {
        increasing = !increasing;

        if (increasing)
        {
            targetValue = maxValue;
        }
        else
        {
            targetValue = minValue;
        }
    }
}
