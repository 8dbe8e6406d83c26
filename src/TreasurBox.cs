/*
 * Runs a timed treasure box: it appears at a random x on a fixed top row and slides with easing to
 * a random point. Only once it arrives there is its collider turned on. A countdown runs from the
 * first frame and destroys the box when it expires, whether or not it arrived or was hit.
 */
using UnityEngine;

public class TreasurBox : MonoBehaviour
{
    private float _moveTimer = 0;
    private Vector3 targetPositionB;
    private BoxCollider2D col;
    EnemyHP enemyHP;

    [Header("ボックスが消えるまでの時間")]
    [SerializeField]
    private float _boxTimer = 8;

    [Header("出現位置AのY座標")]
    [SerializeField]
    private float fixedY = 18;
    [Header("X座標のランダム範囲")]
    [SerializeField] 
    private Vector2 randomXRange = new Vector2(-14, 14); 
    [Header("Y座標のランダム範囲")]
    [SerializeField] 
    private Vector2 randomYRange = new Vector2(-5, 12); 
    [Header("初期速度")]
    [SerializeField]
    private float _moveSpeed = 30f;

    void Start()
    {
        float randomX = Random.Range(randomXRange.x, randomXRange.y);
        Vector3 targetA = new Vector3(randomX, fixedY, 0);
        transform.position = targetA;

        randomX = Random.Range(randomXRange.x, randomXRange.y);
        float randomY = Random.Range(randomYRange.x, randomYRange.y);
        targetPositionB = new Vector3(randomX, randomY, targetA.z);
        col = GetComponent<BoxCollider2D>();
        // The box starts with no active collider; Update enables it only on arrival at point B.
        col.enabled = false;
        enemyHP = GetComponent<EnemyHP>();
    }


    void Update()
    {
        // Once _moveTimer reaches 1 this block stops, so the collider keeps the state set on
        // arrival; while the game has ended the box freezes mid-path.
        if (_moveTimer < 1 && !GameManager.instance._gameEnd)
        {
            // The step rate eases from _moveSpeed down to a fifth of it as _moveTimer grows; with
            // 30 at 60 frames per second, _moveTimer goes 0.5, 0.8, 0.98, then about 1.09, so the
            // box lands in four frames.
            float finalSpeed = _moveSpeed * 0.2f;
            float lerpSpeed = Mathf.Lerp(_moveSpeed, finalSpeed, _moveTimer);
            _moveTimer += lerpSpeed * Time.deltaTime;

            // Lerping from the current position compounds each frame; once _moveTimer passes 1,
            // Lerp clamps t and lands exactly on B, so the equality test below succeeds.
            Vector3 newPos = Vector3.Lerp(transform.position, targetPositionB, _moveTimer);
            transform.position = newPos;

            if (transform.position == targetPositionB && enemyHP != null && enemyHP._destroyed == false)
            {
                col.enabled = true;
            }
            else if (transform.position == targetPositionB && enemyHP != null && enemyHP._destroyed == true)
            {
                col.enabled = false;
            }


        }
        // The countdown runs every frame regardless of game end or arrival.
        _boxTimer -= Time.deltaTime;
        if (_boxTimer <= 0)
        {
            Destroy(gameObject);
        }
    }
}
