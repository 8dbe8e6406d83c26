/*
 * Culls this object's direct children by height. The child list is taken once in Start, and on
 * each frame every child with a world y from -25 to 18 is activated and the rest are deactivated.
 * Children added after Start are never toggled.
 */
using UnityEngine;

public class DeactivateOutOfRange : MonoBehaviour
{
    private Transform[] childObjects;

    void Start()
    {
        _initializeChildArray();
    }

    void Update()
    {
        _toggleChildActivation();
    }

    private void _initializeChildArray()
    {
        childObjects = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            childObjects[i] = transform.GetChild(i);
        }
    }

    private void _toggleChildActivation()
    {
        foreach (Transform childObject in childObjects)
        {
            // Destroyed children compare equal to null under Unity's == and are skipped.
            if (childObject == null || childObject.gameObject == null)
            {
                continue;
            }

            bool shouldBeActive = childObject.position.y >= -25 && childObject.position.y <= 18;
            childObject.gameObject.SetActive(shouldBeActive);
        }
    }
}
