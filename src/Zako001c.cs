/*
 * Fires aimed shots at the player at random intervals while its EnemyHP is alive and has fire
 * permission. Time since the last shot builds up only in those frames, so a pause in permission
 * delays the next shot rather than skipping it.
 */
using UnityEngine;

public class Zako001c : MonoBehaviour
{
    [Header("敵弾の種類")]
    public GameObject prefabToSpawn;
    [Header("敵弾の発射位置")]
    public GameObject spawnLocation;
    private float spawnInterval;
    [Header("敵弾発射間隔：ランダム値のMIN/MAX")]
    public float _sIMin = 0.5f;
    public float _sIMax = 2f;
    public float angleOffset = -270f;
    EnemyHP enemyHP;
    private Vector2 _playerPosition;
    private float _timeSinceLastSpawn = 0f;

    void Start()
    {
        enemyHP = GetComponent<EnemyHP>();
        // Only the first interval uses the Inspector range; later ones come from the fixed 1.2 to
        // 3 second range below.
        spawnInterval = Random.Range(_sIMin, _sIMax);//起動時、ランダム値を入れる
    }

    void Update()
    {
        _playerPosition = GameManager.instance._PlayerPosition;
        if (enemyHP._destroyed == false && enemyHP._permissionToFire == true)
        {
            _timeSinceLastSpawn += Time.deltaTime;
            if (_timeSinceLastSpawn >= spawnInterval)
            {
                SpawnPrefab();
                _timeSinceLastSpawn = 0f;
                spawnInterval = Random.Range(1.2f, 3f);//発射直後にもう一度ランダム値を入れる
            }
        }
    }
    void SpawnPrefab()
    {
        Vector2 directionToPlayer = (_playerPosition - (Vector2)transform.position).normalized;
        float angle = Mathf.Atan2(directionToPlayer.y, directionToPlayer.x) * Mathf.Rad2Deg;
        // With the default offset, a player straight below gives an angle of -90 and a z rotation
        // of -360, so the prefab spawns unrotated with its local down axis toward the player.
        Instantiate(prefabToSpawn, spawnLocation.transform.position, Quaternion.Euler(0f, 0f, angle + angleOffset));
    }
}
