/*
 * Plays the right-side animation once at spawn for enemies placed at x > 0; others keep the
 * Animator's default state.
 */
using UnityEngine;

public class EN_Zako0021 : MonoBehaviour
{
    Animator anim;
    void Start()
    {
        anim = GetComponent<Animator>();
        if (transform.position.x > 0f)
        {
            anim.Play("EN_Zako0021R");
        }
    }

    void Update()
    {
        
    }
}
