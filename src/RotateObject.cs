/*
 * Tumbles the object about all three local axes at separate rates in degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
    public float rotationSpeedX = 30f;
    public float rotationSpeedY = 45f;
    public float rotationSpeedZ = 60f;
    void Update()
    {
        float rotationAmountX = rotationSpeedX * Time.deltaTime;
        float rotationAmountY = rotationSpeedY * Time.deltaTime;
        float rotationAmountZ = rotationSpeedZ * Time.deltaTime;

        // Each call rotates in local space after the previous one, so the X, Y, Z order changes
        // the result.
        transform.Rotate(Vector3.right * rotationAmountX);
        transform.Rotate(Vector3.up * rotationAmountY);
        transform.Rotate(Vector3.forward * rotationAmountZ);
    }
}
