/*
 * Lets the background creep down at a fixed 0.04 units per second.
 */
using UnityEngine;

public class StopBG : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        // Map移動
        transform.position -= new Vector3(0f, 0.04f, 0f) * Time.deltaTime;
    }

}
