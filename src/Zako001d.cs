/*
 * Moves an enemy sideways toward the middle until it lines up with the player's x, then stops
 * sideways motion and turns on strong gravity so it drops. While falling and alive it fires at
 * most three aimed shots, and only if the game rank has reached _shootRank.
 */
using UnityEngine;

public class Zako001d : MonoBehaviour
{
    Rigidbody2D _rb;
    [SerializeField] float _speedX;
    [SerializeField] float _speedY;
    [SerializeField] float threshold = 1f;
    float _directionX = 1.0f;
    private Vector2 _playerPosition;
    bool _DropOut;
    private int _shotCount;
    EnemyHP enemyHP;
    [Header("敵弾の種類")]
    public GameObject prefabToSpawn;
    [Header("敵弾の発射位置")]
    public GameObject spawnLocation;
    private float spawnInterval;
    public float angleOffset = -270f;
    private float _timeSinceLastSpawn = 0f;
    [Header("敵弾を撃ち始めるランク")]
    [SerializeField] private int _shootRank;
    void Start()
    {
        spawnInterval = 0.2f;
        _rb = GetComponent<Rigidbody2D>();
        enemyHP = GetComponent<EnemyHP>();
        if (transform.position.x > 0)
        {
            // An enemy spawned right of x = 0 travels left; otherwise it travels right.
            _directionX *= -1f;
        }
    }

    void Update()
    {
        Vector3 currentPosition = transform.position;
        currentPosition.x += _speedX * _directionX * Time.deltaTime;
        currentPosition.y += _speedY * Time.deltaTime;
        transform.position = currentPosition;

        _playerPosition = GameManager.instance._PlayerPosition;
        if (!_DropOut)
        {
            // The window extends threshold to either side: with threshold 1 and the player at x =
            // 3, any x strictly between 2 and 4 triggers the drop.
            if (currentPosition.x > _playerPosition.x - threshold && currentPosition.x < _playerPosition.x + threshold)
            {
                _DropOut = true;
                // Clearing _speedX leaves only _speedY and gravity acting, and the flag keeps this
                // block from running again.
                _speedX = 0;
                _rb.gravityScale = 8;
            }
        }
        if (enemyHP._destroyed == false && _DropOut)
        {
            _timeSinceLastSpawn += Time.deltaTime;
            SpawnPrefab();
        }
    }
    void SpawnPrefab()
    {
        Vector2 directionToPlayer = (_playerPosition - (Vector2)transform.position).normalized;
        float angle = Mathf.Atan2(directionToPlayer.y, directionToPlayer.x) * Mathf.Rad2Deg;
        // Rank, shot count and interval must all hold: the first shot waits 0.2 seconds after the
        // drop and the next two follow 0.1 seconds apart. Below _shootRank nothing is fired.
        if (GameManager.instance._gameRank >= _shootRank && _shotCount < 3 && _timeSinceLastSpawn >= spawnInterval)
        {
            Instantiate(prefabToSpawn, spawnLocation.transform.position, Quaternion.Euler(0f, 0f, angle + angleOffset));
            _timeSinceLastSpawn = 0f;
            spawnInterval = 0.1f;
            _shotCount++;
        }
    }
}
