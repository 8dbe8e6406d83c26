/*
 * Holds the speed-wing object and hides it when Finish is called.
 */
using UnityEngine;

public class SpeedChange_wing : MonoBehaviour
{
    Animator animator;
    void Start()
    {
      animator = GetComponent<Animator>();
    }

    void Finish()
    {
        gameObject.SetActive(false);
    }
}
