/*
 * Drives the ship's animation and sounds from shared game state. Each physics step reads the
 * left-stick value from GameManager and sets the left and right tilt flags. It plays the death
 * animation and sound once when the player dies, and it tells the backfire animator once when the
 * game ends. Public methods play start sounds, release the movement lock and reset the ship after
 * a respawn.
 */
using UnityEngine;
using KanKikuchi.AudioManager;

public class VicViper_Move : MonoBehaviour
{
    //プレイヤーのMove移動はここ

    //自機アニメーター
    private Animator animator;
    //バックファイアアニメーター
    [SerializeField]
    private GameObject _backFireObject;
    private Animator _backFire;
    //入力の値
    private Vector2 moveInput; 
    //死亡時に一度だけ処理する
    private bool _nowDeath;
    //ゲームエンド
    private bool _gameEnded;

    void Start()
    {
        //コンポーネント取得
        animator = GetComponent<Animator>();
        _backFire = _backFireObject.GetComponent<Animator>();
        //Vectorの初期化
        moveInput.x = 0;
        moveInput.y = 0;
    }

    void FixedUpdate()
    {
        // Stick x beyond ±0.5 tilts the ship; for example, 0.7 sets isMovingRight. Between −0.5
        // and 0.5 both flags clear, even while dead.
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

        // _nowDeath makes this branch run once per death until _Fukki clears it.
        if((_nowDeath == false)&&(GameManager.instance._playerDeath == true))
        {
            //死んだよ
            _nowDeath = true;
            moveInput = Vector2.zero;
            animator.Play("VicViper_Death");

            //死亡SE
            SEManager.Instance.Stop("SE/SFX83-EnGraBossOut");
            // Stop is called before Play so that the death sound starts from the beginning.
            SEManager.Instance.Play("SE/SFX83-EnGraBossOut");
        }

        if((GameManager.instance._gameEnd == true)&&(_gameEnded == false))
        {
            _gameEnded = true;
            _backFire.SetBool("_gameEnded",true);
        }
    }

    //＝＝＝演出用のアニメーション＝＝＝

    public void _StartAnimationSE()
    {
        SEManager.Instance.Play("SE/SFX89-XexStart");
    }

    public void _StartAnimationSE2()
    {
        SEManager.Instance.Play("SE/VOICE/VO82_DestroyThemAll");
    }

    public void _StartAnimationFinish()
    {
        // Clearing GameManager's move lock hands control back to the player.
        GameManager.instance._playerMoveLock = false;
    }
    //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

    public void _Fukki()
    {
        // Resets the death latch and tilt flags and clears GameManager's death flag, so the next
        // death is detected again.
        _nowDeath = false;
        animator.Play("VicViper_idle");
        MusicManager.instance._PlayerVoice(7,true);
        GameManager.instance._playerDeath = false;
        animator.SetBool("isMovingRight",false);
        animator.SetBool("isMovingLeft",false);
    }

    public void _SE01()
    {
        MusicManager.instance._PlayerSystemSE(9,true);
    }
}
