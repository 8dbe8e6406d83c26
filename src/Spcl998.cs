/*
 * Drives a falling special enemy that spawns at a random x on the top row and drops at a speed
 * picked once at start. After passing a set height it drifts sideways at a random rate. A child
 * EnemyHP is polled every frame, and on its first destroyed report a separate model object is
 * spawned at the enemy's pose.
 */
using UnityEngine;

public class Spcl998 : MonoBehaviour
{
    [Header("親父マンの移動スピードの最小値と最大値")]
    [SerializeField]
    private int minY = 6;
    [SerializeField]
    private int maxY = 8;//移動スピードはこの値の間で計算
    private float _moveY;
    [Header("動きにランクによるスピードを乗算するか？")]
    [SerializeField]
    private bool _useSpeedMultiple;

    //*************************************************
    //X

    private bool _xChange;
    private int _randomX;
    private int _moveChangePositionY = 10;
    //*************************************************

    private bool _shinda;
    [Header("死んだ時にModelをブッ飛ばす")]
    [SerializeField]
    private GameObject modelObject;

    EnemyHP enemyHP;//死を確認するために取得
    EN_BulletMove001 enBulletMove;

    void Start()
    {
        transform.position = new Vector3(Random.Range(-20, 20), 18, 0);
        // Both bounds are ints, so Random.Range excludes the maximum: with 6 and 8 the speed is 6
        // or 7, never 8.
        _moveY = Random.Range(minY, maxY);

        if (_useSpeedMultiple)
        {
            _moveY *= GameManager.instance._rankSpeedMultipler;
        }
        _randomX = 0;
        enemyHP = GetComponentInChildren<EnemyHP>();
        enBulletMove = GetComponentInChildren<EN_BulletMove001>();
    }

    void Update()
    {
        if (enemyHP != null && enemyHP._destroyed == true && !_shinda)
        {
            if (modelObject != null)
            {
                // The flag is raised only inside this check, so with no model assigned nothing
                // spawns and the test simply repeats each frame.
                _shinda = true;
                Instantiate(modelObject, transform.position, transform.rotation);
            }
        }

        transform.Translate(new Vector3(_randomX, -_moveY, 0f) * Time.deltaTime);
        if (transform.position.y <= _moveChangePositionY && !_xChange)
        {
            _xChange = true;
            // Chosen only once, from -8 to 7 units per second; 0 keeps the enemy falling straight.
            _randomX = Random.Range(-8, 8);
        }
    }
}
