/*
 * Moves an object down at a steady speed while swinging its x around the starting x as a sine
 * wave, reaching amplitude to either side and repeating every 2π/frequency seconds.
 */
using UnityEngine;

public class SnakeMovement : MonoBehaviour
{
    public float amplitude = 1.0f;  // Controls the width of the wave
    public float frequency = 1.0f;  // Controls how frequently the wave repeats

    public float speed = 1.0f;     // Controls how fast the object descends

    [Header("Playerポジションが右にいるかどうか")]
    public bool PlayerPositionR = false;

    private float startingX;

    void Start()
    {
        startingX = transform.position.x;

        if (PlayerPositionR == true)
        {
            // Negating the frequency mirrors the wave around startingX, since sin(-t) equals
            // -sin(t).
            frequency *= -1;
        }

    }

    void Update()
    {
        float sine = Mathf.Sin(Time.time * frequency);
        float offsetX = startingX + amplitude * sine;

        float currentY = transform.position.y;
        float currentZ = transform.position.z;

        // Apply both the snake-like horizontal motion and the descending vertical motion.
        transform.position = new Vector3(offsetX, currentY, currentZ) + Vector3.down * speed * Time.deltaTime;
    }
}
