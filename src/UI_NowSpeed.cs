/*
 * Plays an Animator state named after the player's speed level, only on frames where GameManager's
 * _playerSpeed has changed.
 */
using UnityEngine;

public class UI_NowSpeed : MonoBehaviour
{
    private Animator anim;
    /// <summary>
    /// -1 matches no speed level, so the first Update plays a state for any level from 0 to 3.
    /// </summary>
    private int currentSpeed = -1;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        int newSpeed = GameManager.instance._playerSpeed;
        if(newSpeed != currentSpeed)
        {
            currentSpeed = newSpeed;
            speedChange();
        }
    }
    void speedChange()
    {
        switch (currentSpeed)
        {
            case 0:
                anim.Play("Speed0");
                break;
            case 1:
                anim.Play("Speed1");
                break;
            case 2:
                anim.Play("Speed2");
                break;
            case 3:
                anim.Play("Speed3");
                break;
            // Any other level leaves the current animation running.
            default:
                break;
        }
    }
}
