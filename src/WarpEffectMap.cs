/*
 * Plays the animator's GameComplete state once, on the first physics step after GameManager
 * reports the game has ended; _gameCompleteOK stops it from restarting.
 */
using UnityEngine;

public class WarpEffectMap : MonoBehaviour
{

    Animator anim;

    bool _gameCompleteOK = false;

    void Start()
    {
        anim = GetComponent<Animator>();    //アニメーター取得
    }

    void FixedUpdate()
    {
        //ゲーム終了 初回なら
        if (GameManager.instance._gameEnd && !_gameCompleteOK)
        {
            _gameCompleteOK = true;
            anim.Play("GameComplete");
        }

    }
}
