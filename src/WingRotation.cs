/*
 * Spins the object about its z axis at _rotationSpeed degrees per second, independent of frame
 * rate; a negative value spins the other way.
 */
using UnityEngine;

public class WingRotation : MonoBehaviour
{
    [SerializeField] private float _rotationSpeed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(0,0,_rotationSpeed * Time.deltaTime);
    }
}
