/*
 * Holds a marker at a fixed height under a target's x position, hiding it while the target is at
 * or below _targetY and removing it once the target is gone.
 */
using UnityEngine;

public class ItemKoko : MonoBehaviour
{
    [SerializeField] private float fixedY;
    [SerializeField] private float _targetY;
    [SerializeField] private Transform targetObject;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Detaching from the parent places the marker in world space, free of the parent's
        // movement.
        transform.SetParent(null);
    }

    void Update()
    {
        if (targetObject != null)
        {
            Vector3 targetPosition = new Vector3(targetObject.position.x, fixedY, targetObject.position.z);
            transform.position = targetPosition;
            if (targetObject.transform.position.y <= _targetY)
            {
                spriteRenderer.enabled = false;
            }
            else
            {
                spriteRenderer.enabled = true;
            }
        }
        else
        {
            // A destroyed target compares equal to null in Unity, so the marker removes itself.
            Destroy(gameObject);
        }
    }
}
