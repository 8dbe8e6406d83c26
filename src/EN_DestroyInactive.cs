/*
 * Destroys its own object on the first frame in which none of its direct children is active
 * itself; the public methods deactivate or destroy it on request.
 */
using UnityEngine;

public class EN_DestroyInactive : MonoBehaviour
{

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        int activeChildCount = 0;
        int childCount = transform.childCount;

        for (int i = 0; i < childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                activeChildCount++;
            }
        }

        // An object with no children at all also counts as empty here.
        if (activeChildCount == 0)
        {
            Destroy(gameObject);
        }
    }

    public void _ObjetctInactive()
    {
        gameObject.SetActive(false);
    }

    public void _ObjectDestroy()
    {
        Destroy(gameObject);
    }
}
