/*
 * Component with empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;

public class EN_Mid0001_Wing: MonoBehaviour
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
