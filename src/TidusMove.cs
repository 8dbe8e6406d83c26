/*
 * Animates a second ship from shared game state. Each physics step reads the left-stick value from
 * GameManager to set the tilt flags. The first physics step after the player dies plays
 * Tidus_Death and a death voice, once per death. Public methods play start sounds, release the
 * movement lock and reset the ship on respawn.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class TidusMove : MonoBehaviour
{
    //プレイヤーのMove移動はここ

    //自機アニメーター
    private Animator animator;
    //入力の値
    private Vector2 moveInput; 
    //死亡時に一度だけ処理する
    private bool _nowDeath;

    void Start()
    {
        //コンポーネント取得
        animator = GetComponent<Animator>();
        //Vectorの初期化
        moveInput.x = 0;
        moveInput.y = 0;
    }

    void FixedUpdate()
    {
        // Stick x beyond ±0.5 sets one tilt flag; inside that range both flags clear, even while
        // dead.
        moveInput = GameManager.instance._lStickInputValue;

        //死亡してなかったら
        if(GameManager.instance._playerDeath == false)
        {
            //アニメーションコンポーネントに左右移動の情報を渡す
            if(moveInput.x > 0.5f)
            {
                animator.SetBool("isMovingRight",true);
                animator.SetBool("isMovingLeft",false);
            }
            else if(moveInput.x < -0.5f)
            {
                animator.SetBool("isMovingRight",false);
                animator.SetBool("isMovingLeft",true);
            }
        }     

        //アニメーションコンポーネントに左右移動の情報を渡す
        if(moveInput.x > -0.5f&&moveInput.x < 0.5f)
        {
            animator.SetBool("isMovingRight",false);
            animator.SetBool("isMovingLeft",false);
        }     

        // Runs once per death; _Fukki clears _nowDeath to re-arm it.
        if((_nowDeath == false)&&(GameManager.instance._playerDeath == true))
        {
            //死んだよ
            _nowDeath = true;
            moveInput = Vector2.zero;
            animator.Play("Tidus_Death");

            //死亡SE
            MusicManager.instance._PlayerVoice(0,true);
        }
    }

    //＝＝＝演出用のアニメーション＝＝＝

    public void _StartAnimationSE()
    {
        SEManager.Instance.Play("SE/SFX89-XexStart");
    }

    public void _StartAnimationSE2()
    {
        SEManager.Instance.Play("SE/VOICE/VOPL01_GameStart");
    }

    public void _StartAnimationFinish()
    {
        // Clearing GameManager's move lock hands control back to the player.
        GameManager.instance._playerMoveLock = false;
    }
    //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

    public void _Fukki()
    {
        _nowDeath = false;
        animator.Play("Tidus_Idle");
        MusicManager.instance._PlayerVoice(7,true);
        // Clearing the death flag lets the tilt logic run again and lets a later death trigger the
        // branch above.
        GameManager.instance._playerDeath = false;
        animator.SetBool("isMovingRight",false);
        animator.SetBool("isMovingLeft",false);
    }
}
