/*
 * Runs the same down, sideways, back and rise path on the physics step, advancing enemyPos in
 * FixedUpdate with fixed time steps. Horizontal position wraps from one side to the other beyond
 * ±22, and the transform is written only while movement is enabled.
 */
using UnityEngine;

public class Zako000a : MonoBehaviour
{
    private Animator anim;
    private Rigidbody2D rb;
    private Collider2D cols;
    [Header("速度")]
    [SerializeField] private float speed;
    private float deadZone = 22;//敵の消去X座標

    private Vector3 enemyPos;
    private bool moveChange;
    private bool movereturn;
    public float cooldownTimer = 40;
    private bool _positionCheck = true;
    private float vx = 1.0f;

    EnemyHP enemyHP;
    private Vector2 _PlayerPosition;
    void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        cols = GetComponent<Collider2D>();
        enemyHP = GetComponent<EnemyHP>();
        _PlayerPosition = GameManager.instance._PlayerPosition;
        // Until _moveStart is set the transform is left alone, since ScreenFrip runs only inside
        // the movement block.
        enemyPos = transform.position;
        _positionCheck = true;
    }
    void FixedUpdate()
    {
        if (enemyHP._moveStart)
        {
            if (_positionCheck)
            {
                _PlayerPosition = GameManager.instance._PlayerPosition;
                // vx is flipped once so that the sideways leg heads toward the player's side of
                // the screen.
                if (enemyPos.x > _PlayerPosition.x)
                {
                    vx = -vx;
                }
                _positionCheck = false;
            }
            if (movereturn && moveChange)
            {
                enemyPos += new Vector3(0f, 1f, 0f) * speed * Time.fixedDeltaTime;
            }
            else if (!movereturn && moveChange)
            {
                // While cooldownTimer is zero or above the enemy moves sideways, one count a step;
                // below zero it drifts down at half horizontal speed the other way.
                if (cooldownTimer < 0f)
                {
                    enemyPos += new Vector3(-vx * 0.5f, -1f, 0f) * speed * Time.fixedDeltaTime;
                }
                else
                {
                    enemyPos += new Vector3(vx, 0f, 0f) * speed * Time.fixedDeltaTime;
                }
                cooldownTimer--;
            }
            else
            {
                enemyPos += new Vector3(0f, -1f, 0f) * speed * Time.fixedDeltaTime;
            }

            if (!movereturn && enemyPos.y < -14f)
            {
                movereturn = true;
                moveChange = true;
            }

            if (!moveChange && !movereturn && enemyPos.y < 7)
            {
                moveChange = true;
                // The timer is set to 40 each time the sideways phase begins; as a public field it
                // is also exposed in the Inspector.
                cooldownTimer = 40f;
            }
            ScreenFrip();
        }
    }

    private void ScreenFrip()
    {
        if (enemyPos.x < -deadZone || enemyPos.x > deadZone)
        {
            // Mirrors x to the opposite edge, so an enemy at x = 23 reappears at x = -22.
            enemyPos.x = Mathf.Clamp(-enemyPos.x, -deadZone, deadZone);
        }
        transform.position = new Vector3(enemyPos.x, enemyPos.y, 0f);
    }

    public void _DeleteExplosion()//Animation命令
    {
        Destroy(gameObject);
    }
}
