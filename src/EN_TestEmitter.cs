/*
 * Every spawnInterval seconds, while the game runs and rank has reached _startRank, spawns the
 * prefab at a random x between minX and maxX on the spawnY row.
 */
using UnityEngine;

public class EN_TestEmitter : MonoBehaviour
{
    [HeaderAttribute("スタートするRANK数値")]
    [SerializeField] private int _startRank = 1;

    public GameObject objectToSpawn; 
    public float minX; 
    public float maxX; 
    public float spawnY; 
    public float spawnInterval = 1f; 
    private float spawnTimer;

    void Start() {
        // Starting at the full interval delays the first spawn by one interval.
        spawnTimer = spawnInterval;
    }

    void Update() {
        if(!GameManager.instance._gameEnd && GameManager.instance._gameRank >= _startRank){
            spawnTimer -= Time.deltaTime;
            if (spawnTimer <= 0f) {
                SpawnObject();
                // Resetting to the full interval drops any overshoot, so each spawn can land up to
                // one frame late.
                spawnTimer = spawnInterval;
            }
        }
    }

    void SpawnObject() {
        float randomX = Mathf.Lerp(minX, maxX, Random.value); 
        Vector3 spawnPosition = new Vector3(randomX, spawnY, transform.position.z); 
        Instantiate(objectToSpawn, spawnPosition, Quaternion.identity);
    }
}
