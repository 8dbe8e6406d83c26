/*
 * Spawns its enemy prefab once, at its own position, on the first frame it lies between y -18 and
 * 18, then deactivates itself.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject enemyPrefab;

    private bool hasSpawned = false;

    void Update()
    {
        if (!hasSpawned && transform.position.y >= -18 && transform.position.y <= 18)
        {
            SpawnEnemy();
            hasSpawned = true;
            gameObject.SetActive(false);
        }
    }

    void SpawnEnemy()
    {
        Instantiate(enemyPrefab, transform.position, Quaternion.identity);
    }
}
