/*
 * Moves an enemy that steers toward the player's x while climbing to targetY, slowing as it nears
 * that height. It then falls with growing speed, and the switch to falling is one-way.
 */
using UnityEngine;

public class EN_Zako0003 : MonoBehaviour
{
    [SerializeField] private float initialYSpeed = 1f;
    [SerializeField] private float targetY = 48f;
    [SerializeField] private float minSpeed = 0.5f;
    [SerializeField] private float xSpeed = 8f;
    [SerializeField] private float downwardAcceleration = 8f;

    private float _startY;
    private float _distanceToTarget;
    private float _idouSyuusei = 1f;
    private Vector2 _playerPosition;
    private float _currentDownwardSpeed;
    private bool _descending;

    void Start()
    {
        _startY = transform.position.y;
        _distanceToTarget = targetY - _startY;
    }

    void Update()
    {
        _playerPosition = GameManager.instance._PlayerPosition;
        // Within 0.1 of the player's x the enemy holds still sideways.
        if(transform.position.x > _playerPosition.x +0.1f)
        {
            _idouSyuusei = -1;
        }
        else if(transform.position.x < _playerPosition.x -0.1f)
        {
            _idouSyuusei = 1;
        }
        else
        {
            _idouSyuusei= 0;
        }
        transform.position += new Vector3(xSpeed * _idouSyuusei * Time.deltaTime, 0f, 0f);

        if (!_descending && transform.position.y <= targetY)
        {
            // Progress is the fraction of the climb done: starting at 0 with targetY 48, at y = 24
            // progress is 0.5 and the speed is Lerp(1, 0.5, 0.5) = 0.75.
            float progress = Mathf.Clamp01((transform.position.y - _startY) / _distanceToTarget);
            float currentSpeed = Mathf.Lerp(initialYSpeed, minSpeed, progress);
            transform.position += new Vector3(0f, currentSpeed * Time.deltaTime, 0f);
        }
        else if (!_descending)
        {
            // An enemy that starts above targetY takes this branch on its first frame and begins
            // falling at once.
            _descending = true;
        }

        if (_descending)
        {
            // Fall speed grows by downwardAcceleration each second: 8 after one second, 16 after
            // two.
            _currentDownwardSpeed += downwardAcceleration * Time.deltaTime;
            transform.position += new Vector3(0f, -_currentDownwardSpeed * Time.deltaTime, 0f);
        }
    }
}
