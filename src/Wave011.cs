/*
 * In Start, sets scale x to -1 when GameManager's _PlayerPositionR is false, mirroring the object.
 */
using UnityEngine;

public class Wave011 : MonoBehaviour
{
    public void Start()
    {   
        if (!GameManager.instance._PlayerPositionR)
        {
            Vector3 flipped = transform.localScale;
            flipped.x = -1;
            transform.localScale = flipped;
        }
    }
}
