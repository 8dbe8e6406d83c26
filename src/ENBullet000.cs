/*
 * A straight-flying enemy bullet. Start fixes its speed as _defaultSpeed times GameManager's enemy
 * bullet multiplier, first scaling it down when the bullet spawns near the player. Update then
 * keeps the Rigidbody2D velocity along the bullet's local down axis.
 */
using UnityEngine;

public class ENBullet000 : MonoBehaviour
{
    [Header("弾速")]
    private float _speed = 1;
    private Rigidbody2D _rb;

    [Header("自機の距離に速度が影響を受けるか？")]
    [SerializeField]
    private bool _playerDistanceSpeed = true;
    [SerializeField]
    private float _defaultSpeed = 8f;
    private float _gameRankSpeed = 1f;
    private Vector2 _startPosition;
    
    void Start()
    {
        if(_playerDistanceSpeed)
        {
            _playerDistance();
        }
        _rb = GetComponent<Rigidbody2D>();
        _gameRankSpeed = GameManager.instance._enemyBulletMultiplier;
        // 弾速に_gameRankSpeedを乗算。ゲーム進行と共に弾速が上がるようにする。
        _speed = _defaultSpeed * _gameRankSpeed;
    }
    void Update()
    {
        // rigidBody2Dの移動はFixedUpdate内でしか動作指せないので、Updateに移動指座標にbaseSpeed * speedMultiplierを乗算する
        _rb.velocity = -transform.up * _speed;
    }
    private void _playerDistance()
    {
        _startPosition = transform.position;
        // ターゲットのTransformを指定し、現在地から距離を測り、y軸方向のbullet速度を加減算します
        float distance = Vector2.Distance(_startPosition, GameManager.instance._PlayerPosition);
        // For example, a default of 8 spawned 12 units from the player becomes 4 before the rank
        // multiplier; beyond 20 units it stays 8.
        if (distance < 10)
        {
            _defaultSpeed *= 0.25f;
            return;
        }
        if(distance < 15)
        {
            _defaultSpeed *= 0.5f;
            return;
        }
        if(distance <= 20)
        {
            _defaultSpeed *= 0.75f;
            return;
        }
    }

}
