/*
 * Moves a pooled player shot along its local up axis and switches it off once it leaves the play
 * area. Each time the shot is enabled, it reads experience, the option lock flag and the score
 * multiplier from GameManager to pick its animation and speed. Unlocked shots also drain the
 * shared energy gauge.
 */
using UnityEngine;

public class Bullet01 : MonoBehaviour
{
    //ショット弾の移動
    private SpriteRenderer _sr;
    private Rigidbody2D _rb;
    private Animator _anim;
    private Collider2D _col;

    /// <summary>弾速</summary>
    [SerializeField]
    private float _defaultSpeed = 45f;
    [Header("弾速")]
    private float _speed;

    /// <summary>弾速が変化する経験値の値</summary>
    [Header("PowerUp発動経験値"), SerializeField]
    private int _onPowerUp1 = 600; 
    [SerializeField]
    private int _onPowerUp2 = 1200;

    private int _nowExp;        //参照する経験値
    private bool _nowOptionLock;//参照するオプション可動ロック情報

    // エネルギーゲージ消費量
    [SerializeField]
    private float _energyGauge = 0.005f;   //初期消費量

    private void Awake()
    {
        // Components are fetched here because OnEnable runs right after Awake on the first
        // activation, before Start, and it needs the Animator.
        _anim = GetComponent<Animator>();
        _rb = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        _nowExp = GameManager.instance._experiencePoints;
        _nowOptionLock = GameManager.instance._optionMoveLock;

        if (_nowOptionLock) //オプションが可動ロックしている状態の時
        {
            _anim.Play("Bullet01", 0, 0f);

            // Thresholds are checked highest first: with the default speed of 45 and 900
            // experience, 900 >= 600 gives 45 × 1.25 = 56.25.
            if(_nowExp >= _onPowerUp2)       //PowerUp経験値②以上だったら
            {
                _speed = _defaultSpeed * 1.5f;
            }
            else if(_nowExp >= _onPowerUp1)  //PowerUp経験値①以上だったら
            {
                _speed = _defaultSpeed * 1.25f;
            }
            else           //それ以外
            {
                _speed = _defaultSpeed;
            }
        }
        else   //オプションが可動ロックしていない状態の時
        {
            if (GameManager.instance._scoreMultipler >= 5) //高倍率状態だったら
            {
                _anim.Play("Bullet01b");
            }
            else //低倍率状態だったら
            {
                _anim.Play("Bullet01a");
            }

            // Unlocked shots always fly at 45 × 1.75 = 78.75, and each one removes 0.005 from the
            // energy gauge, so 200 shots drain a full 1.0.
            _speed = _defaultSpeed * 1.75f;

            GameManager.instance._energyGauge -= _energyGauge;   //エネルギーゲージを減算
        }
    }

    private void Start()
    {
        _sr = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>();
        _anim = GetComponent<Animator>();
        _col = GetComponent<Collider2D>();
    }

    private void Update()
    {
        transform.Translate(Vector3.up * _speed * Time.deltaTime, Space.Self);

        //上限か下限に達したら
        if ((transform.position.y > 16f)||(transform.position.y < -16f)||
        (transform.position.x > 22f)||(transform.position.x < -22f))
        {
            gameObject.SetActive(false);
        }
    }
}
