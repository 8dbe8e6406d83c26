/*
 * Replays the muzzle flash animation from its start on each enable; an animation event then
 * deactivates the object.
 */
using UnityEngine;

public class PL_MazzleFlash : MonoBehaviour
{
    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        anim.Play("PL_MazzleFlash", 0, 0f);
    }

    public void _MazzleOff()//アニメーションイベントから発動
    {
        this.gameObject.SetActive(false);
    }
}
