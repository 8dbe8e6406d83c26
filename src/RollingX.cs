/*
 * Spins the object backwards about its local X axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class RollingX : MonoBehaviour
{
    public float rotationSpeed = 30f;
    void Update()
    {
        transform.Rotate(Vector3.right * -rotationSpeed * Time.deltaTime);
    }
}
