/*
 * Attaches empty Start and Update handlers, so the component adds no behaviour.
 */
using UnityEngine;

public class ExtraShot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
