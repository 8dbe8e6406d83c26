/*
 * Runs a frame-driven shield whose gauge, between 0 and 1, recharges over time, sets the shield's
 * colour and size by band, and breaks at zero. Each Update pushes the broken flag to GameManager,
 * runs the charge and break step, which also publishes the gauge, and then counts down the no-hit
 * window. Trigger hits remove 0.34 and damage the enemy. Recovery is started from outside through
 * _ShildRecover, which restores 0.75. Breaking and recovering each flash a status line through a
 * blinking coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class ShieldGaugeManager : MonoBehaviour
{
    private Renderer _renderer;
    private Animator _anim;
    private CircleCollider2D _col;

    //敵にダメージを与える
    [Header("敵に接触した際に与えるダメージ")]
    public int _damagePoint;

    //チャージ量によって色を変化させる
    [Header("シールドの初期値")]
    private float shieldGauge = 1f;
    /// <summary>
    /// Set once the full-charge voice has played and cleared by any lower band, so the voice plays
    /// once per refill.
    /// </summary>
    private bool _fullChargeVoice;    //満タン音声をランダムで鳴らす

    //シールドブレイク中か否か
    private bool _shieldBroken;

    public Color color;

    //回復カウンター
    private float recoveryTimer;
    /// <summary>
    /// Gauge gained per second: at 0.1, a gauge at 0.32 takes about 6.8 seconds to refill.
    /// </summary>
    [Header("時間経過によるチャージ量"), SerializeField]
    private float _shieldChargePoint = 0.1f;

    //被弾判定時間
    private bool nowNoHit;
    /// <summary>
    /// Counted down by one per Update call rather than by time, so 630 means 630 frames.
    /// </summary>
    [SerializeField]
    private float noHitCounter;

    //UIテキスト
    [SerializeField]
    private TMP_Text _shieldText;

    /// <summary>
    /// Holds the running blink so that a new message can stop it before starting its own.
    /// </summary>
    private Coroutine _blinkCoroutine;

    void Start()
    {
        _renderer = GetComponent<Renderer>();
        _anim = GetComponent<Animator>();
        _col = GetComponent<CircleCollider2D>();
        GameManager.instance._shieldGauge = shieldGauge;
        GameManager.instance._shieldBroken = _shieldBroken;
    }

    // Update is called once per frame
    void Update()
    {
        GameManager.instance._shieldBroken = _shieldBroken;

        //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
        //シールドの発動
        _OnShield();
        //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

        //復帰時間のカウント
        NowNoHit();

        //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
        //シールドの回復
        recoveryTimer--;
    }

    //チャージ量によって色を変化させる
    private void _OnShield()
    {
        //シールドゲージがゼロ以外の時はチャージされていく
        if (_shieldBroken == false && GameManager.instance._gameStart == true)
        {
            // Bands are checked from the top down, so 0.66 after one hit shows green at 0.8 scale,
            // and 0.32 after two hits shows orange at 0.6 scale.
            if(shieldGauge >= 1f)
            {
                if(_fullChargeVoice == false)
                {
                    MusicManager.instance._PlayerVoice(8, true);
                    _fullChargeVoice = true;
                }
                _renderer.material.color = Color.white;
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if(shieldGauge >= 0.8f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.cyan;
                transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            }
            else if(shieldGauge >= 0.6f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.green;
                transform.localScale = new Vector3(0.8f, 0.8f, 1f);
            }
            else if(shieldGauge >= 0.45f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.yellow;
                transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            }
            else if(shieldGauge > 0.2f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = new Color(1f, 0.5f, 0f);
                transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            }
            else if (shieldGauge > 0f)
            {
                _fullChargeVoice = false;
                _renderer.material.color = Color.red;
                transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            }

            //シールドゲージが0だったら
            if (shieldGauge <= 0f)
            {
                // A gauge at or below zero matches none of the bands above, so it falls through to
                // here and breaks the shield.
                _renderer.material.color = Color.white;
                _ShieldBroken();
            }

            //チャージ
            if (shieldGauge < 1f)
            {
                shieldGauge += _shieldChargePoint * Time.deltaTime;
            }
            // Clamping caps any overshoot from the last charge step at 1 before the value is
            // published.
            shieldGauge = Mathf.Clamp(shieldGauge, 0f, 1f);
            GameManager.instance._shieldGauge = shieldGauge;
        }
    }

    //シールドブレイクの発動
    private void _ShieldBroken()
    {
        //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝
        _shieldBroken = true;
        
        if (_blinkCoroutine != null)
        {
            // 既に実行されているコルーチンがある場合は、それを停止する
            StopCoroutine(_blinkCoroutine);
        }
        
        _shieldText.text = "SHIELD  SYSTEM  BROKEN !!";
        // 48 toggles at 0.02 s flash the text for about 0.96 s; the even count leaves alpha at 1
        // before the text is hidden.
        _blinkCoroutine = StartCoroutine(BlinkText(_shieldText, 0.02f, 48)); 
        
        //＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝＝

        transform.localScale = new Vector3(1f, 1f, 1f);
        _anim.SetBool("_shieldBroken",true);
        
        MusicManager.instance._PlayerVoice(6,true);
        
        shieldGauge = 0f;
        nowNoHit = true;
        // Starts a 630-frame no-hit window; _ShildRecover overwrites it with 60 frames.
        noHitCounter = 630f;
        
    }

    //シールド回復をプレイヤーが呼び出す
    public void _ShildRecover()
    {
        nowNoHit = true;
        noHitCounter = 60f;
        MusicManager.instance._PlayerSystemSE(4,true);
        MusicManager.instance._PlayerVoice(9,true);
        _anim.SetBool("_shieldBroken",false);
        
        // Recovery resumes at 0.75, which the next Update shows in the green band at 0.8 scale.
        shieldGauge = 0.75f;
        _shieldBroken = false;

        if (_blinkCoroutine != null)
        {
            // 既に実行されているコルーチンがある場合は、それを停止する
            StopCoroutine(_blinkCoroutine);
        }

        _shieldText.text = "SHIELD  SYSTEM  RECOVERED";
        _blinkCoroutine = StartCoroutine(BlinkText(_shieldText, 0.02f, 32)); 
    }
    
    //被弾判定時間
    private void NowNoHit()
    {
        // Once the count reaches zero the window ends; the counter then dips to −1 and is reset to
        // 0 on each frame.
        if (noHitCounter <= 0f)
            {
                nowNoHit = false;
                noHitCounter = 0f;
            }
        noHitCounter--;
    }

    //衝突判定
    private void OnTriggerEnter2D(Collider2D _col)
    {
        if(GameManager.instance._gameStart == true && GameManager.instance._playerDeath == false)
        {
            // Air enemies register only while the shield is intact and outside the no-hit window.
            // InfObject contacts register whenever the game has started and the player is alive.
            if ((_shieldBroken == false && nowNoHit == false && _col.CompareTag("AIREnemy"))||(_col.CompareTag("InfObject")))
            {
                MusicManager.instance._PlayerSystemSE(7,true);
                shieldGauge -= 0.34f;
                // Each registered hit opens a 30-frame no-hit window for air enemies.
                noHitCounter = 30f;
                nowNoHit = true;

                EnemyHP _enemy = _col.GetComponent<EnemyHP>();
                if(_enemy != null)
                {
                    _enemy._enemyHP -= _damagePoint;
                }
            }
        }
        
    }

    private IEnumerator BlinkText(TMP_Text text, float blinkInterval, int blinkCount)
    {
        text.enabled = true;

        Color color = text.color;
        float alpha = 1f;

        for (int i = 0; i < blinkCount; i++)
        {
            // |alpha − 1| flips alpha between 0 and 1, giving the sequence 0, 1, 0, 1.
            alpha = Mathf.Abs(alpha - 1f);
            color.a = alpha;
            text.color = color;

            yield return new WaitForSeconds(blinkInterval);
        }

        text.enabled = false;
    }

}
