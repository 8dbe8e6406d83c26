/*
 * Moves the enemy down its local y axis at moveSpeed units per second, and clears the EnemyHP
 * _infTarget flag when the score multiplier is 5 or more.
 */
using UnityEngine;

public class TestEnemy : MonoBehaviour
{
    public float moveSpeed = 5.0f;
    private EnemyHP enemyHP;

    void Start()
    {
        enemyHP = GetComponent<EnemyHP>();
        if (GameManager.instance._scoreMultipler >= 5){
            enemyHP._infTarget = false;
        }
    }

    void Update()
    {
        Move();
    }

    void Move()
    {
        transform.Translate(Vector3.down * moveSpeed * Time.deltaTime);
    }
}
