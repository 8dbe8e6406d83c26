/*
 * Tracks the player's position every frame and counts time only while the enemy is alive and
 * allowed to fire by its EnemyHP.
 */
using UnityEngine;

public class Zako001a : MonoBehaviour
{
    public GameObject prefabToSpawn;
    [Header("敵弾の発射位置")]
    public GameObject spawnLocation;
    private float angleOffset = -270f;
    public float spawnInterval = 2f;
    EnemyHP enemyHP;
    private Vector2 _playerPosition;
    private float _timeSinceLastSpawn = 0f;

    void Start()
    {
        enemyHP = GetComponent<EnemyHP>();
    }

    void Update()
    {
        _playerPosition = GameManager.instance._PlayerPosition;
        if (enemyHP._destroyed == false && enemyHP._permissionToFire == true)
        {
            _timeSinceLastSpawn += Time.deltaTime;
        }
    }
    void SpawnPrefab()
    {
        Vector2 directionToPlayer = (_playerPosition - (Vector2)transform.position).normalized;
        // The angle points from this enemy to the player; adding -270, the same as +90, turns the
        // prefab so its local down axis faces the player.
        float angle = Mathf.Atan2(directionToPlayer.y, directionToPlayer.x) * Mathf.Rad2Deg;
        Instantiate(prefabToSpawn, spawnLocation.transform.position, Quaternion.Euler(0f, 0f, angle + angleOffset));
    }
}
