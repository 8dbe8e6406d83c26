/*
 * Tracks an enemy's hit points and handles hits, death and removal. OnTriggerEnter2D lowers HP by
 * the weapon's damage, or by 1 when _ShotPowerOff is set, unless the enemy is invincible or an
 * infinite target. Update then notices HP 0 and spawns the explosion as a child, hiding the sprite
 * and collider. Once the game has started, it also adds score, experience and shoot-down count,
 * and lowers rank and bullet speed. Update also destroys the enemy outside its action box and
 * shrinks and hides it when the game ends. It deactivates the other children once the explosion
 * sets _childEraseOK.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyHP : MonoBehaviour
{
    /// <summary>
    /// Hits floor this at 0; the kill itself happens in the next Update, not in the trigger
    /// handler.
    /// </summary>
    public int _enemyHP = 1;
    // 別スクリプトのInspector用変数です
    [Header("爆発Prefabを配置")]
    public GameObject explosionPrefab;
    private EF_ExpToParentDeactivate _explosionScript;
    [SerializeField]
    private int _myScore = 100;
    [Header("編隊でなく単独行動ならfalseにする")]
    public bool _formation;
    [Header("動き始めるためのフラグ")]
    public bool _moveStart;
    [Header("敵弾などのPlayerの攻撃が当たらないならtrue")]
    public bool _noHitChara = false;
    [Header("ボーナスターゲット、破壊不能")]
    [SerializeField]
    private bool _bonusTarget = false;
    [SerializeField]
    public bool _infTarget = false;
    [SerializeField]
    private int _shootDown = 1;
    private GameObject explosion;
    [Header("ショットの攻撃力を無視するか？")]
    public bool _ShotPowerOff = false;
    [Header("破壊されているかのフラグ")]
    public bool _destroyed;
    [SerializeField]
    private int _experience;
    private int _Multipler;
    [Header("発砲許可")]
    public bool _permissionToFire = true;
    [Header("破壊した後にOpEnergyを回復させるか？")]
    [SerializeField]
    private bool _opEnergyRecovery;
    [SerializeField]
    private float _RecoveryAmount = 0.01f;

    private SpriteRenderer _sr;
    private Rigidbody2D _rb;
    private Animator _anim;
    private Collider2D _col;
    private Coroutine _endGameCoroutine;
    [Header("破壊後にランクを下げる場合の数値")]
    [SerializeField]
    private int _rankDown;
    [Header("無敵時間(秒)")]
    public float invincibleDuration; // 無敵になる時間（秒）
    private bool isInvincible = false; // 無敵状態かどうかのフラグ

    [Header("行動範囲 _ActionRangeがtrueの時有効")]
    public bool _ActionRange = true;
    public float _ActionRangeXMin = -22f;
    public float _ActionRangeXMax = 22f;
    public float _ActionRangeYMin = -18f;
    public float _ActionRangeYMax = 18f;

    private void OnEnable() 
    {
        if (GameManager.instance != null && GameManager.instance._gameEnd)
        {
            gameObject.SetActive(false);
        }
    }

	void Start()
	{
        _Multipler = GameManager.instance._scoreMultipler;
        _sr = GetComponent<SpriteRenderer>();
        _rb = GetComponent<Rigidbody2D>(); // 各コンポーネント参照
        _anim = GetComponent<Animator>();
        _col = GetComponent<Collider2D>();
    }
	void Update()
    {
        // Refreshed each frame, so a kill pays out with the multiplier current at that moment.
        _Multipler = GameManager.instance._scoreMultipler;
        _OnActionRange();
        // ゲーム終了フラグ、_endGameCoroutineがNULLなら
        if (GameManager.instance._gameEnd && _endGameCoroutine == null)
        {
            // アニメーションを開始
            _endGameCoroutine = StartCoroutine(HandleGameEnd());
        }
        _EnemyDestroy(); // HPが0になり破壊された時のメソッド
		_EnemyEraseTiming();
	}

	void OnTriggerEnter2D(Collider2D _col)
	{
        // Weapon hits count only when _noHitChara is false; shield contact counts regardless.
        if((_noHitChara == false && _col.CompareTag("PL_Weapons")) || _col.CompareTag("PlayerShield"))
        {
            if (isInvincible)
            {
                return; // 無敵状態中は処理を行わない
            }
            // Colliders without PLBulletDamage do nothing here, so shield contact deals damage
            // only if the shield carries that component.
            PLBulletDamage _BullDamage = _col.GetComponent<PLBulletDamage>();
            if (_BullDamage != null)
            {
                // Infinite targets only play a hit sound; their HP never drops.
                if(_infTarget)
                {
                    KanKikuchi.AudioManager.SEManager.Instance.Play("SE/SFX85-HitInfGra");
                    return;
                }
                // _ShotPowerOffがtrueなら、GameManagerに関係なくPower量は1にする
                int _wellPower;
                if(_ShotPowerOff)
                {
                    _wellPower = 1;
                }
                else
                {
                    _wellPower = _BullDamage.balletDamage;
                }

                
		        // For example, HP 3 hit for 5 gives Max(-2, 0) = 0. The branch below is then
		        // skipped, with no hit sound and no 10 points, and _EnemyDestroy handles the kill
		        // on the next Update.
		        _enemyHP = Mathf.Max(_enemyHP - _wellPower, 0); // 0より下にならない
                if(_enemyHP != 0)
                {
                    if(_bonusTarget)
                    {
                        KanKikuchi.AudioManager.SEManager.Instance.Play("SE/SFX0b-BonusHit");
                    }
                    else
                    {
                        KanKikuchi.AudioManager.SEManager.Instance.Play("SE/SFX0c-EnemyHit1");
                    }
                    GameManager.instance._score += 10;

                    // Invincibility starts only on a hit that leaves the enemy alive. The early
                    // return above means the routines never overlap.
                    if(invincibleDuration > 0)
                    {
                        StartCoroutine(InvincibilityRoutine()); // 無敵時間のコルーチンを開始
                    }
                }

            }
        }
	}
	private void _EnemyDestroy()
	{
		// _destroyed is set at once and never cleared here, so the kill runs only once.
		if (_enemyHP <= 0 && !_destroyed && explosion == null)
		{
            _destroyed = true;
			// 敵が爆発して表示上消え、もう一回呼び出されて壊されるのを防ぐため_destroy変数導入
            if (_sr != null)
            {
                _sr.enabled = false; // こうすると子オブジェクトは消えない
            }
            _col.enabled = false;
            // 新しいオブジェクトのインスタンスの位置を「下」側に指定
            explosion = Instantiate(
                explosionPrefab, 
                transform.position,
                Quaternion.identity, 
                transform
            );
            explosion.transform.localPosition = Vector3.zero;
            _explosionScript = explosion.GetComponent<EF_ExpToParentDeactivate>();
            // 子オブジェクトを見えるようにしてから爆発させる
            explosion.SetActive(true);
            // Kills before the game has started pay out nothing.
            if(GameManager.instance._gameStart)
            {
                // For example, _myScore 100 with multiplier 3 adds 300.
                GameManager.instance._score += _myScore * _Multipler;
                GameManager.instance._experiencePoints += _experience;
                GameManager.instance._airShootDown += _shootDown;
                // Rank drops only from 25 upward and may land below 25: 26 with _rankDown 5 gives
                // 21. The bullet multiplier drops by _rankDown × 0.01 (0.05 here) at any rank.
                if(GameManager.instance._gameRank >= 25f)
                {
                    GameManager.instance._gameRank -= _rankDown;
                }
                GameManager.instance._enemyBulletMultiplier -= (_rankDown * 0.01f);
                if(_opEnergyRecovery)
                {
                    GameManager.instance._energyGauge += _RecoveryAmount; // UI_OpEnergyが勝手に反映してくれる
                }
            }
            return;
        }
	}    
    private void _EnemyEraseTiming()
    {
        // Once the explosion script reports _childEraseOK, every child except the one held in
        // explosion is deactivated each frame.
        if (_explosionScript != null && _explosionScript._childEraseOK)
        {
            foreach (Transform child in transform)
            {
                if (child.gameObject != explosion)
                {
                    child.gameObject.SetActive(false);
                }
            }
        }
    }
    private void _OnActionRange()
    {
        if(_ActionRange)
        {
            Vector3 pos = transform.position;
            // Leaving the box, ±22 in x and ±18 in y by default, destroys the enemy outright with
            // no score.
            if (pos.x < _ActionRangeXMin || pos.x > _ActionRangeXMax ||
                pos.y < _ActionRangeYMin || pos.y > _ActionRangeYMax)
            {
                Destroy(gameObject);
            }
        }
    }
    private IEnumerator InvincibilityRoutine()
    {
        // 無敵状態を継続させる時間
        isInvincible = true;
        yield return new WaitForSeconds(invincibleDuration);
        isInvincible = false;
    }
    IEnumerator HandleGameEnd()
    {
        // Disabling the collider first stops further hits while the enemy shrinks.
        _col.enabled = false; // rb.simulated = falseに加えて追加
        // アニメーション用の変数
        float elapsedTime = 0f;
        Vector3 startScale = this.transform.localScale;
        // Over 0.2 s the scale goes to zero width and height 3; at 0.1 s, x is half its start and
        // y is halfway to 3.
        Vector3 targetScale = new Vector3(0, 3f, 1f);

        // アニメーションの時間
        while (elapsedTime < 0.2f)
        {
            this.transform.localScale = Vector3.Lerp(startScale, targetScale, elapsedTime / 0.2f);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Set exactly because the loop exits before t reaches 1.
        this.transform.localScale = targetScale;
        // GameObjectを非アクティブにする
        this.gameObject.SetActive(false);
    }
}
