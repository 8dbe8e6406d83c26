/*
 * Turns the object about its local Y axis each frame at _rotationSpeed degrees per second, with
 * the direction reversed once at spawn for objects left of x = 0.
 */
using UnityEngine;

public class Zako001 : MonoBehaviour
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
