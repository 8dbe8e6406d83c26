/*
 * Resets the object's rotation to identity once, in Start.
 */
using UnityEngine;

public class ENBullet_NoRatate : MonoBehaviour
{
    private void Start()
    {
        transform.rotation = Quaternion.identity;
    }
    private void Update()
    {
    }
}
