/*
 * Gives the damage effect a random Z rotation each time it is enabled, and disables the object
 * when _AnimationEnd is called.
 */
using UnityEngine;

public class PLDamageEffects : MonoBehaviour
{
    Quaternion initialRotation;
    void OnEnable()
    {
        float _angle = Random.Range(0f, 360f);
        transform.eulerAngles = new Vector3(0f,0f,_angle);
        initialRotation = transform.rotation;
    }

    public void _AnimationEnd()
    {
        // Restores the rotation from the last enable before hiding.
        transform.rotation = initialRotation;
        gameObject.SetActive(false);
    }
}
