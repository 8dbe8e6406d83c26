/*
 * On start, switches the Animator to the named state only when _PlayerPositionR is set, and
 * optionally scales the animation speed by the rank speed multiplier.
 */
using UnityEngine;

public class EN_MoveOnAnimation: MonoBehaviour
{
    private Animator animator;
    [HeaderAttribute("動きにランクによるスピードを乗算するか？")]
    [SerializeField] private bool _useSpeedMultiple;
    public string animationName;

    void Start()
    {
        animator = GetComponent<Animator>();
        if (!string.IsNullOrEmpty(animationName) && GameManager.instance._PlayerPositionR)
        {
            animator.Play(animationName);
        }
        if(_useSpeedMultiple) animator.speed = GameManager.instance._rankSpeedMultipler;
    }
}
