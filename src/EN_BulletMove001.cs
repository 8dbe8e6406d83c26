/*
 * Fires enemy bullets for an object that also carries EnemyHP. A timer counts up while that enemy
 * has started moving, is not destroyed and the game has not ended. With _timeShoot and EnemyHP's
 * fire permission on, SpawnPrefab fires after a random first delay, then after random later
 * delays. SpawnPrefab aims at GameManager's player position or along the object's own facing. It
 * plays the muzzle animation and spawns the bullet rotated to that angle, but only once game rank
 * reaches _shootRank.
 */
using UnityEngine;

public class EN_BulletMove001 : MonoBehaviour
{
	[Header("時間経過で弾を発射するか？")]
	[SerializeField]
	private bool _timeShoot = false;
	[Header("敵弾の種類")]
	// 生成するプレハブ
	public GameObject prefabToSpawn;
	[Header("敵弾の発射位置")]
	public GameObject _bulletPosition;
	private Animator bulletPositionAnimator;
	
	[Header("自機に撃つか？")]
	public bool ignorePlayerCondition = true;
	/// <summary>
	/// Atan2 gives 0° for +x, and the -270 offset suits bullets that fly along -transform.up.
	/// Aiming straight down gives -90 - 270 = -360, the identity rotation, whose local down points
	/// down.
	/// </summary>
	private float angleOffset = -270; // 調整用の角度
	[Header("発砲速度にランクによるスピードを乗算するか？")]
	public bool _useSpeedMultiple = false;
	[Header("ランク数値なんぼ以降で発砲するか？")]
	[SerializeField]
	private int _shootRank = 0;



	[Header("初発までの空き時間")]
	[SerializeField]
    // 生成の間隔（秒）
	private float _spoawIntervalMin = 0.5f;
	[SerializeField]
	private float _spoawIntervalMax = 0.6f;
	[Header("次の発砲までの空き時間")]
	[SerializeField]
	private float _spoawIntervalNextMin= 2f;
	[SerializeField]
	private float _spoawIntervalNextMax= 3f;
	private float spawnInterval;
	// プレイヤーの位置
    private Vector2 _playerPosition;
    private float _timeSinceLastSpawn;
	private EnemyHP enemyHP;

    void Start()
    {
		enemyHP = GetComponent<EnemyHP>();
		// Animatorコンポーネントを取得
        bulletPositionAnimator = _bulletPosition.GetComponent<Animator>();
        if (bulletPositionAnimator != null)
        {
            // Animatorの速度を一時停止
            bulletPositionAnimator.speed = 0;
        }
		if(_useSpeedMultiple)
		{
			// A larger rank multiplier shortens the delays: at 2, a 2–3 s gap becomes 1–1.5 s.
			_spoawIntervalMin /= GameManager.instance._rankSpeedMultipler;
			_spoawIntervalMax /= GameManager.instance._rankSpeedMultipler;
			_spoawIntervalNextMin /= GameManager.instance._rankSpeedMultipler;
			_spoawIntervalNextMax /= GameManager.instance._rankSpeedMultipler;
		}
		// 生成にかかるインターバルの幅を取得
		spawnInterval = Random.Range(_spoawIntervalMin, _spoawIntervalMax);
    }

    void Update()
    {
        if (enemyHP != null && enemyHP._moveStart && !enemyHP._destroyed && !GameManager.instance._gameEnd)
        {
            // インターバルの間隔をAddする。
            _playerPosition = GameManager.instance._PlayerPosition;
            _timeSinceLastSpawn += Time.deltaTime;

            // _permissionToFire(発砲許可)と、前回の生成から指定した時間が経過したらプレハブを生成
            if (enemyHP._permissionToFire && _timeShoot == true && _timeSinceLastSpawn >= spawnInterval)
            {
                // 角度による弾発射メソッド
                SpawnPrefab();
                // タイマーをリセット
                _timeSinceLastSpawn = 0f;
                spawnInterval = Random.Range(_spoawIntervalNextMin, _spoawIntervalNextMax);
            }   
        }
    }

    // 自機へ向け弾を発射するメソッド
	public void SpawnPrefab()
	{
        // 新しいプレイヤーの位置を計算
        _playerPosition = GameManager.instance._PlayerPosition;
        // 敵からプレイヤーへのベクトルを計算(正規化)
        Vector2 direction;
		if(!ignorePlayerCondition)
		{
			// Rotating the right axis by -90° gives the object's local down, so the shot follows
			// its facing.
			direction = Quaternion.Euler(0, 0, -90) * transform.right;
		}
		else
		{
			direction = (_playerPosition - (Vector2)transform.position).normalized;
		}
			
        // 角度を計算 (ラジアンを度に変換)
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		// gameRankが一定基準を超えれば敵弾発射
		if(GameManager.instance._gameRank >= _shootRank)
		{
			if(bulletPositionAnimator != null)
			{
				bulletPositionAnimator.speed = 1;
				// アニメーションを再生
                bulletPositionAnimator.Play("EF_Exp000", 0, 0f);
            }
			
			Instantiate(prefabToSpawn, _bulletPosition.transform.position, Quaternion.Euler(0, 0, angle + angleOffset));
		}
	}
}
