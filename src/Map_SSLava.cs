/*
 * Starts the animator on the reversed Map_SSLavaR state when _AnimationFrip is set, and otherwise
 * leaves it in its default state.
 */
using UnityEngine;

public class Map_SSLava : MonoBehaviour
{

    public bool _AnimationFrip;
    private Animator _anim;

    void Start()
    {
        _anim = GetComponent<Animator> ();

        if(_AnimationFrip){
            _anim.Play("Map_SSLavaR");  //逆向きで始める
        }
    }
}
