/*
 * At start, plays the named Animator state only when _PlayerPositionR is set; otherwise the
 * default state keeps running.
 */
using UnityEngine;

public class PlayerPositionEnemyAnim: MonoBehaviour
{
    public Animator animator;
    public string animationName;

    void Start()
    {
        animator = GetComponent<Animator>();
        if (GameManager.instance._PlayerPositionR)
        {
            animator.Play(animationName);
        }
    }
}
