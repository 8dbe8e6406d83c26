/*
 * Spins the object about its local Y axis at _rotationSpeed degrees per second; objects spawned
 * left of x = 0 spin the opposite way, decided once at start.
 */
using UnityEngine;

public class Zako000Move : MonoBehaviour
{
    public float _rotationSpeed = 400f;
    private bool _reverseRotation;

    void Start()
    {
        if (transform.position.x < 0)
        {
            _reverseRotation = true;
        }
    }

    void Update()
    {
        float addRotationSpeed = _rotationSpeed * Time.deltaTime;
        if (_reverseRotation)
        {
            addRotationSpeed *= -1;
        }
        transform.Rotate(0f, addRotationSpeed, 0f, Space.Self);
    }
}
