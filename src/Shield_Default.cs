/*
 * Displays a shield whose gauge lives in GameManager. Each Update while the game runs, it copies a
 * changed gauge into _shieldValue and restyles the shield, adds time-based charge straight to
 * GameManager, breaks the shield at zero and counts down a seconds-based no-hit window. Contacts
 * with air enemies subtract 0.34 from the shared gauge and damage the enemy. Breaking and recovery
 * also set GameManager's broken flag and post a status line. Recovery is triggered from outside
 * through _ShildRecover.
 */
using UnityEngine;

public class Shield_Default : MonoBehaviour
{
    private Renderer _renderer;
    private Animator _anim;
    private CircleCollider2D _col;
    /// <summary>
    /// Element 0 replaces the shield clip when character 1 is selected.
    /// </summary>
    public AnimationClip[] animationClips;          //演出用の自機Animatorをセットする

    //敵にダメージを与える
    [Header("敵に接触した際に与えるダメージ")]
    public int _damagePoint;

    //チャージ量によって色を変化させる
    [Header("シールドの初期値")]
    [SerializeField]
    private float _shieldValue;
    private bool _fullChargeVoice;    //満タン音声をランダムで鳴らす

    //シールドブレイク中か否か
    private bool _shieldBroken;

    //回復カウンター
    [Header("時間経過によるチャージ量"), SerializeField]
    private float _shieldChargePoint = 0.1f;

    //被弾判定時間
    private bool nowNoHit;
    [SerializeField]
    private float noHitCounter;

    void Start()
    {
        _renderer = GetComponent<Renderer>();
        _anim = GetComponent<Animator>();
        _col = GetComponent<CircleCollider2D>();

        // Starting from GameManager's value means the first Update sees no change and skips
        // restyling until the gauge moves.
        _shieldValue = GameManager.instance._shieldGauge;

        //機体ごとに自機Animatorを切り替える
        if(GameManager.instance._playerCharacter == 1)
        {
            SetDefaultAnimation(animationClips[0]);
        }
    }

    // Update is called once per frame
    void Update()
    {
        //ゲームが始まっていたら
        if(GameManager.instance._gameEnd == false && GameManager.instance._gameStart == true)
        {
            //GameManagerのシールド値が変化した時だけ受け取る
            if(GameManager.instance._shieldGauge != _shieldValue)
            {
                // Restyling runs only when the shared gauge differs from the last copy, which
                // happens every frame while charging.
                _shieldValue = GameManager.instance._shieldGauge;

                if(_shieldBroken == false)
                {
                    //シールドの発動
                    _OnShield();
                }
            }

            //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
            //シールドの回復
            if(_shieldBroken == false && _shieldValue < 1f)
            {
                // Charge is written to GameManager rather than to _shieldValue; the copy catches
                // up on the next frame through the change check above.
                GameManager.instance._shieldGauge += _shieldChargePoint * Time.deltaTime;
            }
            //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

            //シールドゲージがゼロ以下だったらブレイクする
            if(_shieldBroken == false && _shieldValue <= 0f)
            {
                // Three hits give 1 − 0.34 × 3 = −0.02, so the third hit breaks the shield on the
                // following Update.
                _ShieldBroken();
            }

            //復帰時間のカウント
            NowNoHit();
        }
    }

    //チャージ量によって色を変化させる
    private void _OnShield()
    {
            // Bands run from the top down: 0.75 after recovery lands in green at 0.8 scale.
            if(_shieldValue >= 1f)
            {
                if(_fullChargeVoice == false)
                {
                    MusicManager.instance._PlayerVoice(8, true);
                    _fullChargeVoice = true;
                }
                _renderer.material.color = Color.white;
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if(_shieldValue >= 0.8f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.cyan;
                transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            }
            else if(_shieldValue >= 0.6f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.green;
                transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
            else if(_shieldValue >= 0.45f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.yellow;
                transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            }
            else if(_shieldValue > 0.2f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = new Color(1f, 0.5f, 0f);
                transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            }
            else if (_shieldValue > 0f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.red;
                transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            }

            //シールドゲージが0だったら
            if (_shieldValue <= 0f)
            {
                _renderer.material.color = Color.white;
            }
            // Only the local copy is clamped; the shared value is left as it is.
            _shieldValue = Mathf.Clamp(_shieldValue, 0f, 1f);
    }

    //シールドブレイクの発動
    private void _ShieldBroken()
    {
        _shieldBroken = true;
        GameManager.instance._shieldBroken = true;
        UI_SystemStatusTMP.Instance.DisplayText("SHIELD BROKEN !!");
        transform.localScale = new Vector3(1f, 1f, 1f);
        _anim.SetBool("_shieldBroken",true);
        MusicManager.instance._PlayerVoice(6,true);
        nowNoHit = true;
        // Eight seconds of no-hit time, counted down in NowNoHit with Time.deltaTime.
        noHitCounter = 8f;
    }

    //シールド回復をプレイヤーが呼び出す
    public void _ShildRecover()
    {
        nowNoHit = true;
        noHitCounter = 1f;
        MusicManager.instance._PlayerSystemSE(4,true);
        MusicManager.instance._PlayerVoice(9,true);
        _anim.SetBool("_shieldBroken",false);
        // Setting the shared gauge makes the next Update see a change and restyle the shield.
        GameManager.instance._shieldGauge = 0.75f;
        UI_SystemStatusTMP.Instance.DisplayText("SHIELD SYSTEM RECOVERED");

        _shieldBroken = false;
        GameManager.instance._shieldBroken = false;
    }
    
    //被弾判定時間
    private void NowNoHit()
    {
        if (noHitCounter > 0f)
        {
            // The counter moves only while positive, so the window ends on the frame the time runs
            // out, and the counter then rests at 0.
            noHitCounter -= Time.deltaTime;

            if (noHitCounter <= 0f)
            {
                nowNoHit = false;
                noHitCounter = 0f;
            }
        }
        
    }

    //衝突判定
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if((GameManager.instance._playerDeath == false)&&(GameManager.instance._gameStart == true))
        {
            // Only air enemies register, and only outside a break and outside the 0.5 s no-hit
            // window that each hit opens.
            if (_shieldBroken == false && nowNoHit == false && _col.CompareTag("AIREnemy"))
            {
                MusicManager.instance._PlayerSystemSE(7,true);
                GameManager.instance._shieldGauge -= 0.34f;
                noHitCounter = 0.5f;
                nowNoHit = true;

                EnemyHP _enemy = _col.GetComponent<EnemyHP>();
                if(_enemy != null)
                {
                    _enemy._enemyHP -= _damagePoint;
                }
            }
        }
        
    }

    private void SetDefaultAnimation(AnimationClip clip)
    {
        // Wraps the current controller so that only the PL_Shield clip is swapped and every other
        // state keeps its clip.
        AnimatorOverrideController overrideController = new AnimatorOverrideController(_anim.runtimeAnimatorController);

        // オーバーライドするアニメーションクリップを設定
        overrideController["PL_Shield"] = clip;

        // アニメーターにオーバーライドコントローラをセット
        _anim.runtimeAnimatorController = overrideController;
    }
}
