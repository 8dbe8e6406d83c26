/*
 * Spins the object backwards about its local X axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class BaculaMove : MonoBehaviour
{
    [SerializeField]
    private float rotationSpeed = 250f;
    void Start()
    {
        
    }

    void Update()
    {
        transform.Rotate(Vector2.right * -rotationSpeed * Time.deltaTime);
    }
}
