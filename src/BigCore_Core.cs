/*
 * Tracks HP for a boss core hit by player weapons or the player shield. It is invulnerable for its
 * first 5 seconds and for 0.2 s after each hit that deals damage. At 0 HP it marks the parent
 * Big000_BigCore destroyed, plays its destroy animation and shows the explosion object. If the
 * game has started, it also once awards score, experience and a shoot-down, lowers rank and the
 * bullet multiplier, and optionally refills energy.
 */
using KanKikuchi.AudioManager;
using UnityEngine;

public class BigCore_Core : MonoBehaviour
{

    private Big000_BigCore bigCoreScript;
    private Animator _anim;

    public int _myHP = 10; // ゲームオブジェクトのHP
    [SerializeField]
    private int _experience;
    /// <summary>
    /// Captured in Start, so later multiplier changes don't alter this core's reward.
    /// </summary>
    private int _Multipler;

    [SerializeField]
    private int _myScore = 100;
    [HeaderAttribute("破壊した後にOpEnergyを回復させるか？")]
    [SerializeField]
    private bool _opEnergyRecovery;
    [HeaderAttribute("破壊後にランクを下げる場合の数値")]
    [SerializeField]
    private int _rankDown;
    [SerializeField]
    private int _shootDown = 1;
    [SerializeField]
    private float _RecoveryAmount = 0.01f;
    public bool _bonusTarget;


    /// <summary>
    /// Starts at 5 seconds, so early hits do nothing.
    /// </summary>
    private float invulnerabilityTimer = 5.0f; // 無敵時間を制御するためのタイマー

    private SpriteRenderer spriteRenderer;
    [SerializeField] private Sprite[] renderImages;
    [HeaderAttribute("コア破壊後にアクティブにする爆発prefab")]
    [SerializeField] private GameObject _coreExplosion;
    private bool hasProcessed;

    void Awake()
    {
        _anim = GetComponent<Animator>();
        bigCoreScript = GetComponentInParent<Big000_BigCore>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (bigCoreScript == null)
        {
            Debug.LogError("Big000_BigCoreクラスが親オブジェクトに見つかりません！");
        }
        // The explosion object stays hidden until the core dies.
        _coreExplosion.SetActive(false);
    }

    void Start() {
        _Multipler = GameManager.instance._scoreMultipler;
    }

    // Update is called once per frame
    void Update()
    {
        CheckHP();
        // 無敵タイマーの更新
        if (invulnerabilityTimer > 0)
        {
            invulnerabilityTimer -= Time.deltaTime;
        }
    }

    void CheckHP()
    {
        // HPが負にならないようにする
        _myHP = Mathf.Max(0, _myHP);

        // HPが0になったら破壊して経験値を増やす処理など
        if (_myHP == 0 && bigCoreScript != null && !hasProcessed)
        {
            // The parent reads this flag to stop moving and to unlock the emitter.
            bigCoreScript._isDestroyed = true;
            _anim.SetBool("_destroy", true);
            // コア爆発と同調してオブジェクトをアクティブにする
            _coreExplosion.SetActive(true);

            if (GameManager.instance._gameStart){
                // For example, _myScore 100 with multiplier 3 adds 300.
                GameManager.instance._score += _myScore * _Multipler;
                GameManager.instance._experiencePoints += _experience;
                GameManager.instance._airShootDown += _shootDown;
                // Rank drops only at 25 or above, but the bullet multiplier drops regardless:
                // _rankDown 5 lowers it by 0.05.
                if (GameManager.instance._gameRank >= 25f){
                    GameManager.instance._gameRank -= _rankDown;
                }
                GameManager.instance._enemyBulletMultiplier -= _rankDown * 0.01f;
                if (_opEnergyRecovery){
                    GameManager.instance._energyGauge += _RecoveryAmount;
                }
            }
            // Ensures the death rewards are given once even though CheckHP runs every frame.
            hasProcessed = true;
        }
    }
    public void _startVoice(){MusicManager.instance._PlayerVoice(23, true);}

    void OnTriggerEnter2D(Collider2D _col)
    {
        // プレイヤーの弾やプレイヤーのシールドに接触したらHPを減らす
        if (_col.CompareTag("PL_Weapons") || _col.CompareTag("PlayerShield"))
        {
            if (invulnerabilityTimer <= 0f) // 無敵でない場合にのみダメージを受ける
            {
                // A collider without PLBulletDamage does no damage and does not start the 0.2 s
                // window.
                PLBulletDamage _playerBullet = _col.GetComponent<PLBulletDamage>();
                if (_playerBullet != null)
                {
                    _myHP = Mathf.Max(_myHP - _playerBullet.balletDamage, 0);

                    // The killing hit plays no hit sound; CheckHP handles death on the next
                    // Update. A bonus target adds 10 score per non-lethal hit.
                    if (_myHP != 0){
                        if (_bonusTarget){
                            SEManager.Instance.Play("SE/SFX0b-BonusHit");
                            GameManager.instance._score += 10;
                        }
                        else{
                            SEManager.Instance.Play("SE/SFX80-EnemyHitGra");
                        }
                    } 
                    invulnerabilityTimer = 0.2f;
                }
            }
        }
    }
}
