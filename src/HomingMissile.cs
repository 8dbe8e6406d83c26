/*
 * Steers a Rigidbody2D missile toward the player position read from GameManager, turning its up
 * axis toward the target. It accelerates from baseSpeed up to baseSpeed plus maxSpeed.
 */
using UnityEngine;

public class HomingMissile : MonoBehaviour
{
    public float baseSpeed = 5f;
    public float rotationSpeed = 200f;
    public float maxSpeed = 20f;
    public float accelerationRate = 5f;

    public Vector2 _PlayerPosition;

    private Rigidbody2D rb;
    private float currentSpeed;


    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        if (GameManager.instance != null)
        {

            // 初期回転をプレイヤー位置に向けて設定
            Vector2 initialDirection = _PlayerPosition - (Vector2)transform.position;
            float initialAngle = Mathf.Atan2(initialDirection.y, initialDirection.x) * Mathf.Rad2Deg;
            // Subtracts 90 because the missile flies along transform.up while Atan2 measures from
            // +x. It aims at whatever _PlayerPosition holds before the first Update refreshes it.
            rb.rotation = initialAngle - 90;
        }
    }

    void Update()
    {
        // プレイヤーの現在位置を取得
        if (GameManager.instance != null)
        {
            _PlayerPosition = GameManager.instance._PlayerPosition;
        }
    }

    void FixedUpdate()
    {
        Vector2 direction = (_PlayerPosition - rb.position).normalized;
        // For up (0,1) and a target to the right (1,0), z is 1, giving angular velocity -200, a
        // clockwise turn toward the target.
        float rotateAmount = Vector3.Cross(direction, transform.up).z;
        rb.angularVelocity = -rotateAmount * rotationSpeed;

        // ゆっくりスピードを上げる
        currentSpeed += accelerationRate * Time.fixedDeltaTime;
        // Grows 5 per second and is capped after 4 s, so the total speed rises from 5 to 25.
        currentSpeed = Mathf.Clamp(currentSpeed, 0f, maxSpeed);

        rb.velocity = transform.up * (baseSpeed + currentSpeed);
    }
}
